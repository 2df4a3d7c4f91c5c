/*
 * Loads the signed-in customer's transactions from the past month and exposes them as a bindable
 * list. The constructor starts the fetch, which reads stored user details, shows a loading dialog
 * and calls the history request. Each returned entry gets a random badge colour and one- or
 * two-letter initials before the list is assigned. Assigning the list sets each entry's status
 * colour and raises a change notification, so the view updates when the fetch ends.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Plugin;
using Acr.UserDialogs;
using Xfx;

using jalleLio.Common;
using jalleLio.Domain.Entities;
using jalleLio.Resources.LabelResources;
using jalleLio.Resources.MessageResources;
using jalleLio.Resources.ErrorMessageResources;
using jalleLio.Helpers;
using jalleLio.Service;
using jalleLio.Common.Util;
using jalleLio.Controls;
using Zendabex.Mvvm.ViewModels;
using jalleLio.Domain.CustomEntities;
using Zendabex.Entity;
using GalaSoft.MvvmLight.Messaging;
using Zendabex.MessageHandler;
using Zendabex.Logger;

namespace GARVANEX.ViewModel
{
    public class CustomerHistoryViewModel : BaseViewModel<CustomerHistory>
    {
        private readonly string StrClassName = string.Empty;
        public CustomerHistoryViewModel()
        {
            StrClassName = GetType().Name;
            CustomerHistoryList = new ObservableCollection<CustomerHistory>();
            // The fetch is async void and not awaited, so the constructor returns with an empty
            // list that is replaced once the response arrives.
            GetCustomerHistoryList();
        }

        #region Methods

        public async void GetCustomerHistoryList()
        {
            UserDetails userDetails = DependencyService.Get<FileHelpers>().GetCustomerSharedPref();
            // With no stored user details nothing is requested and no message is shown.
            if (userDetails != null)
            {
                UserDialogs.Instance.ShowLoading();
                // The window runs from one month ago to now, e.g. a call on 15 March asks for 15
                // February to 15 March.
                var request = new
                {
                    UserCredential = new { CustomerID = userDetails.CustomerId, sessionID = userDetails.SessionID, LangCode = Constant.LangCode }, 
                    CustomerHistory = new { FromDate = DateTime.Now.AddMonths(-1), ToDate = DateTime.Now, TransactionID = "" }
                };

                var result = await GenericService<CustomerHistory>.GetEntityList(Constant.RequestHistory, request);

                // Only status 1 with a non-null result counts as success; anything else hides the
                // loader and toasts the server message, which is null when there is no response.
                if (result != null && result.Status > 0 && result.Status == 1 && result.Result != null)
                {
                    Random random = new Random();
                    foreach (var item in result.Result)
                    {
                        // Next(0x1000000) yields 0 to 16777215, printed as six hex digits, e.g.
                        // 255 becomes "#0000FF"; colours change on every load.
                        item.NameShortCutColor = String.Format("#{0:X6}", random.Next(0x1000000));
                        var nameSplit = item.ServiceName?.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (nameSplit != null && nameSplit.Length >= 2)
                        {
                            // Two-letter initials from the first two words, e.g. "Electricity
                            // Bill" becomes "EB". Empty words from a doubled or leading space
                            // are skipped.
                            item.NameShortCut = nameSplit[0]?.Substring(0, 1)?.ToUpper() + nameSplit[1]?.Substring(0, 1)?.ToUpper();
                        }
                        else
                        {
                            // A one-word name gives one letter, e.g. "Water" gives "W"; a null or
                            // blank name leaves the initials null.
                            item.NameShortCut = nameSplit?.Length > 0 ? nameSplit[0].Substring(0, 1).ToUpper() : null;
                        }
                    }
                    // Assigning through the property also sets the status colours.
                    CustomerHistoryList = result.Result;
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Toast(result?.Message);   
                }
            }
        }
        #endregion

        private ObservableCollection<CustomerHistory> _CustomerHistoryList = new ObservableCollection<CustomerHistory>();
        public ObservableCollection<CustomerHistory> CustomerHistoryList
        {
            get
            {
                return _CustomerHistoryList;
            }
            set
            {
                _CustomerHistoryList = value;
                if (_CustomerHistoryList != null && _CustomerHistoryList.Count > 0)
                {
                    foreach (var item in _CustomerHistoryList)
                    {
                        // The match is case-sensitive: "Completed" is green, "Pending" is orange,
                        // and any other value, null included, is red.
                        item.Color = item.TransactionStatus == "Completed" ? "#4CBB17" : item.TransactionStatus == "Pending" ? "#FF8000" : "#FF0000";
                    }
                }
                RaisePropertyChanged(nameof(CustomerHistoryList));
            }
        }
    }
}
