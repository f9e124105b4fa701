/*
 * Paints one embedded bitmap stretched over the whole canvas on every repaint, and receives touch
 * events whose handler branches on each phase. InitializeComponent loads the XAML, which is
 * expected to attach both handlers to _GridCanvas and the touch effect.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SkiaSharp;
using SkiaSharp.Views.Forms;

using Brivivel.UI.TouchTracking;
using Brivivel.Utilities;

namespace Brivivel.UI.Views
{
    // スクロールする図形

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScrollCanvasView : ContentView
    {
        public ScrollCanvasView()
        {
            InitializeComponent();
        }

        void GridCanvas_OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var info = e.Info;
            var surface = e.Surface;
            var canvas = surface.Canvas;

            // Clearing to transparent first keeps the previous frame from showing through.
            canvas.Clear();

            var name = "Brivivel.Resources.Images.back01.jpg";
            // The bitmap is looked up by resource name through the shared factory on every paint.
            var sKBitmap = SKBitmapFactory.Instance.GetSKBitmap(name);

            float canvasWidth = (float)_GridCanvas.Width;
            float canvasHeight = (float)_GridCanvas.Height;

            // Mapping the full bitmap onto the canvas ignores aspect ratio: an 800x600 image in a
            // 400x400 canvas is scaled by 0.5 horizontally and by about 0.67 vertically.
            var src = SKRect.Create(0, 0,
                                    sKBitmap.Width,
                                    sKBitmap.Height);
            var dest = SKRect.Create(0, 0, canvasWidth, canvasHeight);

            canvas.DrawBitmap(sKBitmap, src, dest);
        }

        void TouchEffect_OnTouchAction(object sender,
                                       TouchActionEventArgs args)
        {
            // Every case holds only a break, so no touch phase changes what is drawn.
            switch (args.Type)
            {
                case TouchActionType.Pressed:

                    break;

                case TouchActionType.Moved:

                    break;

                case TouchActionType.Released:

                    break;

                case TouchActionType.Exited:

                    break;

                case TouchActionType.Cancelled:

                    break;
            }
        }
    }
}
