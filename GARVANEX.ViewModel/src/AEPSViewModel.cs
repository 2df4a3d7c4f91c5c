/*
 * Looks up the URL for the menu entry named by Constant.AEPSServiceName as soon as the view model
 * is built, then asks the platform FileHelpers service to launch it and routes the user by the
 * string that launch returns. The constructor resolves ServiceEndPoint from
 * Constant.MenuServiceList and wires the three commands before calling CallUrl, so the endpoint is
 * already set when the request is built. A two-flag reply opens an install popup whose commands
 * read those flags, while a path reply sets TxtFolderPath and requests AEPSView, where
 * CmdOpenFolder uses it. Navigation goes out as MvvmLight default Messenger messages.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using jalleLio.Domain.Entities;
using jalleLio.Helpers;
using jalleLio.Resources;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Zendabex.Logger;
using Zendabex.Mvvm.ViewModels;
using Zendabex.MessageHandler;
using jalleLio.Resources.MessageResources;
using jalleLio.Resources.ErrorMessageResources;
using Zendabex.Entity;
using jalleLio.Domain.CustomEntities;
using Plugin.Media.Abstractions;
using Plugin.Media;
using System.Collections.ObjectModel;
using jalleLio.Service.CustomServices;
using jalleLio.Service;

namespace GARVANEX.ViewModel
{
    public class AEPSViewModel : BaseViewModel<AEPS>
    {
        #region Data Fields And Commands

        /// <summary>
        /// Holds the text after '#' from a launch result; CmdOpenFolder opens it as a URI.
        /// </summary>
        private string _txtFolderPath;
        /// <summary>
        /// Backing field for LoaderMessage; writing the field directly raises no change notice.
        /// </summary>
        public string loaderMessage;

        bool _boolShowMantraClient;

        public string TxtFolderPath
        {
            get { return _txtFolderPath; }
            set
            {
                _txtFolderPath = value;
                RaisePropertyChanged(() => TxtFolderPath);
            }
        }
        /// <summary>
        /// Static and read once; menu entries are matched against this exact name.
        /// </summary>
        private static string ServiceName = Constant.AEPSServiceName;
        private string StrClassName = string.Empty;
        /// <summary>
        /// Stays empty when no menu entry matches, and the empty value is then sent as the
        /// endpoint.
        /// </summary>
        private string ServiceEndPoint = string.Empty;


        public string LoaderMessage
        {
            get { return loaderMessage; }
            set
            {
                loaderMessage = value;
                RaisePropertyChanged(() => LoaderMessage);
            }
        }

        public bool BoolShowMantraClient
        {
            get { return _boolShowMantraClient; }
            set
            {
                _boolShowMantraClient = value;
                RaisePropertyChanged(() => BoolShowMantraClient);
            }
        }

        bool _boolMantraRDService;
        public bool BoolMantraRDService
        {
            get { return _boolMantraRDService; }
            set
            {
                _boolMantraRDService = value;
                RaisePropertyChanged(() => BoolMantraRDService);
            }
        }

        public Command CmdOpenFolder { get; set; }
        public Command CmdGetItFromPlayStore { get; set; }
        public Command CmdCancelPopUp { get; set; }

        #endregion
        #region Constructor

        public AEPSViewModel()
        {
            StrClassName = this.GetType().Name;
            // The type pattern also fails on null, which leaves ServiceEndPoint empty.
            if (Constant.MenuServiceList is ObservableCollection<ServiceList> _menuList)
            {
                if (_menuList.Any(i => i.ServiceName == ServiceName))
                {
                    // Any has already confirmed a match, so FirstOrDefault finds an entry here;
                    // with duplicate names the first one wins.
                    ServiceEndPoint = _menuList.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                }
            }
            CmdOpenFolder = new Command(ExecuteCmdOpenFolder);
            CmdGetItFromPlayStore = new Command(ExecuteCmdGetItFromPlayStore);
            CmdCancelPopUp = new Command(ExecuteCmdCancelPoPUp);

            // The request starts on construction, so each new instance runs its own lookup and
            // launch.
            CallUrl();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Returns right after scheduling the work on the main thread; results arrive later through
        /// property changes and navigation messages. Without a connection it only hides the loader
        /// and shows the internet message.
        /// </summary>
        private void CallUrl()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    LoaderMessage = Message.LauncingApp;

                    // Credentials appear both in the outer request and inside the endpoint
                    // request.
                    var endPointRequest = new { Credentials = Constant.Credentials, EndPoint = ServiceEndPoint };
                    var urlRequest = new { Credentials = Constant.Credentials, Request = endPointRequest };

                    // Local async function posted to the main thread, so its awaits and all dialog
                    // and property updates run there.
                    async void call()
                    {
                        UserDialogs.Instance.ShowLoading(LoaderMessage);

                        // The loader is hidden on every path that opens no screen. After a launch,
                        // the screen that opens next is left to dismiss it.
                        ZendabexObjectResult<AEPS> urlResult = await GenericService<AEPS>.Post("/app_server/GetServiceUrl", urlRequest);

                        if (urlResult != null && urlResult.Result != null)
                        {
                            // Stored even when its URL is empty, replacing any earlier entity.
                            this.SelectedEntity = urlResult.Result;
                            if (!string.IsNullOrEmpty(this.SelectedEntity.URL))
                            {
                                // Both flags are reset before launching, so a path result or a
                                // failed launch leaves the popup commands with false flags.
                                BoolShowMantraClient = false;
                                BoolMantraRDService = false;
                                var appPath = await DependencyService.Get<FileHelpers>().LaunchApp(this.SelectedEntity.URL);
                                if (!string.IsNullOrEmpty(appPath))
                                {
                                    // The dash form is tried first: a result such as "True-False"
                                    // splits into two parts, setting BoolShowMantraClient true and
                                    // BoolMantraRDService false, which sends the popup message.
                                    var appPathArray = appPath.Split('-');
                                    if (appPathArray != null&&appPathArray.Count()==2)
                                    {
                                        BoolShowMantraClient = Convert.ToBoolean(appPathArray[0]);
                                        BoolMantraRDService = Convert.ToBoolean(appPathArray[1]);
                                        if (BoolShowMantraClient||BoolMantraRDService)
                                        {
                                            // This instance travels with the popup key, so the
                                            // handler of the token receives the flags set just
                                            // above.
                                            object[] paramList = new object[] { "eps check app installed popup", this };
                                            Messenger.Default.Send(paramList, "NavigationWithObject");
                                        }
                                        else
                                        {
                                            UserDialogs.Instance.HideLoading();
                                        }
                                    }
                                    else
                                    {
                                        // Otherwise a result with exactly one '#', such as
                                        // "x#/some/folder", puts the part after '#' into
                                        // TxtFolderPath before AEPSView is requested; any other
                                        // shape only hides the loader.
                                        appPathArray = appPath.Split('#');
                                        if (appPathArray != null && appPathArray.Count() == 2)
                                        {
                                            TxtFolderPath = appPathArray[1];
                                            object[] paramList = new object[] { "AEPSView", this };
                                            Messenger.Default.Send(paramList, "NavigationWithObject");
                                        }
                                        else
                                        {
                                            UserDialogs.Instance.HideLoading();
                                        }
                                    }                                   
                                }
                                else
                                {
                                    UserDialogs.Instance.HideLoading();
                                }
                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                            }

                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                        }

                    }
                    Device.BeginInvokeOnMainThread(call);
                }
                catch (Exception)
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
            else
            {
                UserDialogs.Instance.HideLoading();
                ZendabexMessage.ShowInformation(ErrorMessage.PleaseCheckInternet, "");
            }
        }

        /// <summary>
        /// A null or malformed path makes the Uri constructor throw; the empty catch means the
        /// command then does nothing.
        /// </summary>
        private void ExecuteCmdOpenFolder(object obj)
        {
            try
            {
                Device.OpenUri(new Uri(TxtFolderPath));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Closes the popup without waiting, then opens one store page; when both flags are true
        /// the BoolShowMantraClient page takes precedence and the other is not opened.
        /// </summary>
        private void ExecuteCmdGetItFromPlayStore(object obj)
        {
            Xamarin.Forms.Application.Current.MainPage.Navigation.PopPopupAsync();
            if (BoolShowMantraClient)
            {
                Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=com.mantra.clientmanagement"));
            }
            else if (BoolMantraRDService)
            {
                Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=com.mantra.rdservice"));
            }
        }

        /// <summary>
        /// Only dismisses the popup; both flags keep their values.
        /// </summary>
        public void ExecuteCmdCancelPoPUp(object obj)
        {
            Xamarin.Forms.Application.Current.MainPage.Navigation.PopPopupAsync();
        }

        #endregion
    }
}
