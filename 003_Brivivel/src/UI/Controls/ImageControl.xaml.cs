/*
 * Draws an embedded bitmap, chosen by resource name, on a SkiaSharp canvas and resizes the view to
 * match the drawn size, optionally mirrored horizontally. The size comes from Magnification, or
 * from a requested width or height that keeps the aspect ratio. Taps raise Clicked once
 * EnabledClicked has been set to true.
 */
using System;
using Brivivel.Utilities;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageControl : ContentView
    {
        public static readonly BindableProperty FlippingProperty = BindableProperty.Create(
                    nameof(PlayerImage.Flipping),
                    typeof(bool),
                    typeof(PlayerImage),
                    defaultValue: false);

        /// <summary>
        /// Applies only when neither ImageWidthRequest nor ImageHeightRequest is above 0.01.
        /// </summary>
        public float Magnification { get; set; } = 1f;


        public ImageControl()
        {
            this.InitializeComponent();
        }


        public event EventHandler Clicked;

        public bool Flipping
        {
            get => (bool)this.GetValue(FlippingProperty);
            set => this.SetValue(FlippingProperty, value);
        }

        public double ImageWidthRequest { get; set; }

        public double ImageHeightRequest { get; set; }

        public string Source { get; set; }

        public bool EnabledClicked
        {
            set
            {
                // Setting false does nothing and removes no recognizer that is already attached.
                if (!value) {
                    return;
                }

                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += this.OnTapped;
                this._MainGrid.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }


        private void SkCanvasView_OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKImageInfo info = e.Info;
            SKCanvas canvas = e.Surface.Canvas;

            this.DrawBitmap(canvas, info);
        }

        private void OnTapped(object sender, EventArgs e)
        {
            this.Clicked?.Invoke(this, e);
        }


        protected virtual void DrawBitmap(SKCanvas canvas, SKImageInfo info)
        {
            canvas.Clear();

            // Source is a file name relative to the embedded images namespace.
            string path = "Brivivel.Resources.Images." + this.Source;
            SKBitmap baseImage = SKBitmapFactory.Instance.GetSKBitmap(path);
            float width = baseImage.Width * this.Magnification;
            float height = baseImage.Height * this.Magnification;

            // 幅のみ指定されている場合
            if (this.ImageWidthRequest > 0.01) {
                float magnification = (float)this.ImageWidthRequest / baseImage.Width;
                width = (float)this.ImageWidthRequest;
                height = baseImage.Height * magnification;
            }
            // 高さのみ指定されている場合
            if (this.ImageHeightRequest > 0.01) {
                float magnification = (float)this.ImageHeightRequest / baseImage.Height;
                height = (float)this.ImageHeightRequest;
                width = baseImage.Width * magnification;
            }

            // サイズを固定
            this.WidthRequest = width;
            this.HeightRequest = height;

            if (this.Flipping) {
                // 画像を横方向で反転
                canvas.Scale(-1, 1, width / 2f, 0f);
            }

            // The whole bitmap is stretched into a destination rectangle starting at the top-left
            // corner with the computed width and height.
            canvas.DrawBitmap(baseImage, SKRect.Create(0, 0, baseImage.Width, baseImage.Height), SKRect.Create(0, 0, width, height), null);
        }
    }
}
