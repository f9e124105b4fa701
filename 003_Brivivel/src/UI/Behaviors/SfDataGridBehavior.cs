/*
 * When attached to an SfDataGrid, sets its default column width to 160 before running the base
 * attach logic.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Brivivel.UI.Behaviors
{
    [Preserve(AllMembers = true)]
    public class SfDataGridBehavior : Behavior<SfDataGrid>
    {
        protected override void OnAttachedTo(SfDataGrid bindAble)
        {
            bindAble.DefaultColumnWidth = 160d;
            base.OnAttachedTo(bindAble);
        }
    }
}
