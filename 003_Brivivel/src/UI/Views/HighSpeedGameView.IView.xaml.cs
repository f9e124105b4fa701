/*
 * Routes the view-management interface's visibility flag straight to the Xamarin.Forms element's
 * own IsVisible.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Views
{
    public partial class HighSpeedGameView : ContentView, ViewManagement.IView, IDisposable
    {
        /// <summary>
        /// Explicit implementation: callers holding only the interface show or hide the actual
        /// control.
        /// </summary>
        bool ViewManagement.IView.IsVisible { get => base.IsVisible; set => base.IsVisible = value; }
    }

}
