/*
 * Fetches agents near the device's current position and turns them into map items. GetMarkList
 * reads the stored customer credentials through the platform FileHelpers service and sends them
 * with Constant.LangCode, Constant.CurrentLat and Constant.CurrentLong. It then maps each returned
 * Agent into an AgentMap. It returns AgentsList in every case, so callers get the previous list
 * when credentials or coordinates are missing or the request fails.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight;
using jalleLio.Common;
using jalleLio.Domain.CustomEntities;
using jalleLio.Domain.Entities;
using jalleLio.Helpers;
using jalleLio.Service;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Zendabex.Logger;
using Zendabex.Mvvm.ViewModels;

namespace GARVANEX.ViewModel
{
    public class AgentMapViewModel : BaseViewModel<AgentMap>
    {
         private readonly string StrClassName = string.Empty;
        public AgentMapViewModel()
        {
            StrClassName = this.GetType().Name;
             AgentsList = new ObservableCollection<AgentMap>();
        }
        

        

        public async Task<ObservableCollection<AgentMap>> GetMarkList()
        {
            var credentials = Xamarin.Forms.DependencyService.Get<FileHelpers>().GetCustomerSharedPref();

            // Both coordinates must already be set; otherwise no request is made and no loader is
            // shown.
            if (credentials != null && Constant.CurrentLat.HasValue && Constant.CurrentLong.HasValue)
            {
                UserDialogs.Instance.ShowLoading();
                var credentialWithLanguage = new { CustomerID = credentials.CustomerId, SessionID = credentials.SessionID, LangCode = Constant.LangCode };
                var location = new { Latitude = Constant.CurrentLat, Longitude = Constant.CurrentLong };
                var request = new { Credentials = credentialWithLanguage, Request = location };
                var result = await GenericService<Agent>.GetEntityList(Constant.GetAgentList, request);
                // Success needs Status 1 and a non-null result.
                if (result != null && result.Status > 0 && result.Result != null && result.Status == 1)
                {
                    // Filled in a fresh collection and assigned once, so bindings get a single
                    // change notice rather than one per agent.
                    var agents = new ObservableCollection<AgentMap>();
                    foreach (var item in result.Result)
                    {
                        // Every item gets the pin type "Custom" and is labelled with the agent's
                        // locality.
                        agents.Add(new AgentMap()
                        {
                            ShopName=item.ShopName,
                            Name= item.Name,
                            Pin = "Custom",
                            MobileNo= item.MobileNo,
                            Latitude = item.Lat,
                            Longitude = item.Long,
                            Address= item.Address,
                            Label= item.Locality
                        });
                    }
                    AgentsList = agents;

                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    if (result != null)
                    {
                        // Shows the server message; the earlier AgentsList is kept and returned.
                        UserDialogs.Instance.Toast(result.Message);
                    }
                }
              }
                return AgentsList;
        }

        #region Properties

        private ObservableCollection<AgentMap> _AgentsList = new ObservableCollection<AgentMap>();

        public ObservableCollection<AgentMap> AgentsList
        {
            get { return _AgentsList; }
            set
            {
                _AgentsList = value;
                RaisePropertyChanged(() => AgentsList);

            }
        }
        #endregion
    }
}
