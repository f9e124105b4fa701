/*
 * Shows a text box in the front-most window layer next to a chosen view, and a tap on its layout
 * closes it. Show adds the control to that layer on the first call. It then sums RelativeView's
 * offsets up to that layer and places the framed label inside an AbsoluteLayout, flipping above
 * the view and clamping to the screen when needed.
 */
using System;
using Brivivel.Utilities;
using Xamarin.Forms;

namespace Brivivel.UI.Controls
{
    /// <summary>
    /// Shows PopupText next to RelativeView in front of every window; a tap anywhere closes it.
    /// </summary>
    public class PopupControl : ContentView
    {
        /// <summary>
        /// Defaults to an empty string.
        /// </summary>
        public static readonly BindableProperty PopupTextProperty = BindableProperty.Create(
            nameof(PopupText), typeof(string), typeof(PopupControl), string.Empty);

        private const double PopupWidth = 200;

        private readonly Frame _Frame;

        public PopupControl()
        {
            var label = new Label
            {
                FontSize = (double)Application.Current.Resources["DefaultLabelFontSizeHalf"],
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            // Bound to this control so the label follows PopupText.
            label.SetBinding(Label.TextProperty, new Binding(nameof(PopupText), source: this));

            _Frame = new Frame
            {
                Content = label,
                WidthRequest = PopupWidth,
                Padding = 5,
                CornerRadius = 3,
                HasShadow = false,
                BackgroundColor = Color.White,
                BorderColor = Color.Gray
            };

            var layout = new AbsoluteLayout { BackgroundColor = Color.Transparent };
            layout.Children.Add(_Frame);
            var tap = new TapGestureRecognizer();
            // The recognizer is on the whole layout, frame included, so any tap on the control
            // closes it.
            tap.Tapped += (sender, e) => UIUtility.CloseWindow(this);
            layout.GestureRecognizers.Add(tap);
            Content = layout;
        }

        public View RelativeView { get; set; }

        public string PopupText
        {
            get => (string)GetValue(PopupTextProperty);
            set => SetValue(PopupTextProperty, value);
        }

        /// <summary>
        /// Below RelativeView when the popup fits there, otherwise above it, kept inside the view.
        /// </summary>
        public void Show()
        {
            // A null Parent means the control has not been shown; if MainPage is not a MainPage,
            // nothing is added.
            if (Parent == null)
            {
                (Application.Current.MainPage as MainPage)?.ShowFrontMostWindow(this);
            }

            // RelativeView's top-left in the coordinates of the window grid this popup lies in.
            double left = 0;
            double top = 0;
            // Sums position and translation at each level; scale and rotation are not taken into
            // account.
            for (var element = RelativeView as VisualElement; element != null && element != Parent; element = element.Parent as VisualElement)
            {
                left += element.X + element.TranslationX;
                top += element.Y + element.TranslationY;
            }

            // Measured at the fixed width with unbounded height to get the wrapped text's height.
            var height = _Frame.Measure(PopupWidth, double.PositiveInfinity).Request.Height;
            var y = top + RelativeView.Height;
            // For example, with top 100, RelativeView height 20 and frame height 60, y becomes
            // 120; if ViewHeight is 160, then 180 > 160, so y becomes 40.
            if (y + height > UIConstants.ViewHeight)
            {
                y = top - height;
            }

            // For example, left 350 with ViewWidth 400 gives x = min(350, 200) = 200.
            var x = Math.Max(0, Math.Min(left, UIConstants.ViewWidth - PopupWidth));
            y = Math.Max(0, Math.Min(y, UIConstants.ViewHeight - height));
            AbsoluteLayout.SetLayoutBounds(_Frame, new Rectangle(x, y, PopupWidth, AbsoluteLayout.AutoSize));
        }
    }
}
