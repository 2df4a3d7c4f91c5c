using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    /// <summary>
    /// Every photo of the selected ad, one under the other; a tap opens them in the photo browser.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClassifiedsShowAllPhotos : ContentPage
    {
        string StrClassName = string.Empty;
        public ClassifiedsShowAllPhotos(object obj)
        {
            StrClassName = this.GetType().Name;
            InitializeComponent();
            // obj must expose SelectedEntity.Img, PhotoCount and CmdCarouselAllImage (ClassifiedsViewModel).
            BindingContext = obj;
        }
    }
}
