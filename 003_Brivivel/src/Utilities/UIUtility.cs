using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Common;
using Brivivel.Resources.Strings;
using Brivivel.UI;
using Brivivel.UI.ViewManagement;
using Brivivel.UI.Windows;
using Xamarin.Forms;

namespace Brivivel.Utilities
{
    /// <summary>
    /// 画面共通の処理（ウィンドウ表示、ビューの生成・破棄、配置、アニメーション、カルチャ）
    /// </summary>
    public static class UIUtility
    {
        /// <summary>
        /// The last ShowControl call per control. A later call replaces it, so an earlier call's
        /// pending hide does not cut the newer display short.
        /// </summary>
        private static readonly ConditionalWeakTable<View, object> s_ShowTokens = new ConditionalWeakTable<View, object>();

        /// <summary>
        /// Null until App has created the page; window calls before that show nothing.
        /// </summary>
        private static MainPage MainPage => Application.Current?.MainPage as MainPage;

        #region Window

        public static void ShowMessageWindow(string message, string title = "")
        {
            MainPage?.ShowMessageWindow(message, title);
        }

        public static void ShowMessageWindowWithAnotherButton(string message, string title, string okText, Action okAction, string anotherText, Action anotherAction = null)
        {
            MainPage?.ShowMessageWindow(message, title, okText, okAction, anotherText, anotherAction);
        }

        /// <summary>
        /// 利用者の入力や操作で起きたエラーを表示する
        /// </summary>
        public static void ShowUserErrorMessageWindow(string message)
        {
            ShowMessageWindow(message, AppResources.Error);
        }

        /// <summary>
        /// Also called from the platform's unhandled-exception hook off the UI thread, so the
        /// window is shown on the main thread.
        /// </summary>
        public static void ShowErrorWindow(Exception e)
        {
            var message = e.Message + Environment.NewLine + e.StackTrace;
            Device.BeginInvokeOnMainThread(() => ShowMessageWindow(message, AppResources.Error));
        }

        public static void DisplayAlert(string message, string title)
        {
            Application.Current?.MainPage?.DisplayAlert(title, message, "OK");
        }

        /// <summary>
        /// A maxLength of 0 means no limit. The window closes itself on OK or Cancel.
        /// </summary>
        public static void ShowSetStringWindow(string text, int maxLength, string title, string hint, Action<string> resultAction, bool enableCancelButton = false)
        {
            var window = new SetStringWindow
            {
                Text = text,
                MaxLength = maxLength,
                Title = title,
                Hint = hint,
                ResultAction = resultAction,
                EnableCancelButton = enableCancelButton
            };
            // Shown like the other windows, below the message window, so the input errors it
            // reports appear in front of it.
            MainPage?.ShowWindow(window);
        }

        public static void CloseWindow(View window)
        {
            MainPage?.CloseWindow(window);
        }

        public static void ShowTweetWindow(string message, byte[] bytes1, byte[] bytes2)
        {
            MainPage?.ShowTweetWindow(message, bytes1, bytes2);
        }

        public static void ShowTwitterAuthorizationWindow(Action<bool> resultAction)
        {
            MainPage?.ShowTwitterAuthorizationWindow(resultAction);
        }

        #endregion

        #region View

        public static void CreateView(Layout<View> parent, CloseViewDelegate onClose, IView view)
        {
            parent.Children.Add((View)view);
            view.Close += onClose;
        }

        /// <summary>
        /// A null view (no current view) is ignored.
        /// </summary>
        public static void DisposeView(Layout<View> parent, CloseViewDelegate onClose, IView view)
        {
            if (view == null)
            {
                return;
            }

            view.Close -= onClose;
            parent.Children.Remove((View)view);
            view.Dispose();
        }

        public static void DisposePane(Layout<View> parent, AsyncCloseViewDelegate onClose, IPane pane)
        {
            if (pane == null)
            {
                return;
            }

            pane.CloseAsync -= onClose;
            parent.Children.Remove((View)pane);
            pane.Dispose();
        }

        #endregion

        #region Layout

        /// <summary>
        /// Field units to DefenseActionView pixels: x grows to the right from the view's middle,
        /// y grows upwards from home base, which sits OffSetY from the top.
        /// </summary>
        public static Point GetControlPoint(MPoint fieldPoint)
        {
            return new Point(
                UIConstants.DefenseActionViewOffSetX + fieldPoint.X * UIConstants.DefenseActionViewScale,
                UIConstants.DefenseActionViewOffSetY - fieldPoint.Y * UIConstants.DefenseActionViewScale);
        }

        public static double GetControlLength(double fieldLength)
        {
            return fieldLength * UIConstants.DefenseActionViewScale;
        }

        /// <summary>
        /// The margin that centres the control on the field point inside a grid of the
        /// DefenseActionView's size; Left and Top are the control's top-left corner.
        /// </summary>
        public static Thickness GetMargin(MPoint fieldPoint, View control)
        {
            var point = GetControlPoint(fieldPoint);
            var width = GetWidth(control);
            var height = GetHeight(control);
            var left = point.X - width / 2;
            var top = point.Y - height / 2;
            return new Thickness(
                left,
                top,
                UIConstants.DefenseActionViewWidth - (left + width),
                UIConstants.DefenseActionViewHeight - (top + height));
        }

        /// <summary>
        /// Called once per turn, so the control simply jumps to the new margin.
        /// </summary>
        public static void MoveControlByMargin(Thickness margin, View control)
        {
            control.Margin = margin;
        }

