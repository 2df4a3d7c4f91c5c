/*
 * Shows nearby agents as map pins. The constructor creates one AgentMapViewModel and makes it the
 * binding context. Every time the page appears, it awaits that view model's list, clears the map's
 * pins and adds one pin per agent, built from its shop name, address and coordinates. Failures in
 * either step are logged with the class and member name and shown to the user instead of being
 * rethrown.
 */
using System;
using GARVANEX.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace GARVANEX.Views
{
    /// <summary>
    /// The agents near the device location as pins on a map.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgentMap : ContentPage
    {
        AgentMapViewModel agentMapViewModel;
        string StrClassName = string.Empty;

        public AgentMap()
        {
            StrClassName = GetType().Name;
            try
            {
                InitializeComponent();
                NavigationPage.SetBackButtonTitle(this, "Back");
                agentMapViewModel = new AgentMapViewModel();
                BindingContext = agentMapViewModel;
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - AgentMap()");
                ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Loads the agents each time the page is shown and puts one pin per agent on the map.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                var agents = await agentMapViewModel.GetMarkList();
                // The pins are cleared only after the list arrives, so the old pins stay visible
                // while loading, and a return to the page replaces them rather than stacking a
                // second set.
                AgentsMap.Pins.Clear();
                foreach (var agent in agents)
                {
                    AgentsMap.Pins.Add(new Pin
                    {
                        Label = agent.ShopName,
                        Address = agent.Address,
                        Position = new Position(agent.Latitude, agent.Longitude),
                        Type = PinType.Place
                    });
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - OnAppearing()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
    }
}
