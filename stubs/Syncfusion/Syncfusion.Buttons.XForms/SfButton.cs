// Stand-in for Syncfusion.XForms.Buttons.SfButton: a Xamarin.Forms button that raises Clicked and shows the Pressed state.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfButton : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfButton), string.Empty,
                propertyChanged: (bindable, oldValue, newValue) => ((SfButton)bindable)._Button.Text = (string)newValue);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfButton), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((SfButton)bindable).UpdateBorder());

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(SfButton), default(Thickness),
                propertyChanged: (bindable, oldValue, newValue) => ((SfButton)bindable).UpdateBorder());

        private readonly Button _Button;

        public SfButton()
        {
            _Button = new Button { BackgroundColor = Color.Transparent, Text = string.Empty };
            _Button.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabled), source: this));
            _Button.Clicked += (sender, e) => SendClicked();
            _Button.Pressed += (sender, e) => VisualStateManager.GoToState(this, "Pressed");
            _Button.Released += (sender, e) => VisualStateManager.GoToState(this, IsEnabled ? "Normal" : "Disabled");
            Content = _Button;
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Thickness CornerRadius
        {
            get => (Thickness)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public event EventHandler Clicked;

        /// <summary>Presses the button: raises Clicked unless the button is disabled.</summary>
        public void SendClicked()
        {
            if (IsEnabled)
            {
                Clicked?.Invoke(this, EventArgs.Empty);
            }
        }

        private void UpdateBorder()
        {
            _Button.BorderColor = BorderColor;
            _Button.BorderWidth = BorderColor == Color.Transparent || BorderColor.IsDefault ? 0d : 1d;
            // Only the Left value is used, and it rounds all four corners alike. Syncfusion's
            // SfButton reads a separate radius for each corner from the Thickness.
            _Button.CornerRadius = (int)CornerRadius.Left;
        }
    }
}
