/*
 * Shows a web view and can load a given URL into it after a short delay. The URL constructor shows
 * a loading dialog, starts CallURL on a background task, and clears the toolbar unless
 * Constant.IsAgentLocator is set. CallURL waits three seconds, then sets the web view's source and
 * hides the dialog. Failures are logged with the class name and then shown to the user.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalleLio.Resources;
using Zendabex.Logger;
using jalleLio.Common;
using Acr.UserDialogs;
using System;
using Zendabex.MessageHandler;

using System.Threading.Tasks;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoneyTransfer : ContentPage
    {
        string StrClassName = string.Empty;
        public MoneyTransfer()
        {
            // Set before the try block so that every catch block can name the class in its log
            // entry.
            StrClassName = this.GetType().Name;

            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + this.StrClassName + ", Constructor - MoneyTransfer()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        public MoneyTransfer(string url)
        {
            StrClassName = this.GetType().Name;

            try
            {
                InitializeComponent();
                UserDialogs.Instance.ShowLoading();

                // StartNew does not wait for CallURL, so the constructor returns while the loading
                // dialog is still showing.
                Task.Factory.StartNew(() =>
                {
                    CallURL(url);
                });
                if (!Constant.IsAgentLocator)
                {
                    ToolbarItems.Clear();
                }

            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + this.StrClassName + ", Constructor - MoneyTransfer()");
                ZendabexMessage.ShowException(ex, "");
            }
        }         
        public async void CallURL(string url)
        {
            try
            {
                await Task.Delay(3000);
                // CallURL runs off the UI thread, so the web view and the dialog are only touched
                // inside this main-thread callback.
                Device.BeginInvokeOnMainThread(() =>
                {             
                    var user = Constant.UserDetails;
                    webMoneyTransfer.Source = url;
                    UserDialogs.Instance.HideLoading();
                });
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + this.StrClassName + ", Method - CallURL()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
    }
}
