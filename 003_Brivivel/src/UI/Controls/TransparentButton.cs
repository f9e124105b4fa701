/*
 * Turns a SoundButton into an invisible tap area: transparent border, background and gradient,
 * filling its container with no margin, and with its sound disabled.
 */
using Brivivel.UI.Controls;
using Brivivel.Utilities;
using Xamarin.Forms;

namespace Brivivel.UI.Controls
{
    public class TransparentButton : SoundButton
    {
        public TransparentButton()
        {
            IsTransparentButton = true;
            BorderColor = Color.Transparent;
            BackgroundColor = Color.Transparent;
            BackGradientColor = GradientColor.Transparent;
            HorizontalOptions = LayoutOptions.Fill;
            VerticalOptions = LayoutOptions.Fill;
            Margin = new Thickness(0, 0);
            EnabledSound = false;
        }
    }
}
