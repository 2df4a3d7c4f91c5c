using Acr.UserDialogs;
using GARVANEX.ViewModel;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using Xfx;

namespace GARVANEX.Views
{
    public partial class TravellerDetails : ContentPage
    {
        #region Events
        /// <summary>
        /// Passsenger Name Completed Event
        /// User Story Name : Select the Existing Passenger Details
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PassengerNameEntry_Completed(object sender, EventArgs e)
        {
            try
            {
                if (sender is XfxComboBox xfxEntry)
                {
                    if (xfxEntry.Parent is Grid PassengerDetailsGrid)
                    {
                        // The passenger grid is read by child position: 1 is the gender radio
                        // group, 2 the name combo box, 3 the age entry. Reordering the grid's
                        // children in the XAML breaks this handler and the validation below.
                        if (PassengerDetailsGrid.Children[3] is XfxEntry PassengerAgeEntry)
                        {
                            // The cast yields null if the binding context is another type, and the
                            // next line then throws into the catch.
                            var Viewmodel = BindingContext as TravellerDetailsViewModel;
                            //if any Existing Passenger Details are Selected 
                            if (Viewmodel.LstPassengerDetails.Any(i => i.PassengerName == xfxEntry.Text))
                            {
                                // The lookup uses SelectedCustomerName, not the typed text, so the
                                // guard above only proves some passenger matches the typed name;
                                // if SelectedCustomerName names nobody the result is null and the
                                // age field gets focus instead.
                                var SelectedExistingPassenger = Viewmodel.LstPassengerDetails.FirstOrDefault(i => i.PassengerName == Viewmodel.SelectedCustomerName);
                                // PassengerAge.ToString() is never null for a non-null value, so
                                // in effect only the passenger itself is checked here.
                                if ((SelectedExistingPassenger != null) && (SelectedExistingPassenger.PassengerAge.ToString() != null))
                                {
                                    //Update the Passenger Age, Gender Based on the Exisitng Passenger list
                                    PassengerAgeEntry.Text = SelectedExistingPassenger.PassengerAge;

                                    //Clear the PassengerNameEntry before assigning the Existing Passenger Name
                                    if (!string.IsNullOrEmpty(xfxEntry.Text))
                                        xfxEntry.Text = string.Empty;

                                    //Assign the Existing Passenger Name to PassengerNameEntry 
                                    xfxEntry.Text = SelectedExistingPassenger.PassengerName;

                                    //Temporary remove the selected Passenger from LstTempPassengerList when user selects the existing Passenger
                                    var Entity = Viewmodel.LstPassengerDetails.FirstOrDefault(i => i.PassengerInfo.Trim() == xfxEntry.Text.Trim());
                                    // A new ObservableCollection is built rather than removing in
                                    // place, so anything bound to LstTempPassengerList sees a
                                    // replaced collection; Entity may be null, in which case every
                                    // item is kept.
                                    Viewmodel.LstTempPassengerList = new System.Collections.ObjectModel.ObservableCollection<jalleLio.Domain.CustomEntities.BusPassengerDetails>(Viewmodel.LstTempPassengerList.Where(i => i != Entity));

                                    //Update the Gender Based on the Exisitng Passenger list
                                    if (PassengerDetailsGrid.Children[1] is XLabs.Forms.Controls.BindableRadioGroup GenderRadioGroup)
                                    {
                                        // Single throws when no passenger or more than one
                                        // passenger has SelectedCustomerName; the catch below then
                                        // logs and shows the exception after the age and name have
                                        // already been filled in.
                                        var PassDetails = Viewmodel.LstPassengerDetails.Single(i => i.PassengerName == Viewmodel.SelectedCustomerName);
                                        switch (PassDetails.PassengerGender)
                                        {
                                            case "Male":
                                                // Gender is matched by exact string and by radio
                                                // button order, Male first and Female second; any
                                                // other value leaves the current selection
                                                // unchanged.
                                                if (GenderRadioGroup.Children[0] is XLabs.Forms.Controls.CustomRadioButton MaleRadioBtn)
                                                    MaleRadioBtn.Checked = true;
                                                break;

                                            case "Female":
                                                if (GenderRadioGroup.Children[1] is XLabs.Forms.Controls.CustomRadioButton FemaleRadioBtn)
                                                    FemaleRadioBtn.Checked = true;
                                                break;
                                        }
                                    }
                                }
                                else
                                    PassengerAgeEntry.Focus();  //focus on the Passenger Age Field
                            }
                            else
                                PassengerAgeEntry.Focus();  //focus on the Passenger Age Field
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Both handlers log with the class and method name and then show the exception to
                // the user, so a failure never stops the page.
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - PassengerNameEntry_Completed()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// TravellerDetails Continue Button Clicked Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TravellerDetails_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                //To remove the Placeholder Field while user enter the Customer Address in CustomEditor
                if (string.IsNullOrEmpty(TxtCustomerAddress.Text))
                {
                    LblCustomerAddress.Text = jalleLio.Resources.LabelResources.Label.Address; //label, placeholder operation for address field
                    PlaceHolderCustomerAddress.IsVisible = false;
                }

                // The flag is only ever set, never reset, so one failing field anywhere marks the
                // whole form invalid while every passenger still gets its own error text.
                bool IsValidationFailure = false;
                //Descending Traveller Details
                if (stckListView.Children != null && stckListView.Children.Count > 0)
                {
                    // The foreach cast assumes every child of stckListView is a ScrollView; any
                    // other child type throws InvalidCastException, which is caught, logged and
                    // shown, and ConfirmTravellerDetails is then not called.
                    foreach (ScrollView TravellerDetailsScrollView in stckListView.Children)
                    {
                        if (TravellerDetailsScrollView.Content is Frame TravellerDetailsFrame)
                        {
                            if (TravellerDetailsFrame.Content is Grid PassengerDetailsGrid)
                            {
                                //Check whether It contains 4 rows fixed GUI
                                if (PassengerDetailsGrid.Children != null && PassengerDetailsGrid.Children.Count == 4)
                                {
                                    //Check whether Passenger Name Entrybox has empty or not
                                    if (PassengerDetailsGrid.Children[2] is XfxComboBox PassengerNameEntry)
                                    {
                                        if (string.IsNullOrEmpty(PassengerNameEntry.Text))
                                        {
                                            IsValidationFailure = true;
                                            PassengerNameEntry.ErrorText = jalleLio.Resources.ErrorMessageResources.ErrorMessage.PassengerNameRequired;
                                        }
                                        else if (PassengerNameEntry.Text.Length < 2)
                                        {
                                            IsValidationFailure = true;
                                            PassengerNameEntry.ErrorText = jalleLio.Resources.ErrorMessageResources.ErrorMessage.PassengerNameLength;
                                        }
                                        else
                                            PassengerNameEntry.ErrorText = string.Empty;
                                    }

                                    //Check whether Passenger Age Entrybox has empty or not
                                    if (PassengerDetailsGrid.Children[3] is XfxEntry PassengerAgeEntry)
                                    {
                                        // Only presence is checked; the age text is not parsed, so
                                        // non-numeric or zero ages reach the view model unchanged.
                                        if (string.IsNullOrEmpty(PassengerAgeEntry.Text))
                                        {
                                            IsValidationFailure = true;
                                            PassengerAgeEntry.ErrorText = jalleLio.Resources.ErrorMessageResources.ErrorMessage.PassengerAgeRequired;
                                        }
                                        else
                                            PassengerAgeEntry.ErrorText = string.Empty;
                                    }
                                }
                            }
                        }
                    }
                }

                //Call Button Clicked Function
                if (BindingContext is TravellerDetailsViewModel Viewmodel)
                    Viewmodel.ConfirmTravellerDetails(IsValidationFailure);
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - TravellerDetails_Clicked()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// User Story Name : Tap on the Passenger Address Box
        /// Purpose : To Move the Hint Lable from Entry to above
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtCustomerAddress_Focused(object sender, FocusEventArgs e)
        {
            LblCustomerAddress.Text = jalleLio.Resources.LabelResources.Label.Address; //label, placeholder operation for address field
            PlaceHolderCustomerAddress.IsVisible = false;
        }

        /// <summary>
        /// User Story Name : Out of Focus the Passenger Address Box
        /// Purpose : To show the Placeholder back if no Address 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtCustomerAddress_Unfocused(object sender, FocusEventArgs e)
        {
            // With text present only the placeholder is hidden; the label keeps the text it was
            // given on focus or while typing.
            if (!string.IsNullOrEmpty(TxtCustomerAddress.Text))
            {
                //As Address contains some data
                PlaceHolderCustomerAddress.IsVisible = false;
            }
            else
            {
                //label, placeholder operation for Address field
                LblCustomerAddress.Text = string.Empty;
                PlaceHolderCustomerAddress.IsVisible = true;
            }
        }

        /// <summary>
        /// User Story Name : Tab on the Passenger Address Box
        /// Purpose : To Save the Address while it changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtCustomerAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This assumes BindingContext is a TravellerDetailsViewModel with a non-null
            // SelectedTravellerDetails; otherwise a NullReferenceException escapes, since this
            // handler has no catch.
            var viewModel = BindingContext as TravellerDetailsViewModel;
            // The address is written to SelectedTravellerDetails on every keystroke, so the view
            // model always holds the current text; empty or null text is stored as an empty
            // string.
            if (!(string.IsNullOrEmpty(TxtCustomerAddress.Text)))
            {
                viewModel.SelectedTravellerDetails.CustomerAddress = TxtCustomerAddress.Text;
                PlaceHolderCustomerAddress.IsVisible = false;
            }
            else
            {
                viewModel.SelectedTravellerDetails.CustomerAddress = string.Empty;
            }
        }

        /// <summary>
        /// User Story Name : Tab on the Passenger Address Box
        /// Purpose : To Move the Hint Lable from Entry to above
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtErrorCustomerAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            //label, placeholder operation for Address field
            if (!string.IsNullOrEmpty(TxtErrorCustomerAddress.Text))
                LblCustomerAddress.Text = jalleLio.Resources.LabelResources.Label.Address;
        }
        #endregion  // Events
    }
}
