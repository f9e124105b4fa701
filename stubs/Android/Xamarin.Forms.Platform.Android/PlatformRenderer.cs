// Stand-in for Xamarin.Forms' Android platform root view, headless: no renderers. It lays the page out at the
// screen size, enables every element, answers alerts, draws SkiaSharp canvases, and takes touches and text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>A text the screen shows: a label, a button or an entry, with its place in dp.</summary>
    public sealed class ScreenItem
    {
        internal ScreenItem( string kind, string text, SKRect rect, bool focused = false )
        {
            this.Kind = kind;
            this.Text = text;
            this.Bounds = new Rectangle( rect.Left, rect.Top, rect.Width, rect.Height );
            this.Focused = focused;
        }

        public string Kind { get; }
        public string Text { get; }
        public Rectangle Bounds { get; }
        public bool Focused { get; }

        public override string ToString() =>
            $"{this.Kind} \"{this.Text.Replace( "\r\n", "\n" ).Replace( "\n", "\\n" )}\" ({this.Bounds.X:0},{this.Bounds.Y:0} {this.Bounds.Width:0}x{this.Bounds.Height:0}){( this.Focused ? " focused" : "" )}";
    }

    public sealed class PlatformRenderer : ViewGroup
    {
        private readonly List<AlertArguments> _Alerts = new List<AlertArguments>();
        private Page _Page;
        private InputView _Focused;
        private VisualElement _Pressed;
        private bool _PressedByTouchEffect;
        private View _LastTapped;
        private DateTime _LastTapTime;

        internal PlatformRenderer( Activity activity, Application application ) : base( activity )
        {
            application.DescendantAdded += ( s, e ) => this.Enable( e.Element );
            application.PropertyChanged += ( s, e ) =>
            {
                if( e.PropertyName == nameof( Application.MainPage ) ) this.SetPage( application.MainPage );
            };
            MessagingCenter.Subscribe<Page, AlertArguments>( this, Page.AlertSignalName, ( page, args ) => _Alerts.Add( args ) );
            this.SetPage( application.MainPage );
        }

        private SKRect Screen => new SKRect( 0, 0, (float)( this.Width / AndroidDeviceInfo.Density ), (float)( this.Height / AndroidDeviceInfo.Density ) );

        protected override void OnLayout( bool changed, int left, int top, int right, int bottom ) => this.LayoutPage();

        private void SetPage( Page page )
        {
            if( page == _Page ) return;
            _Page?.SendDisappearing();
            _Page = page;
            if( page == null ) return;
            this.EnableTree( page );
            this.LayoutPage();
            page.SendAppearing();
        }

        private void LayoutPage()
        {
            if( _Page == null || this.Width <= 0 || this.Height <= 0 ) return;
            _Page.Layout( new Rectangle( 0, 0, this.Screen.Width, this.Screen.Height ) );
        }

        private void EnableTree( Element element )
        {
            this.Enable( element );
            foreach( var child in ( (IElementController)element ).LogicalChildren ) this.EnableTree( child );
        }

        // What a renderer does for its element: marks it as on the platform and gives its effects a native view.
        private void Enable( Element element )
        {
            if( !( element is VisualElement visual ) || visual.IsPlatformEnabled ) return;
            var controller = (IElementController)visual;
            if( controller.EffectControlProvider == null ) controller.EffectControlProvider = new ElementView( this.Context );
            if( visual is InputView input ) input.FocusChangeRequested += this.OnFocusChangeRequested;
            visual.IsPlatformEnabled = true;
        }

        private static IEnumerable<VisualElement> Children( Element element ) => ( (IElementController)element ).LogicalChildren.OfType<VisualElement>();

        private static SKMatrix LocalToParent( VisualElement e )
        {
            var ax = (float)( e.AnchorX * e.Width );
            var ay = (float)( e.AnchorY * e.Height );
            var m = SKMatrix.CreateTranslation( -ax, -ay );
            m = m.PostConcat( SKMatrix.CreateScale( (float)( e.Scale * e.ScaleX ), (float)( e.Scale * e.ScaleY ) ) );
            m = m.PostConcat( SKMatrix.CreateRotationDegrees( (float)e.Rotation ) );
            m = m.PostConcat( SKMatrix.CreateTranslation( (float)( e.X + e.TranslationX ) + ax, (float)( e.Y + e.TranslationY ) + ay ) );
            if( e.Parent is ScrollView scroll ) m = m.PostConcat( SKMatrix.CreateTranslation( -(float)scroll.ScrollX, -(float)scroll.ScrollY ) );
            return m;
        }

        private static SKRect LocalRect( VisualElement e ) => new SKRect( 0, 0, (float)e.Width, (float)e.Height );

        private static readonly Dictionary<Type, PropertyInfo> _TextProperties = new Dictionary<Type, PropertyInfo>();

        // The text an element shows, or null for an element without a Text.
        private static string TextOf( VisualElement e )
        {
            if( e is Label label ) return label.FormattedText?.ToString() ?? label.Text ?? string.Empty;
            var type = e.GetType();
            if( !_TextProperties.TryGetValue( type, out var property ) )
            {
                _TextProperties[ type ] = property = type.GetProperties().FirstOrDefault( p => p.Name == "Text" && p.PropertyType == typeof( string ) );
            }
            return property == null ? null : (string)property.GetValue( e ) ?? string.Empty;
        }

        private static bool HoldsInput( Element e ) => ( (IElementController)e ).LogicalChildren.Any( c => c is InputView || HoldsInput( c ) );

        // ---- the screen as text ----

        /// <summary>The visible labels, buttons and entries (any element with a Text), then an open alert.</summary>
        public IReadOnlyList<ScreenItem> ReadScreen()
        {
            var items = new List<ScreenItem>();
            var covers = new List<(SKRect Rect, int Above)>();
            if( _Page != null ) this.Read( _Page, SKMatrix.Identity, this.Screen, 1, items, covers );
            // A text under an opaque background drawn later is hidden.
            var shown = items.Where( ( item, i ) => !covers.Any( c => c.Above > i && c.Rect.Contains( ToRect( item.Bounds ) ) ) ).ToList();
            shown.AddRange( this.AlertItems().Select( a => a.Item ) );
            return shown;
        }

        private static SKRect ToRect( Rectangle r ) => SKRect.Create( (float)r.X, (float)r.Y, (float)r.Width, (float)r.Height );

        private void Read( VisualElement e, SKMatrix parent, SKRect clip, double opacity, List<ScreenItem> items, List<(SKRect, int)> covers )
        {
            opacity *= e.Opacity;
            if( !e.IsVisible || opacity <= 0 ) return;
            var m = parent.PreConcat( LocalToParent( e ) );
            var rect = m.MapRect( LocalRect( e ) );
            var opaque = opacity >= 1 && e.BackgroundColor.A >= 1 && e.Rotation % 90 == 0;
            // A window that holds an entry shows its parts (the entry among them), not its own Text.
            var text = HoldsInput( e ) ? null : TextOf( e );
            if( text != null )
            {
                // An opaque background covers the texts drawn before it, not its own.
                if( opaque ) covers.Add( (rect, items.Count) );
                var shown = SKRect.Intersect( rect, clip );
                if( !shown.IsEmpty && ( text.Length > 0 || e is InputView ) ) items.Add( new ScreenItem( e.GetType().Name, text, rect, e == _Focused ) );
                return;
            }
            if( opaque ) covers.Add( (rect, items.Count) );
            if( e is ScrollView || ( e is Layout layout && layout.IsClippedToBounds ) ) clip = SKRect.Intersect( clip, rect );
            foreach( var child in Children( e ) ) this.Read( child, m, clip, opacity, items, covers );
        }

        // An alert as Android shows it: a dialog in the middle with its buttons at the bottom right.
        private IEnumerable<(ScreenItem Item, bool? Accept)> AlertItems()
        {
            if( _Alerts.Count == 0 ) yield break;
            var alert = _Alerts[ 0 ];
            var screen = this.Screen;
            var left = screen.Width * 0.2f;
            var right = screen.Width * 0.8f;
            var top = screen.Height * 0.3f;
            if( !string.IsNullOrEmpty( alert.Title ) ) yield return (new ScreenItem( "Alert", alert.Title, new SKRect( left + 24, top + 20, right - 24, top + 50 ) ), null);
            if( !string.IsNullOrEmpty( alert.Message ) ) yield return (new ScreenItem( "Alert", alert.Message, new SKRect( left + 24, top + 56, right - 24, top + 120 ) ), null);
            var button = new SKRect( right - 112, top + 130, right - 8, top + 166 );
            if( alert.Accept != null )
            {
                yield return (new ScreenItem( "Button", alert.Accept, button ), true);
                button.Offset( -112, 0 );
            }
            if( alert.Cancel != null ) yield return (new ScreenItem( "Button", alert.Cancel, button ), false);
        }

        // ---- drawing ----

        protected override void OnDraw( Canvas canvas )
        {
            if( _Page == null ) return;
            var skCanvas = canvas.SKCanvas;
            this.Draw( skCanvas, _Page, skCanvas.TotalMatrix.PreConcat( SKMatrix.CreateScale( (float)AndroidDeviceInfo.Density, (float)AndroidDeviceInfo.Density ) ), 1 );
        }

        private void Draw( SKCanvas canvas, VisualElement e, SKMatrix parent, double opacity )
        {
            opacity *= e.Opacity;
            if( !e.IsVisible || opacity <= 0 ) return;
            var m = parent.PreConcat( LocalToParent( e ) );
            if( e is SKCanvasView view && e.Width > 0 && e.Height > 0 ) DrawCanvasView( canvas, view, m, opacity );
            foreach( var child in Children( e ) ) this.Draw( canvas, child, m, opacity );
        }

        // As SkiaSharp's renderer does: the view paints a surface of its size, which goes on the screen at the view's place.
        private static void DrawCanvasView( SKCanvas canvas, SKCanvasView view, SKMatrix matrix, double opacity )
        {
            var scale = view.IgnorePixelScaling ? 1 : AndroidDeviceInfo.Density;
            var info = new SKImageInfo( (int)Math.Ceiling( view.Width * scale ), (int)Math.Ceiling( view.Height * scale ), SKImageInfo.PlatformColorType, SKAlphaType.Premul );
            using( var surface = SKSurface.Create( info ) )
            {
                ( (ISKCanvasViewController)view ).OnPaintSurface( new SKPaintSurfaceEventArgs( surface, info ) );
                using( var image = surface.Snapshot() )
                using( var paint = new SKPaint { Color = SKColors.White.WithAlpha( (byte)( 255 * opacity ) ) } )
                {
                    canvas.Save();
                    canvas.SetMatrix( matrix );
                    canvas.DrawImage( image, LocalRect( view ), paint );
                    canvas.Restore();
                }
            }
        }

        // ---- touches and text ----

        public override bool OnTouchEvent( MotionEvent e )
        {
            var point = new SKPoint( (float)( e.GetX() / AndroidDeviceInfo.Density ), (float)( e.GetY() / AndroidDeviceInfo.Density ) );
            if( e.ActionMasked == MotionEventActions.Down ) this.Press( point );
            else if( e.ActionMasked == MotionEventActions.Up ) this.Release( point );
            return true;
        }

        /// <summary>Replaces the focused entry's text, as typing does; false when no entry has the focus.</summary>
        public bool TypeText( string text )
        {
            if( _Focused == null ) return false;
            _Focused.Text = text;
            return true;
        }

        private void Press( SKPoint point )
        {
            _Pressed = null;
            if( _Alerts.Count > 0 || _Page == null ) return;
            var chain = new List<(VisualElement Element, SKMatrix Matrix)>();
            HitTest( _Page, SKMatrix.Identity, point, chain );
            foreach( var (element, matrix) in chain )
            {
                // A disabled element takes the touch and does nothing with it.
                if( !element.IsEnabled ) return;
                if( this.SendTouch( element, matrix, point, MotionEventActions.Down ) )
                {
                    _Pressed = element;
                    _PressedByTouchEffect = true;
                    return;
                }
                _PressedByTouchEffect = false;
                if( element is IButtonController button )
                {
                    button.SendPressed();
                    _Pressed = element;
                    return;
                }
                if( element is InputView || ( element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ) )
                {
                    _Pressed = element;
                    return;
                }
            }
        }

        private void Release( SKPoint point )
        {
            if( _Alerts.Count > 0 )
            {
                var hit = this.AlertItems().FirstOrDefault( a => a.Accept != null && a.Item.Bounds.Contains( point.X, point.Y ) );
                if( hit.Item == null ) return;
                var alert = _Alerts[ 0 ];
                _Alerts.RemoveAt( 0 );
                alert.SetResult( hit.Accept.Value );
                return;
            }
            var element = _Pressed;
            _Pressed = null;
            switch( element )
            {
                case null:
                    this.Unfocus();
                    break;
                case VisualElement _ when _PressedByTouchEffect:
                    this.SendTouch( element, ScreenMatrix( element ), point, MotionEventActions.Up );
                    break;
                case IButtonController button:
                    button.SendReleased();
                    button.SendClicked();
                    break;
                case InputView input:
                    this.Focus( input );
                    break;
                case View view:
                    // On a view that takes double taps, a second tap within Android's double-tap timeout (300 ms) is one.
                    var recognizers = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    var taps = view == _LastTapped && DateTime.UtcNow - _LastTapTime < TimeSpan.FromMilliseconds( 300 )
                        && recognizers.Any( t => t.NumberOfTapsRequired == 2 ) ? 2 : 1;
                    _LastTapped = taps == 1 ? view : null;
                    _LastTapTime = DateTime.UtcNow;
                    foreach( var tap in recognizers.Where( t => t.NumberOfTapsRequired == taps ) ) tap.SendTapped( view );
                    break;
            }
        }

        // The chain of elements under the point, deepest first. As on Android, a child is only reached inside its parent.
        private static bool HitTest( VisualElement e, SKMatrix parent, SKPoint point, List<(VisualElement, SKMatrix)> chain )
        {
            if( !e.IsVisible || e.InputTransparent || e.Width <= 0 || e.Height <= 0 ) return false;
            var m = parent.PreConcat( LocalToParent( e ) );
            if( !m.TryInvert( out var inverse ) || !LocalRect( e ).Contains( inverse.MapPoint( point ) ) ) return false;
            var children = Children( e ).ToList();
            for( var i = children.Count - 1; i >= 0; i-- )
            {
                if( HitTest( children[ i ], m, point, chain ) ) break;
            }
            chain.Add( (e, m) );
            return true;
        }

        private static SKMatrix ScreenMatrix( VisualElement e )
        {
            var m = LocalToParent( e );
            for( var parent = e.Parent as VisualElement; parent != null; parent = parent.Parent as VisualElement ) m = LocalToParent( parent ).PreConcat( m );
            return m;
        }

        // Hands the touch to the element's native view, where a touch effect listens; true when it took it.
        private bool SendTouch( VisualElement element, SKMatrix matrix, SKPoint point, MotionEventActions action )
        {
            if( !( ( (IElementController)element ).EffectControlProvider is ElementView view ) || !matrix.TryInvert( out var inverse ) ) return false;
            var local = inverse.MapPoint( point );
            var density = AndroidDeviceInfo.Density;
            view.Layout( 0, 0, (int)( element.Width * density ), (int)( element.Height * density ) );
            return view.DispatchTouchEvent( new MotionEvent( action, (float)( local.X * density ), (float)( local.Y * density ) ) );
        }

        private void OnFocusChangeRequested( object sender, VisualElement.FocusRequestArgs args )
        {
            if( args.Focus ) this.Focus( (InputView)sender );
            else if( sender == _Focused ) this.Unfocus();
            args.Result = true;
        }

        private void Focus( InputView input )
        {
            if( input == _Focused ) return;
            this.Unfocus();
            _Focused = input;
            ( (IElementController)input ).SetValueFromRenderer( VisualElement.IsFocusedPropertyKey, true );
        }

        private void Unfocus()
        {
            var focused = _Focused;
            if( focused == null ) return;
            _Focused = null;
            ( (IElementController)focused ).SetValueFromRenderer( VisualElement.IsFocusedPropertyKey, false );
        }
    }

    /// <summary>The native view an element's effects attach to (a renderer's place); touches reach it through the platform.</summary>
    internal sealed class ElementView : ViewGroup, IEffectControlProvider
    {
        public ElementView( Context context ) : base( context ) { }

        public void RegisterEffect( Effect effect )
        {
            if( !( effect is PlatformEffect platformEffect ) ) return;
            platformEffect.SetContainer( this );
            platformEffect.SetControl( this );
        }
    }
}
