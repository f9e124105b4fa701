/*
 * Static SkiaSharp drawing helpers used by the grid drawer. They build paints and gradient
 * shaders, fill and outline rectangles, centre text in a rectangle using an embedded font, and
 * compose the member-name, defense-position and defense-type cells. A GradientColor is turned into
 * a GradientModel by GradientModelFactory, and then into a shader by CreateShader, whose geometry
 * follows the target rectangle. The static constructor loads one typeface that DrawText reuses.
 * Player images come from SKBitmapFactory's cache, and each paint is created per call and disposed
 * inside a using block.
 */
using System;
using System.Reflection;
using Common;
using Model;
using Model.Game.Data;
using Model.Game.Enum;
using Model.PlayerData.Enum;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Brivivel.UI.Converter;
using Brivivel.Utilities;
using Xamarin.Forms;
using Rectangle = Xamarin.Forms.Rectangle;
using Size = Xamarin.Forms.Size;

namespace Brivivel.UI.Control
{
    public static class SkiaSharpHelper
    {
        /// <summary>
        /// Set once by the static constructor and shared by every DrawText call and its shadow
        /// paint.
        /// </summary>
        private static readonly SKTypeface s_Typeface;
        /// <summary>
        /// Source region inside each player image: 25 × 28 pixels starting at (11, 10). It is drawn
        /// at the same size, so the crop is not scaled.
        /// </summary>
        private static Rectangle MemberNameImageClippingRect { get; set; } = new Rectangle(11, 10, 25, 28);
        /// <summary>
        /// Prefix for embedded image resource names; GetPlayerImage appends the breed name and
        /// ".png".
        /// </summary>
        private const string ResourcePath = "Brivivel.Resources.Images.";

        static SkiaSharpHelper()
        {
            var iconFont = $@"Brivivel.Resources.Fonts.NotoSansJP-Regular.otf";
            // The font is read from the assembly that defines GradientColor, so the .otf must be
            // embedded in that assembly under this exact resource name.
            s_Typeface = SKTypeface.FromStream(new SKManagedStream(typeof(GradientColor).GetTypeInfo().Assembly.GetManifestResourceStream(iconFont)));
        }

        public static float GetRadius(SKRect rect)
        {
            // Half of the shorter side minus one pixel. A 40 × 30 rectangle gives 14.
            return (float)Math.Min(rect.Width, rect.Height) / 2 - 1;
        }

        public static SKPaint CreateSKPaint(SKPaintStyle style = SKPaintStyle.Fill, float strokeWidth = 0)
        {
            return CreateSKPaint(SKColors.Black, style, strokeWidth);
        }

        public static SKPaint CreateSKPaint(SKColor color, SKPaintStyle style = SKPaintStyle.Fill, float strokeWidth = 0)
        {
            return new SKPaint()
            {
                IsAntialias = true,
                Color = color,
                Style = style,
                StrokeWidth = strokeWidth
            };
        }

        /// <summary>
        /// Liner runs from the rectangle's top to its bottom at the same x, so colours change only
        /// vertically. Radial shifts the centre up and left by half the radius and grows the radius
        /// by half. For a 100 × 60 rectangle at the origin, the radius is 29, the centre is (35.5,
        /// 15.5) and the gradient radius is 43.5. Any other type returns null, which leaves the
        /// paint without a shader.
        /// </summary>
        public static SKShader CreateShader(GradientModel gradientModel, SKRect rect)
        {
            switch (gradientModel.ShaderType)
            {
                case ShaderType.Liner:
                    return SKShader.CreateLinearGradient(
                        new SKPoint(rect.Left, rect.Top),
                        new SKPoint(rect.Left, rect.Bottom),
                        gradientModel.Colors,
                        gradientModel.ColorPos,
                        SKShaderTileMode.Clamp);
                case ShaderType.Radial:
                    var radius = GetRadius(rect);
                    return SKShader.CreateRadialGradient(
                        new SKPoint(rect.MidX - radius * 0.5f, rect.MidY - radius * 0.5f),
                        radius + radius * 0.5f,
                        gradientModel.Colors,
                        gradientModel.ColorPos,
                        SKShaderTileMode.Clamp
                    );
                default:
                    return null;
            }
        }

        /// <summary>
        /// Uses a transparent background and a 1-pixel gray border. Because the border is not
        /// transparent, the early return never applies, so every call draws at least an outline.
        /// </summary>
        public static void DrawRect(SKCanvas canvas, SKRect rect, GradientColor backGradientColor)
        {
            DrawRect(canvas, rect, backGradientColor, Color.Transparent, Color.Gray, 1);
        }

        public static void DrawRect(SKCanvas canvas, SKRect rect, GradientColor backGradientColor, Color backgroundColor, Color borderColor, float strokeWidth)
        {
            var gradient = GradientModelFactory.Instance.CreateGradientModel(backGradientColor);
            // Skips all drawing only when nothing could show: no gradient, and both colours
            // transparent.
            if (gradient == null && backgroundColor == Color.Transparent && borderColor == Color.Transparent)
            {
                return;
            }

            using (var paint = CreateSKPaint())
            {
                // A gradient shader takes priority, and backgroundColor is used only when the
                // GradientColor has no model.
                if (gradient != null)
                {
                    paint.Shader = CreateShader(gradient, rect);
                }
                else
                {
                    paint.Color = backgroundColor.ToSKColor();
                }

                canvas.DrawRect(rect, paint);
            }

            // A stroke width below 0.01 counts as no border, so the fill is kept and the outline
            // is skipped.
            if (strokeWidth < 0.01)
            {
                return;
            }

            using (var paint = CreateSKPaint(borderColor.ToSKColor(), SKPaintStyle.Stroke, strokeWidth))
            {
                canvas.DrawRect(rect, paint);
            }
        }

