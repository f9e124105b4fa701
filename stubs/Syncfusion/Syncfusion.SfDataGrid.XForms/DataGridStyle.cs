// Stand-in for Syncfusion.SfDataGrid.XForms.DataGridStyle: the colours SfDataGrid paints its header, rows and selection with; subclasses override them.
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    public class DataGridStyle
    {
        public virtual Color GetHeaderBackgroundColor() => Color.FromRgb(0xF0, 0xF0, 0xF0);

        public virtual Color GetHeaderForegroundColor() => Color.Black;

        public virtual Color GetRecordBackgroundColor() => Color.White;

        public virtual Color GetRecordForegroundColor() => Color.Black;

        public virtual Color GetSelectionBackgroundColor() => Color.FromRgb(0xD0, 0xE4, 0xF5);
    }
}
