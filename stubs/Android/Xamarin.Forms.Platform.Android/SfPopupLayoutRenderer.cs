// Stand-in for Syncfusion's Android popup renderer: the headless platform has no renderers to register.
namespace Syncfusion.XForms.Android.PopupLayout
{
    public class SfPopupLayoutRenderer
    {
        public static void Init()
        {
        }
    }
}
