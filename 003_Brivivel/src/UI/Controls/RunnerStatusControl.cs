/*
 * Draws the diamond and every runner with SkiaSharp, reading GameData from the GameManager passed
 * to Initialize. UpdateControl only invalidates the canvas, and all drawing happens in the
 * PaintSurface handler. Dispose detaches that handler and drops the manager.
 */
using System;
using Brivivel.UI.Control;
using Common;
using Model;
using Model.Game;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Brivivel.UI.Controls
{
    /// <summary>
    /// 走者状況：ダイヤモンド上の各走者の位置。帰塁中の走者は赤、進塁中は黄色で表示する。
    /// </summary>
    public class RunnerStatusControl : ContentView, IDisposable
    {
        private const float ControlLength = 100f;
        private const float DiamondMargin = 8f;
        private const float BaseLength = 8f;
        private const float RunnerRadius = 5f;

        /// <summary>
        /// Black at alpha 100 of 255, a translucent backdrop.
        /// </summary>
        private static readonly SKColor s_BackgroundColor = new SKColor(0, 0, 0, 100);
        private static readonly SKColor s_RunnerColor = new SKColor(0xFF, 0xD0, 0x00);
        private static readonly SKColor s_BackRunnerColor = new SKColor(0xFF, 0x30, 0x30);

        private readonly SKCanvasView _CanvasView;
        private GameManager _GameManager;

        public RunnerStatusControl()
        {
            WidthRequest = ControlLength;
            HeightRequest = ControlLength;
            // With IgnorePixelScaling, e.Info sizes are in device-independent units, matching the
            // constants above.
            _CanvasView = new SKCanvasView { IgnorePixelScaling = true };
            _CanvasView.PaintSurface += CanvasView_OnPaintSurface;
            Content = _CanvasView;
        }

        public void Initialize(GameManager manager)
        {
            _GameManager = manager;
            UpdateControl();
        }

        public void UpdateControl()
        {
            _CanvasView.InvalidateSurface();
        }

        public void Dispose()
        {
            _CanvasView.PaintSurface -= CanvasView_OnPaintSurface;
            _GameManager = null;
        }

        private void CanvasView_OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var canvas = e.Surface.Canvas;
            // Cleared before the null check, so a control with no game data shows an empty
            // surface.
            canvas.Clear();

            var gameData = _GameManager?.GameData;
            if (gameData == null)
            {
                return;
            }

            // Home base sits at the bottom centre and second base at the top, DiamondMargin
            // inside the control.
            var scale = (e.Info.Height - DiamondMargin * 2) / (float)Constants.PointSecondBase.Y;
            // Point (0,0) maps to the bottom centre minus the margin. With height 100, second base
            // lands at y = 100 − 8 − 84 = 8. X uses the same scale, so the diamond keeps its
            // shape.
            SKPoint ToCanvasPoint(MPoint point) =>
                new SKPoint(e.Info.Width / 2f + (float)point.X * scale, e.Info.Height - DiamondMargin - (float)point.Y * scale);

            // The order home, first, second, third lets AddPoly trace the outline, and its default
            // close joins third back to home.
            var bases = new[] { Constants.PointHomeBase, Constants.PointFirstBase, Constants.PointSecondBase, Constants.PointThirdBase };

            using (var paint = SkiaSharpHelper.CreateSKPaint(s_BackgroundColor))
            {
                canvas.DrawRect(0, 0, e.Info.Width, e.Info.Height, paint);
            }

            using (var paint = SkiaSharpHelper.CreateSKPaint(SKColors.White, SKPaintStyle.Stroke, 1))
            using (var path = new SKPath())
            {
                path.AddPoly(Array.ConvertAll(bases, ToCanvasPoint));
                canvas.DrawPath(path, paint);
            }

            using (var paint = SkiaSharpHelper.CreateSKPaint(SKColors.White))
            {
                foreach (var basePoint in bases)
                {
                    var center = ToCanvasPoint(basePoint);
                    // Save and Restore keep the 45° turn around each base centre from affecting
                    // later drawing.
                    canvas.Save();
                    canvas.RotateDegrees(45, center.X, center.Y);
                    canvas.DrawRect(center.X - BaseLength / 2, center.Y - BaseLength / 2, BaseLength, BaseLength, paint);
                    canvas.Restore();
                }
            }

            foreach (var status in gameData.AllRunnerStatus)
            {
                // Runners without a position are skipped.
                if (status.Point == null)
                {
                    continue;
                }

                using (var paint = SkiaSharpHelper.CreateSKPaint(status.BackRun ? s_BackRunnerColor : s_RunnerColor))
                {
                    var center = ToCanvasPoint(status.Point);
                    canvas.DrawCircle(center.X, center.Y, RunnerRadius, paint);
                }
            }
        }
    }
}
