/*
 * Preconfigures an SfTextInputLayout with no container, a character counter, blue and grey focus
 * colors, red error color, and the app font on the hint, helper and counter labels.
 */
using Brivivel.Utilities;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;

namespace Brivivel.UI.Controls
{
    public class TextInputLayout : SfTextInputLayout
    {
        public TextInputLayout()
        {
            Padding = new Thickness(2.5);
            BackgroundColor = Color.White;
            ContainerType = ContainerType.None;
            ShowCharCount = true;
            FocusedColor = Color.FromRgb(0, 120, 215);
            UnfocusedColor = Color.FromRgb(117, 117, 117);
            ErrorColor = Color.Red;

            // The hint size comes from the app resource dictionary, so DefaultLabelFontSizeHalf
            // must exist and hold a double when this constructor runs; otherwise the lookup or the
            // cast throws.
            HintLabelStyle = new LabelStyle()
            {
                FontSize = (double)Xamarin.Forms.Application.Current.Resources["DefaultLabelFontSizeHalf"],
                FontFamily = UIUtility.GetFontFamily()
            };

            HelperLabelStyle = new LabelStyle()
            {
                FontSize = 7,
                FontFamily = UIUtility.GetFontFamily()
            };

            CounterLabelStyle = new LabelStyle()
            {
                FontSize = 7,
                FontFamily = UIUtility.GetFontFamily()
            };
        }
    }
}
