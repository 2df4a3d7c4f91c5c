/*
 * Supplies a user name and a version label for binding, both read once when the instance is built.
 */
namespace jalleLio.ViewModel
{
  using jalleLio.Helpers;
  using jalleLio.Resources;
  using System;
  using Xamarin.Forms;
    using Zendabex.Mvvm.ViewModels;
    using jalleLio.Domain.Entities;
    using Zendabex.Logger;
    using Zendabex.MessageHandler;
    using jalleLio.Common;
    using Xamarin.Forms.Internals;
    using LabelResources = jalleLio.Resources.LabelResources;

    public class MasterViewModel : BaseViewModel<AboutUs>
    {
        private string _userName;
        private string appVersion;
        private string StrClassName = string.Empty;
        /// <summary>
        /// Like in AboutUsViewModel, this runs before the constructor, outside any try block.
        /// </summary>
        string versionName = DependencyService.Get<FileHelpers>().GetAppVersionCodeName();

        public MasterViewModel()
        {
            StrClassName = GetType().Name;
            // Constant.UserName is set by LoginDetails, so an instance built before a successful
            // login shows whatever Constant held at that time. Later changes to Constant are not
            // picked up.
            UserName = Constant.UserName;
            AppVersion = LabelResources.Label.Version+ " " + versionName;
        }

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
                RaisePropertyChanged("UserName");
            }
        }
        public string AppVersion
        {
            get
            {
                return appVersion;
            }
            set
            {
                appVersion = value;
                RaisePropertyChanged("AppVersion");
            }
        }
    }
}
