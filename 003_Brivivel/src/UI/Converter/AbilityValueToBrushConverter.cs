/*
 * Maps an integer ability value to a Xamarin.Forms Color by descending thresholds, and the static
 * ConvertToBrush lets code outside bindings get the same colour.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brivivel.UI.Converter
{
    public class AbilityValueToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed directly, so a null or non-int binding value throws instead of
            // falling back to a colour.
            return ConvertToBrush((int)value);
        }

        public static Color ConvertToBrush(int abilityValue)
        {
            // Checks run from the highest band down and the first match wins: 13 fails the 16 and
            // 14 tests and takes the >= 12 colour.
            if (abilityValue >= 16)
            {
                return Color.FromHex("#FFB0B0FF");
            }
            if (abilityValue >= 14)
            {
                return Color.FromHex("#FFFF69B4");
            }
            if (abilityValue >= 12)
            {
                return Color.FromHex("#FFFF0000");
            }
            if (abilityValue >= 10)
            {
                return Color.FromHex("#FFFFA500");
            }
            if (abilityValue >= 8)
            {
                return Color.FromHex("#FF90B000");
            }
            if (abilityValue >= 6)
            {
                return Color.FromHex("#FF40B040");
            }
            if (abilityValue >= 4)
            {
                return Color.FromHex("#FF00BFFF");
            }
            // Everything below 4, including zero and negatives, shares this last colour.
            return Color.FromHex("#FF707070");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
