/*
 * Loads the page's XAML and binds it to a view model taken from the global service locator.
 */
using GARVANEX.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AstrologyDetails : ContentPage
    {
        public AstrologyDetails ()
		{
			InitializeComponent ();
			// Set after InitializeComponent, so the bindings declared in XAML already exist and
			// pick up this view model.
			BindingContext = ServiceLocator.Current.GetInstance<AstrologyDetailsViewModel> ();
		}
	}
}
