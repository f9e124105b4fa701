/*
 * Converts a PracticeKind to and from its resource string through ResourceStringEnumAttribute, so
 * a selected item's text can bind two-way to the enum.
 */
using Common;
using Model.Event.Enum;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brivivel.UI.Converter
{
    public class PracticeKindToSelectedItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var kind = (PracticeKind)value;
            return Common.ResourceStringEnumAttribute.GetStringValue(kind);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            string str = (string)value;
            // ConvertBack casts 0 through 21 to PracticeKind and compares each one's resource
            // string; the first equal string wins, so a duplicate string resolves to the lower
            // value.
            for (int i = 0; i < 22; i++)
            {
                var kind = (PracticeKind)i;
                string kindStr = ResourceStringEnumAttribute.GetStringValue(kind);
                if (str == kindStr)
                {
                    return kind;
                }
            }

            // A string matching none of those kinds throws; only null maps back to null.
            throw new Exception("練習種別の中に存在しない文字列の値が設定された");
        }
    }
}
