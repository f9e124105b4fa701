/*
 * Picks a GradientColor brush for a batting result: hits, four-ball or dead-ball and sacrifice
 * results each get a group colour, Invalid is left clear, and the rest are gray.
 */
using Model.Game.Enum;
using Brivivel.Utilities;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brivivel.UI.Converter
{
    public class BattingResultToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-BattingResultKind value yields Transparent rather than an exception.
            if(!(value is BattingResultKind))
            {
                return GradientColor.Transparent;
            }

            BattingResultKind resultKind = (BattingResultKind)value;

            // Order matters: a kind that more than one helper accepts gets the colour of the first
            // check that matches.
            if (BattingResultKindHelper.IsHit(resultKind))
            {
                return GradientColor.DarkRedBrush;
            }
            if(BattingResultKindHelper.IsFourBallOrDeadBall(resultKind) || BattingResultKindHelper.IsSacrifice(resultKind))
            {
                return GradientColor.DarkYellowBrush;
            }
            // Invalid is tested only after the helper checks; every kind that gets past this test
            // falls to gray.
            if (resultKind == BattingResultKind.Invalid)
            {
                return GradientColor.Transparent;
            }
            return GradientColor.GrayBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
