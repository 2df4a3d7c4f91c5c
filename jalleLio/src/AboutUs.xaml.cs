/*
 * Shows an About page bound to AboutUsViewModel and overrides the hardware back button so that it
 * resets the app's root page to a new NavigationPage around Master. Any failure during that reset
 * is logged and shown through the Zendabex helpers.
 */
using jalleLio;
using jalleLio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalleLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutUs : ContentPage
    {
        string StrClassName = string.Empty;

        public AboutUs()
        {
            // The type name is kept for the exception log message.
            StrClassName = GetType().Name;
            InitializeComponent();
            BindingContext = new AboutUsViewModel();
        }
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            BackConfirmation();
            // Returning true marks the back press as handled, so the platform does not pop the
            // page itself.
            return true;
        }

        private void BackConfirmation()
        {
            try
            {
                // Replacing MainPage discards the current navigation stack rather than popping
                // back through it.
                Application.Current.MainPage = new NavigationPage(new Master(null));
            }
			catch (System.Exception ex)
            {
				Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - BackConfirmation()");
				Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
			}
        }
    }
}
