using Brivivel.UI.Control;
using SkiaSharp;

namespace Brivivel.UI.Controls;

/// <summary>
/// A circle centred in the control; its radius keeps fill and border just inside the shorter
/// side.
/// </summary>
public class GradientCircle : GradientShape
{
    protected override void DrawFill(SKCanvas canvas, SKPaint paint, SKRect rect)
    {
        canvas.DrawCircle(rect.MidX, rect.MidY, SkiaSharpHelper.GetRadius(rect), paint);
    }

    protected override void DrawStroke(SKCanvas canvas, SKPaint paint, SKRect rect)
    {
        canvas.DrawCircle(rect.MidX, rect.MidY, SkiaSharpHelper.GetRadius(rect), paint);
    }
}
