/*
 * Drives a screen for buying an IMSecure product. On construction it finds this service's endpoint
 * in the shared menu service list, loads the product types from that endpoint, and wires the buy,
 * cash-or-credit and call commands. Picking a product copies its name, price and id into
 * SelectedEntity, the IMSecure being filled in, and the cash/credit toggle swaps two label
 * colours. GetCustomerName fills the customer id and name from a lookup by mobile number and
 * signals the view through the messenger. The buy command validates SelectedEntity, posts the
 * purchase to the endpoint's /Pay path, then navigates to a payment status page and resets the
 * form.
 */
using System;
using Zendabex.Mvvm.ViewModels;
using GARVANEX.Domain.Entities;
using jalleLio.Service;
using Zendabex.Entity;
using Xamarin.Forms;
using Zendabex.MessageHandler;
using jalleLio.Resources.MessageResources;
using jalleLio.Common;
using System.Collections.ObjectModel;
using jalleLio.Domain.Entities;
using Acr.UserDialogs;
using jalleLio.Resources.LabelResources;
using Zendabex.Logger;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Domain.Enum;
using Label = jalleLio.Resources.LabelResources.Label;

namespace GARVANEX.ViewModel
{
    public class IMSecurePageViewModel : BaseViewModel<IMSecure>
    {
        /// <summary>
        /// Command command make a call
        /// </summary>
        private Command cmdMakeACall;
        /// <summary>
        /// Key used to find this view model's entry in Constant.MenuServiceList.
        /// </summary>
        private static string ServiceName = Constant.ImSecureServiceName;
        /// <summary>
        /// Static, so every instance shares it. A constructor that finds no matching service keeps
        /// whatever endpoint an earlier instance resolved, or the empty string if none did, which
        /// gives request paths such as "/GetProduct".
        /// </summary>
        private static string ServiceEndPoint = string.Empty;
        private bool isCallBtnVisible;
        private string labelCashColor;
        private string labelCreditColor;
        private bool _isCreditPayment;
        private ImSecureProductType selectedProductType;
        /// <summary>
        /// Command command make a call
        /// </summary>
        public Command CmdMakeACall
        {
            get
            {
                return cmdMakeACall;
            }
            set
            {
                cmdMakeACall = value;
                RaisePropertyChanged("CmdMakeACall");
            }
        }
        /// <summary>
        /// Command buy im secure
        /// </summary>
        public Command CmdBuyImSecure { get; set; }
        /// <summary>
        /// Command cash or credit command
        /// </summary>
        public Command CmdCashOrCredit { get; set; }
        /// <summary>
        /// Bool is call button visible
        /// </summary>
        public bool IsCallBtnVisible
        {
            get
            {
                return isCallBtnVisible;
            }

            set
            {
                isCallBtnVisible = value;
                RaisePropertyChanged("IsCallBtnVisible");
            }
        }
        /// <summary>
        /// String label cash color
        /// </summary>
        public string LabelCashColor
        {
            get
            {
                return labelCashColor;
            }
            set
            {
                labelCashColor = value;
                RaisePropertyChanged("LabelCashColor");
            }
        }
        /// <summary>
        /// String label credit color
        /// </summary>
        public string LabelCreditColor
        {
            get
            {
                return labelCreditColor;
            }
            set
            {
                labelCreditColor = value;
                RaisePropertyChanged("LabelCreditColor");
            }
        }
        /// <summary>
        /// Bool is credit payment
        /// </summary>
        public bool IsCreditPayment
        {
            get { return _isCreditPayment; }
            set
            {
                _isCreditPayment = value;
                // The selected option gets #00A0E3 and the other gets #cdd7db; for example, true
                // gives credit #00A0E3 and cash #cdd7db.
                LabelCreditColor = IsCreditPayment ? "#00A0E3" : "#cdd7db";
                LabelCashColor = IsCreditPayment ? "#cdd7db" : "#00A0E3";
                RaisePropertyChanged("IsCreditPayment");
            }
        }
        /// <summary>
        /// String class name
        /// </summary>
        private string StrClassName = string.Empty;
        /// <summary>
        /// Observable collection
        /// </summary>
        private ObservableCollection<ImSecureProductType> lstProductType = new ObservableCollection<ImSecureProductType>();
        /// <summary>
        /// Observable collection
        /// </summary>
        public ObservableCollection<ImSecureProductType> LstProductType
        {
            get
            {
                return lstProductType;
            }
            set
            {
                lstProductType = value;
                RaisePropertyChanged("LstProductType");
            }
        }
        /// <summary>
        /// Im Secure product type
        /// </summary>
        public ImSecureProductType SelectedProductType
        {
            get
            {
                return selectedProductType;
            }
            set
            {
                selectedProductType = value;
                // Copies into SelectedEntity only when both are set, so clearing the selection, as
                // happens after a purchase, leaves the entity's product fields unchanged.
                if ((SelectedProductType != null) && (SelectedEntity != null))
                {
                    SelectedEntity.ProdName = (SelectedProductType != null) && (!string.IsNullOrEmpty(SelectedProductType.ProdName)) ?
                    SelectedProductType.ProdName : string.Empty;
                    // A product with no CustomerPrice yields the amount "0" rather than an empty
                    // string.
                    SelectedEntity.TransactionAmount = (SelectedProductType != null) && (!string.IsNullOrEmpty(SelectedProductType.CustomerPrice)) ?
                    SelectedProductType.CustomerPrice : "0";
                    SelectedEntity.ProdId = SelectedProductType.ProdId;
                }
                RaisePropertyChanged("SelectedProductType");
            }
        }
        /// <summary>
        /// Constructor of view model
        /// </summary>
        public IMSecurePageViewModel()
        {
            StrClassName = GetType().Name;
            // The call button is shown only when Constant.IsAgentLocator is true.
            IsCallBtnVisible = Constant.IsAgentLocator;
            // These are the colours the IsCreditPayment setter produces for false, so the screen
            // starts on cash without raising IsCreditPayment.
            LabelCashColor = "#00A0E3";
            LabelCreditColor = "#cdd7db";
            SelectedEntity = new IMSecure();

            var getMenuServiceList = Constant.MenuServiceList as ObservableCollection<ServiceList>;

            if (getMenuServiceList != null)
            {
                // The Any check guards FirstOrDefault, which would return null for a missing name.
                // When the list is absent or has no match, the static endpoint is left unchanged.
                if (getMenuServiceList.Any(i => i.ServiceName == ServiceName))
                {
                    ServiceEndPoint = getMenuServiceList.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                }
            }

            // Needs ServiceEndPoint resolved first. Being async void, it returns at its first
            // await, and the list arrives later through LstProductType's change notification.
            ProductTypeList();
            CmdBuyImSecure = new Command(ExecuteCmdBuyImSecure);
            // Command<object> passes the view's command parameter through to
            // ExecuteCashOrCreditCommand.
            CmdCashOrCredit = new Command<object>(ExecuteCashOrCreditCommand);
            CmdMakeACall = new Command(ExecuteMakePhoneCallMethod);
        }
        /// <summary>
        /// Execute call method
        /// </summary>
        public async void ExecuteMakePhoneCallMethod()
        {
            // Only shows an agent request message naming IMSecure; the finally hides any loading
            // indicator that is still showing.
            try
            {
                await ZendabexMessage.ShowMessage(string.Format(Message.AgentRequest, Label.IMSecure),
                   Message.StrMessage, "Ok", null);
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteMakePhoneCallMethod()");
                ZendabexMessage.ShowException(ex, "");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        #region Method
        /// <summary>
        /// Call the services to buy the im secure. 
        /// </summary>
        private async void ExecuteCmdBuyImSecure()
        {
            // Loading is shown before validation, so if ValidateProperties fails nothing is sent
            // and control falls through to the hide at the end.
            UserDialogs.Instance.ShowLoading();
            try
            {
                if (SelectedEntity.ValidateProperties())
                {
                    // The request body sends IsCreditCardPayment as 1 for credit and 0 for cash,
                    // and is wrapped with the shared credentials under parms.
                    var getParams = new
                    {
                        CustomerMobileNo = SelectedEntity.CustomerMobileNo,
                        CustomerName = SelectedEntity.CustomerName,
                        CustomerId = SelectedEntity.CustomerId,
                        CustomerEmail = SelectedEntity.CustomerEmail,
                        ServiceId = (int)ServiceType.IMSecure,
                        ProductId = SelectedEntity.ProdId,
                        IsCreditCardPayment = IsCreditPayment ? 1 : 0
                    };

                    var getRequest = new { Credentials = Constant.Credentials, parms = getParams };
                    var getResult = await GenericService<History>.Post(parameter: getRequest,
                        endPoint: ServiceEndPoint + "/Pay");

                    if (getResult != null && getResult.Result != null)
                    {
                        // Navigation is sent on the main thread as a two-item array, a page key
                        // string and the History result, on the NavigationWithObject token.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            object[] parameter = new object[] { "Payment Status", getResult.Result };
                            Messenger.Default.Send(parameter, Constant.NavigationWithObject);
                        });
                        // Reset after navigating: a fresh IMSecure clears the form, and setting
                        // SelectedProductType to null skips the copy into the new entity.
                        SelectedEntity = new IMSecure();
                        SelectedProductType = null;
                    }
                    else if (getResult != null && !string.IsNullOrEmpty(getResult.Message))
                    {
                        // A non-null response with no result only shows its message; with no
                        // message the user sees nothing beyond the loader closing.
                        ZendabexMessage.ShowInformation(getResult.Message, "");
                    }
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteCmdBuyImSecure()");
                ZendabexMessage.ShowException(ex, "");
            }
            // Runs after both success and a caught failure, so the loader is hidden on every path.
            UserDialogs.Instance.HideLoading();
        }
        /// <summary>
        /// Execute cash or credit command
        /// </summary>
        private void ExecuteCashOrCreditCommand(object obj)
        {
            // A parameter whose text is exactly "Credit" selects credit; any other text selects
            // cash.
            IsCreditPayment = obj.ToString() == "Credit";
        }

        /// <summary>
        /// Execute product type list method
        /// </summary>
        public async void ProductTypeList()
        {
            try
            {
                // The credentials go as query string parameters on the GET to the endpoint's
                // /GetProduct path.
                var param = new { Credentials = Constant.Credentials };

                UserDialogs.Instance.ShowLoading();
                ZendabexObjectResult<ObservableCollection<ImSecureProductType>> obsResultType =
                    await GenericService<ImSecureProductType>.GetEntityList(ServiceEndPoint + "/GetProduct", queryStringParameters: param);
                if (obsResultType != null && obsResultType.Result != null)
                {
                    // Replaces the collection instead of refilling the old one, so bindings update
                    // through LstProductType's change notification; a null result keeps the
                    // current list.
                    LstProductType = new ObservableCollection<ImSecureProductType>(obsResultType.Result);
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ProductTypeList()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        /// <summary>
        /// Execute get customer name method
        /// </summary>
        public async void GetCustomerName()
        {
            try
            {
                // Uses the mobile number already on SelectedEntity, so the view must set it before
                // calling.
                var getCustomerMobile = new { CustomerMobile = SelectedEntity.CustomerMobileNo };
                var getRequest = new { Credentials = Constant.Credentials, parameter = getCustomerMobile };

                UserDialogs.Instance.ShowLoading();
                // Unlike the other requests, this path is fixed and does not use ServiceEndPoint.
                ZendabexObjectResult<Customer> getResult = await GenericService<Customer>.Post("app_server/GetCustomer",
                    parameter: getRequest);

                if (getResult != null && getResult.Result != null)
                {
                    SelectedEntity.CustomerId = getResult.Result.CustomerId;
                    SelectedEntity.CustomerName = getResult.Result.CustomerName;

                    // When a customer is found with a non-empty name, the name entry is locked and
                    // Label.ProductType is sent on the Label.IMSecure token. A found customer with
                    // an empty name changes neither.
                    if (!string.IsNullOrEmpty(getResult.Result.CustomerName))
                    {

                        if (SelectedEntity.IsEnabledCustomerNameEntry)
                        {
                            SelectedEntity.IsEnabledCustomerNameEntry = false;
                        }

                        Messenger.Default.Send(Label.ProductType, Label.IMSecure);
                    }
                }
                else
                {
                    // With no customer, Label.Customer_Name is sent on the Label.IMSecure token,
                    // any server message is shown, and the name entry is enabled for manual input.
                    Messenger.Default.Send(Label.Customer_Name, Label.IMSecure);
                    if (getResult != null && !string.IsNullOrEmpty(getResult.Message))
                    {
                        ZendabexMessage.ShowInformation(getResult.Message, "");
                    }
                    SelectedEntity.IsEnabledCustomerNameEntry = true;
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetCustomerName()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        #endregion
    }
}
