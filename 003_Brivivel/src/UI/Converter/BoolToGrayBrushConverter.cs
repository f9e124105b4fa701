using Brivivel.Utilities;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brivivel.UI.Converter
{
    /// <summary>
    /// True grays the item out; false gives the brush named by the parameter, Transparent when
    /// there is none.
    /// </summary>
    public class BoolToGrayBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool b && b)
            {
                return GradientColor.GrayBrush;
            }

            Enum.TryParse((string)parameter, out GradientColor color);
            return color;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
