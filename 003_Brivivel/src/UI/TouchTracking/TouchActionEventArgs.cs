using System;
using Xamarin.Forms;

namespace Brivivel.UI.TouchTracking
{
    /// <summary>
    /// One phase of one touch; Id tells the fingers apart and Location is in the element's
    /// coordinates.
    /// </summary>
    public class TouchActionEventArgs : EventArgs
    {
        public TouchActionEventArgs(long id, TouchActionType type, Point location, bool isInContact)
        {
            Id = id;
            Type = type;
            Location = location;
            IsInContact = isInContact;
        }

        public long Id { get; }

        public TouchActionType Type { get; }

        public Point Location { get; }

        public bool IsInContact { get; }
    }
}
