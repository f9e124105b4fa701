/*
 * A popup view that shows a message with a title, an OK button and an optional second button.
 * Initialize sets the texts and stores one callback per button. ShowAnimation makes the view
 * visible and scales its grid up. A click on either button hides the view, runs that button's
 * callback and then clears both callbacks.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Windows
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
   public partial class MessageWindow : ContentView
    {
        private Action _OkAction;
        private Action _AnotherAction;

        public MessageWindow()
        {
            InitializeComponent();
        }

        public void Initialize(string message, string title = "", string okText = "", Action okAction = null, string anotherText = "", Action anotherAction = null)
        {
            _MessageLabel.Text = message;

            _TitleLabel.Text = string.IsNullOrEmpty(title) ? App.GetString("MessageWindow_DefaultTitle") : title;

            _OKButton.Text = string.IsNullOrEmpty(okText) ? "OK" : okText;

            _AnotherButton.Text = anotherText;

            // The second button shows only when anotherText is non-empty, so the default "" hides
            // it.
            _AnotherButton.IsVisible = !string.IsNullOrEmpty(_AnotherButton.Text);

            _OkAction = okAction;

            _AnotherAction = anotherAction;
        }

        public void ShowAnimation()
        {
            IsVisible = true;
            // Resetting the scale to zero makes the grid grow in from nothing on each show.
            _MainGrid.Scale = 0;
            _MainGrid.RelScaleTo(1, UIConstants.WindowAnimationSpan);
        }

        private void OKButton_OnClicked(object sender, EventArgs e)
        {
            Execute(true);
        }

        private void AnotherButton_OnClicked(object sender, EventArgs e)
        {
            Execute(false);
        }

        private void Execute(bool isOk)
        {
            IsVisible = false;

            if (isOk)
                _OkAction?.Invoke();
            else
                _AnotherAction?.Invoke();

            // Both callbacks are dropped after one click, so Initialize must run again before the
            // next show.
            _OkAction = null;

            _AnotherAction = null;
        }
    }
}
