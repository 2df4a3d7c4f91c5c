/*
 * Shows a popup page whose compiled XAML layout binds to whatever object the caller passes in.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanDescriptionPopUp : PopupPage
    {
        public PlanDescriptionPopUp(object obj)
        {
            InitializeComponent();
            // Any object type is accepted, since the binding context is untyped.
            BindingContext = obj;
        }
    }
}
