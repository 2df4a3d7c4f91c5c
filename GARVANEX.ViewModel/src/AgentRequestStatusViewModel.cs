using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using jalleLio.Domain;
using jalleLio.Domain.Entities;
using jalleLio.Domain.CustomEntities;
using jalleLio.Resources.MessageResources;
using jalleLio.Service;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Zendabex.Entity;
using Zendabex.Logger;
using Zendabex.Mvvm.ViewModels;
using Zendabex.MessageHandler;

namespace GARVANEX.ViewModel
{
    /// <summary>
    /// Represents the view model to handle the agent request status
    /// </summary>
    /// <seealso cref="Zendabex.Mvvm.ViewModels.BaseViewModel" />
    public class AgentRequestStatusViewModel : BaseViewModel<AgentHistory>
    {
        #region Fields

        /// <summary>
        /// Represents the private field of Status Color
        /// </summary>
        private Color _statusColor;

        /// <summary>
        /// Represents the private field of UPI Payment
        /// </summary>
        private bool _isUpiPayment;

        /// <summary>
        /// Represents the private field of Credit Payment
        /// </summary>
        private bool _isCreditPayment;

        /// <summary>
        /// Represents the private field of AgentRequestStatusViewModel - New Request
        /// </summary>
        private bool _isNewRequest;

        /// <summary>
        /// Represents the private field of AgentRequestStatusViewModel - Request Accepted
        /// </summary>
        private bool _isRequestAccepted;

        /// <summary>
        /// Represents the private field of AgentRequestStatusViewModel - Payment Initiate
        /// </summary>
        private bool _isInitiatePayment;

        /// <summary>
        /// Represents the private field of AgentRequestStatusViewModel - ReInitiate Payment
        /// </summary>
        private bool _isReInitiatePayment;

        /// <summary>
        /// Represents the private field of AgentRequestStatusViewModel - Check Status
        /// </summary>
        private bool _isCheckStatus;

        /// <summary>
        /// Represents the private field of AgentRequestStatusViewModel - Complete Request
        /// </summary>
        private bool _canCompleteRequest;

        /// <summary>
        /// Represents the private field of AgentRequestStatusViewModel - Can Show Payment Options
        /// </summary>
        private bool _showPaymentOptions;

        /// <summary>
        /// Represents the private field of AgentRequestStatusViewModel - Show Completed CheckBox
        /// </summary>
        private bool _showCompletedCheckBox;

        /// <summary>
        /// Represents the private field of AgentRequestStatusViewModel for IsChecked
        /// </summary>
        private bool _isChecked;

        /// <summary>
        /// Represents the private field of AgentRequestStatusViewModel for IsMarked
        /// </summary>
        private bool _isMarkedCompleted;

        /// <summary>
        /// Represents the private field of AgentRequestStatusViewModel for IsCredit
        /// </summary>
        private bool _isCredit;

        /// <summary>
        /// Represents the private field of AgentRequestStatusViewModel for UPI Additional Info
        /// </summary>
        private bool _isAdditionalInfo;

        /// <summary>
        /// Represents the private field of AgentRequestStatusViewModel for Cancel Reasons list
        /// </summary>
        private List<CancelReason> _lstCancelReason;

        /// <summary>
        /// Represents the private field of AgentRequestStatusViewModel for Cancel Reason Selected Item
        /// </summary>
        private CancelReason _selectedCancelReason;
        #endregion

        #region Commands

        /// <summary>
        /// Gets or sets the command Accept
        /// </summary>
        public Command CmdAccept { get; set; }

        /// <summary>
        /// Gets or sets the command Reject
        /// </summary>
        public Command CmdReject { get; set; }

        /// <summary>
        /// Gets or sets the command Cancel
        /// </summary>
        public Command CmdCancel { get; set; }

        /// <summary>
        /// Gets or sets the command Complete
        /// </summary>
        public Command CmdComplete { get; set; }

        /// <summary>
        /// Gets or sets the command Payment Initiate
        /// </summary>
        public Command CmdPaymentInitiate { get; set; }

