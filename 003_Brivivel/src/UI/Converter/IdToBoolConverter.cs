using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brivivel.UI.Converter
{
    /// <summary>
    /// True when the bound id is the one the parameter names, as PracticeKindToBrushConverter
    /// compares its kind with the parameter.
    /// </summary>
    public class IdToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return IsSameId(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public static bool IsSameId(object value, object parameter)
        {
            return value != null && value.ToString() == parameter?.ToString();
        }
    }
}
