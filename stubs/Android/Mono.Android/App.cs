// Stand-in for Mono.Android's Android.App: an activity with its lifecycle and window, started by the launcher (AndroidLauncher).
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage( AttributeTargets.Class )]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Application : Context
    {
        internal static readonly Application Current = new Application();
    }

    public class Activity : Context
    {
        public Activity()
        {
            this.Window = new Window( this );
        }

        public override Context ApplicationContext => Application.Current;

        public Window Window { get; }

        public bool IsFinishing { get; private set; }

        public void SetContentView( View view )
        {
            var decor = (ViewGroup)this.Window.DecorView;
            decor.RemoveAllViews();
            decor.AddView( view );
        }

        public void Finish()
        {
            // Only sets the flag here; on Android, Finish also makes the system pause, stop and
            // destroy the activity.
            this.IsFinishing = true;
        }

        protected virtual void OnCreate( Bundle savedInstanceState ) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }

        // The system side of the lifecycle: the launcher calls these in Android's order.
        internal void PerformCreate( Bundle state ) => this.OnCreate( state );
        internal void PerformStart() => this.OnStart();
        internal void PerformRestart() => this.OnRestart();
        internal void PerformResume() => this.OnResume();
        internal void PerformPause() => this.OnPause();
        internal void PerformStop() => this.OnStop();
        internal void PerformDestroy() => this.OnDestroy();
    }
}
