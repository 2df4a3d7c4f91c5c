/*
 * Declares the phone-side services that each platform project implements. Stored preferences
 * mostly come as getter and setter pairs (menu list, user name, checked version), while the
 * customer session has only a getter.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using jalleLio.Domain.CustomEntities;
using jalleLio.Domain.Entities;

namespace jalleLio.Helpers
{
    /// <summary>
    /// What the shared code asks of the phone (DependencyService.Get&lt;FileHelpers&gt;()):
    /// stored preferences, versions, device data, the log file, other apps and the card terminal.
    /// </summary>
    public interface FileHelpers
    {
        #region Stored preferences

        ObservableCollection<MenuDetails> GetSharedPref();

        void PutSharedPref(ObservableCollection<MenuDetails> list);

        string UNameGetSharedPref();

        void UNamePutSharedPref(string uname);

        string GetVersionChecked();

        void PutVersionChecked(string updateVersion);

        /// <summary>
        /// Gives the stored customer session that customer-side requests carry.
        /// </summary>
        UserDetails GetCustomerSharedPref();

        #endregion

        #region App and device

        string GetAppVersionCodeName();

        double GetAppStoreVersionCodeName();

        string GetDeviceType();

        string GetMobileDeviceToken();

        void SetIOSDeviceType(string DeviceType);

        void SetIOSMobileDeviceToken(string DeviceId);

        Task<string> LaunchApp(string stringUri);

        void SendMsg();

        #endregion

        #region Log

        void SaveTextLog(string text);

        /// <summary>
        /// The mail server, account and addresses come with each call; none are kept by the
        /// implementer.
        /// </summary>
        void SendEmailException(string customerid, string mailUserName, string mailPassword, string mailSmtp, string mailFromAddress, string mailToAddress, string mailCcAddress, int smtp_port);

        #endregion

        #region Card terminal

        /// <summary>
        /// Starts a terminal payment, which the platform side places in Constants (reference and
        /// amount) for ServiceConnection to send once bound.
        /// </summary>
        void PinlabIntegration(string Refnum, string amount);

        string GetPineLabValue();

        string GetTransactionRefNum();

        string GetTransacrionAmount();

        #endregion
    }
}
