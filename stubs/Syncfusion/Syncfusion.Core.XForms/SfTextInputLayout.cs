// Stand-in for Syncfusion.XForms.TextInputLayout.SfTextInputLayout: an input view with a hint above it and a helper text and character counter below it.
using System.ComponentModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    [ContentProperty(nameof(InputView))]
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty InputViewProperty =
            BindableProperty.Create(nameof(InputView), typeof(View), typeof(SfTextInputLayout), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfTextInputLayout)bindable).OnInputViewChanged((View)oldValue, (View)newValue));

        public static readonly BindableProperty HintProperty =
            BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout), null, propertyChanged: Update);

        public static readonly BindableProperty HelperTextProperty =
            BindableProperty.Create(nameof(HelperText), typeof(string), typeof(SfTextInputLayout), null, propertyChanged: Update);

        /// <summary>The length the counter measures against; the text itself is not cut.</summary>
        public static readonly BindableProperty CharMaxLengthProperty =
            BindableProperty.Create(nameof(CharMaxLength), typeof(int), typeof(SfTextInputLayout), 0, propertyChanged: Update);

        public static readonly BindableProperty ShowCharCountProperty =
            BindableProperty.Create(nameof(ShowCharCount), typeof(bool), typeof(SfTextInputLayout), false, propertyChanged: Update);

        public static readonly BindableProperty ContainerTypeProperty =
            BindableProperty.Create(nameof(ContainerType), typeof(ContainerType), typeof(SfTextInputLayout), ContainerType.Filled, propertyChanged: Update);

        public static readonly BindableProperty FocusedColorProperty =
            BindableProperty.Create(nameof(FocusedColor), typeof(Color), typeof(SfTextInputLayout), Color.Accent, propertyChanged: Update);

        public static readonly BindableProperty UnfocusedColorProperty =
            BindableProperty.Create(nameof(UnfocusedColor), typeof(Color), typeof(SfTextInputLayout), Color.Gray, propertyChanged: Update);

        /// <summary>
        /// Only the counter uses ErrorColor here. This stub has no HasError or ErrorText, which in
        /// Syncfusion's layout colour the hint, helper text and border with ErrorColor.
        /// </summary>
        public static readonly BindableProperty ErrorColorProperty =
            BindableProperty.Create(nameof(ErrorColor), typeof(Color), typeof(SfTextInputLayout), Color.Red, propertyChanged: Update);

        public static readonly BindableProperty HintLabelStyleProperty =
            BindableProperty.Create(nameof(HintLabelStyle), typeof(LabelStyle), typeof(SfTextInputLayout), null, propertyChanged: Update);

        public static readonly BindableProperty HelperLabelStyleProperty =
            BindableProperty.Create(nameof(HelperLabelStyle), typeof(LabelStyle), typeof(SfTextInputLayout), null, propertyChanged: Update);

        public static readonly BindableProperty CounterLabelStyleProperty =
            BindableProperty.Create(nameof(CounterLabelStyle), typeof(LabelStyle), typeof(SfTextInputLayout), null, propertyChanged: Update);

        private readonly Label _HintLabel = new Label();

        private readonly ContentView _InputHolder = new ContentView();

        private readonly Label _HelperLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };

        private readonly Label _CounterLabel = new Label { HorizontalOptions = LayoutOptions.End };

        public SfTextInputLayout()
        {
            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    _HintLabel,
                    _InputHolder,
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { _HelperLabel, _CounterLabel } },
                },
            };
            UpdateLabels();
        }

        /// <summary>The input view shown (an Entry in this app).</summary>
        public View InputView
        {
            get => (View)GetValue(InputViewProperty);
            set => SetValue(InputViewProperty, value);
        }

        public string Hint
        {
            get => (string)GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public string HelperText
        {
            get => (string)GetValue(HelperTextProperty);
            set => SetValue(HelperTextProperty, value);
        }

        public int CharMaxLength
        {
            get => (int)GetValue(CharMaxLengthProperty);
            set => SetValue(CharMaxLengthProperty, value);
        }

        public bool ShowCharCount
        {
            get => (bool)GetValue(ShowCharCountProperty);
            set => SetValue(ShowCharCountProperty, value);
        }

        public ContainerType ContainerType
        {
            get => (ContainerType)GetValue(ContainerTypeProperty);
            set => SetValue(ContainerTypeProperty, value);
        }

        public Color FocusedColor
        {
            get => (Color)GetValue(FocusedColorProperty);
            set => SetValue(FocusedColorProperty, value);
        }

        public Color UnfocusedColor
        {
            get => (Color)GetValue(UnfocusedColorProperty);
            set => SetValue(UnfocusedColorProperty, value);
        }

        public Color ErrorColor
        {
            get => (Color)GetValue(ErrorColorProperty);
            set => SetValue(ErrorColorProperty, value);
        }

        public LabelStyle HintLabelStyle
        {
            get => (LabelStyle)GetValue(HintLabelStyleProperty);
            set => SetValue(HintLabelStyleProperty, value);
        }

        public LabelStyle HelperLabelStyle
        {
            get => (LabelStyle)GetValue(HelperLabelStyleProperty);
            set => SetValue(HelperLabelStyleProperty, value);
        }

        public LabelStyle CounterLabelStyle
        {
            get => (LabelStyle)GetValue(CounterLabelStyleProperty);
            set => SetValue(CounterLabelStyleProperty, value);
        }

        private static void Update(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfTextInputLayout)bindable).UpdateLabels();
        }

        private void OnInputViewChanged(View oldView, View newView)
        {
            if (oldView != null)
            {
                oldView.PropertyChanged -= OnInputPropertyChanged;
            }

            if (newView != null)
            {
                newView.PropertyChanged += OnInputPropertyChanged;
            }

            _InputHolder.Content = newView;
            UpdateLabels();
        }

        private void OnInputPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Text" || e.PropertyName == nameof(IsFocused))
            {
                UpdateLabels();
            }
        }

        /// <summary>
        /// The hint takes FocusedColor while the input has focus; the counter shows "length/max"
        /// and takes ErrorColor when the text is longer than CharMaxLength.
        /// </summary>
        private void UpdateLabels()
        {
            int length = ((InputView as Xamarin.Forms.InputView)?.Text ?? string.Empty).Length;
            bool tooLong = CharMaxLength > 0 && length > CharMaxLength;

            // The hint always stays in its own label above the input here. In Syncfusion's layout,
            // the hint sits inside an empty, unfocused input and floats up when the input gets
            // focus or text.
            _HintLabel.Text = Hint;
            _HintLabel.TextColor = InputView?.IsFocused == true ? FocusedColor : UnfocusedColor;
            _HelperLabel.Text = HelperText;
            _HelperLabel.TextColor = UnfocusedColor;
            _CounterLabel.IsVisible = ShowCharCount;
            _CounterLabel.Text = CharMaxLength > 0 ? $"{length}/{CharMaxLength}" : length.ToString();
            _CounterLabel.TextColor = tooLong ? ErrorColor : UnfocusedColor;
            _InputHolder.BackgroundColor = ContainerType == ContainerType.Filled ? Color.FromRgb(0xF0, 0xF0, 0xF0) : Color.Transparent;
            HintLabelStyle?.ApplyTo(_HintLabel);
            HelperLabelStyle?.ApplyTo(_HelperLabel);
            CounterLabelStyle?.ApplyTo(_CounterLabel);
        }
    }

    /// <summary>Filled: the input sits on a light background; None: on the layout's own background.</summary>
    public enum ContainerType
    {
        /// <summary>
        /// Syncfusion's enum also has Outlined, which this stub does not offer.
        /// </summary>
        Filled,
        None,
    }

    /// <summary>Font of one of the layout's labels.</summary>
    public class LabelStyle
    {
        public double FontSize { get; set; } = 12d;

        public string FontFamily { get; set; }

        internal void ApplyTo(Label label)
        {
            label.FontSize = FontSize;
            label.FontFamily = FontFamily;
        }
    }
}
