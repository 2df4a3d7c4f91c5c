/*
 * Runs a tabbed Xamarin.Forms booking page for either regular or government buses, chosen by the
 * string passed to the constructor, which sets the icon, title and the ServiceType handed to
 * BusBookingViewModel. The origin and destination autocomplete boxes filter the view model's city
 * lists as the user types and move focus from origin to destination to the date picker. Selecting
 * the History tab gives it a new HistoryViewModel for the same service type, while selecting any
 * other tab resets the booking fields on the page's view model. On appearing, the page removes two
 * pages beneath it when it sits directly above a PaymentStatus page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARVANEX.ViewModel;
using jalleLio.Common;
using jalleLio.CustomRenderer.CustomControls;
using jalleLio.Domain.Entities;
using jalleLio.Domain.Enum;
using jalleLio.Resources.LabelResources;
using Label = jalleLio.Resources.LabelResources.Label;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xfx;
using Zendabex.MessageHandler;
using Zendabex.Logger;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusBooking : TabbedPage
    {
        /// <summary>
        /// Used only as the class label inside logged exception messages.
        /// </summary>
        string StrClassName = string.Empty;
        /// <summary>
        /// Stays NormalBus when the constructor's string matches neither case.
        /// </summary>
        ServiceType serType = ServiceType.NormalBus;
        public BusBooking(string serviceType)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Back");
            TxtDate.Text = string.Empty;
            // The match is exact and case-sensitive, so any other string leaves the icon and title
            // unset and keeps the NormalBus default.
            if (serviceType == "bus booking")
            {
                Icon = tab1.Icon = (FileImageSource)Constant.BusBookingMenuImage;
                Title = tab1.Title = Label.BusBooking;
                StrClassName = Title;
                serType = ServiceType.NormalBus;
            }
            else if (serviceType == "govt bus booking")
            {
                Icon = tab1.Icon = (FileImageSource)Constant.GovtBusBookingMenuImage;
                StrClassName = Title;
                Title = tab1.Title = (Label.GovtBusBooking);
                serType = ServiceType.GovtBus;
            }
            // Created after serType is settled, so the view model receives the chosen service
            // type.
            this.BindingContext = new BusBookingViewModel(serType);
            ComboFromPlace.Completed += ComboFromPlace_Completed;
            ComboToPlace.Completed += ComboToPlace_Completed;
            ComboFromPlace.ItemSelected += ComboFromPlace_ItemSelected;
            ComboToPlace.ItemSelected += ComboToPlace_ItemSelected;
            // Toolbar items declared in XAML are kept only for agent locators.
            if (!Constant.IsAgentLocator)
            {
                ToolbarItems.Clear();
            }
            this.CurrentPageChanged += (sender, e) =>
            {
                // This is an exact type check, so a page derived from History would take the reset
                // branch instead.
                if (((BusBooking)sender).CurrentPage.GetType() == typeof(History))
                {
                    // A new view model is built every time the History tab becomes current, rather
                    // than one being reused.
                    if (serType == ServiceType.NormalBus)
                    {
                        ((BusBooking)sender).CurrentPage.BindingContext = new HistoryViewModel(ServiceType.NormalBus);
                    }
                    else if (serType == ServiceType.GovtBus)
                    {
                        ((BusBooking)sender).CurrentPage.BindingContext = new HistoryViewModel(ServiceType.GovtBus);
                    }
                }
                else
                {
                    try
                    {
                        // Whenever a non-History tab becomes current, the form is cleared so the
                        // user sees empty places and today's date.
                        BusBookingViewModel viewModel = ((BusBooking)sender).BindingContext as BusBookingViewModel;
                        viewModel.StrFromPlace = null;
                        viewModel.StrToPlace = null;
                        viewModel.IsCreditPayment = false;
                        // TravelDate holds a string in Constant.DateFormat, while DueDate holds
                        // the same day as a DateTime.
                        viewModel.SelectedEntity.TravelDate = DateTime.Today.ToString(Constant.DateFormat);
                        viewModel.DueDate = DateTime.Today;
                        viewModel.StrErrorSource = string.Empty;
                        viewModel.StrErrorDestination = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - BusBooking()");
                        ZendabexMessage.ShowException(ex, string.Empty);
                    }
                }
            };
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                if (Navigation != null && Navigation.NavigationStack != null)
                    if (Navigation.NavigationStack.Count > 1)
                        if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is PaymentStatus)
                        {
                            Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                            Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                        }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - OnAppearing()");
                ZendabexMessage.ShowException(ex, string.Empty);
            }
        }

        #region Event Handler
        /// <summary>
        /// Pressing return in the origin box moves on to the destination box, which in turn moves
        /// on to the date picker.
        /// </summary>
        private void ComboFromPlace_Completed(object sender, EventArgs e)
        {
            ComboToPlace.Focus();
        }

        private void ComboToPlace_Completed(object sender, EventArgs e)
        {
            DtPicker.Focus();
        }

        /// <summary>
        /// Tapping the date area opens the picker by focusing it.
        /// </summary>
        private void DateTapped_Tapped(object sender, EventArgs e)
        {
            DtPicker.Focus();
        }

        private void ComboFromPlace_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ComboFromPlace.SelectedItem = null;
            // Focus advances only when the origin box holds some text.
            if (!string.IsNullOrEmpty(ComboFromPlace.Text))
            {
                ComboToPlace.Focus();
            }
        }

        private void ComboToPlace_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ComboToPlace.SelectedItem = null;
            // Focus moves on to the date picker only when the destination text differs from the
            // origin, using a case-sensitive comparison.
            if (!ComboToPlace.Text.Equals(ComboFromPlace.Text))
            {
                DtPicker.Focus();
            }
        }
        #endregion

        private void ComboFromPlace_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var viewModel = this.BindingContext as BusBookingViewModel;

                // Suggestions begin at two characters: typing "Ch" lists cities that start with
                // "Ch", while an empty box or a single character gives an empty list.
                if (!string.IsNullOrEmpty(ComboFromPlace.Text) && ComboFromPlace.Text.Length > 1)
                    ComboFromPlace.ItemsSource = viewModel.LstFromCity.Where(fc => fc.StartsWith(ComboFromPlace.Text)).ToList();
                else
                    ComboFromPlace.ItemsSource = new List<string>();
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ComboFromPlace_TextChanged()");
                ZendabexMessage.ShowException(ex, string.Empty);
            }
        }

        private void ComboToPlace_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var viewModel = this.BindingContext as BusBookingViewModel;

                // Mirrors the origin filter but draws its suggestions from LstToCity.
                if (!string.IsNullOrEmpty(ComboToPlace.Text) && ComboToPlace.Text.Length > 1)
                    ComboToPlace.ItemsSource = viewModel.LstToCity.Where(fc => fc.StartsWith(ComboToPlace.Text)).ToList();
                else
                    ComboToPlace.ItemsSource = new List<string>();
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ComboToPlace_TextChanged()");
                ZendabexMessage.ShowException(ex, string.Empty);
            }
        }
    }
}
