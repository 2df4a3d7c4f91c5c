/*
 * Shows a popup page whose XAML bindings read from the object the caller passes to the
 * constructor.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageViewPopUp : PopupPage
    {
        string StrClassName = string.Empty;
        public ImageViewPopUp(object obj)
        {
            StrClassName = this.GetType().Name;
            InitializeComponent();
            // Any object is accepted, and the XAML bindings resolve their paths against it.
            this.BindingContext = obj;
        }
    }
}
