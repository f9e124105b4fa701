// Stand-in for Xamarin.Forms' Android platform: Forms.Init installs the headless platform services.
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public enum AndroidTitleBarVisibility
    {
        Default,
        Never,
    }

    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init( Context activity, Bundle bundle )
        {
            var handler = new Handler( Looper.MainLooper );
            Device.PlatformServices = new AndroidPlatformServices( activity, handler );
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom( TargetIdiom.Phone );
            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
            DependencyService.Register<IDeserializer, Deserializer>();
            // No renderers here: this registers the exported effects, fonts and dependencies.
            Registrar.RegisterAll( new System.Type[ 0 ] );
            IsInitialized = true;
        }

        /// <summary>The headless screen has no title bar to show or hide.</summary>
        public static void SetTitleBarVisibility( Activity activity, AndroidTitleBarVisibility visibility )
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public static class ContextExtensions
    {
        public static double FromPixels( this Context self, double pixels ) => pixels / AndroidDeviceInfo.Density;
    }

    /// <summary>An effect's native side: Container and Control are the element's headless view.</summary>
    public abstract class PlatformEffect : PlatformEffect<global::Android.Views.ViewGroup, global::Android.Views.View>
    {
    }
}
