/*
 * Backs an antivirus purchase screen. On construction it resolves the service endpoint from the
 * shared menu service list, requests the product list from that endpoint, fills the cash and
 * credit choices and wires the commands the view binds to. The user picks a product and a cash or
 * credit mode, and GetCustomerName looks up the customer by mobile number. ExecuteRechargeMethod
 * then validates the entity, posts the purchase to the endpoint's Pay route and, on a result,
 * resets the form and passes the result on through the messenger. IsBusy acts as a one-tap gate
 * for that purchase, and failures are logged and shown through the shared message handler.
 */
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using jalleLio.Domain.Entities;
using jalleLio.Domain.Enum;
using jalleLio.Resources;
using jalleLio.Resources.ErrorMessageResources;
using jalleLio.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Zendabex.Entity;
using Zendabex.Entity.Validator;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using Zendabex.Mvvm.ViewModels;
using Xamarin.Forms;
using Acr.UserDialogs;
using Constant = jalleLio.Common.Constant;
using LabelResources = jalleLio.Resources.LabelResources;
using MessageResources = jalleLio.Resources.MessageResources;

namespace GARVANEX.ViewModel
{
    /// <summary>
    /// SelectedEntity is the AntiVirus instance that is validated and read for the purchase, while
    /// the chosen product is held separately in SelectedAntivirus.
    /// </summary>
    public class AntiVirusViewModel : BaseViewModel<AntiVirus>
    {
        #region Constructor

        public AntiVirusViewModel()
        {
            StrClassName = GetType().Name;          
            IsCallBtnVisible = Constant.IsAgentLocator;
            LabelCashColor = "#00A0E3";
            LabelCreditColor = "#cdd7db";
            // The endpoint comes from the first menu entry whose ServiceName equals the antivirus
            // service name. With no list or no match, the static ServiceEndPoint keeps its
            // previous value, which starts empty and is shared by every instance.
            if (Constant.MenuServiceList is ObservableCollection<ServiceList> menuServiceList)
            {
                if (menuServiceList.Any(i => i.ServiceName == ServiceName))
                {
                    ServiceEndPoint = menuServiceList.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                }
            }
            // This call must follow the endpoint lookup, since the product request reads
            // ServiceEndPoint. It is async void, so the constructor returns before the products
            // arrive and LstProducts is replaced later.
            GetAntiVirusProductsPicker();
            // Adds the Cash and Credit labels; calling it a second time on the same instance would
            // append a second pair.
            GetCardCashPicker();
			ProductTitle = LabelResources.Label.ProductName;
            SelectedEntity = new AntiVirus();
            // A new entity starts with the customer name entry enabled; GetCustomerName disables
            // it once the server returns a non-empty name.
            SelectedEntity.IsEnabledCustomerNameEntry = true;
            CmdCancel = new Command(ExecuteCancelCommand);
            CmdCashOrCredit = new Command<object>(ExecuteCashOrCreditCommand);
            CmdRecharge = new Command(ExecuteRechargeMethod);
            CmdMakeACall = new Command(ExecuteMakePhoneCallMethod);          
        }

        #endregion

        #region Property

        public bool IsCallBtnVisible
        {
            get => isCallBtnVisible;
            set
            {
                isCallBtnVisible = value;
                RaisePropertyChanged(() => IsCallBtnVisible);
            }
        } 

        /// <summary>
        /// True means a purchase tap may run. ExecuteRechargeMethod sets it false while it works
        /// and back to true afterwards, and it starts true.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public string PayType { get; set; }

        /// <summary>
        /// Setting it also swaps the two label colours: the active mode's label gets the first
        /// colour string and the other label gets the second. Both colour setters raise their own
        /// notifications before this property's.
        /// </summary>
        public bool IsCreditPayment
        {
            get => isCreditPayment;
            set
            {
                isCreditPayment = value;
                LabelCreditColor = IsCreditPayment ? "#00A0E3" : "#cdd7db";
                LabelCashColor = IsCreditPayment ? "#cdd7db" : "#00A0E3";
                RaisePropertyChanged(() => IsCreditPayment);
            }
        }

        public string MobileNo
        {
            get => mobileNo;
            set
            {
                mobileNo = value;
                RaisePropertyChanged(() => MobileNo);
            }
        }

