/*
 * Keeps static fields that every EventPane instance shares, and backs the explicit IView.IsVisible
 * with the control's own visibility.
 */
using Common;
using Brivivel.UI.ViewManagement;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brivivel.UI.Controls;
using Brivivel.UI.Views;
using Model.Event;
using Xamarin.Essentials;
using Model;
using System.Net.Http;

namespace Brivivel.UI.Panes
{
    public partial class EventPane : ContentView, IPane, IView, IDisposable
    {
        private static string _LatestVersion = string.Empty;
        private static bool _NeedsVersionUp = false;
        private static Notification _Notification = null;
        /// <summary>
        /// Both time stamps start at DateTime.MinValue, earlier than any real time.
        /// </summary>
        private static DateTime _GotAllUserNotificationTime = DateTime.MinValue;
        private static DateTime _GotNotificationTime = DateTime.MinValue;

        /// <summary>
        /// Explicit implementation: reads and writes go straight to the inherited IsVisible, so no
        /// separate flag can drift.
        /// </summary>
        bool IView.IsVisible
        {
            get
            {
                return this.IsVisible;
            }
            set
            {
                this.IsVisible = value;
            }
        }
    }
}
