using Xamarin.Forms;

namespace Brivivel.UI.TouchTracking
{
    /// <summary>
    /// Reports touches on the element it is attached to. The platform effect registered as
    /// "Brivivel.TouchEffect" (ResolutionGroupName "Brivivel", ExportEffect "TouchEffect") calls
    /// OnTouchAction for each touch.
    /// </summary>
    public class TouchEffect : RoutingEffect
    {
        public TouchEffect() : base("Brivivel.TouchEffect")
        {
        }

        public event TouchActionEventHandler TouchAction;

        /// <summary>
        /// True keeps reporting a touch to this element after it moves outside it.
        /// </summary>
        public bool Capture { get; set; }

        public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
            TouchAction?.Invoke(element, args);
        }
    }
}
