/*
 * Draws a table of game members onto Skia canvases: one canvas holds a strip of column titles and
 * another holds one row per member. SKColumnInfo describes a column by its kind, title and pixel
 * width. SKDataGridDrawer lays the columns out left to right by summing their widths, and draws
 * each cell by switching on ColumnType and calling SkiaSharpHelper routines. Both draw methods
 * clear their canvas first, so every call repaints the whole surface. DrawRows also sets the
 * height of the hosting SKCanvasView from the member count.
 */
using Model.Game.Data;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System.Collections.Generic;
using Xamarin.Forms;
using Brivivel.Utilities;

namespace Brivivel.UI.Control
{
    public class SKColumnInfo
    {
        /// <summary>
        /// FieldName is not a constructor parameter, so it keeps its empty-string default unless it
        /// is set afterwards.
        /// </summary>
        public SKColumnInfo(ColumnType type, string displayName, int width)
        {
            ColumnType = type;
            DisplayName = displayName;
            Width = width;
        }

        public string DisplayName { get; set; }
        public string FieldName { get; set; } = string.Empty;
        public ColumnType ColumnType { get; set; }
        /// <summary>
        /// Width is both the cell width and the x step to the next column. For example, widths 40
        /// and 120 place the second column at x = 40 and end the row at x = 160.
        /// </summary>
        public int Width { get; set; }
    }

    public class SKDataGridDrawer
    {
        private readonly float _FontSize;
        private readonly float _HeaderHeight;
        private float _ItemHeight;
        private readonly GradientColor _HeaderColor;

        public SKDataGridDrawer(float fontSize, float headerHeight, float itemHeight, GradientColor headerColor = GradientColor.LightBlueBrush)
        {
            _FontSize = fontSize;
            _HeaderHeight = headerHeight;
            _ItemHeight = itemHeight;
            _HeaderColor = headerColor;
        }

        /// <summary>
        /// Every header cell starts at y = 0 and is _HeaderHeight tall. It gets a _HeaderColor fill
        /// and the gray one-pixel border from the short DrawRect overload, with the title centred
        /// in black. An empty column list just leaves the canvas cleared.
        /// </summary>
        public void DrawHeader(SKCanvas canvas, List<SKColumnInfo> columns)
        {
            canvas.Clear();
            var nowX = 0f;
            foreach (var column in columns)
            {
                var nowY = 0f;
                var headerRect = new Rectangle(nowX, nowY, column.Width, _HeaderHeight).ToSKRect();
                // The two-argument DrawRect always adds a gray outline, so the header cells are
                // visibly separated even where the gradient colours match.
                SkiaSharpHelper.DrawRect(canvas, headerRect, _HeaderColor);
                SkiaSharpHelper.DrawText(canvas, headerRect, column.DisplayName, _FontSize, Color.Black);
                nowX += column.Width;
            }
        }

