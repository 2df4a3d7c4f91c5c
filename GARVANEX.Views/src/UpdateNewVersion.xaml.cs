using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace GARVANEX.Views
{
    /// <summary>
    /// Tells that a newer version is in the store: update now (CmdUpdateNow opens the store) or not
    /// now (CmdNotNow goes on signing in), on the LoginViewModel it is opened with.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateNewVersion : PopupPage
    {
        string StrClassName = string.Empty;
        public UpdateNewVersion(object obj)
        {
            StrClassName = this.GetType().Name;
            InitializeComponent();
            // obj must expose StrUpdateMessage, CmdUpdateNow and CmdNotNow.
            this.BindingContext = obj;
        }

        /// <summary>
        /// Sign-in goes on under the popup, so "not now" also closes it; "update now" leaves it
        /// open for when the user comes back from the store.
        /// </summary>
        private async void BtnNotNow_Clicked(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - BtnNotNow_Clicked()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
    }
}
