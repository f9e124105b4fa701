/*
 * Shows a choice prompt built from a multi-line text block and reports which button the user
 * pressed. SetSelectItem reads the event kind from the first line and two to four button labels
 * from the lines after it, and stores the kind for later. A button click maps the sender to an
 * index and passes the kind and index to EVManager. The control then hides itself and raises
 * Close.
 */
using System;
using System.IO;
using Model.Event;
using Model.Event.Enum;
using Brivivel.UI.ViewManagement;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectItemControl : ContentView
    {
        /// <summary>
        /// Set by SetSelectItem and read by Execute, so a click before a successful parse sends the
        /// enum's default value.
        /// </summary>
        SelectEventKind _SelectEventKind;

        public SelectItemControl()
        {
            this.InitializeComponent();
        }

        public event CloseViewDelegate Close;

        public void SetSelectItem(string text)
        {
            try
            {
                var reader = new StringReader(text);

                var line0 = reader.ReadLine();

                if (line0 == null)
                {
                    throw new Exception("line0 == null");
                }

                // Drops as many leading characters as the prefix has, without checking that they
                // match; what remains must be an exact SelectEventKind name or Enum.Parse throws.
                var selectKind = line0.Remove(0, "★選択肢:".Length);

                this._SelectEventKind = (SelectEventKind)Enum.Parse(typeof(SelectEventKind), selectKind);

                line0 = reader.ReadLine();

                if (line0 == null)
                {
                    throw new Exception("line1 == null");
                }

                this._Select0Button.Text = line0;

                line0 = reader.ReadLine();
                if (line0 == null)
                {
                    throw new Exception("line2 == null");
                }

                this._Select1Button.Text = line0;

                line0 = reader.ReadLine();
                // With only two option lines, the third and fourth buttons are hidden so that
                // labels left from an earlier prompt are not shown.
                if (line0 == null)
                {
                    this._Select2Button.IsVisible = false;
                    this._Select3Button.IsVisible = false;
                    return;
                }

                this._Select2Button.Text = line0;
                this._Select2Button.IsVisible = true;

                line0 = reader.ReadLine();
                if (line0 == null)
                {
                    this._Select3Button.IsVisible = false;
                    return;
                }

                this._Select3Button.Text = line0;
                this._Select3Button.IsVisible = true;
            }
            finally
            {
                // Runs even when parsing throws, so the control becomes visible with whatever
                // labels were set before the error.
                if (this.IsVisible == false)
                {
                    this.IsVisible = true;
                }
            }
        }
        
        private void SelectButton_OnClick(object sender, EventArgs e)
        {
            // A sender that matches no button falls through as index 0.
            var index = 0;

            if (this._Select0Button.Equals(sender))
            {
                index = 0;
            }
            else if (this._Select1Button.Equals(sender))
            {
                index = 1;
            }
            else if (this._Select2Button.Equals(sender))
            {
                index = 2;
            }
            else if (this._Select3Button.Equals(sender))
            {
                index = 3;
            }

            this.Execute(index);
        }

        private void Execute(int selectIndex)
        {
            EVManager.Instance.ExecuteSelectEvent(this._SelectEventKind, selectIndex);
            
            this.CloseView();
        }

        private void CloseView(bool result = true)
        {
            this.IsVisible = false;

            // Execute uses the default argument, so this always passes true on that path.
            this.Close?.Invoke(result);
        }
    }
}
