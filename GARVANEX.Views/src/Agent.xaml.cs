using System;
using GARVANEX.ViewModel;
using jalleLio.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace GARVANEX.Views
{
    /// <summary>
    /// The agents near the customer: the preferred agent on top, the others in a list, each with
    /// a request button while requests are on.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Agent : ContentPage
    {
        string StrClassName = string.Empty;

        public Agent()
        {
            StrClassName = GetType().Name;
            try
            {
                InitializeComponent();
                NavigationPage.SetBackButtonTitle(this, "Back");
                // Requests to an agent are offered in agent-locator mode.
                BindingContext = new AgentViewModel(Constant.IsAgentLocator);
                AgentsList.ItemSelected += (sender, e) => { ((ListView)sender).SelectedItem = null; };
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - Agent()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
    }
}
