// Stand-in for Mono.Android's Android.OS: the device's identity, the state bundle and the main loop (Looper/Handler).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.Runtime;

namespace Android.OS
{
    public class Bundle
    {
    }

    public static class Build
    {
        /// <summary>
        /// These are fixed values in this stub; on Android, Build reports the device's real
        /// manufacturer, model and OS release.
        /// </summary>
        public static string Manufacturer => "Stand-in";
        public static string Model => "Headless " + Environment.OSVersion.Platform;

        public static class VERSION
        {
            public static string Release => "10";
        }
    }

    /// <summary>
    /// A thread's message loop: messages run in the order they fall due, on the thread that
    /// called <see cref="Loop"/>.
    /// </summary>
    public sealed class Looper
    {
        [ThreadStatic] private static Looper _Current;
        private static readonly Stopwatch _Clock = Stopwatch.StartNew();

        private readonly List<(long Due, long Seq, Action Action)> _Queue = new List<(long, long, Action)>();
        private long _Seq;
        private bool _Quitting;
        private bool _QuitSafely;

        private Looper()
        {
            this.Thread = Thread.CurrentThread;
        }

        public static Looper MainLooper { get; private set; }

        public Thread Thread { get; }

        internal static long UptimeMillis => _Clock.ElapsedMilliseconds;

        public static Looper MyLooper() => _Current;

        public static void Prepare()
        {
            if( _Current != null ) throw new InvalidOperationException( "Only one Looper may be created per thread" );
            _Current = new Looper();
        }

        /// <summary>Makes this thread's looper the main one; await continuations on it return to the loop.</summary>
        public static void PrepareMainLooper()
        {
            Prepare();
            // A second call from another thread simply overwrites MainLooper here, while Android
            // throws IllegalStateException once the main looper has been prepared.
            MainLooper = _Current;
            SynchronizationContext.SetSynchronizationContext( new LooperSynchronizationContext( new Handler( _Current ) ) );
        }

        /// <summary>
        /// Runs messages until <see cref="Quit"/>. An exception a message throws goes to
        /// <see cref="AndroidEnvironment.UnhandledExceptionRaiser"/>; unhandled, it ends the loop.
        /// </summary>
        public static void Loop()
        {
            var looper = _Current ?? throw new InvalidOperationException( "No Looper; Looper.Prepare() wasn't called on this thread." );
            // Clearing the quit flags lets a quit looper run again. On Android a quit looper stays
            // quit, and Loop returns at once.
            lock( looper._Queue ) looper._Quitting = looper._QuitSafely = false;
            while( looper.Next( out var action ) )
            {
                try
                {
                    action();
                }
                catch( Exception e )
                {
                    if( !AndroidEnvironment.RaiseThrowable( e ) ) ExceptionDispatchInfo.Capture( e ).Throw();
                }
            }
        }

        public void Quit()
        {
            lock( _Queue ) { _Quitting = true; Monitor.PulseAll( _Queue ); }
        }

        /// <summary>Quits once the messages already due have run.</summary>
        public void QuitSafely()
        {
            lock( _Queue ) { _QuitSafely = true; Monitor.PulseAll( _Queue ); }
        }

        internal void Enqueue( Action action, long delayMillis )
        {
            lock( _Queue )
            {
                var item = ( UptimeMillis + Math.Max( 0, delayMillis ), _Seq++, action );
                var i = _Queue.Count;
                while( i > 0 && ( _Queue[ i - 1 ].Due > item.Item1 ) ) i--;
                _Queue.Insert( i, item );
                Monitor.PulseAll( _Queue );
            }
        }

        private bool Next( out Action action )
        {
            lock( _Queue )
            {
                while( true )
                {
                    action = null;
                    if( _Quitting ) return false;
                    var now = UptimeMillis;
                    if( _Queue.Count > 0 && _Queue[ 0 ].Due <= now )
                    {
                        action = _Queue[ 0 ].Action;
                        _Queue.RemoveAt( 0 );
                        return true;
                    }
                    if( _QuitSafely ) return false;
                    Monitor.Wait( _Queue, _Queue.Count > 0 ? (int)Math.Min( int.MaxValue, _Queue[ 0 ].Due - now ) : Timeout.Infinite );
                }
            }
        }
    }

    public class Handler
    {
        private readonly Looper _Looper;

        public Handler( Looper looper )
        {
            _Looper = looper ?? throw new ArgumentNullException( nameof( looper ) );
        }

        public Looper Looper => _Looper;

        public bool Post( Action action ) => this.PostDelayed( action, 0 );

        public bool PostDelayed( Action action, long delayMillis )
        {
            _Looper.Enqueue( action, delayMillis );
            // Always reports success, even after Quit, whereas Android's Handler returns false and
            // drops the message once its looper is quitting.
            return true;
        }
    }

    internal sealed class LooperSynchronizationContext : SynchronizationContext
    {
        private readonly Handler _Handler;

        public LooperSynchronizationContext( Handler handler )
        {
            _Handler = handler;
        }

        public override void Post( SendOrPostCallback d, object state ) => _Handler.Post( () => d( state ) );

        public override void Send( SendOrPostCallback d, object state )
        {
            if( Thread.CurrentThread == _Handler.Looper.Thread ) { d( state ); return; }
            using( var done = new ManualResetEventSlim() )
            {
                Exception error = null;
                _Handler.Post( () => { try { d( state ); } catch( Exception e ) { error = e; } finally { done.Set(); } } );
                done.Wait();
                if( error != null ) throw error;
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}
