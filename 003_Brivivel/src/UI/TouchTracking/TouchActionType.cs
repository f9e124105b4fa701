/*
 * Lists six touch phases, from Entered (0) to Cancelled (5).
 */
namespace Brivivel.UI.TouchTracking
{
    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled
    }
}
