// Stand-in for MarcTron.Plugin.CustomEventArgs.MTEventArgs: the ad plugin's event data.
using System;

namespace MarcTron.Plugin.CustomEventArgs
{
    public class MTEventArgs : EventArgs
    {
        public int ErrorCode { get; set; }
    }
}
