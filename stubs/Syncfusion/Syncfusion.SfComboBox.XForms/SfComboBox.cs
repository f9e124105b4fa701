// Stand-in for Syncfusion.XForms.ComboBox.SfComboBox: shows the selected text; a tap opens a drop-down list of ComboBoxSource, a tap on an entry selects it.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public class SfComboBox : ContentView
    {
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfComboBox), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfComboBox)bindable).OnSelectedItemChanged());

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfComboBox), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfComboBox)bindable)._Text.FontFamily = (string)newValue);

        public static readonly BindableProperty TextSizeProperty =
            BindableProperty.Create(nameof(TextSize), typeof(double), typeof(SfComboBox), 14d,
                propertyChanged: (bindable, oldValue, newValue) => ((SfComboBox)bindable)._Text.FontSize = (double)newValue);

        public static readonly BindableProperty IndicatorFontFamilyProperty =
            BindableProperty.Create(nameof(IndicatorFontFamily), typeof(string), typeof(SfComboBox), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfComboBox)bindable)._Indicator.FontFamily = (string)newValue);

        public static readonly BindableProperty IndicatorTextSizeProperty =
            BindableProperty.Create(nameof(IndicatorTextSize), typeof(double), typeof(SfComboBox), 14d,
                propertyChanged: (bindable, oldValue, newValue) => ((SfComboBox)bindable)._Indicator.FontSize = (double)newValue);

        public static readonly BindableProperty DropDownItemFontFamilyProperty =
            BindableProperty.Create(nameof(DropDownItemFontFamily), typeof(string), typeof(SfComboBox), null);

        public static readonly BindableProperty DropDownTextSizeProperty =
            BindableProperty.Create(nameof(DropDownTextSize), typeof(double), typeof(SfComboBox), 14d);

        public static readonly BindableProperty ItemPaddingProperty =
            BindableProperty.Create(nameof(ItemPadding), typeof(Thickness), typeof(SfComboBox), default(Thickness));

        /// <summary>Typing into the box is not offered by this stand-in; the value is kept for styles.</summary>
        public static readonly BindableProperty IsEditableModeProperty =
            BindableProperty.Create(nameof(IsEditableMode), typeof(bool), typeof(SfComboBox), false);

        private readonly Label _Text = new Label { FontSize = 14d, VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.FillAndExpand };

        private readonly Label _Indicator = new Label { Text = "▼", FontSize = 14d, VerticalTextAlignment = TextAlignment.Center };

        private readonly StackLayout _DropDown = new StackLayout { Spacing = 0, BackgroundColor = Color.White, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };

        public SfComboBox()
        {
            var box = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { _Text, _Indicator } };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => ToggleDropDown();
            box.GestureRecognizers.Add(tap);
            Content = box;
        }

        /// <summary>The entries to choose from; read each time the drop-down opens.</summary>
        public List<string> ComboBoxSource { get; set; }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public double TextSize
        {
            get => (double)GetValue(TextSizeProperty);
            set => SetValue(TextSizeProperty, value);
        }

        public string IndicatorFontFamily
        {
            get => (string)GetValue(IndicatorFontFamilyProperty);
            set => SetValue(IndicatorFontFamilyProperty, value);
        }

        public double IndicatorTextSize
        {
            get => (double)GetValue(IndicatorTextSizeProperty);
            set => SetValue(IndicatorTextSizeProperty, value);
        }

        public string DropDownItemFontFamily
        {
            get => (string)GetValue(DropDownItemFontFamilyProperty);
            set => SetValue(DropDownItemFontFamilyProperty, value);
        }

        public double DropDownTextSize
        {
            get => (double)GetValue(DropDownTextSizeProperty);
            set => SetValue(DropDownTextSizeProperty, value);
        }

        public Thickness ItemPadding
        {
            get => (Thickness)GetValue(ItemPaddingProperty);
            set => SetValue(ItemPaddingProperty, value);
        }

        public bool IsEditableMode
        {
            get => (bool)GetValue(IsEditableModeProperty);
            set => SetValue(IsEditableModeProperty, value);
        }

        /// <summary>Raised on every change of SelectedItem, from a tap or from code.</summary>
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Opens the drop-down with one entry per item of ComboBoxSource, or closes it. As the real control's pop-up, the
        /// list opens over the page, below the box: in the outermost grid around it that is drawn at the box's scale.
        /// </summary>
        public void ToggleDropDown()
        {
            _DropDown.Children.Clear();
            if (_DropDown.Parent is Grid open)
            {
                open.Children.Remove(_DropDown);
                return;
            }

            Grid host = null;
            double x = 0, y = 0, hostX = 0, hostY = 0;
            for (VisualElement e = this; e.Parent is VisualElement parent && e.Scale == 1; e = parent)
            {
                x += e.X + e.TranslationX;
                y += e.Y + e.TranslationY;
                if (parent is Grid grid)
                {
                    (host, hostX, hostY) = (grid, x, y);
                }
            }

            // With no Grid among the unscaled ancestors, or with ComboBoxSource null, the list
            // never opens in this stub. The real control shows its list in a pop-up that needs no
            // host layout.
            if (host == null || ComboBoxSource == null)
            {
                return;
            }

            _DropDown.Margin = new Thickness(hostX, hostY + Height, 0, 0);
            _DropDown.WidthRequest = Width;
            Grid.SetRowSpan(_DropDown, Math.Max(1, host.RowDefinitions.Count));
            Grid.SetColumnSpan(_DropDown, Math.Max(1, host.ColumnDefinitions.Count));
            host.Children.Add(_DropDown);

            foreach (string item in ComboBoxSource)
            {
                var entry = new Label { Text = item, FontFamily = DropDownItemFontFamily, FontSize = DropDownTextSize, Padding = ItemPadding };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) =>
                {
                    ToggleDropDown();
                    SelectedItem = item;
                };
                entry.GestureRecognizers.Add(tap);
                _DropDown.Children.Add(entry);
            }
        }

        private void OnSelectedItemChanged()
        {
            _Text.Text = SelectedItem?.ToString();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
        }
    }

    /// <summary>
    /// This class carries no data in this stub, while Syncfusion's arguments give the newly
    /// selected item as Value.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
    }
}
