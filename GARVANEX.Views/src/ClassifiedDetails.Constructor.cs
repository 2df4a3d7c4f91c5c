/*
 * Creates the page and builds its controls by calling the XAML-generated InitializeComponent
 * method.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalleLio.CustomRenderer.CustomControls;
namespace GARVANEX.Views
{
    public partial class ClassifiedDetails : ContentPage
    {
        public ClassifiedDetails ()
		{
			InitializeComponent ();
		}
	}
}