        public List<string> LstRegion1 { get; set; }


        private List<string> _lstCashCard = new List<string>();
        /// <summary>
        /// A plain list with no change notification, so its contents must be in place before the
        /// view reads it; the constructor fills it.
        /// </summary>
        public List<string> LstCashCard
        {
            get => _lstCashCard;
            set => _lstCashCard = value;
        }

        public string LabelCashColor
        {
            get => labelCashColor;
            set
            {
                labelCashColor = value;
                RaisePropertyChanged(() => LabelCashColor);
            }
        }

        /// <summary>
        /// Handle Product Title
        /// </summary>        
        public string ProductTitle
        {
            get => productTitle;
            set
            {
                productTitle = value;
                RaisePropertyChanged(() => ProductTitle);
            }
        }

        public string ProductHeader
        {
            get => productHeader;
            set
            {
                productHeader = value;
                RaisePropertyChanged(() => ProductHeader);
            }
        }

        private ObservableCollection<Product> _lstProducts = new ObservableCollection<Product>();
        public ObservableCollection<Product> LstProducts
        {
            get => _lstProducts;
            set
            {
                _lstProducts = value;
                RaisePropertyChanged(() => LstProducts);
            }
        }

        private Product _selectedAntivirus;
        /// <summary>
        /// A non-null product sets ProductHeader, but setting null leaves the header as it is. Code
        /// that clears the selection must therefore clear ProductHeader itself, as the recharge
        /// success path does.
        /// </summary>
        public Product SelectedAntivirus
        {
            get => _selectedAntivirus;
            set
            {
                _selectedAntivirus = value;
                if (SelectedAntivirus != null)
                {                    
                    ProductHeader = LabelResources.Label.ProductName;                  
                }
                RaisePropertyChanged(() => SelectedAntivirus);
            }
        }

        public string LabelCreditColor
        {
            get => labelCreditColor;
            set
            {
                labelCreditColor = value;
                RaisePropertyChanged(() => LabelCreditColor);
            }
        }

        private string _customerPriceError;
        public string CustomerPriceError
        {
            get => _customerPriceError;
            set
            {
                _customerPriceError = value;
                RaisePropertyChanged(() => CustomerPriceError);
            }
        }

        private string _labelGenerateButton;
        public string LabelGenerateButton
        {
            get => _labelGenerateButton;
            set
            {
                _labelGenerateButton = value;
                RaisePropertyChanged(() => LabelGenerateButton);
            }
        }       

        private Command _cmdRecharge;

        public Command CmdRecharge
        {
            get => _cmdRecharge;
            set => _cmdRecharge = value;
        }

        public string ProductErrorMessage
        {
            get => productErrorMessage;
            set
            {
                productErrorMessage = value;
                RaisePropertyChanged(() => ProductErrorMessage);
            }
        }

        /// <summary>
        /// A public field initialised from the resource label; the recharge success path sets it
        /// back to this same label through the property.
        /// </summary>
        public string productNameLabel = LabelResources.Label.ProductName;
        public string ProductNameLabel
        {
            get => productNameLabel;
            set
            {
                productNameLabel = value;
                RaisePropertyChanged(() => ProductNameLabel);
            }
        }

        public Command CmdCancel { get; set; }
        public Command CmdSubmit { get; set; }
        public Command CmdCashOrCredit { get; set; }
        public Command CmdMakeACall
        {
            get => cmdMakeACall;
            set
            {
                cmdMakeACall = value;
                RaisePropertyChanged(() => CmdMakeACall);
            }
        }
        /// <summary>
        /// The field initialiser runs before the constructor's product request, so that request
        /// always sends 0; only a later call to GetAntiVirusProductsPicker would send a changed
        /// value.
        /// </summary>
        public int serviceSubType = 0;

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the agent-request message with the antivirus label filled in and waits for it to
        /// be dismissed. The finally block hides any loading indicator whatever the outcome.
        /// </summary>
        public async void ExecuteMakePhoneCallMethod()
        {
            try
            {
                await ZendabexMessage.ShowMessage(string.Format(MessageResources.Message.AgentRequest, LabelResources.Label.Antivirus), MessageResources.Message.StrMessage, "Ok", null);
            }
            catch (Exception exception)
            {
                ZendabexLogger.LogException(exception, $"Class - {StrClassName}, Method - ExecuteMakePhoneCallMethod()");
                ZendabexMessage.ShowException(exception);
            }
            finally
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }

