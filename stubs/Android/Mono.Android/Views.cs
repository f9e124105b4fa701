// Stand-in for Mono.Android's Android.Views and Android.Widget: views that measure, lay out, draw to a Canvas and take touches.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Android.Views
{
    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000,
        AtMost = int.MinValue,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
    }

    public sealed class MotionEvent
    {
        private readonly float _X;
        private readonly float _Y;

        public MotionEvent( MotionEventActions action, float x, float y )
        {
            this.ActionMasked = action;
            _X = x;
            _Y = y;
        }

        public MotionEventActions ActionMasked { get; }
        /// <summary>
        /// Only one pointer exists in this stub: ActionIndex and pointer ids are always 0, and
        /// GetX/GetY ignore pointerIndex, while Android events can carry several pointers.
        /// </summary>
        public int ActionIndex => 0;
        public int GetPointerId( int pointerIndex ) => 0;
        public float GetX( int pointerIndex = 0 ) => _X;
        public float GetY( int pointerIndex = 0 ) => _Y;
    }

    public class View
    {
        public View( Context context )
        {
            this.Context = context;
        }

        public Context Context { get; }

        public Drawable Background { get; set; }

        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width => this.Right - this.Left;
        public int Height => this.Bottom - this.Top;

        public ViewGroup Parent { get; internal set; }

        public event EventHandler<TouchEventArgs> Touch;

        /// <summary>
        /// Calls OnMeasure with no check that it set a measured size; Android's Measure throws
        /// IllegalStateException when OnMeasure never calls SetMeasuredDimension.
        /// </summary>
        public void Measure( int widthMeasureSpec, int heightMeasureSpec ) => this.OnMeasure( widthMeasureSpec, heightMeasureSpec );

        protected virtual void OnMeasure( int widthMeasureSpec, int heightMeasureSpec )
        {
            this.SetMeasuredDimension( GetDefaultSize( 0, widthMeasureSpec ), GetDefaultSize( 0, heightMeasureSpec ) );
        }

        protected void SetMeasuredDimension( int measuredWidth, int measuredHeight )
        {
            this.MeasuredWidth = measuredWidth;
            this.MeasuredHeight = measuredHeight;
        }

        public static int GetDefaultSize( int size, int measureSpec )
        {
            return MeasureSpec.GetMode( measureSpec ) == MeasureSpecMode.Unspecified ? size : MeasureSpec.GetSize( measureSpec );
        }

        public void Layout( int l, int t, int r, int b )
        {
            var changed = l != this.Left || t != this.Top || r != this.Right || b != this.Bottom;
            this.Left = l; this.Top = t; this.Right = r; this.Bottom = b;
            this.OnLayout( changed, l, t, r, b );
        }

        protected virtual void OnLayout( bool changed, int left, int top, int right, int bottom ) { }

        /// <summary>Renders the view and its children to the canvas: background, content, children.</summary>
        public virtual void Draw( Canvas canvas )
        {
            this.Background?.Draw( canvas );
            this.OnDraw( canvas );
            this.DispatchDraw( canvas );
        }

        protected virtual void OnDraw( Canvas canvas ) { }

        protected virtual void DispatchDraw( Canvas canvas ) { }

        /// <summary>Hands a touch to the Touch handlers, else to <see cref="OnTouchEvent"/>; true when consumed.</summary>
        public virtual bool DispatchTouchEvent( MotionEvent e )
        {
            var touch = this.Touch;
            if( touch != null )
            {
                var args = new TouchEventArgs( true, e );
                touch( this, args );
                if( args.Handled ) return true;
            }
            return this.OnTouchEvent( e );
        }

        public virtual bool OnTouchEvent( MotionEvent e ) => false;

        public static class MeasureSpec
        {
            private const int ModeMask = 0x3 << 30;

            public static int MakeMeasureSpec( int size, MeasureSpecMode mode ) => ( size & ~ModeMask ) | ( (int)mode & ModeMask );

            public static MeasureSpecMode GetMode( int measureSpec ) => (MeasureSpecMode)( measureSpec & ModeMask );

            public static int GetSize( int measureSpec ) => measureSpec & ~ModeMask;
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs( bool handled, MotionEvent e )
            {
                this.Handled = handled;
                this.Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }
    }

    public abstract class ViewGroup : View
    {
        private readonly List<View> _Children = new List<View>();

        protected ViewGroup( Context context ) : base( context ) { }

        public int ChildCount => _Children.Count;

        public View GetChildAt( int index ) => _Children[ index ];

        public void AddView( View child )
        {
            // There is no check for an existing parent, where Android throws
            // IllegalStateException. Here the child just takes this as Parent and stays in its old
            // parent's list too.
            _Children.Add( child );
            child.Parent = this;
        }

        /// <summary>Offers the touch to the children under it, topmost first, then to this view.</summary>
        public override bool DispatchTouchEvent( MotionEvent e )
        {
            // Each event is hit-tested on its own, so a Move or Up goes to whatever child lies
            // under it now; Android sends the rest of a gesture to the child that took the Down.
            for( var i = _Children.Count - 1; i >= 0; i-- )
            {
                var child = _Children[ i ];
                var x = e.GetX() - child.Left;
                var y = e.GetY() - child.Top;
                if( x >= 0 && y >= 0 && x < child.Width && y < child.Height && child.DispatchTouchEvent( new MotionEvent( e.ActionMasked, x, y ) ) ) return true;
            }
            return base.DispatchTouchEvent( e );
        }

        public void RemoveAllViews()
        {
            foreach( var child in _Children ) child.Parent = null;
            _Children.Clear();
        }

        protected override void DispatchDraw( Canvas canvas )
        {
            foreach( var child in _Children )
            {
                var save = canvas.Save();
                canvas.Translate( child.Left, child.Top );
                child.Draw( canvas );
                canvas.RestoreToCount( save );
            }
        }
    }

    public class Window
    {
        internal Window( Context context )
        {
            this.DecorView = new FrameLayout( context ) { Background = new ColorDrawable( Color.White ) };
        }

        public View DecorView { get; }
    }
}

namespace Android.Widget
{
    using Android.Views;

    /// <summary>Stacks its children over each other, each as large as the layout.</summary>
    public class FrameLayout : ViewGroup
    {
        public FrameLayout( Context context ) : base( context ) { }

        protected override void OnMeasure( int widthMeasureSpec, int heightMeasureSpec )
        {
            base.OnMeasure( widthMeasureSpec, heightMeasureSpec );
            var w = MeasureSpec.MakeMeasureSpec( this.MeasuredWidth, MeasureSpecMode.Exactly );
            var h = MeasureSpec.MakeMeasureSpec( this.MeasuredHeight, MeasureSpecMode.Exactly );
            for( var i = 0; i < this.ChildCount; i++ ) this.GetChildAt( i ).Measure( w, h );
        }

        protected override void OnLayout( bool changed, int left, int top, int right, int bottom )
        {
            for( var i = 0; i < this.ChildCount; i++ )
            {
                var child = this.GetChildAt( i );
                child.Layout( 0, 0, child.MeasuredWidth, child.MeasuredHeight );
            }
        }
    }
}