        /// <summary>
        /// Row i spans from i × _ItemHeight to (i + 1) × _ItemHeight. With an item height of 30,
        /// row 2 starts at y = 60. Cells in a row follow the column order given, and each cell's
        /// look depends only on its ColumnType.
        /// </summary>
        public void DrawRows(SKCanvas canvas, List<SKColumnInfo> columns, IList<GameMember> memberList, SKCanvasView skCanvasView)
        {
            // Requests a height of row count × item height, for example 10 members × 30 = 300.
            // This lets the surrounding layout give the view room for every row. An empty list
            // requests a height of 0.
            skCanvasView.HeightRequest = _ItemHeight * memberList.Count;
            canvas.Clear();
            for (var index = 0; index < memberList.Count; index++)
            {
                var member = memberList[index];
                // All rows share one height, so the y position is a plain multiple of the index
                // and needs no running total.
                var nowY = _ItemHeight * index;
                var nowX = 0f;
                foreach (var column in columns)
                {
                    var backgroundRect = new Rectangle(nowX, nowY, column.Width, _ItemHeight).ToSKRect();
                    switch (column.ColumnType)
                    {
                        case ColumnType.OrderNumber:
                            SkiaSharpHelper.DrawRect(canvas, backgroundRect, GradientColor.Transparent);
                            SkiaSharpHelper.DrawText(canvas, backgroundRect, member.OrderNumberString, _FontSize, Color.Black);
                            break;
                        case ColumnType.GradeString:
                            SkiaSharpHelper.DrawRect(canvas, backgroundRect, GradientColor.Transparent);
                            SkiaSharpHelper.DrawText(canvas, backgroundRect, member.GradeString, _FontSize, Color.Black);
                            break;
                        case ColumnType.Name:
                            // The name, position and defense-type cells draw their own coloured
                            // backgrounds, so they skip the transparent DrawRect used by the other
                            // branches.
                            SkiaSharpHelper.DrawMemberNameControl(canvas, member, backgroundRect, _FontSize);
                            break;
                        case ColumnType.DefensePositionName:
                            SkiaSharpHelper.DrawDefensePosition(canvas, member, backgroundRect, _FontSize);
                            break;
                        case ColumnType.DefenseType:
                            SkiaSharpHelper.DrawDefenseType(canvas, member, backgroundRect, _FontSize);
                            break;
                        case ColumnType.Meet:
                        case ColumnType.Power:
                        case ColumnType.Run:
                        case ColumnType.Defense:
                        case ColumnType.Wisdom:
                        case ColumnType.Fastball:
                        case ColumnType.Breakingball:
                        case ColumnType.Control:
                        case ColumnType.Stamina:
                            // The enum member's name is used as the lookup key on member.Player,
                            // so ColumnType.Power asks for "Power". The result is cast to int, so
                            // these abilities must come back as integers.
                            var value = (int)member.Player.GetValue(column.ColumnType.ToString());
                            SkiaSharpHelper.DrawRect(canvas, backgroundRect, GradientColor.Transparent);
                            // The same integer drives both the displayed text and its colour, so
                            // the label and its tint always agree.
                            var text = Converter.AbilityValueToStringConverter.ConvertToString(value);
                            var color = Converter.AbilityValueToBrushConverter.ConvertToBrush(value);
                            SkiaSharpHelper.DrawText(canvas, backgroundRect, text, _FontSize, color);
                            break;
                        case ColumnType.RemainingStaminaString:
                            SkiaSharpHelper.DrawRect(canvas, backgroundRect, GradientColor.Transparent);
                            SkiaSharpHelper.DrawText(canvas, backgroundRect, member.RemainingStaminaString, _FontSize, Color.Black);
                            break;
                        case ColumnType.FielderAbilityTotal:
                        case ColumnType.RunsCreated:
                        case ColumnType.RunsCreated27:
                        case ColumnType.RangeFactor:
                        case ColumnType.PitcherAbilityTotal:
                            SkiaSharpHelper.DrawRect(canvas, backgroundRect, GradientColor.Transparent);
                            // Formats with one decimal place, so 12.345 is shown as "12.3".
                            var doubleValue = (double)member.Player.GetValue(column.ColumnType.ToString());
                            SkiaSharpHelper.DrawText(canvas, backgroundRect, doubleValue.ToString("F1"), _FontSize, Color.Black);
                            break;
                        case ColumnType.AdmissionYearString:
                        case ColumnType.PersonalityKindString:
                        case ColumnType.InitialAbilityString:
                        case ColumnType.DreamString:
                        case ColumnType.SpecialAbilityString:
                        case ColumnType.ThrowTypeAndBoxTypeShort:
                        case ColumnType.BattingAverage:
                        case ColumnType.OnBasePercentage:
                        case ColumnType.SluggingAverage:
                        case ColumnType.OPS:
                        case ColumnType.ScoutFielderEvaluation:
                        case ColumnType.DraftStringForFielder:
                        // The named cases and any other ColumnType share this branch and show the
                        // value's ToString(). A null result would throw NullReferenceException
                        // here.
                        default:
                            SkiaSharpHelper.DrawRect(canvas, backgroundRect, GradientColor.Transparent);
                            var obj = member.Player.GetValue(column.ColumnType.ToString());
                            SkiaSharpHelper.DrawText(canvas, backgroundRect, obj.ToString(), _FontSize, Color.Black);
                            break;
                    }

                    // Moves to the next column's left edge. This runs after the switch, so every
                    // branch advances by the same width.
                    nowX += column.Width;
                }
            }
        }
    }
}
