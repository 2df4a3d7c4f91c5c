/*
 * Shows a bus cancellation through a view model built from the entity passed in, and clears each
 * list selection so rows never stay highlighted. Any setup failure is logged with the class name
 * and shown to the user rather than thrown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVANEX.ViewModel;
using jalleLio.Domain.Entities;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeatCancellation : ContentPage
    {
        private String StrClassName = string.Empty;

        public SeatCancellation(jalleLio.Domain.Entities.BusCancellation busCancellation)
        {
            // This is set before the try block, so the log entry in the catch has the type name
            // even when InitializeComponent fails.
            StrClassName = this.GetType().Name;
            try
            {
                InitializeComponent();

                ContentPage cp = this;
                NavigationPage.SetBackButtonTitle(cp, "Back");
                BindingContext = new BusCancellationViewModel(busCancellation);

                //This is to prevent selection item highlight
                LVCustomerDetails.ItemSelected += (sender, e) =>
                {
                    ((ListView)sender).SelectedItem = null;
                };
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - SeatCancellation()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
    }
}
