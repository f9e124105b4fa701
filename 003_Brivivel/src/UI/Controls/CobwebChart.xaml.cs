/*
 * Draws a hexagonal radar chart of six team abilities on a SkiaSharp canvas and shows or hides the
 * grade labels around it. Initialize stores the team, rebinds it to the view and requests a
 * repaint. The paint handler then clears the surface and calls DrawChart, which builds concentric
 * outlines from GetPoints, pulls each outer vertex toward the center with GetDataPoint and turns
 * point lists into paths with CreateHexagonPath. The stored team is the only state the drawing
 * reads, so the chart stays blank until Initialize has run and again after Dispose clears it.
 */
using Brivivel.UI.Control;
using Brivivel.Utilities;
using Model.Game.Data;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Model.Event;
using Common;

namespace Brivivel.UI.Controls
{
    /// <summary>
    /// クモの巣型のパラメータチャートのコントロールです
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CobwebChart : ContentView, IDisposable
    {
        #region 変数・定数
        /// <summary>
        /// Team whose abilities are drawn; DrawChart draws nothing while it is null.
        /// </summary>
        TeamSetting _TeamSetting;

        const float MaxSize = 280.0f;
        /// <summary>
        /// Center of the chart in canvas coordinates; every hexagon point is placed relative to it.
        /// </summary>
        const float OffsetX = 175.0f;
        const float OffsetY = 215.0f;
        #endregion
        #region プロパティ
        #endregion
        #region デリゲート
        #endregion
        #region イベント
        #endregion

        public CobwebChart()
        {
            InitializeComponent();
        }

        public void Dispose()
        {
            // With the team cleared, later paints only clear the canvas, since DrawChart returns
            // early on null.
            _TeamSetting = null;
            BindingContext = null;
        }

        /// <summary>
        /// 新規チームの場合はConstructorで行うのですが、
        /// 評価も行われるのでそれ以外の場所からBindingContextの差し替えを行わないとCobwebChartが反応しないので苦渋の再描画対応
        /// </summary>
        /// <param name="teamSetting"></param>
        /// <param name="isDrawEvaluation">各能力の評価（アルファベット）を表示するか</param>
        public void Initialize(TeamSetting teamSetting, bool showSchoolGrade = false, bool showSchoolGradeForCom = false, bool isDrawEvaluation = true)
        {
            // Resetting to null first makes the next assignment count as a change even when the
            // same team is passed again, so the bindings refresh.
            BindingContext = null;
            BindingContext = teamSetting;
            // The field is set before the repaint request because the paint handler reads it.
            _TeamSetting = teamSetting;
            _SkCanvasView.InvalidateSurface();

            foreach (var evaluation in new[] { _BattingValue, _RunValue, _DefenseValue, _WisdomValue, _PitchingValue, _BenchValue, _Total })
            {
                evaluation.IsVisible = isDrawEvaluation;
            }

            if(showSchoolGrade)
            {
                // Only read when showSchoolGrade is true; for an opponent, its grade is shown with
                // a suffix comparing it to the player's grade held by EVManager.
                if(showSchoolGradeForCom)//相手の場合は差をだし
                {
                    var opponentGrade = teamSetting.SchoolGradeKindByTotal;
                    string gap = "";
                    if(EVManager.Instance.SchoolGradeKind == opponentGrade)
                    {
                        gap = App.GetString("SchoolGradeKind_Same");
                    }
                    else if(EVManager.Instance.SchoolGradeKind < opponentGrade)
                    {
                        // Chosen when the player's grade kind is lower than the opponent's in enum
                        // order.
                        gap = App.GetString("SchoolGradeKind_Over");
                    }
                    else
                    {
                        gap = App.GetString("SchoolGradeKind_Under");
                    }
                    _SchoolGradeText.Text = opponentGrade.GetStringValue() + gap;
                    _SchoolGradeText.IsVisible = true;
                }
                else
                {
                    _SchoolGradeText.Text = EVManager.Instance.SchoolGradeString;
                    _SchoolGradeText.IsVisible = true;
                }
            }
            else
            {
                _SchoolGradeText.IsVisible = false;
            }
        }

        void SkCanvasView_OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var imgInfo = e.Info;
            var canvas = e.Surface.Canvas;
            // Clearing without a color resets the surface to transparent, so the previous frame's
            // chart does not remain.
            canvas.Clear();

            DrawChart(canvas);
        }

