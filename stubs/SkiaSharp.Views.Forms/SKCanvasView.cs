// Stand-in for SkiaSharp.Views.Forms.SKCanvasView: a view that paints itself with SkiaSharp on a raster surface of its size.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        public static readonly BindableProperty IgnorePixelScalingProperty =
            BindableProperty.Create(nameof(IgnorePixelScaling), typeof(bool), typeof(SKCanvasView), false,
                propertyChanged: (bindable, oldValue, newValue) => ((SKCanvasView)bindable).InvalidateSurface());

        private bool _Painting;

        /// <summary>true: the surface is measured in device-independent units; false: in device pixels.</summary>
        public bool IgnorePixelScaling
        {
            get => (bool)GetValue(IgnorePixelScalingProperty);
            set => SetValue(IgnorePixelScalingProperty, value);
        }

        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        /// <summary>
        /// Draws the view now: raises PaintSurface with a raster surface of the view's size. A view
        /// without a size yet is drawn after its first size allocation; a call from inside a paint
        /// handler is ignored.
        /// </summary>
        public void InvalidateSurface()
        {
            if (_Painting || Width <= 0 || Height <= 0)
            {
                return;
            }

            double scale = IgnorePixelScaling ? 1d : Device.Info.ScalingFactor;
            int width = (int)Math.Ceiling(Width * scale);
            int height = (int)Math.Ceiling(Height * scale);

            var info = new SKImageInfo(width, height, SKImageInfo.PlatformColorType, SKAlphaType.Premul);
            using (var surface = SKSurface.Create(info))
            {
                _Painting = true;
                try
                {
                    PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
                    surface.Canvas.Flush();
                }
                finally
                {
                    _Painting = false;
                }
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }
}
