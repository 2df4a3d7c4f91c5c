/*
 * Loads the agent's transaction history for the last month and prepares each record for display:
 * initials, a random badge color, a combined name-and-number line and a color keyed to the
 * transaction status. GetAgentHistoryList fetches through GenericService, assigns the records to
 * AgentHistoryList, whose setter does the status coloring, and copies them into PrimaryEntityList.
 * The constructor loads nothing; CmdRefreshList or a direct call to GetAgentHistoryList starts a
 * load, and IsNoRecordFoundVisible is recomputed after each attempt that has credentials.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using jalleLio.Domain.CustomEntities;
using jalleLio.Domain.Entities;
using jalleLio.Resources;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Zendabex.Entity;
using Zendabex.Logger;
using Zendabex.Mvvm.ViewModels;
using Zendabex.MessageHandler;
using System;
using System.ComponentModel.Design;
using System.Threading.Tasks;
using jalleLio.Service;
using System.Collections.ObjectModel;
using jalleLio.Helpers;
using System.Linq;

namespace GARVANEX.ViewModel
{
    public class AgentHistoryViewModel : BaseViewModel<AgentHistory>
    {
        #region Constructor

        public AgentHistoryViewModel()
        {
            // StrClassName is used in the log text written by CmdRefreshList.
            StrClassName = this.GetType().Name;
            AgentHistoryList = new ObservableCollection<AgentHistory>();
        }
        #endregion
        #region Properties
        private readonly string StrClassName = string.Empty;

        private bool isRefreshingList;

        public bool IsRefreshingList
        {
            get { return isRefreshingList; }
            set
            {
                isRefreshingList = value;
                RaisePropertyChanged(() => IsRefreshingList);
            }
        }

        private bool isNoRecordFoundVisible;

        public bool IsNoRecordFoundVisible
        {
            get { return isNoRecordFoundVisible; }
            set
            {
                isNoRecordFoundVisible = value;
                RaisePropertyChanged(() => IsNoRecordFoundVisible);
            }
        }



        #endregion
        #region Command

        public Command CmdRefreshList
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // GetAgentHistoryList is async void and not awaited, so the command moves
                        // on while the load is still running; a separate task hides the loading
                        // dialog once a two-second delay passes.
                        IsRefreshingList = true;
                        GetAgentHistoryList();
                        await Task.Factory.StartNew(async () => {
                            await Task.Delay(2000);
                             UserDialogs.Instance.HideLoading();
                            return;
                        });
                        IsRefreshingList = false;
                    }
                    catch (Exception ex)
                    {
                        // Logs with the class name set in the constructor, then shows the
                        // exception to the user.
                        ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Property - " + "CmdRefreshList()");
                        ZendabexMessage.ShowException(ex);
                    }
                });
            }
        }
        #endregion Command
        #region Method
        public async void GetAgentHistoryList()
        {
            // Clears any search and hides the search bar before loading, so a refresh leaves no
            // old search text behind.
            SearchText = "";
            CanShowSearchBar = false;

            // Without CredentialsNew nothing is requested and IsNoRecordFoundVisible keeps its
            // previous value.
            if (Constant.CredentialsNew != null)
            {
                UserDialogs.Instance.ShowLoading();
                // The window runs from one month before now up to now; AddMonths clamps to the
                // last valid day when the earlier month is shorter.
                var dateRange = new { FromDate = DateTime.Now.AddMonths(-1), ToDate = DateTime.Now, SearchText = "" };
                var request = new { Credentials = Constant.CredentialsNew, Request = dateRange };
                var result = await GenericService<AgentHistory>.GetEntityList(Constant.AgentHistory, request);
                // Only Status 1 with a non-null result counts as success.
                if (result != null && result.Status > 0 && result.Status == 1 && result.Result != null)
                {
                    // One Random per load, so badge colors differ between loads.
                    Random rand = new Random();

                    foreach (var item in result.Result)
                    {
                        // Next(0x1000000) yields 0 to 16777215, which always fits six hex digits;
                        // for example 255 becomes "#0000FF".
                        item.NameShortCutColor = string.Format("#{0:X6}", rand.Next(0x1000000));
                        // Initials come from the first letters of the first two space-separated
                        // words, so "cash deposit" gives "CD"; with a double space, as in "a  b",
                        // the second part is empty and only "A" is kept. A null ServiceName leaves
                        // NameShortCut unset.
                        var nameArray=item.ServiceName?.Split(' ');
                        if(nameArray!=null&&nameArray.Length>=2)
                        {
                            var nameShortCut=string.Empty;
                            if(nameArray[0].Length>0)
                            {
                                nameShortCut=nameArray[0]?.Substring(0,1)?.ToUpper();
                            }
                            if(nameArray[1].Length>0)
                            {
                                nameShortCut+=nameArray[1]?.Substring(0,1)?.ToUpper();
                            }
                            item.NameShortCut=nameShortCut;
                        } else if(nameArray!=null && nameArray[0].Length>0)
                        {
                            // A single word yields one letter; an empty ServiceName splits into
                            // one empty part and gets no initials.
                            item.NameShortCut=nameArray[0]?.Substring(0,1)?.ToUpper();
                        }
                    }

                    // The setter enriches each record before raising the change; PrimaryEntityList
                    // gets a separate List holding the same records.
                    AgentHistoryList = result.Result;
                    PrimaryEntityList = result.Result.ToList();
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    // On failure the previous list stays in place, and the server message is shown
                    // only when a result came back.
                    if (result != null)
                    {
                        UserDialogs.Instance.Toast(result.Message);
                    }
                }
                // Evaluated after success or failure, so a failed load that keeps earlier data
                // leaves the empty-state hidden.
                IsNoRecordFoundVisible = AgentHistoryList == null || AgentHistoryList.Count == 0;
            }
        }
        #endregion Method
        #region Properties
        private string _searchText;

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                RaisePropertyChanged(() => SearchText);
            }
        }

        bool _canShowSearchBar;

        public bool CanShowSearchBar
        {
            get { return _canShowSearchBar; }
            set
            {
                _canShowSearchBar = value;
                RaisePropertyChanged(() => CanShowSearchBar);
            }
        }

        private ObservableCollection<AgentHistory> _AgentHistoryList = new ObservableCollection<AgentHistory>();

        public ObservableCollection<AgentHistory> AgentHistoryList
        {
            get { return _AgentHistoryList; }
            set
            {
                // Null is accepted; the loop is then skipped and the change is still raised.
                _AgentHistoryList = value;
                if (_AgentHistoryList != null && _AgentHistoryList.Count > 0)
                {
                    foreach (var history in _AgentHistoryList)
                    {
                        // For example, CustomerName "A" and CustomerMobileNo "1" give "A - 1".
                        history.NameAndMobileNo = history.CustomerName + " - " + history.CustomerMobileNo;

                        // Matching is exact and case-sensitive; four failure or cancellation
                        // states share red, and any other text falls back to "#000".
                        if (history.TransactionInfo == "New Request")
                        {
                            history.Color = "#0000FF";
                        }
                        else if (history.TransactionInfo == "Request Accepted")
                        {
                            history.Color = "#30C0FF";
                        }
                        else if (history.TransactionInfo == "Payment Initiated")
                        {
                            history.Color = "#FFC000";
                        }
                        else if (history.TransactionInfo == "Payment Pending")
                        {
                            history.Color = "#FF8000";
                        }
                        else if (history.TransactionInfo == "Payment Failed" || history.TransactionInfo == "Payment Declined" || history.TransactionInfo == "Request Cancelled" || history.TransactionInfo == "Request Rejected")
                        {
                            history.Color = "#FF0000";
                        }
                        else if (history.TransactionInfo == "Transaction Completed")
                        {
                            history.Color = "#00BF00";
                        }
                        else if (history.TransactionInfo == "Payment Completed" )
                        {
                            history.Color = "#bfbf00";
                        }
                        else
                        {
                            history.Color = "#000";
                        }
                    }
                }
                // Raised after every record is updated, so bindings see the computed fields.
                RaisePropertyChanged(() => AgentHistoryList);

            }
        }
        #endregion
    }
}
