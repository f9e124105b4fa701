/*
 * Formats an ability value as its letter from AbilityValueHelper followed by the number, for
 * binding or direct static use.
 */
using Model.PlayerData;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brivivel.UI.Converter
{
    public class AbilityValueToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertToString((int)value);
        }

        public static String ConvertToString(int abilityValue)
        {
            string character = AbilityValueHelper.ConvertAbilityValueToAlphabet(abilityValue);
            // 10 未満の場合は 前に空白を入れる
            string space = (abilityValue < 10) 
                ? "  "
                : " ";
            // With the padding, one- and two-digit values come out the same width: 9 gives the
            // letter, two spaces, then 9, and 12 gives the letter, one space, then 12.
            return $"{character}{space}{abilityValue.ToString()}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
