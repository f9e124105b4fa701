// Stand-in for Mono.Android's Android.Runtime: the unhandled-exception hook and the resource id fix-up.
using System;

namespace Android.Runtime
{
    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs( Exception e )
        {
            this.Exception = e;
        }

        public bool Handled { get; set; }

        public Exception Exception { get; }
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        /// <summary>Offers an exception the main loop didn't catch to the app; true when the app handled it.</summary>
        internal static bool RaiseThrowable( Exception e )
        {
            var args = new RaiseThrowableEventArgs( e );
            UnhandledExceptionRaiser?.Invoke( null, args );
            return args.Handled;
        }
    }

    public static class ResourceIdManager
    {
        // Android renumbers library resources here; an app without Android libraries keeps its ids.
        public static void UpdateIdValues()
        {
        }
    }
}
