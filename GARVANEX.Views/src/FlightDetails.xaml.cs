/*
 * Page that shows a flight list bound to the object passed in and clears each list selection
 * straight after it is made.
 */
using GARVANEX.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlightDetails : ContentPage
    {
        private string StrClassName = string.Empty;
        public FlightDetails(object obj)
        {
            StrClassName = this.GetType().Name;
            InitializeComponent();
            BindingContext = obj;

            // Clearing SelectedItem here stops a tapped row from staying highlighted; the second
            // event this raises just sets null again.
            FlightList.ItemSelected += (sender, e) => { ((ListView)sender).SelectedItem = null; };
        }
    }
}
