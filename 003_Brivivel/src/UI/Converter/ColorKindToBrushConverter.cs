/*
 * Turns a ColorKind into a Color by parsing the member's name with Xamarin.Forms'
 * ColorTypeConverter.
 */
using Model.PlayerData.Enum;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brivivel.UI.Converter
{
    /// <summary>
    /// Every ColorKind is named after the Xamarin.Forms colour of the same name.
    /// </summary>
    public class ColorKindToBrushConverter : IValueConverter
    {
        /// <summary>
        /// One converter instance is shared by every call.
        /// </summary>
        private static readonly ColorTypeConverter s_ColorConverter = new ColorTypeConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The result is a Color; a name the converter does not recognise makes the call throw.
            // ConvertBack throws, so only one-way bindings work.
            return (Color)s_ColorConverter.ConvertFromInvariantString(((ColorKind)value).ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
