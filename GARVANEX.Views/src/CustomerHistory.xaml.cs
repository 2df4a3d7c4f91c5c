/*
 * Shows a customer history list bound to a new CustomerHistoryViewModel; selecting an entry clears
 * the selection and broadcasts a navigation request through the MvvmLight Messenger.
 */
using GARVANEX.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerHistory : ContentPage
    {
        public CustomerHistory()
        {
            InitializeComponent();
            StrClassName = GetType().Name;

            this.BindingContext = new CustomerHistoryViewModel();

            CustomerHistoryListView.ItemSelected += (sender, e) =>
            {
                // Setting SelectedItem to null below fires ItemSelected again with null, and this
                // guard stops that second event from sending a message.
                if (e.SelectedItem == null)
                    return;
                ((ListView)sender).SelectedItem = null;
                // The payload is the target key followed by the tapped item, sent under the
                // NavigationModel token.
                object[] navObject = { "RequestStatus", e.SelectedItem };
                Messenger.Default.Send(navObject, jalleLio.Common.Constant.NavigationModel);
            };
        }

        private string StrClassName = string.Empty;

    }



}
