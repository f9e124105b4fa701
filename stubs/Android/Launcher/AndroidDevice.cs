// Stand-in for the Android device: starts the app's MainLauncher activity in landscape, runs the main loop, prints
// the screen as text whenever it changes and takes input lines (tap, doubletap, type, sleep, resume, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Xamarin.Forms.Platform.Android;

namespace AndroidLauncher
{
    public sealed class AndroidDevice
    {
        public const string Usage = "input: tap TEXT | tap X Y | doubletap TEXT | doubletap X Y | type TEXT | sleep | resume | quit";

        // The screen in dp, landscape: the app's pages are drawn for 420x240 at twice that size.
        private const int LongSide = 840;
        private const int ShortSide = 480;

        private readonly TextWriter _Out;
        private Handler _Handler;
        private Activity _Activity;
        private bool _Resumed;
        private string _Shown;
        private string _LastSeen;
        // Input lines wait here until the screen has settled, as a user looks before tapping.
        private readonly System.Collections.Concurrent.ConcurrentQueue<string> _Lines = new System.Collections.Concurrent.ConcurrentQueue<string>();
        private DateTime _LastInput;

        public AndroidDevice( TextWriter output )
        {
            _Out = output;
        }

        public Activity Activity => _Activity;

        /// <summary>Starts the program in the app assembly given, reads input lines from stdin until quit.</summary>
        public static int Main( string[] args )
        {
            if( args.Length != 1 )
            {
                Console.Error.WriteLine( "usage: AndroidLauncher.exe APP.dll" );
                return 2;
            }
            Console.OutputEncoding = new System.Text.UTF8Encoding( false );
            var device = new AndroidDevice( Console.Out );
            device.Start( FindMainLauncher( Assembly.LoadFrom( args[ 0 ] ) ) );
            Console.WriteLine( Usage );
            device.Run( new StreamReader( Console.OpenStandardInput(), new System.Text.UTF8Encoding( false ) ) );
            return 0;
        }

        /// <summary>The activity the launcher icon opens: the one marked MainLauncher.</summary>
        public static Type FindMainLauncher( Assembly app ) =>
            app.GetTypes().Single( t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true );

        public void Start( Type activityType )
        {
            if( Looper.MyLooper() == null ) Looper.PrepareMainLooper();
            _Handler = new Handler( Looper.MainLooper );
            var orientation = activityType.GetCustomAttribute<ActivityAttribute>()?.ScreenOrientation ?? ScreenOrientation.Unspecified;
            var portrait = orientation == ScreenOrientation.Portrait;
            _Activity = (Activity)Activator.CreateInstance( activityType );
            // Real Android calls an activity's lifecycle steps itself, and Mono.Android gives an
            // app no PerformCreate, PerformStart or PerformResume to call; this stub calls them
            // directly and in the same order as a first launch, with no saved state.
            _Activity.PerformCreate( null );
            _Activity.PerformStart();
            _Activity.PerformResume();
            _Resumed = true;
            var decor = _Activity.Window.DecorView;
            // On Android, MeasureSpec sizes are in pixels; this stub measures the screen in dp,
            // using the fixed landscape sizes above.
            decor.Measure( View.MeasureSpec.MakeMeasureSpec( portrait ? ShortSide : LongSide, MeasureSpecMode.Exactly ),
                View.MeasureSpec.MakeMeasureSpec( portrait ? LongSide : ShortSide, MeasureSpecMode.Exactly ) );
            decor.Layout( 0, 0, decor.MeasuredWidth, decor.MeasuredHeight );
        }

        /// <summary>Runs the main loop: input lines are read on another thread and handled on the loop; EOF quits.</summary>
        public void Run( TextReader input )
        {
            var reader = new Thread( () =>
            {
                string line;
                while( ( line = input.ReadLine() ) != null ) _Lines.Enqueue( line );
                _Lines.Enqueue( "quit" );
            } ) { IsBackground = true };
            reader.Start();
            _LastInput = DateTime.UtcNow;
            _Handler.PostDelayed( this.Watch, 100 );
            Looper.Loop();
        }

        /// <summary>Runs the main loop until the condition holds or the time is up; true when it held.</summary>
        public bool RunUntil( Func<bool> condition, TimeSpan timeout )
        {
            var end = DateTime.UtcNow + timeout;
            var held = false;
            void Check()
            {
                held = condition();
                if( held || DateTime.UtcNow > end ) Looper.MainLooper.Quit();
                else _Handler.PostDelayed( Check, 50 );
            }
            _Handler.Post( Check );
            Looper.Loop();
            return held;
        }

