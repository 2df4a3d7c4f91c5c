/*
 * Shows the object passed in through the page's XAML bindings by making it the binding context.
 */
using jalleLio.CustomRenderer.CustomControls;
using jalleLio.Resources.LabelResources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AstrologyConfirmation : ContentPage
    {
        public AstrologyConfirmation(object obj)
        {
            InitializeComponent();
            BindingContext = obj;
            // This title appears on the back button of pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "Back");
        }
    }
}
