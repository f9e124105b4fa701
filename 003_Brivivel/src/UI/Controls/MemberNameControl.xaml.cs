/*
 * Forwards size, font and border settings to the child elements declared in the XAML, so a single
 * width or height value resizes the label, border and image together. The getters return the
 * laid-out size.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MemberNameControl : ContentView
	{
		public MemberNameControl()
		{
			InitializeComponent();
		}

		public double TextWidth
		{
			get
			{
				// This is the rendered width, which can differ from the value last set until
				// layout runs.
				return Width;
			}
			set
			{
				// The label is 15 units narrower than the border; for example, 100 gives 85.
				_MemberName.WidthRequest = value - 15;
				_BackgroundBorder.WidthRequest = value;
				WidthRequest = value;
			}
		}
		public double TextHeight
		{
			get
			{
				return Height;
			}
			set
			{
				_MemberName.HeightRequest = value;
				_BackgroundBorder.HeightRequest = value;
				HeightRequest = value;
				// The image's top margin is half the gap between this height and the
				// "MemberNameHeight" resource; for example, 40 and 30 give 5. The cast throws if
				// that resource is missing or is not a double.
				double t = (value - (double)Application.Current.Resources["MemberNameHeight"]) / 2;
				_PlayerImage.Margin = new Thickness(1, t, 0, 0);
			}
		}
		public double TextFontSize
		{
			get { return _MemberName.FontSize; }
			set
			{
				_MemberName.FontSize = value;
			}
		}
		public Color BorderColor
		{
			get
			{
				return _BackgroundBorder.BorderColor;
			}
			set
			{
				_BackgroundBorder.BorderColor = value;
			}
		}
		public float StrokeWidth
		{
			get { return _BackgroundBorder.StrokeWidth; }
			set { _BackgroundBorder.StrokeWidth = value; }
		}

	}
}