        public static void SetLayoutBoundsByTopLeft(View control, Point topLeft)
        {
            AbsoluteLayout.SetLayoutBounds(control, new Rectangle(topLeft.X, topLeft.Y, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
        }

        /// <summary>
        /// Translates the control so its centre lands on the point of its AbsoluteLayout.
        /// </summary>
        public static void SetTranslationControlInCanvas(Point center, View control)
        {
            var translation = GetTranslationInCanvas(center, control);
            control.TranslationX = translation.X;
            control.TranslationY = translation.Y;
        }

        #endregion

        #region Animation

        /// <summary>
        /// Shows the control at the opacity for the duration, then hides it. Returns the duration
        /// so the caller can wait for it.
        /// </summary>
        public static TimeSpan ShowControl(this View control, TimeSpan duration, double opacity = 1.0)
        {
            _ = ShowControlAsync(control, duration, opacity);
            return duration;
        }

        /// <summary>
        /// Brings the control to the field point of the DefenseActionView and shows it there.
        /// </summary>
        public static void ShowControl(this View control, MPoint fieldPoint)
        {
            control.SetGroundPictureMargin(fieldPoint);
            ShowControl(control, UIConstants.ShowTextAnimationSpan);
        }

        public static async Task ShowControlAsync(this View control, TimeSpan duration, double opacity = 1.0)
        {
            var token = new object();
            s_ShowTokens.Remove(control);
            s_ShowTokens.Add(control, token);

            control.Opacity = opacity;
            control.IsVisible = true;
            await Task.Delay(duration);

            if (s_ShowTokens.TryGetValue(control, out var latest) && latest == token)
            {
                control.Opacity = 0;
                control.IsVisible = false;
            }
        }

        /// <summary>
        /// Shows the control at full opacity and fades it out over the duration.
        /// </summary>
        public static TimeSpan FadeOutControl(this View control, TimeSpan duration)
        {
            control.Opacity = 1;
            control.IsVisible = true;
            control.FadeTo(0, duration.TotalMillisecondsUint());
            return duration;
        }

        /// <summary>
        /// Centres the control on the point and grows it from fromSize to toSize while it fades
        /// out.
        /// </summary>
        public static void ExpandControl(View control, TimeSpan duration, Point center, double fromSize, double toSize)
        {
            var size = GetWidth(control) > 0 ? GetWidth(control) : fromSize;
            SetTranslationControlInCanvas(center, control);
            control.IsVisible = true;
            control.Opacity = 1;
            control.Scale = fromSize / size;
            control.ScaleTo(toSize / size, duration.TotalMillisecondsUint());
            control.FadeTo(0, duration.TotalMillisecondsUint());
        }

        public static void MoveControlInCanvas(Point center, View control, TimeSpan duration)
        {
            var translation = GetTranslationInCanvas(center, control);
            control.TranslateTo(translation.X, translation.Y, duration.TotalMillisecondsUint());
        }

        /// <summary>
        /// Moves at a steady speed from the translation already set until the control's top-left
        /// reaches the point of its AbsoluteLayout.
        /// </summary>
        public static void MoveControlInCanvasByTopLeft(Point topLeft, View control, TimeSpan duration)
        {
            var bounds = AbsoluteLayout.GetLayoutBounds(control);
            control.TranslateTo(topLeft.X - bounds.X, topLeft.Y - bounds.Y, duration.TotalMillisecondsUint());
        }

        /// <summary>
        /// Moves the control's centre to the point while turning it by spin degrees. Along the way
        /// it swings sideways by sway and rises by bounce, both largest halfway.
        /// </summary>
        public static void MoveInCanvasAndRotateControl(View control, Point center, double spin, double sway, double bounce, TimeSpan duration)
        {
            var from = new Point(control.TranslationX, control.TranslationY);
            var to = GetTranslationInCanvas(center, control);
            control.Rotation = 0;
            control.Animate(nameof(MoveInCanvasAndRotateControl), rate =>
            {
                var arc = Math.Sin(Math.PI * rate);
                control.TranslationX = from.X + (to.X - from.X) * rate + sway * arc;
                control.TranslationY = from.Y + (to.Y - from.Y) * rate - bounce * arc;
                control.Rotation = spin * rate;
            }, length: duration.TotalMillisecondsUint());
        }

        /// <summary>
        /// One full turn over the duration.
        /// </summary>
        public static void RotateControl(View control, TimeSpan duration)
        {
            control.Rotation = 0;
            control.RotateTo(360, duration.TotalMillisecondsUint());
        }

        #endregion

        #region Other

        /// <summary>
        /// App.xaml's Font for the running platform.
        /// </summary>
        public static string GetFontFamily()
        {
            var font = Application.Current.Resources["Font"];
            return font is OnPlatform<string> onPlatform ? onPlatform : (string)font;
        }

        public static void SetCulture(bool isEnglish)
        {
            ResourceSetting.IsEnCulture = isEnglish;
            AppResources.Culture = new CultureInfo(isEnglish ? "en-US" : "ja-JP");
        }

        #endregion

        private static double GetWidth(View control) => control.WidthRequest >= 0 ? control.WidthRequest : control.Width;

        private static double GetHeight(View control) => control.HeightRequest >= 0 ? control.HeightRequest : control.Height;

        /// <summary>
        /// The translation that puts the control's centre on the point, from its layout bounds;
        /// an auto-sized control counts with its requested size.
        /// </summary>
        private static Point GetTranslationInCanvas(Point center, View control)
        {
            var bounds = AbsoluteLayout.GetLayoutBounds(control);
            var width = bounds.Width >= 0 ? bounds.Width : GetWidth(control);
            var height = bounds.Height >= 0 ? bounds.Height : GetHeight(control);
            return new Point(center.X - (bounds.X + width / 2), center.Y - (bounds.Y + height / 2));
        }
    }
}
