/*
 * Draws a small baseball field and shows the current game state on it. A SkiaSharp canvas paints
 * the foul lines, the pitcher's plate and four diamond-shaped bases at fixed coordinates whenever
 * it raises its paint event. UpdateControl pushes a GameData snapshot into the XAML child
 * elements. It toggles the out-count indicators, binds nine defense slots to the members at fixed
 * positions and flips each one by throwing hand, and shows or hides three runner slots. The drawn
 * ground does not depend on GameData, so UpdateControl does not touch the canvas.
 */
using System;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brivivel.UI.Control;
using Brivivel.Utilities;
using Model.Game.Data;
using SkiaSharp.Views.Forms;

namespace Brivivel.UI.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmallGroundViewControl : ContentView
    {
        /// <summary>
        /// Edge length of each base square in canvas units; CreateBasePath derives every corner
        /// offset from it.
        /// </summary>
        private const double BaseSize = 20d;

        public SmallGroundViewControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Safe to call repeatedly, since each call overwrites visibility and bindings. An OutCount
        /// outside 0 to 3 matches no branch and leaves the out indicators as the previous call set
        /// them.
        /// </summary>
        public void UpdateControl(GameData gameData)
        {
            if (gameData.OutCount == 0)
            {
                this._OutCount1.IsVisible = false;
                this._OutCount2.IsVisible = false;
                this._ChangeText.IsVisible = false;
            }
            else if (gameData.OutCount == 1)
            {
                this._OutCount1.IsVisible = true;
                this._OutCount2.IsVisible = false;
                this._ChangeText.IsVisible = false;
            }
            else if (gameData.OutCount == 2)
            {
                this._OutCount1.IsVisible = true;
                this._OutCount2.IsVisible = true;
                this._ChangeText.IsVisible = false;
            }
            else if (gameData.OutCount == 3)
            {
                this._OutCount1.IsVisible = true;
                this._OutCount2.IsVisible = true;
                // At three outs both indicators stay lit and _ChangeText is shown as well.
                this._ChangeText.IsVisible = true;
            }

            // 守備
            this._Defense1.BindingContext = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Pitcher);
            // Slots map to positions in the usual scoring order, so _Defense1 is the pitcher and
            // _Defense9 is right field.
            this._Defense2.BindingContext = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Catcher);
            this._Defense3.BindingContext = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.First);
            this._Defense4.BindingContext = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Second);
            this._Defense5.BindingContext = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Third);
            this._Defense6.BindingContext = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Short);
            this._Defense7.BindingContext = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Left);
            this._Defense8.BindingContext = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Center);
            this._Defense9.BindingContext = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Right);

            // GetDefenseMember is called again and Player is dereferenced, so a null member or a
            // null Player at any position throws NullReferenceException here.
            this._Defense1.Flipping = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Pitcher).Player.IsLeftThrow;
            this._Defense2.Flipping = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Catcher).Player.IsLeftThrow;
            this._Defense3.Flipping = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.First).Player.IsLeftThrow;
            this._Defense4.Flipping = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Second).Player.IsLeftThrow;
            this._Defense5.Flipping = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Third).Player.IsLeftThrow; 
            this._Defense6.Flipping = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Short).Player.IsLeftThrow;
            this._Defense7.Flipping = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Left).Player.IsLeftThrow;
            this._Defense8.Flipping = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Center).Player.IsLeftThrow;
            this._Defense9.Flipping = gameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Right).Player.IsLeftThrow;

            // ランナー
            if (gameData.FirstRunnerMember != null)
            {
                this._Runner1.BindingContext = gameData.FirstRunnerMember;
                this._Runner1.IsVisible = true;
            }
            else
            {
                // A hidden runner keeps its old BindingContext; it is replaced only when that base
                // is occupied again.
                this._Runner1.IsVisible = false;
            }
            if (gameData.SecondRunnerMember != null)
            {
                this._Runner2.BindingContext = gameData.SecondRunnerMember;
                this._Runner2.IsVisible = true;
            }
            else
            {
                this._Runner2.IsVisible = false;
            }
            if (gameData.ThirdRunnerMember != null)
            {
                this._Runner3.BindingContext = gameData.ThirdRunnerMember;
                this._Runner3.IsVisible = true;
            }
            else
            {
                this._Runner3.IsVisible = false;
            }
        }

        /// <summary>
        /// Clears before drawing so nothing from an earlier paint remains under the redrawn field.
        /// </summary>
        private void SkCanvasView_OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKImageInfo info = e.Info;
            SKSurface surface = e.Surface;
            SKCanvas canvas = surface.Canvas;

            canvas.Clear();

            this.DrawGround(canvas);
        }

        private void DrawGround(SKCanvas canvas)
        {
            // Coordinates are fixed canvas units with home plate at (150, 220); they are not
            // scaled to the canvas size. Both paints are disposed when the using block ends.
            using (var strokePaint = SkiaSharpHelper.CreateSKPaint(SKColors.White, SKPaintStyle.Stroke, 2))
            using (var fillPaint = SkiaSharpHelper.CreateSKPaint(SKColors.White, SKPaintStyle.Fill))
            {
                // The foul lines rise at 45 degrees from home plate to (300, 70) on the right and
                // (0, 70) on the left.
                canvas.DrawLine(new SKPoint(150, 220), new SKPoint(300, 70), strokePaint);
                canvas.DrawLine(new SKPoint(150, 220), new SKPoint(0, 70), strokePaint);
                // After the foul lines, the same stroke paint is reused as a thin black outline
                // for the plate and the bases.
                strokePaint.StrokeWidth = 1;
                strokePaint.Color = SKColors.Black;

                // The pitcher's plate spans x 140 to 160 and y 145 to 155, centred on x 150. It is
                // filled white and then outlined.
                canvas.DrawRect(140, 145, 20, 10, fillPaint);
                canvas.DrawRect(140, 145, 20, 10, strokePaint);

                // 本塁
                SKPath homeBasePath = CreateBasePath(new Point(150, 220));
                // Fill comes before stroke so the outline is drawn on top and stays visible.
                canvas.DrawPath(homeBasePath, fillPaint);
                canvas.DrawPath(homeBasePath, strokePaint);

                // 一塁
                SKPath firstBasePath = CreateBasePath(new Point(210, 160));
                // First base sits 60 right of and 60 above home plate, on the right foul line.
                // Third base at (90, 160) mirrors it, and second base at (150, 100) closes the
                // diamond.
                canvas.DrawPath(firstBasePath, fillPaint);
                canvas.DrawPath(firstBasePath, strokePaint);

                // 二塁
                SKPath secondBasePath = CreateBasePath(new Point(150, 100));
                canvas.DrawPath(secondBasePath, fillPaint);
                canvas.DrawPath(secondBasePath, strokePaint);

                // 三塁
                SKPath thirdBasePath = CreateBasePath(new Point(90, 160));
                canvas.DrawPath(thirdBasePath, fillPaint);
                canvas.DrawPath(thirdBasePath, strokePaint);
            }
        }

        /// <summary>
        /// Builds a square rotated 45 degrees with its bottom corner at basePoint. With BaseSize 20
        /// the offset is 20/√2 ≈ 14.14, so home plate gives (150,220), (164.14,205.86),
        /// (150,191.72), (135.86,205.86) and back to (150,220). The path is closed by repeating the
        /// first point rather than by calling Close.
        /// </summary>
        private static SKPath CreateBasePath(Point basePoint)
        {
            // ベースの形になるポイントを生成
            Point[] points = new Point[]{
                new Point(basePoint.X, basePoint.Y),
                new Point(basePoint.X + BaseSize * (1 / Math.Sqrt(2)), basePoint.Y - BaseSize * (1 / Math.Sqrt(2))),
                new Point(basePoint.X, basePoint.Y - BaseSize * (2 / Math.Sqrt(2))),
                new Point(basePoint.X - BaseSize * (1 / Math.Sqrt(2)), basePoint.Y - BaseSize * (1 / Math.Sqrt(2))),
                new Point(basePoint.X, basePoint.Y),
            };

            SKPath path = new SKPath();
            for (int i = 0; i < points.Length; i++)
            {
                // The first point starts the contour with MoveTo; every later point adds a LineTo
                // segment.
                if (i == 0)
                {
                    path.MoveTo(points[0].ToSKPoint());
                }
                else
                {
                    path.LineTo(points[i].ToSKPoint());
                }
            }

            return path;
        }
    }
}
