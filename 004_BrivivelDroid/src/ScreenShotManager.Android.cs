/*
 * Renders the current activity's window decor view into a bitmap and returns it as PNG bytes. The
 * static Activity must be set before GetScreenShotBytes is called, and any failure, including an
 * unset Activity, yields null.
 */
using System;
using System.IO;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Brivivel.Services;

namespace Brivivel.Droid
{
    public class ScreenShotService : IScreenShotService
    {
        public static Activity Activity { get; set; }

        public byte[] GetScreenShotBytes() {
            try {
                if ( Activity == null ) {
                    // The catch below turns this into a null return, so callers never see the
                    // exception.
                    throw new Exception(
                        "You have to set ScreenShotManager.Activity in your Android project" );
                }

                View view = Activity.Window.DecorView;
                // Re-measures at the view's current measured size with exact specs, so the layout
                // pass keeps that size.
                view.Measure(
                    View.MeasureSpec.MakeMeasureSpec( view.MeasuredWidth, MeasureSpecMode.Exactly ),
                    View.MeasureSpec.MakeMeasureSpec( view.MeasuredHeight,
                        MeasureSpecMode.Exactly ) );
                view.Layout( 0, 0, view.MeasuredWidth, view.MeasuredHeight );

                Bitmap image = Bitmap.CreateBitmap( view.MeasuredWidth, view.MeasuredHeight,
                    Bitmap.Config.Argb8888 );
                Canvas canvas = new Canvas( image );
                Drawable drawable = view.Background;
                // Drawn before the view so content paints over the background.
                drawable?.Draw( canvas );
                view.Draw( canvas );

                using ( MemoryStream stream = new MemoryStream() ) {
                    // PNG is lossless, so the quality value of 0 does not reduce fidelity.
                    image.Compress( Bitmap.CompressFormat.Png, 0, stream );
                    return stream.ToArray();
                }
            }
            catch {
                return null;
            }
        }
    }
}
