using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    /// <summary>
    /// The air travellers form: the chosen flight, each passenger's name, age and gender and the
    /// contact details, then on to the confirmation.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AirTravellerDetails : ContentPage
    {
        string StrClassName = string.Empty;
        public AirTravellerDetails(object obj)
        {
            StrClassName = this.GetType().Name;
            InitializeComponent();
            // obj must expose SelectedFlights, Dates, LstPassenger and CmdConfirmTravelDetails (AirBookingViewModel).
            BindingContext = obj;
        }
    }
}
