// Stand-in for Mono.Android's Android.Content and Android.Content.PM.
using System;

namespace Android.Content
{
    public abstract class Context
    {
        /// <summary>
        /// Returns this context itself, unlike Android, where it is the application's context.
        /// </summary>
        public virtual Context ApplicationContext => this;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        SensorLandscape = 6,
    }
}
