using Brivivel.Utilities;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brivivel.UI.Converter
{
    /// <summary>
    /// Highlights the item whose id the parameter names with the selection brush.
    /// </summary>
    public class IdToGradientColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return IdToBoolConverter.IsSameId(value, parameter) ? GradientColor.SelectionBrush : GradientColor.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
