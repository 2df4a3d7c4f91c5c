/*
 * Loads nearby agents for the signed-in customer and splits them into one preferred agent and a
 * list of other agents. The constructor starts the load at once. GetAgentsList and
 * GetNearByAgentList post the saved customer details and Constant's current location to the
 * agent-list endpoint. Agents with EboType 0 become SelectedEntity and the rest fill AgentsList,
 * whose setter keeps Height in step with the item count. The commands send navigation requests
 * through the MVVM Light Messenger. ExecuteCmdAgentsNearByYou first copies this instance's request
 * flag into Constant.
 */
using Acr.UserDialogs;
using jalleLio.Common;
using jalleLio.Domain.CustomEntities;
using jalleLio.Domain.Entities;
using jalleLio.Helpers;
using jalleLio.Resources.LabelResources;
using jalleLio.Service;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Zendabex.Entity;
using Zendabex.Logger;
using Zendabex.Mvvm.ViewModels;
using Zendabex.MessageHandler;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Resources.MessageResources;

namespace GARVANEX.ViewModel
{
    public class AgentViewModel : BaseViewModel<Agent>
    {
        public Command CmdPreferredRequest { get; set; }

        public Command CmdAgentsNearByYou { get; set; }

        public Command<object> CmdAgentRequest { get; set; }
        /// <summary>
        /// Set once by the constructor. It is copied onto every loaded agent's IsRequest, and into
        /// Constant.IsRequestEnabled before the nearby-agents navigation.
        /// </summary>
        public bool IsRequestEnabled = false;
        string StrClassName = string.Empty;
        /// <summary>
        /// Backing store for AgentsList. A successful load assigns a new collection rather than
        /// clearing this one.
        /// </summary>
        ObservableCollection<Agent> _AgentsList = new ObservableCollection<Agent>();
        ObservableCollection<Agent> _PreferredList = new ObservableCollection<Agent>();
        Agent selectedAgent;

        public AgentViewModel(bool RequestEnabled)
        {
            IsRequestEnabled = RequestEnabled;
            StrClassName = this.GetType().Name;
            AgentsList = new ObservableCollection<Agent>();
            // GetAgentsList is async void, so the constructor returns before any agents arrive,
            // and the three commands below are assigned without waiting for the request.
            GetAgentsList();
            CmdPreferredRequest = new Command(ExecuteCmdPreferredRequest);
            CmdAgentsNearByYou = new Command(ExecuteCmdAgentsNearByYou);
            CmdAgentRequest = new Command<object>(ExecuteCmdAgentRequest);
        }

