/*
 * Builds the passenger rows of a booking confirmation page in code. When the grid's binding
 * context changes, the page's view model passenger list becomes labels, one row per passenger,
 * with name, gender and seat in column 0 and the fare in column 2. Any exception is written to
 * debug output and swallowed.
 */
using GARVANEX.Entity;
using jalleLio.Common;
using jalleLio.CustomRenderer;
using jalleLio.CustomRenderer.Converter;
using jalleLio.Domain;
using jalleLio.Helpers;
using jalleLio.Resources.ImageResources;
using jalleLio.Resources.LabelResources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Diagnostics;
using GARVANEX.ViewModel;
using Plugin.InputKit.Shared.Controls;
using Acr.UserDialogs;
using jalleLio.ViewModel.ResourceViewModel;
using GalaSoft.MvvmLight.Messaging;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelBookingConfirmation : ContentPage
    {
        public TravelBookingConfirmation()
        {
            // Must run first so that PassengerListGrid exists before the handler adds labels to
            // it.
            InitializeComponent();
        }


        void Grid_BindingContextChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.BindingContext != null)
                {
                    // A binding context of another type makes this cast throw, and the catch below
                    // absorbs it.
                    if (((BookingConfirmaionViewModel)BindingContext).GetxPayPassengerList != null)
                    {
                        for (int i = 0; i < ((BookingConfirmaionViewModel)BindingContext).GetxPayPassengerList.Count; i++)
                        {
                            Label nameLabel2 = null;
                            Label nameLabel1 = new Label();
                            // For example, Name "A", Gender "M" and Seat "5" give "A ,M (5)".
                            nameLabel1.Text = ((BookingConfirmaionViewModel)BindingContext).GetxPayPassengerList[i].Name + " ," + ((BookingConfirmaionViewModel)BindingContext).GetxPayPassengerList[i].Gender + " (" + ((BookingConfirmaionViewModel)BindingContext).GetxPayPassengerList[i].Seat + ")";
                            nameLabel1.Style = (Style)Application.Current.Resources["ValueLabelWithoutBlack"];
                            // Row i holds passenger i, and column 1 is left empty.
                            PassengerListGrid.Children.Add(nameLabel1, 0, i);


                            nameLabel2 = new Label();
                            // The fare is shown as it converts to text, with no number formatting.
                            nameLabel2.Text = "₹ " + ((BookingConfirmaionViewModel)BindingContext).GetxPayPassengerList[i].TicketFare;
                            nameLabel2.Style = (Style)Application.Current.Resources["ValueLabelWithoutBlack"];
                            PassengerListGrid.Children.Add(nameLabel2, 2, i);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, and any rows added before the failure stay on the
                // page.
                Debug.WriteLine(ex.Message);
            }
        }
    }
}
