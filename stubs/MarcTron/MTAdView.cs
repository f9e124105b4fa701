// Stand-in for Plugin.MtAdmob.Control.MTAdView, the ad plugin's banner: a blank view.
using Xamarin.Forms;

namespace Plugin.MtAdmob.Control
{
    public class MTAdView : View
    {
    }
}
