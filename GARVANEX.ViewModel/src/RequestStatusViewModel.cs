/*
 * Handles actions on one entry of the customer history. Yes posts the entry's transaction id and
 * description with session credentials to the Pay endpoint, Cancel sends a new customer request
 * built from the same entry to the request-status endpoint, and No returns to the history screen.
 * Both server actions read the session from the platform FileHelpers service and do nothing
 * without it or without an entry. On a Status of 1 they show the server message and navigate to
 * "CustomerHistory"; otherwise they only show the message.
 */
using jalleLio.Domain.Entities;
using Zendabex.Mvvm.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using System;
using Xamarin.Forms;
using jalleLio.Service;
using jalleLio.Helpers;
using jalleLio.Resources.Resx;
using Acr.UserDialogs;
using jalleLio.Domain.CustomEntities;


namespace GARVANEX.ViewModel
{
    public class RequestStatusViewModel : BaseViewModel<CustomerHistory>
    {
        #region Command Aggregation
        public Command CmdCancel { get; set; }
        public Command CmdYes { get; set; }
        public Command CmdNo { get; set; }
        #endregion

        #region Private variable
        private readonly string StrClassName = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Without an entry, Cancel does nothing, and CmdYes and CmdNo stay null.
        /// </summary>
        public RequestStatusViewModel()
        {
            StrClassName = this.GetType().Name;
            SelectedEntity = null;
            CmdCancel = new Command(ExecuteCmdCancel);
           
        }

        /// <summary>
        /// The passed history entry becomes the subject of all three commands.
        /// </summary>
        public RequestStatusViewModel(CustomerHistory history)
        {
            StrClassName = this.GetType().Name;
            SelectedEntity = history;
            CmdCancel = new Command(ExecuteCmdCancel);
            CmdYes = new Command(ExecuteCmdYes);
            CmdNo = new Command(ExecuteCmdNo);
        }
        #endregion

        #region Private Methods
        private async void ExecuteCmdYes()
        {
            UserDetails session = DependencyService.Get<FileHelpers>().GetCustomerSharedPref();
            // Yes also needs a description; if any check fails, no loader or message appears.
            if (SelectedEntity != null && session != null && SelectedEntity.Description != null)
            {
                //-----------Show Loading------------
                UserDialogs.Instance.ShowLoading();

                //------------ Web API Call -------------
                var param = new
                {
                    Credentials = new { CustomerId = session.CustomerId, SessionID = session.SessionID, LangCode = Constant.LangCode},
                    Pay = new { TransactionId = SelectedEntity.TransactionId, Description = SelectedEntity.Description }
                };

                var fetchHistory = await GenericService<Pay>.Post(Constant.Pay, param);
                // Only Status 1 counts as success; any other value keeps the user on this screen
                // with the server's message.
                if (fetchHistory != null && fetchHistory.Status > 0 && fetchHistory.Status == 1)
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Toast(fetchHistory.Message);
                    Messenger.Default.Send("CustomerHistory", Constant.NavigationModel);
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    // A null response reaches this branch too, and then no message is shown.
                    if (fetchHistory != null)
                        UserDialogs.Instance.Toast(fetchHistory.Message);
                }
            }
        }

        private void ExecuteCmdNo()
        {
            Messenger.Default.Send("CustomerHistory", Constant.NavigationModel);
        }

        /// <summary>
        /// Sends the entry's TransactionId as RequestId, and its Description even when that is
        /// null, since only Yes requires one.
        /// </summary>
        private async void ExecuteCmdCancel()
        {
            UserDetails session = DependencyService.Get<FileHelpers>().GetCustomerSharedPref();
            if (SelectedEntity != null && session != null)
            {
                //-----------Show Loading------------
                UserDialogs.Instance.ShowLoading();

                //------------ Web API Call -------------
                var param = new
                {
                    Credentials = new { CustomerId = session.CustomerId, SessionID = session.SessionID, LangCode = Constant.LangCode },
                    Request = new { Type = 0 /*New Request*/, RequestId = SelectedEntity.TransactionId, Nature = 6 /*Customer Request*/, Description = SelectedEntity.Description}
                };

                // The reply is read as a list of CustomerHistory, but only its Status and Message
                // are used.
                var fetch = await GenericService<CustomerHistory>.GetEntityList(Constant.RequestStatus, param);
                if (fetch != null && fetch.Status > 0 && fetch.Status == 1)
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Toast(fetch.Message);
                    Messenger.Default.Send("CustomerHistory", Constant.NavigationModel);
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    if (fetch != null)
                        UserDialogs.Instance.Toast(fetch.Message);
                }
            }
        }
        #endregion
    }
}