        /// <summary>
        /// Centres text by measuring its glyph bounds, which are relative to the baseline origin.
        /// It then moves the origin so the midpoint of those bounds lands on the rectangle's
        /// midpoint. With a rectangle midpoint of (50, 20) and a bounds midpoint of (30, −7), the
        /// text is drawn at (20, 27). Null or empty text draws nothing.
        /// </summary>
        public static void DrawText(SKCanvas canvas, SKRect rect, string text, float fontSize, Color color, GradientColor gradientColor = GradientColor.Transparent, bool isBold = false, bool hasShadow = false)
        {
            void SetFont(SKPaint skPaint)
            {
                skPaint.Typeface = s_Typeface;
                skPaint.TextSize = fontSize;
                skPaint.FakeBoldText = isBold;
            }

            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            using (var paint = CreateSKPaint())
            {
                SetFont(paint);
                var textBounds = new SKRect();
                paint.MeasureText(text, ref textBounds);
                var xText = rect.MidX - textBounds.MidX;
                var yText = rect.MidY - textBounds.MidY;
                // Moves the measured bounds to where the glyphs will actually be drawn, so a text
                // gradient spans the visible letters rather than the area around the origin.
                textBounds.Offset(xText, yText);

                if (gradientColor == GradientColor.Transparent)
                {
                    // The plain colour is applied as a solid shader instead of paint.Color.
                    paint.Shader = SKShader.CreateColor(color.ToSKColor());
                }
                else
                {
                    var gradient = GradientModelFactory.Instance.CreateGradientModel(gradientColor);
                    paint.Shader = CreateShader(gradient, textBounds);
                }

                if (hasShadow)
                {
                    using (var shadowPaint = CreateSKPaint(SKColors.Black))
                    {
                        SetFont(shadowPaint);
                        shadowPaint.Shader = SKShader.CreateColor(SKColors.Black);
                        // The shadow offset grows with font size: 3 pixels from 70 up, 2 from 30
                        // up, otherwise 1. A size of 24 gives 1.
                        var shadowValue = fontSize >= 70 ? 3 : fontSize >= 30 ? 2 : 1;
                        // The shadow is drawn before the main text so the text lands on top of it.
                        canvas.DrawText(text, xText + shadowValue, yText + shadowValue, shadowPaint);
                    }
                }

                canvas.DrawText(text, xText, yText, paint);
            }
        }

        /// <summary>
        /// The background colour comes from the defense type including sub-positions. The name is
        /// centred in the area starting 15 pixels right of the cell's left edge, so it clears the
        /// portrait. The cropped portrait is drawn 3 pixels in from the left and aligned to the
        /// top.
        /// </summary>
        public static void DrawMemberNameControl(SKCanvas canvas, GameMember member, SKRect backgroundRect, float fontSize)
        {
            var colorBackground = PositionToBrushConverter.ConvertDefenseTypeToBrush(member.DefenseTypeIncludingSubPos);
            DrawRect(canvas, backgroundRect, colorBackground);
            var nameRect = new SKRect(backgroundRect.Left + 15, backgroundRect.Top, backgroundRect.Right, backgroundRect.Bottom);
            DrawText(canvas, nameRect, member.Name, fontSize, Color.Black);
            var playerImageXOffSet = backgroundRect.Left + 3;
            var image = GetPlayerImage(member.BreedType);
            canvas.DrawBitmap(image, MemberNameImageClippingRect.ToSKRect(),
                SKRect.Create(playerImageXOffSet, backgroundRect.Top, (float)MemberNameImageClippingRect.Width, (float)MemberNameImageClippingRect.Height), null);
        }

        public static void DrawDefensePosition(SKCanvas canvas, GameMember member, SKRect backgroundRect, float fontSize)
        {
            // The background follows the position converted to a defense type, while the text
            // colour follows how well the member fits that position.
            var colorBackground = PositionToBrushConverter.ConvertDefenseTypeToBrush(DefensePositionHelper.ConvertDefenseType(member.DefensePosition));
            DrawRect(canvas, backgroundRect, colorBackground);
            var color = DefenseFitTypeToBrushConverter.ConvertBrush(member.DefenseFitType);
            DrawText(canvas, backgroundRect, member.DefensePositionName, fontSize, color);
        }

        public static void DrawDefenseType(SKCanvas canvas, GameMember member, SKRect backgroundRect, float fontSize)
        {
            var colorBackground = PositionToBrushConverter.ConvertDefenseTypeToBrush(member.DefenseTypeIncludingSubPos);
            DrawRect(canvas, backgroundRect, colorBackground);
            DrawText(canvas, backgroundRect, member.DefenseTypeString, fontSize, Color.Black);
        }

        public static SKBitmap GetPlayerImage(BreedType type)
        {
            // The resource name is the prefix plus the BreedType's enum name and ".png", so each
            // breed needs an embedded image with exactly that name.
            var path = ResourcePath + $@"{type}.png";
            return SKBitmapFactory.Instance.GetSKBitmap(path);
        }
    }
}
