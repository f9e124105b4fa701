// Stand-in for Xamarin.Forms' Android platform services: main loop, ticker, timers, text sizes, device info, storage and URIs, all headless.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        private readonly Context _Context;
        private readonly Handler _Handler;

        public AndroidPlatformServices( Context context, Handler handler )
        {
            _Context = context;
            _Handler = handler;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != _Handler.Looper.Thread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light in this stub, whereas Xamarin.Forms on Android reads the device's
        /// night-mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread( Action action ) => _Handler.Post( action );

        public Ticker CreateTicker() => new AndroidTicker( _Handler );

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash( string input ) => this.GetMD5Hash( input );

        public string GetMD5Hash( string input )
        {
            using( var md5 = MD5.Create() )
            {
                return string.Concat( md5.ComputeHash( Encoding.UTF8.GetBytes( input ) ).Select( b => b.ToString( "x2" ) ) );
            }
        }

        public double GetNamedSize( NamedSize size, Type targetElementType, bool useOldSizes )
        {
            switch( size )
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return typeof( InputView ).IsAssignableFrom( targetElementType ) ? 18 : 14;
            }
        }

        public Color GetNamedColor( string name ) => Color.Default;

        public async Task<Stream> GetStreamAsync( Uri uri, CancellationToken cancellationToken )
        {
            using( var client = new HttpClient() )
            {
                var response = await client.GetAsync( uri, cancellationToken ).ConfigureAwait( false );
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStreamAsync().ConfigureAwait( false );
            }
        }

        /// <summary>
        /// Files go to a plain folder under local application data, named after the context's
        /// assembly, rather than the isolated store that Xamarin.Forms uses on Android.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage( AppStorage.DirectoryFor( _Context ) );

        /// <summary>No browser here: the URI is printed.</summary>
        public void OpenUriAction( Uri uri ) => Console.WriteLine( "[open] " + uri );

        public void StartTimer( TimeSpan interval, Func<bool> callback )
        {
            var millis = (long)interval.TotalMilliseconds;
            void Tick()
            {
                if( callback() ) _Handler.PostDelayed( Tick, millis );
            }
            _Handler.PostDelayed( Tick, millis );
        }

        public void QuitApplication() => ( _Context as global::Android.App.Activity )?.Finish();

        /// <summary>
        /// Sizes come from a character-count estimate in TextMetrics, not from measuring a native
        /// Android view as Xamarin.Forms does. Views other than these four take the whole
        /// constraint, or 0 where it is infinite.
        /// </summary>
        public SizeRequest GetNativeSize( VisualElement view, double widthConstraint, double heightConstraint )
        {
            switch( view )
            {
                case Label label:
                    return TextMetrics.Measure( label.FormattedText?.ToString() ?? label.Text, label.FontSize, widthConstraint, label.LineBreakMode, label.MaxLines );
                case Button button:
                    return TextMetrics.Measure( button.Text, button.FontSize, widthConstraint, LineBreakMode.NoWrap, -1, 16, 14 );
                case Entry entry:
                    return TextMetrics.Measure( string.IsNullOrEmpty( entry.Text ) ? entry.Placeholder : entry.Text, entry.FontSize, widthConstraint, LineBreakMode.NoWrap, 1, 4, 12 );
                case Editor editor:
                    return TextMetrics.Measure( editor.Text, editor.FontSize, widthConstraint, LineBreakMode.WordWrap, -1, 4, 12 );
                default:
                    // A plain Android view takes the room it is offered.
                    return new SizeRequest( new Size( double.IsInfinity( widthConstraint ) ? 0 : widthConstraint, double.IsInfinity( heightConstraint ) ? 0 : heightConstraint ) );
            }
        }
    }

    /// <summary>A text size estimate: full-width characters as wide as the font size, others a little over half.</summary>
    internal static class TextMetrics
    {
        public static SizeRequest Measure( string text, double fontSize, double widthConstraint, LineBreakMode mode, int maxLines, double padX = 0, double padY = 0 )
        {
            var lineHeight = Math.Ceiling( fontSize * 1.2 );
            var available = widthConstraint - 2 * padX;
            var wraps = mode == LineBreakMode.WordWrap || mode == LineBreakMode.CharacterWrap;
            double width = 0;
            var lines = 0;
            foreach( var paragraph in ( text ?? string.Empty ).Split( '\n' ) )
            {
                var w = paragraph.Sum( c => c >= 0x2E80 ? fontSize : fontSize * 0.55 );
                var count = wraps && w > available && available > 0 ? (int)Math.Ceiling( w / available ) : 1;
                lines += count;
                width = Math.Max( width, count > 1 ? available : w );
            }
            if( maxLines > 0 ) lines = Math.Min( lines, maxLines );
            if( !double.IsInfinity( available ) ) width = Math.Min( width, Math.Max( 0, available ) );
            var size = new Size( Math.Ceiling( width ) + 2 * padX, lines * lineHeight + 2 * padY );
            return new SizeRequest( size, new Size( Math.Min( size.Width, 2 * padX + fontSize ), size.Height ) );
        }
    }

    /// <summary>Animation frames: while enabled, signals every 16 ms on the main loop.</summary>
    internal sealed class AndroidTicker : Ticker
    {
        private readonly Handler _Handler;
        private bool _Enabled;

        public AndroidTicker( Handler handler )
        {
            _Handler = handler;
        }

        /// <summary>
        /// Frames come from a fixed 16 ms delay on the handler, not synced to the display as the
        /// ticker in Xamarin.Forms on Android is.
        /// </summary>
        protected override void EnableTimer()
        {
            if( _Enabled ) return;
            _Enabled = true;
            _Handler.PostDelayed( this.Tick, 16 );
        }

        protected override void DisableTimer()
        {
            _Enabled = false;
        }

        private void Tick()
        {
            if( !_Enabled ) return;
            this.SendSignals();
            if( _Enabled ) _Handler.PostDelayed( this.Tick, 16 );
        }
    }

    /// <summary>
    /// Screen size, density 1 and landscape orientation are fixed here, whereas Xamarin.Forms on
    /// Android reads them from the device's display and follows rotation.
    /// </summary>
    internal sealed class AndroidDeviceInfo : DeviceInfo
    {
        public const double Density = 1;

        // Landscape, at the size the app's pages are drawn for.
        public static Size ScreenSize { get; } = new Size( 840, 480 );

        public AndroidDeviceInfo()
        {
            this.CurrentOrientation = DeviceOrientation.Landscape;
        }

        public override Size PixelScreenSize => new Size( ScreenSize.Width * Density, ScreenSize.Height * Density );

        public override Size ScaledScreenSize => ScreenSize;

        public override double ScalingFactor => Density;
    }

    internal sealed class ResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary here, so none of the Device.Styles keys that the Xamarin.Forms
        /// Android provider supplies will resolve.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Application.Properties, kept in the app's storage between runs.</summary>
    internal sealed class Deserializer : IDeserializer
    {
        private const string PropertyStoreFile = "PropertyStore.forms";

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            var store = Device.PlatformServices.GetUserStoreForApplication();
            if( !store.GetFileExistsAsync( PropertyStoreFile ).Result ) return Task.FromResult<IDictionary<string, object>>( null );
            using( var stream = store.OpenFileAsync( PropertyStoreFile, FileMode.Open, FileAccess.Read ).Result )
            {
                if( stream.Length == 0 ) return Task.FromResult<IDictionary<string, object>>( null );
                var serializer = new DataContractSerializer( typeof( Dictionary<string, object> ) );
                return Task.FromResult<IDictionary<string, object>>( (IDictionary<string, object>)serializer.ReadObject( stream ) );
            }
        }

        public Task SerializePropertiesAsync( IDictionary<string, object> properties )
        {
            var store = Device.PlatformServices.GetUserStoreForApplication();
            using( var stream = store.OpenFileAsync( PropertyStoreFile, FileMode.Create, FileAccess.Write ).Result )
            {
                new DataContractSerializer( typeof( Dictionary<string, object> ) ).WriteObject( stream, new Dictionary<string, object>( properties ) );
            }
            return Task.CompletedTask;
        }
    }

    /// <summary>The app's private files: a folder under the user's local application data, named after the app.</summary>
    internal sealed class AppStorage : IIsolatedStorageFile
    {
        private readonly string _Root;

        public AppStorage( string root )
        {
            _Root = root;
            Directory.CreateDirectory( root );
        }

        public static string DirectoryFor( Context context ) =>
            Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ), context.GetType().Assembly.GetName().Name );

        public Task CreateDirectoryAsync( string path )
        {
            Directory.CreateDirectory( Path.Combine( _Root, path ) );
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync( string path ) => Task.FromResult( Directory.Exists( Path.Combine( _Root, path ) ) );

        public Task<bool> GetFileExistsAsync( string path ) => Task.FromResult( File.Exists( Path.Combine( _Root, path ) ) );

        public Task<DateTimeOffset> GetLastWriteTimeAsync( string path ) => Task.FromResult( new DateTimeOffset( File.GetLastWriteTimeUtc( Path.Combine( _Root, path ) ) ) );

        public Task<Stream> OpenFileAsync( string path, FileMode mode, FileAccess access ) => this.OpenFileAsync( path, mode, access, FileShare.Read );

        public Task<Stream> OpenFileAsync( string path, FileMode mode, FileAccess access, FileShare share ) =>
            Task.FromResult<Stream>( new FileStream( Path.Combine( _Root, path ), mode, access, share ) );
    }
}
