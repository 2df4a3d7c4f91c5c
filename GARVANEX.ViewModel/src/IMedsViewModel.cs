/*
 * Opens the IMeds web page for the current user. The constructor resolves the service endpoint
 * from the shared menu service list and immediately calls CallUrl. CallUrl runs on the main thread
 * and, only when the device is connected, posts that endpoint with the shared credentials to
 * /app_server/GetServiceUrl. It appends the user's SolrivikId to the returned URL, hands the
 * result to the device to open, and leaves the loader up for ten seconds.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zendabex.Mvvm.ViewModels;
using jalleLio.Domain.Entities;
using jalleLio.Service;
using Zendabex.Entity;
using Zendabex.MessageHandler;
using Acr.UserDialogs;
using jalleLio.Resources.LabelResources;
using jalleLio.Common;
using System.Collections.ObjectModel;
using jalleLio.Resources.MessageResources;
using jalleLio.Resources.ErrorMessageResources;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Messaging;
using Rg.Plugins.Popup.Services;
using jalleLio.Helpers;

namespace GARVANEX.ViewModel
{
    public class IMedsViewModel : BaseViewModel<IMeds>
    {
        /// <summary>
        /// String class name
        /// </summary>
        private string StrClassName = string.Empty;

        /// <summary>
        /// String url with user's name
        /// </summary>
        private string strUrlWithUserName;

        /// <summary>
        /// Get or set the url with user's name
        /// </summary>
        public string StrUrlWithUserName
        {
            get
            {
                return strUrlWithUserName;
            }
            set
            {
                strUrlWithUserName = value;
                RaisePropertyChanged("StrUrlWithUserName");
            }
        }
        /// <summary>
        /// An instance field, unlike the static one in IMSecurePageViewModel, so each instance
        /// starts from the empty string when no service matches.
        /// </summary>
        private string ServiceEndPoint = string.Empty;
        private static string ServiceName = Constant.IMedsServiceName;

        public IMedsViewModel()
        {
            StrClassName = GetType().Name;

            var getMenuServiceList = Constant.MenuServiceList as ObservableCollection<ServiceList>;

            if (getMenuServiceList != null)
            {
                if (getMenuServiceList.Any(i => i.ServiceName == ServiceName))
                {
                    ServiceEndPoint = getMenuServiceList.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                }
            }
            SelectedEntity = new IMeds();

            // Starts the request as soon as the view model is built.
            CallUrl();
        }
        /// <summary>
        /// Call url
        /// </summary>
        public void CallUrl()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // When offline, the loader is hidden and a check-internet message is shown; no
                // request is made.
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    try
                    {
                        var getUrl = new { EndPoint = ServiceEndPoint };
                        var getRequestUrl = new { Credentials = Constant.Credentials, service = getUrl };
                        UserDialogs.Instance.ShowLoading();
                        ZendabexObjectResult<IMeds> getResult =
                            await GenericService<IMeds>
                            .Post("/app_server/GetServiceUrl", 
                            parameter: getRequestUrl);
                        if (getResult != null && getResult.Result != null)
                        {
                            var getUserDetail = Constant.UserDetails as User;
                            // The server result replaces SelectedEntity.
                            SelectedEntity = getResult.Result;
                            if ((SelectedEntity != null && !string.IsNullOrEmpty(SelectedEntity.URL)) && 
                                (getUserDetail != null && !string.IsNullOrEmpty(getUserDetail.SolrivikId)))
                            {
                                // Joined with a slash: a URL ending in /page with id 42 gives one
                                // ending in /page/42. If the URL or the id is empty, the earlier
                                // value is kept.
                                StrUrlWithUserName = SelectedEntity.URL + "/" + getUserDetail.SolrivikId;
                            }
                            // Runs even when the join was skipped, so it opens whatever
                            // StrUrlWithUserName already holds. A null there makes the Uri
                            // constructor throw, and the catch hides the loader and reports the
                            // exception.
                            Device.OpenUri(new Uri(StrUrlWithUserName));
                            // Awaiting StartNew waits only for its outer task, so the lambda
                            // finishes without waiting. The loader is then hidden 10000 ms later
                            // from a background task.
                            await Task.Factory.StartNew(async () =>
                            {
                                await Task.Delay(10000);
                                UserDialogs.Instance.HideLoading();
                            });
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                        }
                    }
                    catch (Exception ex)
                    {
                        UserDialogs.Instance.HideLoading();
                        ZendabexMessage.ShowException(ex, "");
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    ZendabexMessage.ShowInformation(ErrorMessage.PleaseCheckInternet, "");
                }
            });
        }
    }
}
