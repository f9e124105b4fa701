/*
 * Renders a string centred on the gradient-rect surface, either in one solid colour or filled with
 * a gradient stretched across the text's own bounds, with an optional black drop shadow
 * underneath. Bindable properties hold the settings, and a single embedded typeface is loaded once
 * for every instance. On each paint the base draws its rectangle first, then DrawText measures the
 * string, centres it, chooses the shader, draws the shadow and draws the text on top.
 */
using System.Reflection;
using Brivivel.UI.Control;
using Brivivel.Utilities;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Brivivel.UI.Controls
{
    public class GradientText : GradientRect
    {
        public static readonly BindableProperty TextProperty =
                BindableProperty.Create(
                    nameof(Text),
                    typeof(string),
                    typeof(GradientText),
                    string.Empty,
                    propertyChanged: (bindable, oldValue, newValue) => {
                        var control = (GradientText)bindable;
                        if (control.Initialized) {
                            control.InvalidateSurface();
                        }
                    });

        public static readonly BindableProperty FontSizeProperty =
                BindableProperty.Create(
                    nameof(FontSize),
                    typeof(float),
                    typeof(GradientText),
                    19f);

        public static readonly BindableProperty IsBoldProperty =
                BindableProperty.Create(
                    nameof(IsBold),
                    typeof(bool),
                    typeof(GradientText),
                    false);

        public static readonly BindableProperty HasShadowProperty =
                BindableProperty.Create(
                    nameof(HasShadow),
                    typeof(bool),
                    typeof(GradientText),
                    false);

        public static readonly BindableProperty TextColorProperty =
                BindableProperty.Create(
                    nameof(TextColor),
                    typeof(Color),
                    typeof(GradientText),
                    Color.Black);

        public static readonly BindableProperty TextGradientColorProperty =
                BindableProperty.Create(
                    nameof(TextGradientColor),
                    typeof(GradientColor),
                    typeof(GradientText),
                    GradientColor.Transparent);

        /// <summary>
        /// Shared by every instance and every paint; it is assigned once in the static constructor.
        /// </summary>
        private static readonly SKTypeface _Typeface;


        public GradientText()
        {
            this.BorderColor = Color.Transparent;
        }

        static GradientText()
        {
            string name = "Brivivel.Resources.Fonts.NotoSansJP-Regular.otf";
            // Reads the font from a resource embedded in the assembly that holds GradientColor and
            // wraps the stream so SkiaSharp can load typeface index 0.
            _Typeface = SKTypeface.FromStream(
                        new SKManagedStream(typeof(GradientColor).GetTypeInfo().Assembly.GetManifestResourceStream(name)),
                        0);
        }


        public string Text
        {
            get => (string)this.GetValue(TextProperty);
            set => this.SetValue(TextProperty, value);
        }

        public float FontSize
        {
            get => (float)this.GetValue(FontSizeProperty);
            set => this.SetValue(FontSizeProperty, value);
        }

        public bool IsBold
        {
            get => (bool)this.GetValue(IsBoldProperty);
            set => this.SetValue(IsBoldProperty, value);
        }

        public bool HasShadow
        {
            get => (bool)this.GetValue(HasShadowProperty);
            set => this.SetValue(HasShadowProperty, value);
        }

        public Color TextColor
        {
            get => (Color)this.GetValue(TextColorProperty);
            set => this.SetValue(TextColorProperty, value);
        }

        public GradientColor TextGradientColor
        {
            get { return (GradientColor)this.GetValue(TextGradientColorProperty); }
            set { this.SetValue(TextGradientColorProperty, value); }
        }


        protected override void PaintSurface(SKCanvas canvas, SKImageInfo info)
        {
            // The base rectangle is painted first so the text lands on top of it.
            base.PaintSurface(canvas, info);

            using (SKPaint paint = SkiaSharpHelper.CreateSKPaint(
                        SKPaintStyle.Fill,
                        strokeWidth: 0f)) {
                this.DrawText(paint, info, canvas, this.Text);
            }
        }

        private void DrawText(SKPaint paint, SKImageInfo info, SKCanvas canvas, string text)
        {
            // Null or empty text leaves only the base rectangle on the surface.
            if (string.IsNullOrEmpty(text)) {
                return;
            }

            // The font has to be set before measuring, or the bounds would reflect the paint's
            // default size and typeface.
            this.SetFont(paint);
            var textBounds = new SKRect();
            paint.MeasureText(text, ref textBounds);
            // MeasureText returns bounds relative to the baseline origin, so subtracting their
            // midpoint centres the glyphs; for example, a 200-wide surface with bounds from 0 to
            // 100 gives MidX 50 and xText 50, so the text spans 50 to 150.
            float xText = info.Width / 2f - textBounds.MidX;
            float yText = info.Height / 2f - textBounds.MidY;

            // Shader
            textBounds.Offset(xText, yText);
            // Moving the bounds to where the text will actually be drawn makes the gradient run
            // across the visible glyphs rather than around the origin. Transparent serves as the
            // "no gradient" marker and selects the solid TextColor.
            if (this.TextGradientColor == GradientColor.Transparent) {
                paint.Shader = SKShader.CreateColor(this.TextColor.ToSKColor());
            }
            else {
                GradientModel gradientModel = GradientModelFactory.Instance.CreateGradientModel(this.TextGradientColor);
                paint.Shader = SkiaSharpHelper.CreateShader(gradientModel, textBounds);
            }

            // Shadow
            if (this.HasShadow) {
                using (SKPaint shadowPaint = SkiaSharpHelper.CreateSKPaint(SKColors.Black, SKPaintStyle.Fill, 0f)) {
                    // The shadow uses the same font settings so its glyphs match the main text
                    // exactly.
                    this.SetFont(shadowPaint);
                    shadowPaint.Shader = SKShader.CreateColor(SKColors.Black);

                    // The shadow offset grows with the font size: 3 pixels from 70 up, 2 from 30
                    // up, otherwise 1, so the default size of 19 gives a 1-pixel offset down and
                    // to the right.
                    float quantity = this.FontSize >= 70 ?
                        3 :
                        this.FontSize >= 30 ?
                            2 :
                            1;
                    canvas.DrawText(text, xText + quantity, yText + quantity, shadowPaint);
                }
            }

            // Drawn after the shadow so that the main text covers it.
            canvas.DrawText(text, xText, yText, paint);
        }

        private void SetFont(SKPaint paint)
        {
            paint.Typeface = _Typeface;
            paint.TextSize = this.FontSize;
            paint.FakeBoldText = this.IsBold;
        }
    }
}
