/*
 * Refills a passenger-name combo box's suggestions whenever its text changes. It keeps only the
 * passengers not already in the temporary list, stores their names on the view model and hands
 * them to the box; any error is logged and shown.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xfx;
using jalleLio.Helpers;
using GARVANEX.Components;
using jalleLio.Common.Constants;
using jalleLio.Domain.CustomEntities;
using jalleLio.Domain.BusinessEntities;
using GARVANEX.ViewModel;
using Acr.UserDialogs;
using jalleLio.Resources;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace GARVANEX.Views
{
    public partial class TravellerDetails : ContentPage
    {
        private async void PassengerNameEntry_TextChanged(object sender, EventArgs e)
        {
            try
            {

                // Any other sender, or a binding context that isn't a TravellerDetailsViewModel,
                // leaves the items unchanged.
                var comboBox = sender as XfxComboBox;
                if (comboBox != null)
                {
                    TravellerDetailsViewModel vm = BindingContext as TravellerDetailsViewModel;
                    if (vm != null)
                    {
                        // With three details where one already appears in LstTempPassengerList,
                        // two PassengerInfo names remain.
                        vm.LstCustomerName = (vm.LstPassengerDetails.Where(i => vm.LstTempPassengerList.Any(z => z == i) == false)
                                .Select(i => i.PassengerInfo)
                                .ToList()).ToList();

                        comboBox.ItemsSource = vm.LstCustomerName;
                    }
                }
               
            }
            catch (Exception ex)
            {
                // The log names the class and method before the message is shown to the user.
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - PassengerNameEntry_TextChanged()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
    }
}
