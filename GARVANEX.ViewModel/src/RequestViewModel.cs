/*
 * Sends a service request for one agent, then returns to the agents list. The agent comes from the
 * one-argument constructor and is kept in a public field separate from the base SelectedEntity.
 * After a Status of 1, the request looks up the menu item whose ServiceName equals
 * Constant.ServiceName and sends it with the "Agents" page key through the messenger, and the
 * cancel command does the same. The request reads the session from the platform FileHelpers
 * service and does nothing without it or without an agent.
 */
using jalleLio.Domain.Entities;
using Zendabex.Mvvm.ViewModels;
using jalleLio.Domain.CustomEntities;
using Xamarin.Forms;
using jalleLio.Service;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using jalleLio.Common;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using System;
using System.Linq;
using jalleLio.Helpers;
using Acr.UserDialogs;
using jalleLio.Domain;

namespace GARVANEX.ViewModel
{
    public class RequestViewModel : BaseViewModel<Request>
    {
        #region Command Aggregation
        public Command CmdRequest { get; set; }
        public Command CmdRequestCancel { get; set; }

        #endregion

        #region Public Variable
        /// <summary>
        /// The agent the request is made for; it is separate from the Request-typed SelectedEntity
        /// of the base class, which this class does not set.
        /// </summary>
        public Agent selectedEntity;
        #endregion

        #region Private variable
        private readonly string StrClassName = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves the agent null, so CmdRequest does nothing for instances made this way.
        /// </summary>
        public RequestViewModel()
        {
            StrClassName = this.GetType().Name;
            CmdRequest = new Command(ExecuteCmdRequest);
            CmdRequestCancel = new Command(ExecuteCmdRequestCancel);
        }

        public RequestViewModel(Agent agent)
        {
            selectedEntity = agent;
            StrClassName = this.GetType().Name;
            CmdRequest = new Command(ExecuteCmdRequest);
            CmdRequestCancel = new Command(ExecuteCmdRequestCancel);
        }
        #endregion

        #region Private Methods
        private void ExecuteCmdRequestCancel()
        {
            // The as-cast gives null when the menu list holds another element type, and then no
            // navigation happens. The same holds when Constant.ServiceName is null or matches no
            // item.
            var MenuList = Constant.MenuServiceList as ObservableCollection<MenuItemDetail>;
            if (Constant.ServiceName != null && MenuList != null)
            {
                if (MenuList.Any(i => i.ServiceName == Constant.ServiceName))
                {
                    string servName = Constant.ServiceName;
                    // Any has just matched, so mid is not null here.
                    MenuItemDetail mid = MenuList.FirstOrDefault(i => i.ServiceName == servName);
                    object[] objArray = { "Agents", mid };
                    Messenger.Default.Send<object[]>(objArray, Constant.NavigationWithObject);
                }
            }
        }
        private async void ExecuteCmdRequest()
        {
            UserDetails session = DependencyService.Get<FileHelpers>().GetCustomerSharedPref();
            if (selectedEntity != null && session != null)
            {
                //-----------Show Loading------------
                UserDialogs.Instance.ShowLoading();
                //------------ Web API Call -------------
                var param = new
                {
                    Credentials = new { CustomerId = session.CustomerId, SessionID = session.SessionID, LangCode = Constant.LangCode},
                    Admin = new { ServiceId = "5306", ServiceName = Constant.ServiceName, selectedEntity.EboId }
                };

                // The payload names the agent through a member called EboId, taken from the
                // projected property. Only Status and Message of the reply are used, not its list.
                var fetch = await GenericService<Agent>.GetEntityList(Constant.ServiceRequest, param);
                if (fetch != null && fetch.Status > 0 && fetch.Status == 1)
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Toast(fetch.Message);
                    // Same return to the agents list as the cancel command.
                    var MenuList = Constant.MenuServiceList as ObservableCollection<MenuItemDetail>;
                    if (Constant.ServiceName != null && MenuList != null)
                    {
                        if (MenuList.Any(i => i.ServiceName == Constant.ServiceName))
                        {
                            string servName = Constant.ServiceName;
                            MenuItemDetail mid = MenuList.FirstOrDefault(i => i.ServiceName == servName);
                            object[] objArray = { "Agents", mid };
                            Messenger.Default.Send<object[]>(objArray, Constant.NavigationWithObject);
                        }
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    // A null response also lands here, and has no Message to show.
                    if (fetch != null)
                        UserDialogs.Instance.Toast(fetch.Message);
                }
            }
        }
        #endregion
    }
}
