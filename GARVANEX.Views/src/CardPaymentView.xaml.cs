/*
 * Card payment page code-behind: builds its XAML, binds a fresh view model, and empties the amount
 * field on every appearance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVANEX.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Xfx;
using jalleLio.Domain;
using jalleLio.Domain.Model;

using Acr.UserDialogs;

namespace GARVANEX.Views
{
    public partial class CardPaymentView : ContentPage
    {
        public CardPaymentView()
        {
            InitializeComponent();
            BindingContext = new CardPaymentViewModel();            
        }

        private void ReceivedMessage(double obj)
        {

            
        }

        protected override void OnAppearing()
        {
            // This runs each time the page is shown, so an amount entered on an earlier visit does
            // not remain.
            CardAmount.Text = string.Empty;
        }

    }
}
