/*
 * A disposable view that closes asynchronously and exposes a CurrentView.
 */
using System;

namespace Brivivel.UI.ViewManagement
{
    public interface IPane : IView, IDisposable
    {
        event AsyncCloseViewDelegate CloseAsync;

        IView CurrentView { get; }
    }
}
