using SkiaSharp;

namespace Brivivel.UI.Controls;

/// <summary>
/// A rectangle, rounded when CornerRadius is set.
/// </summary>
public class GradientRect : GradientShape
{
    protected override void DrawFill(SKCanvas canvas, SKPaint paint, SKRect rect)
    {
        DrawRect(canvas, paint, rect);
    }

    /// <summary>
    /// Strokes are centred on the path, so the rectangle is inset by half the width to keep the
    /// whole border inside the canvas.
    /// </summary>
    protected override void DrawStroke(SKCanvas canvas, SKPaint paint, SKRect rect)
    {
        rect.Inflate(-paint.StrokeWidth / 2, -paint.StrokeWidth / 2);
        DrawRect(canvas, paint, rect);
    }

    private void DrawRect(SKCanvas canvas, SKPaint paint, SKRect rect)
    {
        if (CornerRadius > 0)
        {
            canvas.DrawRoundRect(rect, CornerRadius, CornerRadius, paint);
        }
        else
        {
            canvas.DrawRect(rect, paint);
        }
    }
}
