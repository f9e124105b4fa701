// Stand-in for Syncfusion.XForms.Buttons.SfCheckBox: a Xamarin.Forms check box with a caption; every change of IsChecked raises StateChanged.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfCheckBox : ContentView
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(SfCheckBox), false,
                propertyChanged: (bindable, oldValue, newValue) => ((SfCheckBox)bindable).OnIsCheckedChanged((bool?)newValue));

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfCheckBox), string.Empty,
                propertyChanged: (bindable, oldValue, newValue) => ((SfCheckBox)bindable)._Label.Text = (string)newValue);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfCheckBox), 14d,
                propertyChanged: (bindable, oldValue, newValue) => ((SfCheckBox)bindable)._Label.FontSize = (double)newValue);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfCheckBox), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfCheckBox)bindable)._Label.FontFamily = (string)newValue);

        private readonly CheckBox _Box = new CheckBox { VerticalOptions = LayoutOptions.Center };

        private readonly Label _Label = new Label { VerticalOptions = LayoutOptions.Center, FontSize = 14d };

        public SfCheckBox()
        {
            _Box.CheckedChanged += (sender, e) => IsChecked = e.Value;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => IsChecked = IsChecked != true;
            _Label.GestureRecognizers.Add(tap);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { _Box, _Label } };
        }

        /// <summary>true: checked; false: unchecked; null: indeterminate (shown unchecked).</summary>
        public bool? IsChecked
        {
            get => (bool?)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public event EventHandler<StateChangedEventArgs> StateChanged;

        private void OnIsCheckedChanged(bool? value)
        {
            _Box.IsChecked = value == true;
            StateChanged?.Invoke(this, new StateChangedEventArgs());
        }
    }

    /// <summary>
    /// This class carries no data in this stub, while Syncfusion's arguments give the new IsChecked
    /// value.
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
    }
}
