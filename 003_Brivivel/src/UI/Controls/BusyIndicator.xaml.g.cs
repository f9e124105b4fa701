namespace Brivivel.UI.Controls
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class BusyIndicator : Xamarin.Forms.ContentView
    {
        public BusyIndicator()
        {
            InitializeComponent();
        }

        public void Show(bool animation = false)
        {
            _Label.IsVisible = !animation;
            IsVisible = true;
        }

        public void Close()
        {
            IsVisible = false;
        }
    }
}
