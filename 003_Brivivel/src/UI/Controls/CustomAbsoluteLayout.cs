/*
 * Raises SizeAllocatedEvent once, on the first size allocation where both width and height are
 * positive, so subscribers can do one-time setup that needs real dimensions.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls
{
    public class CustomAbsoluteLayout : AbsoluteLayout
    {
        bool _Initialized;
        public event EventHandler SizeAllocatedEvent;
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (_Initialized)
            {
                return;
            }
            if (this.Width <= 0 ||
                this.Height <= 0)
            {
                return;
            }
            SizeAllocatedEvent?
                .Invoke(this,new EventArgs());
            // The flag is set only after a pass with positive size, so passes with zero size leave
            // the event still pending.
            _Initialized = true;
        }
    }
}
