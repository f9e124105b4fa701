/*
 * Code-behind for a XAML-compiled control whose constructor only loads its markup-defined content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FaceCutInImage
{
    public FaceCutInImage() => InitializeComponent();
}
