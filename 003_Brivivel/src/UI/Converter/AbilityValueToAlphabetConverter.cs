/*
 * Binding converter that unboxes an int ability value and returns AbilityValueHelper's letter for
 * it.
 */
using Model.PlayerData;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brivivel.UI.Converter
{
    /// <summary>
    /// The ability letter alone, without the number AbilityValueToStringConverter adds.
    /// </summary>
    public class AbilityValueToAlphabetConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a boxed int makes the cast throw; ConvertBack throws, so only
            // one-way bindings work.
            return AbilityValueHelper.ConvertAbilityValueToAlphabet((int)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