        public IReadOnlyList<ScreenItem> ReadScreen() => this.Renderer?.ReadScreen() ?? new ScreenItem[ 0 ];

        public string ScreenText() => string.Join( "\n", this.ReadScreen() );

        private PlatformRenderer Renderer
        {
            get
            {
                var decor = (ViewGroup)_Activity.Window.DecorView;
                return decor.ChildCount > 0 ? decor.GetChildAt( 0 ) as PlatformRenderer : null;
            }
        }

        // Prints the screen once it has changed and stayed so for one look (100 ms), so animations don't flood it.
        private void Watch()
        {
            if( _Activity.IsFinishing )
            {
                this.Input( "quit" );
                return;
            }
            var screen = _Resumed ? this.ScreenText() : _Shown;
            if( screen != _Shown && screen == _LastSeen )
            {
                _Shown = screen;
                _Out.WriteLine( "--- screen ---" );
                if( screen.Length > 0 ) _Out.WriteLine( screen );
                _Out.WriteLine();
                _Out.Flush();
            }
            // A line is taken once the screen shown has held, or after 2 s where something keeps moving.
            var settled = screen == _Shown && screen == _LastSeen;
            _LastSeen = screen;
            if( ( settled || DateTime.UtcNow - _LastInput > TimeSpan.FromSeconds( 2 ) ) && _Lines.TryDequeue( out var line ) )
            {
                _LastInput = DateTime.UtcNow;
                this.Input( line );
                if( line.Trim() == "quit" ) return;
            }
            _Handler.PostDelayed( this.Watch, 100 );
        }

        public void Input( string line )
        {
            line = line.Trim();
            var command = line.Split( ' ' )[ 0 ];
            var argument = line.Substring( command.Length ).Trim();
            switch( command )
            {
                case "quit":
                    if( _Resumed ) this.Sleep();
                    _Activity.PerformDestroy();
                    Looper.MainLooper.QuitSafely();
                    break;
                case "sleep":
                    if( _Resumed ) this.Sleep();
                    break;
                case "resume":
                    if( _Resumed ) break;
                    _Activity.PerformRestart();
                    _Activity.PerformStart();
                    _Activity.PerformResume();
                    _Resumed = true;
                    break;
                case "type" when _Resumed:
                    if( !this.Renderer.TypeText( argument ) ) this.Say( "no entry has the focus" );
                    break;
                case "tap" when _Resumed:
                    this.Tap( argument, 1 );
                    break;
                case "doubletap" when _Resumed:
                    this.Tap( argument, 2 );
                    break;
                case "tap":
                case "doubletap":
                case "type":
                    this.Say( "the screen is off (resume)" );
                    break;
                case "":
                    break;
                default:
                    this.Say( Usage );
                    break;
            }
        }

        private void Sleep()
        {
            _Activity.PerformPause();
            _Activity.PerformStop();
            _Resumed = false;
        }

        private void Tap( string argument, int count )
        {
            var xy = argument.Split( new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
            if( !( xy.Length == 2 && float.TryParse( xy[ 0 ], NumberStyles.Float, CultureInfo.InvariantCulture, out var x )
                && float.TryParse( xy[ 1 ], NumberStyles.Float, CultureInfo.InvariantCulture, out var y ) ) )
            {
                var items = this.ReadScreen();
                var item = items.LastOrDefault( i => i.Text == argument ) ?? items.LastOrDefault( i => i.Text.Contains( argument ) );
                if( item == null )
                {
                    this.Say( $"no visible text \"{argument}\"" );
                    return;
                }
                x = (float)item.Bounds.Center.X;
                y = (float)item.Bounds.Center.Y;
            }
            for( var i = 0; i < count; i++ ) this.TapAt( x, y );
        }

        /// <summary>A finger down and up at a point in dp.</summary>
        public void TapAt( float x, float y )
        {
            var decor = _Activity.Window.DecorView;
            // Android's MotionEvent has no public constructor and is made with MotionEvent.Obtain,
            // with coordinates in pixels; here a tap is built directly at a point in dp. A double
            // tap is just two such taps with no time between them.
            decor.DispatchTouchEvent( new MotionEvent( MotionEventActions.Down, x, y ) );
            decor.DispatchTouchEvent( new MotionEvent( MotionEventActions.Up, x, y ) );
        }

        private void Say( string text )
        {
            _Out.WriteLine( "! " + text );
            _Out.Flush();
        }
    }
}
