/*
 * Code-behind for a login page: the constructor builds the view, sets a LoginViewModel as binding
 * context and chains keyboard completion from the user name field to the password field and then
 * to the view model's login command. Back presses are intercepted to confirm before ending the
 * process. A toggle switches password masking and swaps two icons. Appearing with a user name
 * already filled moves focus to the password.
 */
using System;
using System.Diagnostics;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalleLio.ViewModel;

namespace jalleLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        #region Variable Declaration

        /// <summary>
        /// Holds the password text across a masking switch so it can be written back after
        /// clearing.
        /// </summary>
        string pwdvalue = null;
        /// <summary>
        /// Only used to label log entries with the page's runtime type name.
        /// </summary>
        string StrClassName = string.Empty;

        #endregion

        #region Constructors

        public Login()
        {
            StrClassName = GetType().Name;

            // Any failure while building the page is logged and shown rather than thrown out of
            // the constructor.
            try
            {
                InitializeComponent();

                NavigationPage.SetHasBackButton(this, false);
                BindingContext = new LoginViewModel();

                UserName.Completed += (sender, e) =>
                {
                    Password.Focus();
                };

                Password.Completed += (s, e) =>
                {
                    var vm = BindingContext as LoginViewModel;
                    // The cast yields null if the binding context is not a LoginViewModel, in
                    // which case completing the password does nothing.
                    if (vm != null)
                    {
                        vm.ExecuteLoginCommand();
                    }
                };

                IspasswordHide.IsVisible = false;
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - Login()");
                ZendabexMessage.ShowException(ex);
            }
        }

        #endregion

        #region Event Handlers

        protected override bool OnBackButtonPressed()
        {
            // The method returns at once while the alert is awaited on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                bool exit = await Application.Current.MainPage.DisplayAlert(string.Empty, jalleLio.Resources.MessageResources.Message.AreYouSureWantToExit, jalleLio.Resources.LabelResources.Label.Yes, jalleLio.Resources.LabelResources.Label.No);
                if (exit)
                {
                    Process.GetCurrentProcess().Kill();
                }
            });
            // Always cancels the default back navigation, so leaving happens only through the
            // confirmed process kill.
            return true;
        }

        void ShowPass(object sender, EventArgs e)
        {
            pwdvalue = Password.Text;
            // Flips the flag; for example, masked becomes plain text, which shows the hide icon
            // and hides the show icon.
            Password.IsPassword = Password.IsPassword ? false : true;
            if (Password.IsPassword)
            {
                IspasswordHide.IsVisible = false;
                IspasswordShow.IsVisible = true;
                // The entry is cleared and then refilled with the saved value, so the text is set
                // again under the new mode.
                Password.Text = "";
                Password.Text = pwdvalue;
            }
            else if (!Password.IsPassword)
            {
                IspasswordHide.IsVisible = true;
                IspasswordShow.IsVisible = false;
                Password.Text = "";
                Password.Text = pwdvalue;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Skipped when the user name is null or empty.
            if (!string.IsNullOrEmpty(UserName.Text))
            {
                Password.Focus();
            }
        }

        #endregion

    }
}
