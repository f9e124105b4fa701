/*
 * Exposes the inner _SpecialAbilityText element's font size, requested width, requested height and
 * gradient through pass-through properties. Its click handler shows a popup anchored to that
 * element. The popup is built on the first click and reused afterwards.
 */
using System;
using Brivivel.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialAbilityLabel
    {
        /// <summary>
        /// Null until the first click; later clicks reuse the same instance.
        /// </summary>
        private PopupControl _PopupControl;

        public SpecialAbilityLabel()
        {
            this.InitializeComponent();
        }

        public double FontSize
        {
            get { return _SpecialAbilityText.FontSize; }
            set { _SpecialAbilityText.FontSize = value; }
        }

        public double LabelWidth
        {
            get { return _SpecialAbilityText.WidthRequest; }
            set { _SpecialAbilityText.WidthRequest = value; }
        }

        public double LabelHeight
        {
            get { return _SpecialAbilityText.HeightRequest; }
            set { _SpecialAbilityText.HeightRequest = value; }
        }

        public GradientColor BackGradientColor
        {
            get { return _SpecialAbilityText.BackGradientColor; }
            set { _SpecialAbilityText.BackGradientColor = value; }
        }

        /// <summary>
        /// ポップアップを表示する
        /// </summary>
        private void SpecialAbilityButton_OnClicked(object sender, EventArgs e)
        {
            if (this._PopupControl == null)
            {
                this._PopupControl = new PopupControl()
                {
                    RelativeView = this._SpecialAbilityText
                };
                // The popup text is bound two-way to SpecialAbilityDescription, so edits made in
                // the popup can flow back to the source object.
                this._PopupControl.SetBinding(PopupControl.PopupTextProperty, "SpecialAbilityDescription", BindingMode.TwoWay, null);
            }
            // Copied on every click, so the popup follows this label's current binding context
            // even if that context changed after the popup was built.
            this._PopupControl.BindingContext = this.BindingContext;
            this._PopupControl.Show();
        }
    }
}
