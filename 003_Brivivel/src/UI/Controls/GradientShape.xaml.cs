/*
 * Abstract SkiaSharp-drawn shape that fills its surface with a gradient or a solid colour and can
 * outline it, leaving the geometry to subclasses through DrawFill and DrawStroke. Each paint goes
 * from the paint-surface handler into PaintSurface, which marks the control initialized and hands
 * prepared paints to the subclass. A BackGradientColor change repaints only after the first paint
 * and only with AutoUpdate on. Extra views join the grid through AddElement.
 */
using System;
using Brivivel.UI.Control;
using Brivivel.Utilities;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public abstract partial class GradientShape
{
    #region BindingAble-Property

    public static readonly BindableProperty BackGradientColorProperty = BindableProperty.Create(
        nameof(BackGradientColor), typeof(GradientColor),
        typeof(GradientShape), GradientColor.Transparent, propertyChanged: BackGradientColorPropertyChanged);

    /// <summary>
    /// Before the first paint, or with AutoUpdate off, the new gradient is only stored and is drawn
    /// at the next paint triggered elsewhere.
    /// </summary>
    private static void BackGradientColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable == null || (newValue == null || newValue.GetType() != BackGradientColorProperty.ReturnType))
        {
            return;
        }

        var gradient = (GradientShape)bindable;

        if (!gradient.Initialized || !gradient.AutoUpdate)
        {
            return;
        }

        gradient.InvalidateSurface();
    }

    /// <summary>
    /// BorderColor and StrokeWidth have no change callback, so changing them does not redraw by
    /// itself; call InvalidateSurface to apply them at once.
    /// </summary>
    public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
        nameof(BorderColor), typeof(Color), typeof(GradientShape), Color.Gray);

    public static readonly BindableProperty StrokeWidthProperty = BindableProperty.Create(nameof(StrokeWidth),
        typeof(float), typeof(GradientShape), (float)1);

    public static readonly BindableProperty AutoUpdateProperty = BindableProperty.Create(nameof(AutoUpdate),
        typeof(bool), typeof(GradientShape), false);

    #endregion

    #region Event

    public event EventHandler Clicked;

    #endregion

    #region Property

    /// <summary>
    /// Set true at the start of every PaintSurface and never reset, so it means the surface has
    /// been painted at least once.
    /// </summary>
    public bool Initialized { get; private set; }

    public GradientColor BackGradientColor
    {
        get => (GradientColor)GetValue(BackGradientColorProperty);
        set => SetValue(BackGradientColorProperty, value);
    }

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }

    public float StrokeWidth
    {
        get => (float)GetValue(StrokeWidthProperty);
        set => SetValue(StrokeWidthProperty, value);
    }

    public bool AutoUpdate
    {
        get => (bool)GetValue(AutoUpdateProperty);
        set => SetValue(AutoUpdateProperty, value);
    }

    public int CornerRadius { get; set; }

    /// <summary>
    /// Write-only. False does nothing and does not remove a button already added. Each true adds
    /// another TransparentButton to the grid, and its taps are forwarded to Clicked with this
    /// control as sender.
    /// </summary>
    public bool EnabledClicked
    {
        set
        {
            if (!value)
            {
                return;
            }

            var button = new TransparentButton();
            AddElement(button);

            button.Clicked += OnTapped;
        }
    }

    #endregion

    #region Function

    public void InvalidateSurface()
    {
        _SkCanvasView.InvalidateSurface();
    }

    #endregion

    #region Ctor

    protected GradientShape() => InitializeComponent();

    #endregion

    #region Event Function

    private void SkCanvasView_OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
    {
        SKImageInfo info = e.Info;
        SKCanvas canvas = e.Surface.Canvas;
        PaintSurface(canvas, info);
    }

    private void OnTapped(object sender, EventArgs e)
    {
        Clicked?.Invoke(this, e);
    }

    #endregion

    #region Protected

    protected void AddElement(View item)
    {
        _MainGrid.Children.Add(item);
    }

    protected virtual void PaintSurface(SKCanvas canvas, SKImageInfo info)
    {
        Initialized = true;

        canvas.Clear();

        // Uses the surface size in pixels, e.g. a 300 by 100 pixel surface gives the rect (0, 0,
        // 300, 100), which both fill and stroke receive.
        var rect = new SKRect(0, 0, info.Width, info.Height);

        GradientModel gradient = GradientModelFactory.Instance.CreateGradientModel(BackGradientColor);

        // A null model means no gradient. With a transparent background and border as well there
        // is nothing to draw, so the canvas stays cleared and the stroke is skipped even if
        // StrokeWidth is positive.
        if (gradient == null && BackgroundColor == Color.Transparent && BorderColor == Color.Transparent)
        {
            return;
        }

        using (SKPaint paint = SkiaSharpHelper.CreateSKPaint())
        {
            if (gradient != null)
            {
                paint.Shader = SkiaSharpHelper.CreateShader(gradient, rect);
            }
            else
            {
                paint.Color = BackgroundColor.ToSKColor();
            }

            DrawFill(canvas, paint, rect);
        }

        // Widths below 0.01 skip the outline: 0 or 0.005 draws nothing, while the default of 1
        // draws a one-pixel stroke.
        if (StrokeWidth < 0.01)
        {
            return;
        }

        using (SKPaint paint = SkiaSharpHelper.CreateSKPaint(BorderColor.ToSKColor(), SKPaintStyle.Stroke, StrokeWidth))
        {
            DrawStroke(canvas, paint, rect);
        }
    }

    protected abstract void DrawFill(SKCanvas canvas, SKPaint paint, SKRect rect);
    protected abstract void DrawStroke(SKCanvas canvas, SKPaint paint, SKRect rect);

    #endregion
}
