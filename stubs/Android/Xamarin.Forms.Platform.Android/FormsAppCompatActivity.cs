// Stand-in for Xamarin.Forms' FormsAppCompatActivity: hosts a Forms Application in the activity and passes the lifecycle on to it.
using System;
using Android.App;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        private Application _Application;
        private bool _Started;
        private bool _Paused;

        /// <summary>
        /// These are stored only and read nowhere here; in Forms they name the layouts inflated for
        /// tabs and the toolbar.
        /// </summary>
        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        protected override void OnCreate( Bundle savedInstanceState )
        {
            base.OnCreate( savedInstanceState );
        }

        protected void LoadApplication( Application application )
        {
            if( !Forms.IsInitialized ) throw new InvalidOperationException( "Call Forms.Init (Activity, Bundle) before LoadApplication." );
            _Application = application ?? throw new ArgumentNullException( nameof( application ) );
            Application.Current = application;
            this.SetContentView( new PlatformRenderer( this, application ) );
        }

        protected override void OnStart()
        {
            base.OnStart();
            if( _Started ) return;
            _Started = true;
            _Application?.SendStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if( !_Paused ) return;
            _Paused = false;
            _Application?.SendResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
            _Paused = true;
            _Application?.SendSleep();
        }

        protected override void OnDestroy()
        {
            ( this.Window.DecorView as global::Android.Views.ViewGroup )?.RemoveAllViews();
            base.OnDestroy();
        }
    }
}
