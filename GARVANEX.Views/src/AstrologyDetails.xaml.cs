/*
 * Collects birth details for two people for an AstrologyViewModel, defaulting person 1 to male and
 * person 2 to female. Each person's pair of gender checkboxes acts like a radio pair, and each
 * change updates that horoscope's Gender and the mobile-number label. A completed 10-digit mobile
 * number asks the view model for a customer name and records in IsMobileNo1 which person was
 * looked up. While the page is visible, string messages under the Astrology token move focus to
 * that person's date picker or name entry. Error texts, and in some cases birth date and time
 * strings, are cleared each time the page appears.
 */
using GARVANEX.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Domain.CustomEntities;
using LabelResources = jalleLio.Resources.LabelResources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AstrologyDetails : ContentPage
    {
        /// <summary>
        /// Set by the mobile-number Completed handlers: false after a lookup for person 1, true
        /// after one for person 2. ReceivedMessage reads it to decide which person's controls get
        /// focus.
        /// </summary>
        bool IsMobileNo1;
        string StrClassName = string.Empty;
        /// <summary>
        /// obj must be an AstrologyViewModel, because the cast result is dereferenced without a
        /// null check and any other value throws here.
        /// </summary>
        public AstrologyDetails(object obj)
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "Back");
            this.BindingContext = obj;
            var BindingContext = this.BindingContext as AstrologyViewModel;
            BindingContext.IsCreditPayment = false;
            TxtMobileNo1.Focus();
            // The default Checked values are set before the CheckedChanged handlers are attached
            // further down, so these assignments run no handler and the view model values are
            // written directly alongside them.
            GenderMale.Checked = true;
            BindingContext.SelectedAstrologyHoroscope1.Gender = "Male";
            // InputType "1" labels both mobile fields as the customer's mobile. Any other value
            // uses the gender-specific label, which the checkbox handlers keep updated.
            if (BindingContext.TempSelectedAstrology.InputType == "1")
            {
                BindingContext.GenderMobileNumber1 = LabelResources.Label.CustomerMobile;
            }
            else
            {
                BindingContext.GenderMobileNumber1 = LabelResources.Label.MaleMobileNumber;
            }
            GenderFemale.Checked = false;
            GenderFemale2.Checked = true;
            BindingContext.SelectedAstrologyHoroscope2.Gender = "Female";
            if (BindingContext.TempSelectedAstrology.InputType == "1")
            {
                BindingContext.GenderMobileNumber2 = LabelResources.Label.CustomerMobile;
            }
            else
            {
                BindingContext.GenderMobileNumber2 = LabelResources.Label.FemaleMobileNumber;
            }
            GenderMale2.Checked = false;

            // Handlers are attached only after all defaults are in place, so later changes to the
            // checkboxes keep the view model in step.
            GenderMale.CheckedChanged += GenderMale_CheckedChanged;
            GenderFemale.CheckedChanged += GenderFemale_CheckedChanged;

            GenderMale2.CheckedChanged += GenderMale2_CheckedChanged;
            GenderFemale2.CheckedChanged += GenderFemale2_CheckedChanged;

            TxtCustomerName1.IsEnabled = true;
            TxtMobileNo1.TextChanged += TxtMobileNo_TextChanged;
            TxtMobileNo2.TextChanged += TxtMobileNo2_TextChanged;
            TxtCustomerName1.Completed += TxtCustomerName1_Completed;
            TxtCustomerName2.Completed += TxtCustomerName2_Completed;

        }

        /// <summary>
        /// Keeps exactly one of person 1's gender boxes checked. Unchecking GenderMale here raises
        /// its handler, which finds GenderFemale checked and does nothing. If the user unchecks the
        /// only checked box, the else branch checks it again. That re-raises this handler, which
        /// takes the first branch and rewrites the same gender.
        /// </summary>
        private void GenderFemale_CheckedChanged(object sender, XLabs.EventArgs<bool> e)
        {
            var BindingContext = this.BindingContext as AstrologyViewModel;
            if (GenderFemale.Checked)
            {
                GenderMale.Checked = false;
                BindingContext.SelectedAstrologyHoroscope1.Gender = "Female";
                if (BindingContext.TempSelectedAstrology.InputType == "1")
                {
                    BindingContext.GenderMobileNumber1 = LabelResources.Label.CustomerMobile;
                }
                else
                {
                    BindingContext.GenderMobileNumber1 = LabelResources.Label.FemaleMobileNumber;
                }
                // The label has just changed, so any earlier mobile-number error for person 1 is
                // cleared.
                if (!string.IsNullOrEmpty(BindingContext.MobileNumber1Error))
                {
                    BindingContext.MobileNumber1Error = string.Empty;
                }

            }
            else if (!GenderFemale.Checked && !GenderMale.Checked)
            {
                GenderFemale.Checked = true;
            }

        }

        private void GenderMale_CheckedChanged(object sender, XLabs.EventArgs<bool> e)
        {
            var BindingContext = this.BindingContext as AstrologyViewModel;
            if (GenderMale.Checked)
            {
                GenderFemale.Checked = false;
                BindingContext.SelectedAstrologyHoroscope1.Gender = "Male";
                if (BindingContext.TempSelectedAstrology.InputType == "1")
                {
                    BindingContext.GenderMobileNumber1 = LabelResources.Label.CustomerMobile;
                }
                else
                {
                    BindingContext.GenderMobileNumber1 = LabelResources.Label.MaleMobileNumber;
                }
                if (!string.IsNullOrEmpty(BindingContext.MobileNumber1Error))
                {
                    BindingContext.MobileNumber1Error = string.Empty;
                }
            }
            else if (!GenderFemale.Checked && !GenderMale.Checked)
            {
                GenderMale.Checked = true;
            }
        }

        /// <summary>
        /// Same radio-pair logic for person 2's boxes. Its error clearing uses MobileNumber2Error.
        /// </summary>
        private void GenderFemale2_CheckedChanged(object sender, XLabs.EventArgs<bool> e)
        {
            var BindingContext = this.BindingContext as AstrologyViewModel;
            if (GenderFemale2.Checked)
            {
                GenderMale2.Checked = false;
                BindingContext.SelectedAstrologyHoroscope2.Gender = "Female";
                if (BindingContext.TempSelectedAstrology.InputType == "1")
                {
                    BindingContext.GenderMobileNumber1 = LabelResources.Label.CustomerMobile;
                }
                else
                {
                    BindingContext.GenderMobileNumber2 = LabelResources.Label.FemaleMobileNumber;
                }
                if (!string.IsNullOrEmpty(BindingContext.MobileNumber2Error))
                {
                    BindingContext.MobileNumber2Error = string.Empty;
                }

            }
            else if (!GenderFemale2.Checked && !GenderMale2.Checked)
            {
                GenderFemale2.Checked = true;
            }

        }

        /// <summary>
        /// Male counterpart for person 2. It sets SelectedAstrologyHoroscope2.Gender to "Male" and
        /// clears person 2's mobile error.
        /// </summary>
        private void GenderMale2_CheckedChanged(object sender, XLabs.EventArgs<bool> e)
        {
            var BindingContext = this.BindingContext as AstrologyViewModel;
            if (GenderMale2.Checked)
            {
                GenderFemale2.Checked = false;
                BindingContext.SelectedAstrologyHoroscope2.Gender = "Male";
                if (BindingContext.TempSelectedAstrology.InputType == "1")
                {
                    BindingContext.GenderMobileNumber1 = LabelResources.Label.CustomerMobile;
                }
                else
                {
                    BindingContext.GenderMobileNumber2 = LabelResources.Label.MaleMobileNumber;
                }
                if (!string.IsNullOrEmpty(BindingContext.MobileNumber2Error))
                {
                    BindingContext.MobileNumber2Error = string.Empty;
                }
            }
            else if (!GenderFemale2.Checked && !GenderMale2.Checked)
            {
                GenderMale2.Checked = true;
            }
        }

        /// <summary>
        /// Pressing return in a name entry moves focus on to that person's date-of-birth picker.
        /// </summary>
        private void TxtCustomerName2_Completed(object sender, EventArgs e)
        {
            DtPicker2.Focus();
        }

        private void TxtCustomerName1_Completed(object sender, EventArgs e)
        {
            DtPicker1.Focus();
        }

        public void EnableCustomerName()
        {
            TxtCustomerName1.IsEnabled = true;
        }
        /// <summary>
        /// Any edit to person 1's mobile number enables and empties the name entry, so a name
        /// fetched for an earlier number does not stay.
        /// </summary>
        private void TxtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            EnableCustomerName();
            TxtCustomerName1.Text = string.Empty;
        }

        private void TxtMobileNo2_TextChanged(object sender, TextChangedEventArgs e)
        {
            TxtCustomerName2.IsEnabled = true;
            TxtCustomerName2.Text = string.Empty;
        }

        /// <summary>
        /// Passes the tapped AstrologyHoroscope to the view model. The cast yields null for any
        /// other item type, and nothing is called if the binding context is not an
        /// AstrologyViewModel.
        /// </summary>
        private void ListViewItem_Tabbed(object sender, ItemTappedEventArgs e)
        {

            AstrologyHoroscope BindingContext = e.Item as AstrologyHoroscope;
            var s = this.BindingContext as AstrologyViewModel;
            s?.ShoworHiddenProducts(BindingContext);
        }

        private void NameTapped(object obj)
        {
            AstrologyHoroscope BindingContext = obj as AstrologyHoroscope;
            var s = this.BindingContext as AstrologyViewModel;
            s?.ShoworHiddenProducts(BindingContext);
        }

        /// <summary>
        /// These tap handlers move focus to the related picker, which opens its selection UI.
        /// </summary>
        private void TxtLanguagePicker_Tapped(object sender, EventArgs e)
        {
            LanguagePicker.Focus();
        }
        private void TxtChartPicker_Tapped(object sender, EventArgs e)
        {
            ChartPicker.Focus();
        }

        private void DateTapped_Tapped1(object sender, EventArgs e)
        {
            DtPicker1.Focus();
        }

        private void DateTapped_Tapped2(object sender, EventArgs e)
        {
            DtPicker2.Focus();
        }

        private void TimeTapped_Tapped2(object sender, EventArgs e)
        {
            TimePicker2.Focus();
        }

        private void TimeTapped_Tapped1(object sender, EventArgs e)
        {
            TimePicker1.Focus();
        }

        /// <summary>
        /// Empty text does nothing. A number whose length is not exactly 10 (for example 9
        /// characters) empties, enables and focuses the name entry for manual input. Exactly 10
        /// characters triggers the view model's name lookup.
        /// </summary>
        private void TxtMobileNo_Completed1(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(TxtMobileNo1.Text))
                {
                    if (TxtMobileNo1.Text.Length != 10)
                    {
                        TxtCustomerName1.Text = string.Empty;
                        TxtCustomerName1.IsEnabled = true;
                        TxtCustomerName1.Focus();
                        return;
                    }
                    else
                    {
                        var Bcontext = this.BindingContext as AstrologyViewModel;
                        // The assignment inside the call stores false in IsMobileNo1 and also
                        // passes false as the argument. That marks person 1 as the target for
                        // later focus messages.
                        Bcontext?.GetCustomerName(TxtMobileNo1.Text, IsMobileNo1 = false);
                    }
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - TxtMobileNo_Completed1()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        /// <summary>
        /// Same flow for person 2.
        /// </summary>
        private void TxtMobileNo_Completed2(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(TxtMobileNo2.Text))
                {
                    if (TxtMobileNo2.Text.Length != 10)
                    {
                        TxtCustomerName2.Text = string.Empty;
                        TxtCustomerName2.IsEnabled = true;
                        TxtCustomerName2.Focus();
                        return;
                    }
                    else
                    {
                        var Bcontext = this.BindingContext as AstrologyViewModel;
                        // Stores true in IsMobileNo1 and passes true, so later focus messages
                        // target person 2's controls.
                        Bcontext?.GetCustomerName(TxtMobileNo2.Text, IsMobileNo1 = true);
                    }
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - TxtMobileNo_Completed2()");
                ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Handles strings sent under the Astrology token and chooses the person from IsMobileNo1.
        /// A Dob message focuses that person's date picker. A Customer_Name message empties,
        /// enables and focuses that person's name entry. Any other string is ignored.
        /// </summary>
        private void ReceivedMessage(string focusMsg)
        {
            if (focusMsg == LabelResources.Label.Dob)
            {
                if (!IsMobileNo1)
                {
                    DtPicker1.Focus();
                }
                else
                {
                    DtPicker2.Focus();
                }
            }
            else if (focusMsg == LabelResources.Label.Customer_Name)
            {
                if (!IsMobileNo1)
                {
                    TxtCustomerName1.Text = string.Empty;
                    TxtCustomerName1.IsEnabled = true;
                    TxtCustomerName1.Focus();
                }
                else
                {
                    TxtCustomerName2.Text = string.Empty;
                    TxtCustomerName2.IsEnabled = true;
                    TxtCustomerName2.Focus();
                }
            }
        }
        /// <summary>
        /// Clears every error text on the view model each time the page is shown, including when
        /// returning from another page.
        /// </summary>
        protected override void OnAppearing()
        {
            var Bcontext = this.BindingContext as AstrologyViewModel;
            if (Bcontext != null)
            {
                if (!string.IsNullOrEmpty(Bcontext.POB1Error))
                {
                    Bcontext.POB1Error = string.Empty;
                }
                if (!string.IsNullOrEmpty(Bcontext.POB2Error))
                {
                    Bcontext.POB2Error = string.Empty;
                }
                if (!string.IsNullOrEmpty(Bcontext.ErrorEmail))
                {
                    Bcontext.ErrorEmail = string.Empty;
                }
                if (!string.IsNullOrEmpty(Bcontext.MobileNumber1Error))
                {
                    Bcontext.MobileNumber1Error = string.Empty;
                }
                if (!string.IsNullOrEmpty(Bcontext.MobileNumber2Error))
                {
                    Bcontext.MobileNumber2Error = string.Empty;
                }
                // Both people's date and time strings are emptied only when the last page on the
                // navigation stack is an AstrologyDetails page. The guards avoid indexing a null
                // or empty stack.
                if (Navigation != null && Navigation.NavigationStack != null && Navigation.NavigationStack.Count > 0 && Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is AstrologyDetails)
                {
                    Bcontext.SelectedAstrologyHoroscope1.StrDob = string.Empty;
                    Bcontext.SelectedAstrologyHoroscope1.StrTob = string.Empty;
                    Bcontext.SelectedAstrologyHoroscope2.StrDob = string.Empty;
                    Bcontext.SelectedAstrologyHoroscope2.StrTob = string.Empty;
                }
            }
            // The message subscription exists only between appearing and disappearing.
            // OnDisappearing removes all string registrations for this page, so registering again
            // on each appearance does not leave duplicates.
            Messenger.Default.Register<string>(this, LabelResources.Label.Astrology, ReceivedMessage);
        }
        protected override void OnDisappearing()
        {
            Messenger.Default.Unregister<string>(this);
        }
    }
}