        /// <summary>
        /// Gets or sets the command Reject Request
        /// </summary>
        public Command CmdRejectRequest { get; set; }

        /// <summary>
        /// Gets or sets the command Payment Request
        /// </summary>
        public Command CmdPaymentRequest { get; set; }

        /// <summary>
        /// Gets or sets the command Check Status
        /// </summary>
        public Command CmdChkStatus { get; set; }

        #endregion

        #region StringHelpers

        /// <summary>
        /// Represents the current class name.
        /// </summary>
        private readonly string StrClassName = string.Empty;

        /// <summary>
        /// Represents the API end point
        /// </summary>
        private static readonly string ServiceEndPoint = string.Empty;

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="AgentRequestStatusViewModel"/> class.
        /// </summary>
        public AgentRequestStatusViewModel()
        {
            // The parameterless form leaves SelectedEntity null. The IsUpiPayment,
            // IsCreditPayment, IsChecked and IsCredit setters all write through to SelectedEntity,
            // so none of them may be set on an instance built this way.
            StrClassName = GetType().Name;
            SelectedEntity = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AgentRequestStatusViewModel"/> class.
        /// </summary>
        public AgentRequestStatusViewModel(AgentHistory history)
        {
            // SelectedEntity is reassigned to the passed history two lines below, so from then on
            // every change made through this view model also lands on the caller's AgentHistory
            // object.
            SelectedEntity = new AgentHistory();
            StrClassName = GetType().Name;
            this.SelectedEntity = history;
            // The displayed amount starts as the transaction amount. Only when that is zero does
            // the block below look for a fallback in the additional info rows.
            SelectedEntity.Amount = history.TransactionAmount;
            // The fallback runs only when the amount is zero and there is at least one additional
            // info row. Otherwise IsAdditionalInfo stays false and the amount is left as given.
            if (SelectedEntity.Amount == 0 && history.TransactionAmount == 0 && history.AdditionalInfo != null && history.AdditionalInfo.Count > 0)
            {
                // This replaces the caller's AdditionalInfo list with only its visible rows. The
                // count check and the amount lookup below therefore ignore hidden rows. If every
                // row is hidden, the list ends up empty and IsAdditionalInfo is false.
                history.AdditionalInfo = history.AdditionalInfo.Where(a => a.IsAdditionalInfoRowsVisible).ToList();
                IsAdditionalInfo = history.AdditionalInfo.Count > 0 ? true : false;
                // The field name is matched case-insensitively by lowering it, so "Amount in Rs."
                // and "AMOUNT IN RS." both match. The first visible match wins. A row with a null
                // FieldName would throw here.
                var amount = history.AdditionalInfo.FirstOrDefault(i => i.FieldName.ToLower() == "amount in rs.");
                if (amount != null)
                {
                    if (!string.IsNullOrEmpty(amount.FieldValue))
                    {
                        SelectedEntity.Amount = Convert.ToDouble(amount.FieldValue);
                    }
                }
            }
            else
            {
                IsAdditionalInfo = false;
            }

            // With no payment type, neither flag is set and PaymentType stays null.
            // ExecutePaymentRequest then asks the agent to pick a type before sending.
            if (history.PaymentType != null)
            {
                // Each setter also writes PaymentType, and IsUpiPayment = false writes 1. The
                // credit setter runs second, so its value is what PaymentType finally holds. For 0
                // the sequence is UPI sets 0, then credit false sets 0 again. The credit setter
                // also calls UpdateStatus.
                IsUpiPayment = history.PaymentType == 0;
                IsCreditPayment = history.PaymentType == 1;
            }

            CmdPaymentInitiate = new Command(ExecutePaymentInitiate);
            CmdComplete = new Command(ExecuteCompleteRequest);
            CmdCancel = new Command(ExecuteCmdCancel);
            CmdAccept = new Command(ExecuteCmdAccept);
            CmdReject = new Command(ExecuteCmdReject);
            CmdRejectRequest = new Command(ExecuteRejectRequest);
            CmdPaymentRequest = new Command(ExecutePaymentRequest);
            CmdChkStatus = new Command(ExecuteCmdChkStatus);
            // Runs after the commands are built so the stage flags and colour reflect the incoming
            // TransactionInfoId. This covers the case where PaymentType was null and the credit
            // setter never triggered it.
            UpdateStatus();
        }

        /// <summary>
        /// Executes the command to handle the cancel button functionality.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void ExecuteCmdCancel(object obj)
        {
            Application.Current.MainPage.Navigation.PopPopupAsync();
        }

        /// <summary>
        /// Executes the command Accept button functionality.
        /// </summary>
        private async void ExecuteCmdAccept()
        {
            // A credit request goes through this branch only once the agent has ticked the
            // completion check. It sends stage 4 with an empty description. Every other case sends
            // stage 1 together with the entity's description.
            if (SelectedEntity != null && Constant.RequestCredentials != null && SelectedEntity.IsCredit)
            {
                if (SelectedEntity.IsChecked)
                {
                    UserDialogs.Instance.ShowLoading();
                    var request = new { requestObj = Constant.RequestCredentials, stausObj = new { UserType = 1, TransactionId = SelectedEntity.TransactionId, Status = 4, Description = "" } };
                    var resource = await GenericService<CustomerHistory>.GetEntityList(Constant.RequestStatus, request);
                    // Success means resource.Status equals 1; any other value, or a null response,
                    // takes the failure branch. The page is popped only on success.
                    if (resource != null && resource.Status > 0 && resource.Status == 1)
                    {
                        UserDialogs.Instance.HideLoading();
                        UserDialogs.Instance.Toast(resource.Message);
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        // Loading is hidden before every toast in both branches, so the spinner
                        // never stays up after a reply.
                        UserDialogs.Instance.Toast(resource?.Message ?? string.Empty);
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast("Please confirm this request as completed");
                }
            }
            else
            {
                UserDialogs.Instance.ShowLoading();
                var request = new { requestObj = Constant.RequestCredentials, stausObj = new { UserType = 1, TransactionId = SelectedEntity.TransactionId, Status = 1, Description = SelectedEntity.Description } };
                var resource = await GenericService<CustomerHistory>.GetEntityList(Constant.RequestStatus, request);
                if (resource != null && resource.Status > 0 && resource.Status == 1)
                {
                    // IsCredit is copied from PaymentType (1 = credit) on the entity only. The
                    // IsCredit property's own backing field is not raised here.
                    SelectedEntity.IsCredit = SelectedEntity.PaymentType == 1 ? true : false;
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Toast(resource.Message);
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Toast(resource?.Message ?? string.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the Cancel Request Reasons
        /// </summary>
        private async void GetCancelReasonsList()
        {
            try
            {
                // The cancel reasons request uses Constant.Credentials, while the status updates
                // use Constant.RequestCredentials.
                var objRequest = new { requestObj = Constant.Credentials };
                var resource = await GenericService<CancelReason>.GetEntityList(Constant.CancelRequestURL, objRequest);
                if (resource != null && resource.Result != null)
                {
                    // The result is copied into a new list, and assigning it raises
                    // LstCancelReason. A popup that is already open picks up the reasons whenever
                    // this reply arrives.
                    LstCancelReason = new List<CancelReason>(resource.Result);
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetAntiVirusProductsPicker()");
                ZendabexMessage.ShowException(ex, string.Empty);
            }
        }

        /// <summary>
        /// Executes the command Reject button functionality.
        /// </summary>
        private void ExecuteCmdReject()
        {
            //Open Reject Request Reasons
            GetCancelReasonsList();
            // The fetch above is not awaited, so the popup is sent straight away and may show an
            // empty list until the reasons load. This view model is passed along as its binding
            // context.
            object[] obj = new object[2] { "CancelRequestPopup", this };
            Messenger.Default.Send<object[]>(obj, Constant.NavigationWithObject);
        }

        /// <summary>
        /// Executes the command Payment Complete.
        /// </summary>
        private async void ExecuteCompleteRequest()
        {
            // Both the completion tick and a positive amount are required before anything is sent.
            // A zero or negative amount stops with the EnterAmount message.
            if (!IsMarkedCompleted)
            {
                UserDialogs.Instance.Toast(Message.MarkAsCompleted);
                return;
            }
            if (SelectedEntity.Amount <= 0)
            {
                UserDialogs.Instance.Toast(Message.EnterAmount);
                return;
            }

            UserDialogs.Instance.ShowLoading();
            // Completion posts stage 4 with the entity's description, the same stage the credit
            // accept path sends.
            var request = new { requestObj = Constant.RequestCredentials, stausObj = new { UserType = 1, TransactionId = SelectedEntity.TransactionId, Status = 4, Description = SelectedEntity.Description } };
            var resource = await GenericService<CustomerHistory>.GetEntityList(Constant.RequestStatus, request);
            if (resource != null && resource.Status > 0 && resource.Status == 1)
            {
                SelectedEntity.IsCredit = SelectedEntity.PaymentType == 1 ? true : false;
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast(resource.Message);
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            else
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast(resource?.Message ?? string.Empty);
            }
        }

        /// <summary>
        /// Executes the command Payment Initiate.
        /// </summary>
        private async void ExecutePaymentInitiate()
        {
            UserDialogs.Instance.ShowLoading();
            // Initiating payment moves the request to stage 2 on the server, then leaves the page.
            var Obj = new { UserType = 1, TransactionId = SelectedEntity.TransactionId, Status = 2, Description = SelectedEntity.Description };
            var request = new { requestObj = Constant.RequestCredentials, stausObj = Obj };
            var resource = await GenericService<CustomerHistory>.GetEntityList(Constant.RequestStatus, request);
            if (resource != null && resource.Status > 0 && resource.Status == 1)
            {
                SelectedEntity.IsCredit = SelectedEntity.PaymentType == 1 ? true : false;
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast(resource.Message);
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            else
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast(resource?.Message ?? string.Empty);
            }
        }

        /// <summary>
        /// Executes the command Reject Request.
        /// </summary>
        private async void ExecuteRejectRequest()
        {
            // Description is filled only when a cancel reason is picked (see
            // SelectedCancelReason), so this stops a reject sent without a reason.
            if (string.IsNullOrEmpty(SelectedEntity.Description))
            {
                UserDialogs.Instance.Toast(Message.SelectCancelReason);
                return;
            }
            UserDialogs.Instance.ShowLoading();
            // The reject stage depends on the current stage: 0 sends 7, 1 sends 13, and any other
            // value sends 14.
            var Status = SelectedEntity.TransactionInfoId == 0 ? 7L : SelectedEntity.TransactionInfoId == 1 ? 13L : 14L;
            var request = new { requestObj = Constant.RequestCredentials, stausObj = new { UserType = 1, TransactionId = SelectedEntity.TransactionId, Status = Status, Description = SelectedEntity.Description } };
            var resource = await GenericService<CustomerHistory>.GetEntityList(Constant.RequestStatus, request);
            if (resource != null && resource.Status > 0 && resource.Status == 1)
            {
                SelectedEntity.IsCredit = SelectedEntity.PaymentType == 1 ? true : false;
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast(resource.Message);
                // The cancel popup sits above the page, so it is popped first and then the page
                // beneath it.
                await Application.Current.MainPage.Navigation.PopPopupAsync(true);
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            else
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast(resource?.Message ?? string.Empty);
            }
        }

        /// <summary>
        /// Executes the command Payment Request.
        /// </summary>
        private async void ExecutePaymentRequest()
        {
            // The type check comes before the amount check, so with both missing only the payment
            // type message is shown.
            if (!SelectedEntity.PaymentType.HasValue)
            {
                UserDialogs.Instance.Toast(Message.SelectPaymentType);
                return;
            }
            else if (SelectedEntity.Amount <= 0)
            {
                UserDialogs.Instance.Toast(Message.EnterAmount);
                return;
            }

            
            if (SelectedEntity != null && Constant.CredentialsNew != null)
            {
                UserDialogs.Instance.ShowLoading();
                // PaymentType is taken from IsCreditPayment rather than the entity. The payment
                // setters keep the two in step (credit gives 1, otherwise 0).
                var Obj = new { TransactionId = SelectedEntity.TransactionId, PaymentType = IsCreditPayment ? 1 : 0, Amount = SelectedEntity.Amount };
                // The payment request uses Constant.CredentialsNew and the PaymentRequest
                // endpoint, unlike the status updates.
                var request = new { requestObj = Constant.CredentialsNew, stausObj = Obj };
                var resource = await GenericService<CustomerHistory>.GetEntityList(Constant.PaymentRequest, request);
                if (resource != null && resource.Status > 0 && resource.Status == 1)
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Toast(resource.Message);
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Toast(resource?.Message ?? string.Empty);
                }
            }
        }

        /// <summary>
        /// Executes the command Check Status.
        /// </summary>
        private async void ExecuteCmdChkStatus()
        {
            // Status can be checked only for UPI (PaymentType 0). Credit or an unset type falls to
            // the message asking for a payment type.
            if (SelectedEntity != null && Constant.Credential != null && SelectedEntity.PaymentType == 0)
            {
                UserDialogs.Instance.ShowLoading();
                var request = new { requestObj = Constant.Credential, obj = new { TransactionId = SelectedEntity.TransactionId } };
                var resource = await GenericService<CustomerHistory>.Post(Constant.PayCheckStatus, request);
                // A reply also needs a non-null Result here, because the fields below are read
                // from it.
                if (resource != null && resource.Status > 0 && resource.Status == 1 && resource.Result != null)
                {
                    UserDialogs.Instance.HideLoading();
                    AgentHistory history = new AgentHistory();
                    history.CustomerName = SelectedEntity.CustomerName;
                    history.CustomerMobileNo = SelectedEntity.CustomerMobileNo;
                    history.ServiceName = SelectedEntity.ServiceName;
                    history.CustomerId = resource.Result.CustomerId;
                    history.TransactionId = resource.Result.TransactionId;
                    history.OperatorName = resource.Result.OperatorName;
                    history.TransactionStatus = resource.Result.TransactionStatus;
                    history.TransactionInfo = resource.Result.TransactionInfo;
                    history.TransactionTs = resource.Result.TransactionTs;
                    history.TransactionAmount = resource.Result.TransactionAmount;
                    // The amount and stage info on the bound entity are refreshed from the server
                    // reply before the flags are recomputed.
                    SelectedEntity.Amount = resource.Result.TransactionAmount;
                    SelectedEntity.TransactionInfo = resource.Result.TransactionInfo;
                    if (!string.IsNullOrEmpty(resource.Result.TransactionInfoId))
                    {
                        try
                        {
                            // A TransactionInfoId that is not a valid Int64 is swallowed, leaving
                            // the previous stage in place. An empty one skips this step entirely.
                            SelectedEntity.TransactionInfoId = Convert.ToInt64(resource.Result.TransactionInfoId);
                        }
                        catch (Exception)
                        {

                        }
                    }
                    // Recomputing here shows the new stage's buttons and colour without leaving
                    // the page.
                    UpdateStatus();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Toast(resource?.Message ?? string.Empty);
                }
            }
            else
            {
                //0-UPI 1-Credit
                UserDialogs.Instance.Toast("Please select the Payment Type");
            }
        }

        /// <summary>
        /// Used to update the status and conditions.
        /// </summary>
        public void UpdateStatus()
        {
            // The flags are derived from TransactionInfoId alone and are mutually exclusive,
            // except ShowPaymentOptions, which is true for 1, 9 and 10. Nothing happens while
            // SelectedEntity is null.
            if(SelectedEntity != null)
            {
                IsNewRequest = SelectedEntity.TransactionInfoId == 0;
                IsRequestAccepted = SelectedEntity.TransactionInfoId == 1;
                // Stages 9 and 10 both offer re-initiate and the payment options, and they share
                // the red colour with 6 and 7.
                IsReInitiatePayment = SelectedEntity.TransactionInfoId == 9 || SelectedEntity.TransactionInfoId == 10;
                IsInitiatePayment = SelectedEntity.TransactionInfoId == 2;
                IsCheckStatus = SelectedEntity.TransactionInfoId == 3;
                CanCompleteRequest = SelectedEntity.TransactionInfoId == 8;
                ShowPaymentOptions = SelectedEntity.TransactionInfoId == 1 || SelectedEntity.TransactionInfoId == 9 || SelectedEntity.TransactionInfoId == 10;
                // The completion checkbox follows CanCompleteRequest, which is true only at stage
                // 8.
                ShowCompletedCheckBox = CanCompleteRequest;
                if (SelectedEntity.TransactionInfoId == 0)
                {
                    //Blue - #0000FF
                    StatusColor = Color.FromHex("#0000FF");
                }
                else if (SelectedEntity.TransactionInfoId == 1)
                {
                    //Sky - #30C0FF
                    StatusColor = Color.FromHex("#30C0FF");
                }
                else if (SelectedEntity.TransactionInfoId == 2)
                {
                    //Yellow - #FFC000
                    StatusColor = Color.FromHex("#FFC000");
                }
                else if (SelectedEntity.TransactionInfoId == 3)
                {
                    //Orange - #FF8000
                    StatusColor = Color.FromHex("#FF8000");
                }
                else if (SelectedEntity.TransactionInfoId == 9 || SelectedEntity.TransactionInfoId == 10 || SelectedEntity.TransactionInfoId == 6 || SelectedEntity.TransactionInfoId == 7)
                {
                    //Red - #FF0000
                    StatusColor = Color.FromHex("#FF0000");
                }
                else if (SelectedEntity.TransactionInfoId == 4)
                {
                    //Green - #00BF00
                    StatusColor = Color.FromHex("#00BF00");
                }
                else if (SelectedEntity.TransactionInfoId == 8)
                {
                    //Pending
                    StatusColor = Color.FromHex("#bfbf00");
                }
                else
                {
                    // Any stage without its own colour above, such as 5 or 13, is shown in black.
                    StatusColor = Color.FromHex("#000");
                }
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the StatusColor
        /// </summary>
        public Color StatusColor
        {
            get { return _statusColor; }
            set
            {
                _statusColor = value;
                // Raised on every set, even when the colour has not changed.
                RaisePropertyChanged(() => StatusColor);
            }
        }

        /// <summary>
        /// Gets or sets the AgentRequestStatusViewModel - Is UPI Payment
        /// </summary>
        public bool IsUpiPayment
        {
            get { return _isUpiPayment; }
            set
            {
                _isUpiPayment = value;
                // Clearing the UPI flag writes credit (1) into PaymentType. Unlike the credit
                // setter, this one does not call UpdateStatus.
                SelectedEntity.PaymentType = _isUpiPayment == true ? 0 : 1;
                RaisePropertyChanged(() => IsUpiPayment);
            }
        }

        /// <summary>
        /// Gets or sets the field Credit Payment value.
        /// </summary>
        public bool IsCreditPayment
        {
            get { return _isCreditPayment; }
            set
            {
                _isCreditPayment = value;
                // The entity is updated before UpdateStatus runs, and the change notification is
                // raised after the flags are recomputed.
                SelectedEntity.PaymentType = _isCreditPayment == true ? 1 : 0;
                UpdateStatus();
                RaisePropertyChanged(() => IsCreditPayment);
            }
        }

        /// <summary>
        /// Gets or sets the field New Request value.
        /// </summary>
        public bool IsNewRequest
        {
            get { return _isNewRequest; }
            set
            {
                _isNewRequest = value;
                RaisePropertyChanged(() => IsNewRequest);
            }
        }

        /// <summary>
        /// Gets or sets the field Request Accepted value.
        /// </summary>
        public bool IsRequestAccepted
        {
            get { return _isRequestAccepted; }
            set
            {
                _isRequestAccepted = value;
                RaisePropertyChanged(() => IsRequestAccepted);
            }
        }

        /// <summary>
        /// Gets or sets the field Payment Initiate value.
        /// </summary>
        public bool IsInitiatePayment
        {
            get { return _isInitiatePayment; }
            set
            {
                _isInitiatePayment = value;
                RaisePropertyChanged(() => IsInitiatePayment);
            }
        }

        /// <summary>
        /// Gets or sets the field ReInitiate Payment value.
        /// </summary>
        public bool IsReInitiatePayment
        {
            get { return _isReInitiatePayment; }
            set
            {
                _isReInitiatePayment = value;
                RaisePropertyChanged(() => IsReInitiatePayment);
            }
        }

        /// <summary>
        /// Gets or sets the field Check Status value.
        /// </summary>
        public bool IsCheckStatus
        {
            get { return _isCheckStatus; }
            set
            {
                _isCheckStatus = value;
                RaisePropertyChanged(() => IsCheckStatus);
            }
        }

        /// <summary>
        /// Gets or sets the field Complete Request value.
        /// </summary>
        public bool CanCompleteRequest
        {
            get { return _canCompleteRequest; }
            set
            {
                _canCompleteRequest = value;
                RaisePropertyChanged(() => CanCompleteRequest);
            }
        }

        /// <summary>
        /// Gets or sets the field Payment Options.
        /// </summary>
        public bool ShowPaymentOptions
        {
            get { return _showPaymentOptions; }
            set
            {
                _showPaymentOptions = value;
                RaisePropertyChanged(() => ShowPaymentOptions);
            }
        }

        /// <summary>
        /// Gets or sets the field Show Completed CheckBox value.
        /// </summary>
        public bool ShowCompletedCheckBox
        {
            get { return _showCompletedCheckBox; }
            set
            {
                _showCompletedCheckBox = value;
                RaisePropertyChanged(() => ShowCompletedCheckBox);
            }
        }

        /// <summary>
        /// Gets or sets the field IsChecked value.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                // The value is mirrored to the entity because ExecuteCmdAccept reads
                // SelectedEntity.IsChecked, not this property.
                SelectedEntity.IsChecked = _isChecked;
                RaisePropertyChanged(() => IsChecked);
            }
        }

        /// <summary>
        /// Gets or sets the field IsMarkedCompleted value.
        /// </summary>
        public bool IsMarkedCompleted
        {
            get { return _isMarkedCompleted; }
            set
            {
                // Only ExecuteCompleteRequest reads this. It is not mirrored to the entity.
                _isMarkedCompleted = value;
                RaisePropertyChanged(() => IsMarkedCompleted);
            }
        }

        /// <summary>
        /// Gets or sets the field IsCredit value.
        /// </summary>
        public bool IsCredit
        {
            get { return _isCredit; }
            set
            {
                _isCredit = value;
                // The accept, complete, initiate and reject commands write the entity's IsCredit
                // directly, so this backing field can differ from the entity afterwards.
                SelectedEntity.IsCredit = _isCredit;
                RaisePropertyChanged(() => IsCredit);
            }
        }

        /// <summary>
        /// Gets or sets the field IsAdditionalInfo value.
        /// </summary>
        public bool IsAdditionalInfo
        {
            get { return _isAdditionalInfo; }
            set
            {
                _isAdditionalInfo = value;
                RaisePropertyChanged(() => IsAdditionalInfo);
            }
        }

        /// <summary>
        /// Gets or sets the field Cancel Reasons list.
        /// </summary>
        public List<CancelReason> LstCancelReason
        {
            get { return _lstCancelReason; }
            set
            {
                _lstCancelReason = value;
                RaisePropertyChanged(() => LstCancelReason);
            }
        }

        /// <summary>
        /// Gets or sets the field Cancel Reason Selected Item.
        /// </summary>
        public CancelReason SelectedCancelReason
        {
            get { return _selectedCancelReason; }
            set
            {
                _selectedCancelReason = value;
                // Picking a reason copies its text into Description, which the reject command
                // sends. A null selection leaves the previous Description as it was.
                if (SelectedCancelReason != null && SelectedEntity != null)
                {
                    SelectedEntity.Description = SelectedCancelReason.Reason;
                }
                RaisePropertyChanged(() => SelectedCancelReason);
            }
        }
        #endregion
    }
}
