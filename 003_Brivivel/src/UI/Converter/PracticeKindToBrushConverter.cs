/*
 * Chooses the underline brush for a practice tab: the dark one when the bound PracticeKind equals
 * the kind named in the converter parameter, and the lighter one otherwise.
 */
using Model.Event.Enum;
using Brivivel.Utilities;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brivivel.UI.Converter
{
    public class PracticeKindToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var currentKind = (PracticeKind)value;
            // If the parameter is null or names no PracticeKind, TryParse leaves targetKind at the
            // enum's zero value and the comparison uses that.
            Enum.TryParse((string)parameter, out PracticeKind targetKind);
            if (currentKind == targetKind)
            {
                return GradientColor.UnderLineDarkBlueBrush;
            }
            return GradientColor.UnderLineBlueBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
