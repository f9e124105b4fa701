using Brivivel.UI;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace Brivivel.Resources.Styles
{
    /// <summary>
    /// The app's grid colours: the header in the light blue of the LightBlueBrush headers, the
    /// selected row in the list views' selection colour.
    /// </summary>
    public class DefaultDataGridStyle : DataGridStyle
    {
        public override Color GetHeaderBackgroundColor()
        {
            return Color.FromHex("#A8D0F5");
        }

        public override Color GetSelectionBackgroundColor()
        {
            return UIConstants.SelectColorForListView;
        }
    }
}
