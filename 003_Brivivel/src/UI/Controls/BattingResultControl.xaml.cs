/*
 * Lets callers size the batting result text and its container together, and set that text's font
 * size.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BattingResultControl : ContentView
    {
        public BattingResultControl()
        {
            InitializeComponent();
        }

        public double TextWidth
        {
            // Reads the laid-out width, not the requested one, so it may differ from a value just
            // set until layout runs.
            get => _BattingResultText.Width;
            set
            {
                // Setting both requests makes the control and its text ask for the same width.
                WidthRequest = value;
                _BattingResultText.WidthRequest = value;
            }
        }

        public double TextHeight
        {
            get => _BattingResultText.Height;
            set
            {
                _BattingResultText.HeightRequest = value;
                this.HeightRequest = value;
            }
        }
        public double TextFontSize
        {
            get => _BattingResultText.FontSize;
            set => _BattingResultText.FontSize = value;
        }
    }
}
