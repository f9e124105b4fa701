/*
 * Signature for handlers that receive touch events with TouchActionEventArgs.
 */
namespace Brivivel.UI.TouchTracking
{
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
}
