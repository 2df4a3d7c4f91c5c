/*
 * Xamarin.Forms page with compiled XAML, built either without data or with a view model as its
 * binding context.
 */
using GARVANEX.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AEPSView : ContentPage
    {
        public AEPSView()
        {
            InitializeComponent();
        }
        public AEPSView(AEPSViewModel aEPSViewModel)
        {
            InitializeComponent();
            // Elements in the page inherit this context unless they set their own.
            BindingContext = aEPSViewModel;
        }
    }
}
