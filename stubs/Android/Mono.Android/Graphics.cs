// Stand-in for Mono.Android's Android.Graphics: bitmaps and canvases drawn by SkiaSharp, as Android's are by Skia.
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        public Color( byte r, byte g, byte b, byte a = 255 )
        {
            this.R = r; this.G = g; this.B = b; this.A = a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public static Color White => new Color( 255, 255, 255 );
    }

    public sealed class Bitmap
    {
        private Bitmap( SKBitmap bitmap )
        {
            this.SKBitmap = bitmap;
        }

        internal SKBitmap SKBitmap { get; }

        public int Width => this.SKBitmap.Width;
        public int Height => this.SKBitmap.Height;

        public static Bitmap CreateBitmap( int width, int height, Config config )
        {
            if( width <= 0 || height <= 0 ) throw new System.ArgumentException( "width and height must be > 0" );
            return new Bitmap( new SKBitmap( new SKImageInfo( width, height, config.ColorType, SKAlphaType.Premul ) ) );
        }

        public bool Compress( CompressFormat format, int quality, Stream stream )
        {
            using( var data = this.SKBitmap.Encode( format.Format, quality ) )
            {
                if( data == null ) return false;
                data.SaveTo( stream );
                return true;
            }
        }

        public sealed class Config
        {
            private Config( SKColorType colorType ) { this.ColorType = colorType; }
            internal SKColorType ColorType { get; }
            public static Config Argb8888 { get; } = new Config( SKColorType.Rgba8888 );
        }

        public sealed class CompressFormat
        {
            private CompressFormat( SKEncodedImageFormat format ) { this.Format = format; }
            internal SKEncodedImageFormat Format { get; }
            public static CompressFormat Png { get; } = new CompressFormat( SKEncodedImageFormat.Png );
        }
    }

    public class Canvas
    {
        public Canvas( Bitmap bitmap )
        {
            this.SKCanvas = new SKCanvas( bitmap.SKBitmap );
        }

        internal SKCanvas SKCanvas { get; }

        public int Save() => this.SKCanvas.Save();

        public void RestoreToCount( int saveCount ) => this.SKCanvas.RestoreToCount( saveCount );

        public void Translate( float dx, float dy ) => this.SKCanvas.Translate( dx, dy );

        /// <summary>
        /// Clear replaces the pixels, while Android's DrawColor blends in source-over mode, so a
        /// translucent color gives a different result here.
        /// </summary>
        public void DrawColor( Color color ) => this.SKCanvas.Clear( new SKColor( color.R, color.G, color.B, color.A ) );
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable
    {
        public abstract void Draw( Canvas canvas );
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable( Color color )
        {
            this.Color = color;
        }

        public Color Color { get; }

        /// <summary>
        /// Fills the whole canvas because this stub keeps no bounds; Android's ColorDrawable fills
        /// only its bounds.
        /// </summary>
        public override void Draw( Canvas canvas ) => canvas.DrawColor( this.Color );
    }
}