        public void GetCardCashPicker()
        {
            LstCashCard.Add(LabelResources.Label.Cash);
            LstCashCard.Add(LabelResources.Label.Credit);
        }

        /// <summary>
        /// Posts the credentials with the Antivirus service type and the current serviceSubType to
        /// the endpoint's GetProduct route. Errors are logged and shown, not rethrown.
        /// </summary>
        public async void GetAntiVirusProductsPicker()
        {
            try
            {
                var clientcred = new { serviceType = ServiceType.Antivirus, serviceSubType = serviceSubType };
                var obj = new { credentials = Constant.Credentials, clientCredentials = clientcred };
                var result = await GenericService<Product>.GetEntityList(ServiceEndPoint + "/GetProduct",obj);
                // LstProducts is replaced only when a result list comes back, so a null response
                // leaves the earlier, initially empty, list in place.
                if (result != null && result.Result != null)
                {
                    LstProducts = new ObservableCollection<Product>(result.Result);
                }                
            }
            catch (Exception exception)
            {
                ZendabexLogger.LogException(exception, $"Class - {StrClassName}, Method - GetAntiVirusProductsPicker()");
                ZendabexMessage.ShowException(exception);
            }
        }

        /// <summary>
        /// Looks up the customer by SelectedEntity.CustomerMobileNo on the app_server route rather
        /// than on ServiceEndPoint, with a loading indicator shown while it waits.
        /// </summary>
        public async void GetCustomerName()
        {
            var customer = new
            {
                customerMobileNo = SelectedEntity.CustomerMobileNo
            };
            try
            {
                var obj = new { credentials = Constant.Credentials, customer };
                UserDialogs.Instance.ShowLoading();
                var response = await GenericService<Customer>.Post("app_server/GetCustomer", obj);

                if (response != null && response.Result != null)
                {
                    SelectedEntity.CustomerName = response.Result.CustomerName;
                    // A non-empty name fills the entry, locks it and messages the view with the
                    // CustomerEmail label under the antivirus token. An empty name is stored as
                    // string.Empty and leaves the entry's enabled state unchanged.
                    if (!string.IsNullOrEmpty(response.Result.CustomerName))
                    {
                        if(SelectedEntity.IsEnabledCustomerNameEntry)
                        {
                            SelectedEntity.IsEnabledCustomerNameEntry = false;
                        }
                        Messenger.Default.Send<string>(LabelResources.Label.CustomerEmail, Constant.AntivirusServiceName);
                    }
                    else
                    {
                        SelectedEntity.CustomerName = string.Empty;
                    }
                }
                else
                {
                    // With no customer result, the view is messaged with the Customer_Name label,
                    // any server message is shown, and the name entry is enabled so the user can
                    // type the name.
                    Messenger.Default.Send<string>(LabelResources.Label.Customer_Name, Constant.AntivirusServiceName);
                    if (response != null && !string.IsNullOrEmpty(response.Message))
                    {
                        ZendabexMessage.ShowInformation(response.Message);
                    }
                    SelectedEntity.IsEnabledCustomerNameEntry = true;
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception exception)
            {
                // Loading is hidden on the exception path as well as the normal one, so the
                // indicator shown above never stays up.
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(exception, $"Class - {StrClassName}, Method - GetCustomerName()");
                ZendabexMessage.ShowException(exception);
            }
        }

        public void ExecuteCancelCommand()
        {
            // Pops the current page without awaiting the navigation task.
            Application.Current.MainPage.Navigation.PopAsync();
        }

        #endregion

        #region Private Methods

        private void ExecuteCashOrCreditCommand(object obj)
        {
            // PayType keeps the raw string. Only an exact, case-sensitive "Credit" selects credit
            // and anything else selects cash; a null parameter throws here.
            PayType = obj.ToString();
            IsCreditPayment = obj.ToString() == "Credit";
        }

        /// <summary>
        /// Runs at most one purchase at a time. The first tap closes the IsBusy gate, taps that
        /// arrive while it is closed do nothing, and the gate reopens after the work ends, even
        /// after an exception, because the catch block swallows it.
        /// </summary>
        public async void ExecuteRechargeMethod()
        {
            if (IsBusy)
            {
                IsBusy = false;
                try
                {
                    // Entity validation comes first. The product check is separate because the
                    // product is held outside the entity.
                    if (SelectedEntity.ValidateProperties())
                    {
                        UserDialogs.Instance.ShowLoading();
                        if (SelectedAntivirus != null)
                        {
                            ProductErrorMessage = string.Empty;
                            CustomerPriceError = string.Empty;
                            // payMode is 1 for credit and 0 for cash, taken from IsCreditPayment.
                            // The product id comes from SelectedAntivirus and the customer fields
                            // from the validated entity.
                            var antivirus = new { customerMobileNum = SelectedEntity.CustomerMobileNo, customerName = SelectedEntity.CustomerName, customerId = SelectedEntity.CustomerId, customerEmail = SelectedEntity.CustomerEmail, serviceType = 4, productId = SelectedAntivirus.ProdId, payMode = (IsCreditPayment ? 1 : 0) };
                            var obj = new { credentials = Constant.Credentials, antivirus };
                            var result = await GenericService<History>.Post(ServiceEndPoint + "/Pay", obj);                       
                            if (result != null && result.Result != null)
                            {
                                // On a result the form is reset. The fresh entity is not given
                                // IsEnabledCustomerNameEntry = true here, unlike in the
                                // constructor. The product selection, header and label are then
                                // cleared, and the result is sent with a "Payment Status" title
                                // under the NavigationWithObject token.
                                SelectedEntity = new AntiVirus();
                                SelectedEntity.CustomerMobileNo = string.Empty;
                                MobileNo = string.Empty;
                                SelectedAntivirus = null;
                                ProductHeader = string.Empty;
                                ProductNameLabel = LabelResources.Label.ProductName;
                                if (result != null && result.Result != null)
                                {
                                    object[] arrPaymentDetails = { "Payment Status", result.Result };
                                    Messenger.Default.Send<object[]>(arrPaymentDetails, Constant.NavigationWithObject);
                                }
                            }
                            else
                            {
                                // A null result shows the server's message when one is present,
                                // and the form keeps its input so the purchase can be retried.
                                if (result != null && !string.IsNullOrEmpty(result.Message))
                                {
                                    ZendabexMessage.ShowInformation(result.Message);
                                }
                            }

                        }
                        else
                        {
                            // If the entity is valid but no product is chosen, only the product
                            // error is set and no request is sent.
                            ProductErrorMessage = ErrorMessage.SelectProduct;
                        }

                        // Reached after either product branch, so the loading shown above is
                        // hidden whether or not a request was made.
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        // If the entity is invalid and no product is chosen, both errors are
                        // shown. If a product is chosen, both are cleared, since only the entity
                        // failed.
                        if (SelectedAntivirus == null)
                        {
                            ProductErrorMessage = ErrorMessage.SelectProduct;
                            CustomerPriceError = ErrorMessage.CustomerPriceRequired;
                        }
                        else
                        {
                            ProductErrorMessage = string.Empty;
                            CustomerPriceError = string.Empty;
                        }
                    }
                }
                catch (Exception exception)
                {
                    UserDialogs.Instance.HideLoading();
                    ZendabexLogger.LogException(exception, $"Class - {StrClassName}, Method - ExecuteRechargeMethod()");
                    ZendabexMessage.ShowException(exception);
                } 
                // Only the tap that ran the purchase sets the gate back to true, one second after
                // its request; a tap ignored meanwhile leaves it closed.
                await Task.Delay(1000);
                IsBusy = true;  
            }
        }

        #endregion

        #region Variables
        private string StrClassName = string.Empty;
        private bool _isBusy = true;
        private bool isCallBtnVisible;
        private bool isCreditPayment;
        private string mobileNo;
        private string labelCashColor;
        private string productTitle;
        private string productHeader;
        private string labelCreditColor;
        /// <summary>
        /// Static, so the lookup key and the endpoint found with it are shared by all instances of
        /// this view model.
        /// </summary>
        private static string ServiceName = Constant.AntivirusServiceName;
        private static string ServiceEndPoint = string.Empty;
        private string productErrorMessage;
        private Command cmdMakeACall;
        #endregion
    }
}
