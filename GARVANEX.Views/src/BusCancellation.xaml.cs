/*
 * Builds a XAML page bound to the caller's object, storing its runtime type name and labelling the
 * back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusCancellation
    {
        string StrClassName = string.Empty;
        public BusCancellation(object obj)
        {
            InitializeComponent();
            BindingContext = obj;
            // Runtime type, so a derived page stores its own name.
            StrClassName = this.GetType().Name;
            NavigationPage.SetBackButtonTitle(this, "Back");
        }
    }
}
