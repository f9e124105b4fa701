using System;
using System.Threading.Tasks;
using Common;
using Brivivel.UI;
using Xamarin.Forms;

namespace Brivivel.Utilities
{
    /// <summary>
    /// 処理中インジケーターを表示する範囲。処理時間は名前ごとにProfilerへ記録する。
    /// Scopes nest (a pane that closes inside one scope opens the next pane in its own), so only
    /// the outermost Dispose hides the indicator.
    /// </summary>
    public class BusyIndicatorScope : IDisposable
    {
        private static int _OpenCount;

        private readonly Profiler _Profiler;
        private bool _Disposed;

        public BusyIndicatorScope(string name)
        {
            _Profiler = Profiler.Start(name);
            ++_OpenCount;
        }

        /// <summary>
        /// Shows the indicator and yields once so the UI can draw it before the work goes on.
        /// </summary>
        public async Task ShowIndicator()
        {
            (Application.Current?.MainPage as MainPage)?.ShowBusyIndicator();
            await Task.Delay(1);
        }

        public void Dispose()
        {
            if (_Disposed)
            {
                return;
            }

            _Disposed = true;
            _Profiler.Dispose();
            if (--_OpenCount == 0)
            {
                (Application.Current?.MainPage as MainPage)?.CloseBusyIndicator();
            }
        }
    }
}
