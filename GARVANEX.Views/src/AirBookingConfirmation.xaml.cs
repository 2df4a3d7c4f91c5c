using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    /// <summary>
    /// The air booking confirmation: the flight, the passengers, the contact and the fare, with
    /// the confirm button.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AirBookingConfirmation : ContentPage
    {
        string StrClassName = string.Empty;
        public AirBookingConfirmation(object obj)
        {
            StrClassName = this.GetType().Name;
            InitializeComponent();
            // obj must expose SelectedFlights, Dates, LstPassenger and CmdConfirmPay (AirBookingViewModel).
            BindingContext = obj;
        }
    }
}
