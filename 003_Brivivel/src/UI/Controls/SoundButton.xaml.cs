/*
 * Wraps a drawn label and an inner button as one tappable control, forwarding the appearance
 * properties to the label. On click it plays a sound effect, runs a press animation, raises the
 * synchronous and asynchronous click events, and then executes the bound command. A static flag
 * shared by all instances blocks clicks on other non-interrupt buttons while one is still running.
 * Interrupt buttons skip that check and never change the flag.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AudioLibrary;
using Brivivel.UI.TouchTracking;
using Brivivel.Utilities;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoundButton : ContentView
    {
        /// <summary>
        /// Static, so it is shared by every SoundButton: while one non-interrupt click is still in
        /// progress, clicks on any other non-interrupt button are ignored.
        /// </summary>
        private static bool _ExecutingByButton;

        /// <summary>
        /// When true, the click waits for the press animation to finish and resets Scale to 1.0
        /// before raising events; when false, the animation runs unawaited and events fire at once.
        /// </summary>
        public bool AwaitAction { get; set; } = true;

        public bool EnabledSound { get; set; } = true;

        public SoundButton() => InitializeComponent();

        public event EventHandler Clicked;
        public event AsyncEventHandler AsyncClicked;

        /// <summary>
        /// Hides ContentView.Content and throws in both accessors, so the control's parts cannot be
        /// swapped by assigning Content.
        /// </summary>
        [Obsolete("Not Use")] public new object Content
        {
            get => throw new Exception("Not Use");
            set => throw new Exception("Not Use");
        }

        public GradientColor BackGradientColor
        {
            get => _Label.BackGradientColor;
            set => _Label.BackGradientColor = value;
        }

        public Color BorderColor
        {
            get => _Label.BorderColor;
            set => _Label.BorderColor = value;
        }

        public float StrokeWidth
        {
            get => _Label.StrokeWidth;
            set => _Label.StrokeWidth = value;
        }

        public string Text
        {
            get => _Label.Text;
            set => _Label.Text = value;
        }

        public double FontSize
        {
            get => _Label.FontSize;
            set => _Label.FontSize = value;
        }

        public Color TextColor
        {
            get => _Label.TextColor;
            set => _Label.TextColor = value;
        }


        public Thickness LabelMargin
        {
            get => _Label.LabelMargin;
            set => _Label.LabelMargin = value;
        }

        public TextAlignment HorizontalTextAlignment
        {
            get => _Label.HorizontalTextAlignment;
            set => _Label.HorizontalTextAlignment = value;
        }

        public LineBreakMode LineBreakMode
        {
            get => _Label.LineBreakMode;
            set => _Label.LineBreakMode = value;
        }

        public bool IsCancelButton { get; set; }

        private bool _State;

        public bool State
        {
            get => _State;
            set
            {
                _State = value;
                // True selects the teal brush and false the green-white-yellow one; the
                // InvalidateSurface call is what makes the label redraw with it.
                _Label.BackGradientColor = _State ? GradientColor.TealBrush : GradientColor.GreenWhiteYellowBrush;
                _Label.InvalidateSurface();
            }
        }

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command),
                typeof(ICommand),
                typeof(SoundButton));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        private bool _IsTransparentButton;

        public bool IsTransparentButton
        {
            get => _IsTransparentButton;
            set
            {
                _IsTransparentButton = value;
                // Transparent buttons also skip the press animation in the click handler.
                _TransparentButton.IsVisible = value;
            }
        }

        public bool IsEnabledForUserControl
        {
            get => IsEnabled;
            set
            {
                // A disabled control is dimmed to 40% opacity, and the inner button and this view
                // are disabled together so neither one takes taps.
                Opacity = value ? 1.0f : 0.4f;
                _MainButton.IsEnabled = value;
                IsEnabled = value;
            }
        }

        public bool IsInterruptButton { get; set; }

        /// <summary>
        /// Setter only, and false is ignored, so the half-size layout cannot be undone through this
        /// property.
        /// </summary>
        public bool IsHalf
        {
            set
            {
                if (!value) return;
                _Label.CornerRadius = 3;
                _MainButton.CornerRadius = new Thickness(3d);
                WidthRequest = 128.3;
                HeightRequest = 20d;
                // The application resources must hold this key with a double value, or the lookup
                // or cast fails.
                FontSize = (double)Application.Current.Resources["DefaultLabelFontSizeHalf"];
            }
        }

        private void TouchEffect_OnTouchAction(object sender, TouchActionEventArgs args)
        {
            switch (args.Type)
            {
                case TouchActionType.Pressed:
                    break;
                case TouchActionType.Moved:
                    break;
                case TouchActionType.Released:
                    break;
                case TouchActionType.Exited:
                    break;
                case TouchActionType.Cancelled:
                    break;
            }
        }

        private async void MainButton_OnClicked(object sender, EventArgs e)
        {
            // Example: button A is clicked and sets the flag; while A is still awaiting, a click
            // on button B returns here; an interrupt button C passes and leaves the flag as it is.
            if (_ExecutingByButton && !IsInterruptButton) return;

            if (!IsInterruptButton)
                _ExecutingByButton = true;

            try
            {
                if (EnabledSound)
                    SoundManager.PlayEffect(
                        IsCancelButton
                            ? SoundEffectKind.SystemCancel
                            : SoundEffectKind.SystemButton);

                if (!IsTransparentButton)
                {
                    // Shrinks to 0.7, and RelScaleTo then adds 0.3 over 60 ms, bringing the scale
                    // back to 1.0.
                    Scale = 0.7;
                    if (AwaitAction)
                    {
                        await this.RelScaleTo(0.3, 60);
                        Scale = 1.0;
                        await Task.Delay(1);
                    }
                    else
                        this.RelScaleTo(0.3, 60);
                }

                Clicked?.Invoke(this, e);
                // All async handlers start together and are awaited as a group, so the flag stays
                // set until the slowest one finishes.
                if (AsyncClicked != null)
                    await Task.WhenAll(
                        AsyncClicked.GetInvocationList().OfType<AsyncEventHandler>().Select(async x =>
                            await x(this, e)));

                // The command runs only after the handlers and is always given a null parameter.
                if (Command?.CanExecute(null) == true)
                    Command?.Execute(null);
            }
            finally
            {
                // Runs in finally so that an exception in a handler or command still clears the
                // flag; otherwise every non-interrupt button would stay blocked.
                if (!IsInterruptButton)
                    _ExecutingByButton = false;
            }
        }
    }
}
