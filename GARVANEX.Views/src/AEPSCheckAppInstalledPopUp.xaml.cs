/*
 * Popup page built from compiled XAML whose controls bind to the AEPS view model given by the
 * caller.
 */
using GARVANEX.ViewModel;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AEPSCheckAppInstalledPopUp : PopupPage
    {
        public AEPSCheckAppInstalledPopUp(AEPSViewModel aEPSViewModel)
        {
            InitializeComponent();
            // Assigned after InitializeComponent, once the XAML controls exist to inherit it.
            BindingContext = aEPSViewModel;
        }
    }
}