        void DrawChart(SKCanvas canvas)
        {
            if (_TeamSetting == null)
                return;

            // Radii step down by 20 from 140 to 20, giving seven outlines; the outermost is the
            // full-scale boundary that the data is scaled against.
            var hexagon1 = CreateHexagonPath(GetPoints(140.0));
            var hexagon2 = CreateHexagonPath(GetPoints(120.0));
            var hexagon3 = CreateHexagonPath(GetPoints(100.0));
            var hexagon4 = CreateHexagonPath(GetPoints(80.0));
            var hexagon5 = CreateHexagonPath(GetPoints(60.0));
            var hexagon6 = CreateHexagonPath(GetPoints(40.0));
            var hexagon7 = CreateHexagonPath(GetPoints(20.0));

            using (SKPaint backgroundPaintStroke = SkiaSharpHelper.CreateSKPaint(SKColors.Gray, SKPaintStyle.Stroke, 1.0f))
            using (SKPaint backgroundPaintFill = SkiaSharpHelper.CreateSKPaint(SKColors.White, SKPaintStyle.Fill))
            {
                // The white fill goes first so the grid lines are drawn over it.
                canvas.DrawPath(hexagon1, backgroundPaintFill);

                //背景のライン
                canvas.DrawPath(hexagon1, backgroundPaintStroke);
                canvas.DrawPath(hexagon2, backgroundPaintStroke);
                canvas.DrawPath(hexagon3, backgroundPaintStroke);
                canvas.DrawPath(hexagon4, backgroundPaintStroke);
                canvas.DrawPath(hexagon5, backgroundPaintStroke);
                canvas.DrawPath(hexagon6, backgroundPaintStroke);
                canvas.DrawPath(hexagon7, backgroundPaintStroke);

                // Starts from the outer vertices, in the order top, upper right, lower right,
                // bottom, lower left, upper left; each one is pulled toward the center by its
                // ability value.
                var dataPoints = GetPoints(140.0);
                dataPoints[0] = GetDataPoint(dataPoints[0], _TeamSetting.Batting);
                dataPoints[1] = GetDataPoint(dataPoints[1], _TeamSetting.Run);
                dataPoints[2] = GetDataPoint(dataPoints[2], _TeamSetting.Defense);
                dataPoints[3] = GetDataPoint(dataPoints[3], _TeamSetting.Wisdom);
                dataPoints[4] = GetDataPoint(dataPoints[4], _TeamSetting.Pitching);
                dataPoints[5] = GetDataPoint(dataPoints[5], _TeamSetting.Bench);
                // The seventh point repeats batting so the path ends where it began and the
                // polygon closes.
                dataPoints[6] = GetDataPoint(dataPoints[6], _TeamSetting.Batting);

                var dataPath = CreateHexagonPath(dataPoints);
                
                // The fill paint is reused, so this change must follow the white fill above; alpha
                // 153 of 255 makes the data area about 60% opaque.
                backgroundPaintFill.Color = SKColors.Red.WithAlpha(153);
                canvas.DrawPath(dataPath, backgroundPaintFill);

                //上から時計回り
                canvas.DrawLine(OffsetX, OffsetY, OffsetX, (float)355.0, backgroundPaintStroke);
                // The axes are drawn after the data fill so they show over it. Each ends at an
                // outer vertex: about 121.2 (140·√3/2) to the side and 70 above or below the
                // center (145 and 285), while 75 and 355 are 140 above and below it.
                canvas.DrawLine(OffsetX, OffsetY, (float)(140.0 * (Math.Sqrt(3.0) / 2.0) + OffsetX), (float)285.0, backgroundPaintStroke);
                canvas.DrawLine(OffsetX, OffsetY, (float)(140.0 * (Math.Sqrt(3.0) / 2.0) + OffsetX), (float)145.0, backgroundPaintStroke);
                canvas.DrawLine(OffsetX, OffsetY, OffsetX, (float)75.0, backgroundPaintStroke);
                canvas.DrawLine(OffsetX, OffsetY, (float)(-140.0 * (Math.Sqrt(3.0) / 2.0) + OffsetX), (float)145.0, backgroundPaintStroke);
                canvas.DrawLine(OffsetX, OffsetY, (float)(-140.0 * (Math.Sqrt(3.0) / 2.0) + OffsetX), (float)285.0, backgroundPaintStroke);
            }
        }

        /// <summary>
        /// Moves to the first point and draws straight segments through the rest without closing
        /// the path, so the outline closes only because callers repeat the first point at the end;
        /// an empty list gives an empty path.
        /// </summary>
        static SKPath CreateHexagonPath(List<Point> points)
        {
            var path = new SKPath();

            for (var i = 0; i < points.Count; i++)
            {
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
        /// <summary>
        /// Scales the vector from the center to basePoint by dataValue / MaxTeamAbilityValue. For
        /// the top vertex (175, 75) and a value half the maximum, the result is (175, 145), halfway
        /// to the center; a value of 0 lands on the center.
        /// </summary>
        Point GetDataPoint(Point basePoint, double dataValue)
        {
            var move = dataValue / Model.Constants.MaxTeamAbilityValue;//データが14超えた場合はチャート範囲外に描画されるので注意

            return new Point((basePoint.X - OffsetX) * move + OffsetX, (basePoint.Y - OffsetY) * move + OffsetY);
        }

        /// <summary>
        /// Returns seven vertices of a regular hexagon of radius r around the center, clockwise on
        /// screen from the top, with the top repeated last. Screen y grows downward, so (0, -r) is
        /// the top; for r = 140 the top is (175, 75) and the upper right vertex about (296.2, 145).
        /// </summary>
        List<Point> GetPoints(double r)
        {
            var points = new List<Point>()
            {
                new Point(0.0, -r),
                new Point(r * (Math.Sqrt(3.0) / 2.0), -r * 0.5),
                new Point(r * (Math.Sqrt(3.0) / 2.0), r * 0.5),
                new Point(0.0, r),
                new Point(-r * (Math.Sqrt(3.0) / 2.0), r * 0.5),
                new Point(-r * (Math.Sqrt(3.0) / 2.0), -r * 0.5),
                new Point(0.0, -r)
            };

            for (var i = 0; i < points.Count; i++)
            {
                // Shifts each vertex from center-relative offsets to canvas coordinates.
                points[i] = new Point(points[i].X + OffsetX, points[i].Y + OffsetY);
            }

            return points;
        }
    }
}
