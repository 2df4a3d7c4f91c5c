/*
 * Builds a Xamarin.Forms page bound to a new IMedsViewModel and shows a loading overlay while it
 * opens. A background task waits a fixed three seconds and then hides the overlay on the UI
 * thread. Toolbar items are cleared unless the agent-locator flag is set. Failures are logged with
 * the class name and shown to the user.
 */
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using GARVANEX.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IMeds : ContentPage
    {
        #region Variable Declaration
        /// <summary>
        /// Holds the runtime type name, used only to label logged exceptions.
        /// </summary>
        string StrClassName = string.Empty;
        #endregion

        #region Constructor
        public IMeds()
        {
            // Set before the try block so the catch can label the log entry even if
            // InitializeComponent throws.
            StrClassName = this.GetType().Name;
            try
            {
                InitializeComponent();
                this.BindingContext = new IMedsViewModel();

                #region Show UserDialogs
                UserDialogs.Instance.ShowLoading();
                // StartNew runs CallURL off the calling thread, so the constructor returns at once
                // while the overlay stays up until CallURL hides it.
                Task.Factory.StartNew(() =>
                {
                    CallURL();
                });
                #endregion Show UserDialogs

                // When the flag is false, every toolbar item declared for the page is removed.
                if (!jalleLio.Common.Constant.IsAgentLocator)
                {
                    ToolbarItems.Clear();
                }

            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - IMeds()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        #endregion Constructor

        #region Function
        /// <summary>
        /// Being async void, nothing awaits this method, so its own catch is the only place its
        /// exceptions are handled.
        /// </summary>
        private async void CallURL()
        {
            try
            {
                await Task.Delay(3000);
                // The continuation after Task.Delay may run on a pool thread, so hiding the
                // overlay is marshalled to the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    #region Hide UserDialogs
                    UserDialogs.Instance.HideLoading();
                    #endregion Hide UserDialogs
                });
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - CallURL()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        #endregion Function
    }
}
