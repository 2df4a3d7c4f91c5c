/*
 * Shows a Xamarin.Forms page with a bus list bound to the object passed into the constructor.
 * Tapping a row clears the selection at once. The sort and filter buttons both scroll the list
 * back to the first entry of LstTempAvailableBus when the binding context is a BusBookingViewModel
 * with items. Errors are logged and shown to the user.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVANEX.ViewModel;
using Zendabex.MessageHandler;
using Zendabex.Logger;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BusList : ContentPage
	{
        /// <summary>
        /// Set first in the constructor so that every catch block can tag its log entry, even if
        /// InitializeComponent throws.
        /// </summary>
        string StrClassName = string.Empty;

        public BusList (object obj)
		{
            StrClassName = GetType().Name;

            try
            {
                // Must run before the handlers are attached, because it creates BusListView,
                // sortBtn and filterBtn.
                InitializeComponent();
                NavigationPage.SetBackButtonTitle(this, "Back");
                BindingContext = obj;

                // Resetting the selection to null lets the same row be tapped again.
                BusListView.ItemSelected += (sender, e) => {
                    ((ListView)sender).SelectedItem = null;
                };

                sortBtn.Clicked += SortBtn_Clicked;
                filterBtn.Clicked += FilterBtn_Clicked;
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, string.Format("Class - {0}, Constructor - BusList()", StrClassName));
                ZendabexMessage.ShowException(ex, "");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void FilterBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                var bindingContext = BindingContext as BusBookingViewModel;

                // These checks guard the [0] index, so an empty list or any other context type
                // causes no scroll.
                if (bindingContext != null && bindingContext.LstTempAvailableBus != null && bindingContext.LstTempAvailableBus.Count > 0)
                {
                    BusListView.ScrollTo(bindingContext.LstTempAvailableBus[0], ScrollToPosition.Start, true);
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, string.Format("Class - {0}, Method - FilterBtn_Clicked()", StrClassName));
                ZendabexMessage.ShowException(ex, "");
            }
        }

        private void SortBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                var bindingContext = BindingContext as BusBookingViewModel;

                // This is the same guard and scroll as in FilterBtn_Clicked.
                if (bindingContext != null && bindingContext.LstTempAvailableBus != null && bindingContext.LstTempAvailableBus.Count > 0)
                {
                    BusListView.ScrollTo(bindingContext.LstTempAvailableBus[0], ScrollToPosition.Start, true);
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, string.Format("Class - {0}, Method - SortBtn_Clicked()", StrClassName));
                ZendabexMessage.ShowException(ex, "");
            }
        }
    }
}
