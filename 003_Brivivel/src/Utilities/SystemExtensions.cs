/*
 * Extension helpers: one converts a TimeSpan to whole milliseconds as a uint, the form
 * Xamarin.Forms animation methods take; the other positions a view at a point through UIUtility
 * margins.
 */
using System;
using Common;
using Xamarin.Forms;

namespace Brivivel.Utilities
{
    public static class SystemExtensions
    {
        public static uint TotalMillisecondsUint(this TimeSpan span)
        {
            // The fraction is truncated, so 1.9 ms becomes 1.
            return (uint)span.TotalMilliseconds;
        }

        public static void SetGroundPictureMargin(this View element, MPoint point)
        {
            // The margin is worked out from the point and the element, then applied to the
            // element.
            var margin = UIUtility.GetMargin(point, element);
            UIUtility.MoveControlByMargin(margin, element);
        }
    }
}
