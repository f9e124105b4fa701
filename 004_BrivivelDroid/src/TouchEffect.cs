/*
 * Forwards Android touch events from an element's native view to the shared TouchTracking effect
 * attached to the same element. OnAttached looks up that effect and hooks the view's Touch event.
 * OnDetached unhooks it under the same condition, so it removes only what was added. OnTouch turns
 * each event into one TouchActionEventArgs for the pointer that caused it.
 */
using System.Linq;
using Android.Views;
using Brivivel.UI.TouchTracking;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

[assembly: ResolutionGroupName("Brivivel")]
[assembly: ExportEffect(typeof(Brivivel.Droid.TouchEffect), "TouchEffect")]

namespace Brivivel.Droid
{
    /// <summary>
    /// The Android side of Brivivel.UI.TouchTracking.TouchEffect: reports the touches on the
    /// element's native view to the effect, in device-independent units.
    /// </summary>
    public class TouchEffect : PlatformEffect
    {
        private AView _View;
        private UI.TouchTracking.TouchEffect _Effect;

        protected override void OnAttached()
        {
            // Control is preferred; Container is used when the renderer has no control.
            _View = Control ?? Container;
            _Effect = Element.Effects.OfType<UI.TouchTracking.TouchEffect>().FirstOrDefault();
            // If the element has no shared effect, there is nothing to report to, so the view is
            // left unhooked.
            if (_View != null && _Effect != null)
            {
                _View.Touch += OnTouch;
            }
        }

        protected override void OnDetached()
        {
            if (_View != null && _Effect != null)
            {
                _View.Touch -= OnTouch;
            }
        }

        private void OnTouch(object sender, AView.TouchEventArgs args)
        {
            var motionEvent = args.Event;
            // ActionIndex picks the pointer this event concerns. Only that pointer is reported,
            // even when several are down.
            var index = motionEvent.ActionIndex;
            var id = motionEvent.GetPointerId(index);
            var point = new Point(_View.Context.FromPixels(motionEvent.GetX(index)), _View.Context.FromPixels(motionEvent.GetY(index)));

            // Only Down, Move, Up and Cancel are handled. Other masked actions, such as a second
            // finger going down, report nothing.
            switch (motionEvent.ActionMasked)
            {
                case MotionEventActions.Down:
                    _Effect.OnTouchAction(Element, new TouchActionEventArgs(id, TouchActionType.Pressed, point, true));
                    break;
                case MotionEventActions.Move:
                    _Effect.OnTouchAction(Element, new TouchActionEventArgs(id, TouchActionType.Moved, point, true));
                    break;
                case MotionEventActions.Up:
                    // The final argument is true for press and move and false once the pointer
                    // lifts or is cancelled.
                    _Effect.OnTouchAction(Element, new TouchActionEventArgs(id, TouchActionType.Released, point, false));
                    break;
                case MotionEventActions.Cancel:
                    _Effect.OnTouchAction(Element, new TouchActionEventArgs(id, TouchActionType.Cancelled, point, false));
                    break;
            }
        }
    }
}
