/*
 * Puts one Label on top of the gradient-drawn base control so text can sit on a gradient
 * background. Four text settings are bindable properties, and their change callbacks copy each new
 * value onto the inner label. The other layout settings write straight through to it. The
 * constructor creates the label and adds it as a child, so every callback and pass-through can
 * rely on it existing.
 */
using Brivivel.Utilities;
using Xamarin.Forms;

namespace Brivivel.UI.Controls;

public class GradientLabel : GradientRect
{
    #region Fields

    /// <summary>
    /// Created once in the constructor and never replaced; every text-related setting ends up on
    /// this label.
    /// </summary>
    private readonly Label _Label;

    #endregion

    #region BindingAbleProperties

    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string),
        typeof(GradientLabel), string.Empty, propertyChanged: TextPropertyChanged);

    /// <summary>
    /// Ignores null and any value whose runtime type is not exactly string. Setting Text to null
    /// therefore leaves the inner label showing its previous text, while the Text getter returns
    /// null.
    /// </summary>
    private static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable == null || (newValue == null || newValue.GetType() != TextProperty.ReturnType))
        {
            return;
        }

        var label = (GradientLabel)bindable;
        label._Label.Text = (string)newValue;
    }

    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize),
        typeof(double), typeof(GradientLabel), 22.0, propertyChanged: FontSizePropertyChanged);

    /// <summary>
    /// Copies the boxed double straight to the inner label, e.g. FontSize = 30 sets the label's
    /// FontSize to 30.
    /// </summary>
    private static void FontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable == null || (newValue == null || newValue.GetType() != FontSizeProperty.ReturnType))
        {
            return;
        }

        var label = (GradientLabel)bindable;
        label._Label.FontSize = (double)newValue;
    }

    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor),
        typeof(Color), typeof(GradientLabel), Color.Black, propertyChanged: TextColorPropertyChanged);

    private static void TextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable == null || (newValue == null || newValue.GetType() != TextColorProperty.ReturnType))
        {
            return;
        }

        var label = (GradientLabel)bindable;
        label._Label.TextColor = (Color)newValue;
    }

    public static readonly BindableProperty IsBoldProperty = BindableProperty.Create(nameof(IsBold), typeof(bool),
        typeof(GradientLabel), false, propertyChanged: IsBoldPropertyChanged);

    /// <summary>
    /// Maps true to Bold and false to None, so any other attributes on the inner label, such as
    /// italic, are overwritten whenever IsBold changes.
    /// </summary>
    private static void IsBoldPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable == null || (newValue == null || newValue.GetType() != IsBoldProperty.ReturnType))
        {
            return;
        }

        var label = (GradientLabel)bindable;
        label._Label.FontAttributes = (bool)newValue ? FontAttributes.Bold : FontAttributes.None;
    }

    #endregion

    #region Ctor

    public GradientLabel()
    {
        // Fill in both directions makes the label cover the whole control, so the text alignment
        // properties position text within the full gradient area.
        _Label = new Label
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill
        };

        // Added through the inherited AddElement helper.
        AddElement(_Label);
    }

    #endregion

    #region Property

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

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public bool IsBold
    {
        get => (bool)GetValue(IsBoldProperty);
        set => SetValue(IsBoldProperty, value);
    }

    /// <summary>
    /// This and the following properties are plain pass-throughs to the inner label with no
    /// BindableProperty, so they can be set directly but cannot be targets of data bindings.
    /// </summary>
    public Thickness LabelMargin
    {
        get => _Label.Margin;
        set => _Label.Margin = value;
    }

    public TextAlignment HorizontalTextAlignment
    {
        get => _Label.HorizontalTextAlignment;
        set => _Label.HorizontalTextAlignment = value;
    }


    public TextAlignment VerticalTextAlignment
    {
        get => _Label.VerticalTextAlignment;
        set => _Label.VerticalTextAlignment = value;
    }


    public LineBreakMode LineBreakMode
    {
        get => _Label.LineBreakMode;
        set => _Label.LineBreakMode = value;
    }

    public double LineHeight
    {
        get => _Label.LineHeight;
        set => _Label.LineHeight = value;
    }

    #endregion
}
