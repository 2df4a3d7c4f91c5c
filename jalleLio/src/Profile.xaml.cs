/*
 * Language settings page that binds to a profile view model, shows the saved language in a picker
 * and copies the picked item's text into a label. The hardware back button does not pop; it
 * replaces the app's main page with a new navigation stack rooted at Master. Errors are logged and
 * shown, not rethrown.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;
using Zendabex.MessageHandler;


namespace jalleLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Profile : ContentPage
    {
        string StrClassName = string.Empty;
        public Profile()
        {
            StrClassName = this.GetType().Name;
            try
            {
                InitializeComponent();
                BindingContext = new ViewModel.ProfileViewModel();
                // Setting index 0 when it is already 0 raises no change, so it passes through -1
                // first to force a selection-changed event.
                if (PickerList.SelectedIndex == 0 && Common.Constant.LanguageType == 0)
                {
                    PickerList.SelectedIndex = -1;
                    PickerList.SelectedIndex = 0;
                }
                else
                {
                    PickerList.SelectedIndex = (int)Common.Constant.LanguageType;
                };

            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - Profile()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        /// <summary>
        /// Returning true consumes the press so the default pop does not also run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            BackConfirmation();
            return true;
        }

        void BackConfirmation()
        {
            try
            {
                Application.Current.MainPage = new NavigationPage(new Master(null));
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - BackConfirmation()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        void PickerLanguageIndex(object sender, EventArgs e)
        {
            // Skips -1 (the constructor's reset value) and any index outside Items.
            if (PickerList.SelectedIndex < 0 || PickerList.SelectedIndex >= PickerList.Items.Count)
                return;
            PickerLabel.Text = PickerList.Items[PickerList.SelectedIndex];
        }

        /// <summary>
        /// Focusing the picker opens its list when the label area is tapped.
        /// </summary>
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            PickerList.Focus();
        }
    }
}