        private async void GetAgentsList()
        {
            UserDetails userDetails = DependencyService.Get<FileHelpers>().GetCustomerSharedPref();
            // Without a saved customer or either coordinate, nothing is requested and no loading
            // indicator appears, so AgentsList stays empty and SelectedEntity is not set.
            if (userDetails != null && Constant.CurrentLat != null && Constant.CurrentLong != null)
            {
                UserDialogs.Instance.ShowLoading();
                var postParam = (new
                {
                    customerHeader = new
                    {
                        customerId = userDetails.CustomerId,
                        sessionID = userDetails.SessionID,
                        languageCode = Constant.LangCode
                    },
                    curLocation = new
                    {
                        latitude = Constant.CurrentLat,
                        longitude = Constant.CurrentLong
                    }
                });
                var response = await GenericService<Agent>.GetEntityList(Constant.GetAgentList, postParam);
                // A null response, a Status of zero or less, or a null Result goes to the final
                // else and toasts response?.Message. A positive Status other than 1 toasts the
                // server's message instead.
                if (response != null && response.Status > 0 && response.Result != null)
                {
                    if (response.Status == 1)
                    {
                        AgentsList = new ObservableCollection<Agent>();
                        // A placeholder agent holds SelectedEntity so that it is not null when no
                        // agent has EboType 0. Its fixed colour and empty initials are what the
                        // preferred slot then shows.
                        SelectedEntity = new Agent();
                        SelectedEntity.IsPreferredAgent = false;

                        SelectedEntity.NameShortCutColor = "#09384c";
                        SelectedEntity.NameShortCut = "";
                        // One Random per load gives every agent in this response its own colour.
                        // The colours are not kept between loads.
                        Random random = new Random();
                        foreach (var item in response.Result)
                        {
                            // Next(0x1000000) returns 0 through 16777215, which X6 writes as six
                            // upper-case hex digits. For example, 255 gives "#0000FF" and 16777215
                            // gives "#FFFFFF".
                            item.NameShortCutColor = String.Format("#{0:X6}", random.Next(0x1000000));
                            var nameArr = item.Name?.Split(new[] { '.', ' ' });
                            // Initials need more than two parts after splitting on '.' and ' '.
                            // "Mr. John Smith" splits into "Mr", "", "John", "Smith", so its two
                            // parts give "M" plus an empty string. An empty part contributes an
                            // empty string.
                            if (nameArr != null && nameArr.Length > 2)
                                item.NameShortCut = nameArr[0]?.Substring(0, Math.Min(1, nameArr[0].Length))?.ToUpper() + nameArr[1]?.Substring(0, Math.Min(1, nameArr[1].Length))?.ToUpper();
                            else
                                item.NameShortCut = "";
                            item.IsRequest = IsRequestEnabled;
                            item.BGColor = "#09384c";
                            // Each agent with EboType 0 replaces SelectedEntity and is left out of
                            // AgentsList, so if several match, the last one in the response is the
                            // preferred agent.
                            if (item.EboType == 0)
                            {
                                item.IsPreferredAgent = true;
                                SelectedEntity = item;
                            }
                            else
                            {
                                AgentsList.Add(item);
                            }
                        }
                        // The loading indicator shown before the request is hidden on each of the
                        // three response branches.
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        UserDialogs.Instance.Toast(response.Message);
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Toast(response?.Message);
                }
            }
        }


        /// <summary>
        /// Sends the same request and splits agents in the same way as GetAgentsList, but assigns
        /// no initials or colours. It returns AgentsList, which is the unchanged current list when
        /// the request is skipped or fails.
        /// </summary>
        public async Task<ObservableCollection<Agent>> GetNearByAgentList()
        {
            UserDetails userDetails = DependencyService.Get<FileHelpers>().GetCustomerSharedPref();
            if (userDetails != null && Constant.CurrentLat != null && Constant.CurrentLong != null)
            {
                UserDialogs.Instance.ShowLoading();
                var postParam = (new
                {
                    customerHeader = new
                    {
                        customerId = userDetails.CustomerId,
                        sessionID = userDetails.SessionID,
                        languageCode = Constant.LangCode
                    },
                    curLocation = new
                    {
                        latitude = Constant.CurrentLat,
                        longitude = Constant.CurrentLong
                    }
                });
                var response = await GenericService<Agent>.GetEntityList(Constant.GetAgentList, postParam);
                if (response != null && response.Status > 0 && response.Result != null)
                {
                    if (response.Status == 1)
                    {
                        AgentsList = new ObservableCollection<Agent>();
                        // Unlike GetAgentsList, this placeholder gets no colour or initials.
                        SelectedEntity = new Agent();
                        SelectedEntity.IsPreferredAgent = false;
                        foreach (var item in response.Result)
                        {
                            item.IsRequest = IsRequestEnabled;
                            item.BGColor = "#09384c";
                            if (item.EboType == 0)
                            {
                                item.IsPreferredAgent = true;
                                SelectedEntity = item;
                            }
                            else
                            {
                                AgentsList.Add(item);
                            }
                        }
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        UserDialogs.Instance.Toast(response.Message);
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Toast(response?.Message);
                }
            }
            return AgentsList;
        }

        public void ExecuteCmdPreferredRequest(object obj)
        {
            // Sends the same page name, token and payload as ExecuteCmdAgentRequest, passing on
            // whatever the command parameter was.
            object[] navigation = { "Request", obj };
            Messenger.Default.Send(navigation, "NavigationModel");
        }

        public void ExecuteCmdAgentsNearByYou()
        {
            // This is stored in the shared Constant before the message goes out, so it is already
            // set when the navigation message is handled.
            Constant.IsRequestEnabled = IsRequestEnabled;
            Messenger.Default.Send("Available Agents", Constant.NavigationModel);
        }

        public void ExecuteCmdAgentRequest(object obj)
        {
            object[] navigation = { "Request", obj };
            Messenger.Default.Send(navigation, "NavigationModel");
        }

        int _height;
        public ObservableCollection<Agent> AgentsList
        {
            get => _AgentsList;
            set
            {
                _AgentsList = value;
                // Each assignment subscribes to the new collection, so items added or removed
                // later also recompute Height, not only a whole new list.
                _AgentsList.CollectionChanged += (s, e) => UpdateHeight();
                UpdateHeight();
                RaisePropertyChanged("AgentsList");
            }
        }

        private void UpdateHeight()
        {
            // An empty list leaves Height at its previous value instead of resetting it to zero.
            if (_AgentsList.Count > 0)
            {
                // Each agent adds 40 + 10 = 50. For example, 3 agents give 150.
                Height = _AgentsList.Count * 40 + _AgentsList.Count * 10;
            }
        }

        public ObservableCollection<Agent> PreferredList
        {
            get => _PreferredList;
            set
            {
                _PreferredList = value;
                // A non-empty list makes its first item the SelectedEntity. An empty list leaves
                // SelectedEntity as it was.
                if (_PreferredList.Count > 0)
                {
                    SelectedEntity = _PreferredList[0];
                }
                RaisePropertyChanged("PreferredList");
            }
        }

        public Agent SelectedAgent
        {
            get => selectedAgent;
            set
            {
                selectedAgent = value;
                RaisePropertyChanged("SelectedAgent");
            }
        }

        public int Height
        {
            get => _height;
            set
            {
                _height = value;
                RaisePropertyChanged("Height");
            }
        }

    }
}
