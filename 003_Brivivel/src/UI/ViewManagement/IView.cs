/*
 * A disposable view that reports its ViewType, toggles visibility and raises Close.
 */
using System;

namespace Brivivel.UI.ViewManagement
{
    public interface IView : IDisposable
    {
        event CloseViewDelegate Close;

        ViewType GetViewType { get; }

        bool IsVisible { get; set; }
    }
}
