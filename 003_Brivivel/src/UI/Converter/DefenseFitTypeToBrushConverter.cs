/*
 * Colours a DefenseFitType as a Xamarin.Forms Color, with the static ConvertBrush shared by
 * binding and direct callers; unlike the batting converter it throws on anything it cannot map.
 */
using Model.PlayerData;
using Model.PlayerData.Enum;
using Brivivel.Utilities;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brivivel.UI.Converter
{
    public class DefenseFitTypeToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or differently typed value throws here rather than reaching the switch.
            if (!(value is DefenseFitType))
            {
                throw new Exception("Invalid Value");
            }
            return ConvertBrush((DefenseFitType)value);
        }

        public static Color ConvertBrush(DefenseFitType fitType)
        {
            switch (fitType)
            {
                case DefenseFitType.Fit:
                    return Color.Black;

                case DefenseFitType.MostFit:
                    return Color.Gray;

                case DefenseFitType.NoFit:
                    return Color.Red;

                // Any enum value besides the three listed, such as a newly added member or a cast
                // integer, throws.
                default:
                    throw new Exception("Invalid DefenseFitType");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
