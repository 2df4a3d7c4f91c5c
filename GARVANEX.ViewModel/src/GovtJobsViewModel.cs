/*
 * Drives a form for buying or upgrading a government-job exam plan. It loads plans and mediums
 * from a service endpoint, then narrows categories, exams and optional subjects as the user picks
 * each level, copying each choice into SelectedEntity. The selection setters chain this work:
 * picking a plan or a medium clears the category and exam, picking a category fetches exams, and
 * picking an exam either fetches subjects or signals that the amount is next. Submit runs in two
 * stages, first verifying the email, whose result status picks the new-plan or upgrade branch,
 * then paying. A successful payment resets the form and sends the result for navigation, while
 * MVVM Light messages under the exam-service token tell listeners which field comes next.
 */
using Xamarin.Forms;
using Zendabex.Logger;
using System;
using System.Net.Http.Headers;
using Zendabex.Mvvm.ViewModels;
using System.Linq;
using System.Text.RegularExpressions;
using Zendabex.MessageHandler;
using jalleLio.Service;
using jalleLio.Domain.Interface;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using jalleLio.Domain.Entities;
using jalleLio.Common;
using System.Collections.Generic;
using jalleLio.Domain.Enum;
using Rg.Plugins.Popup.Extensions;
using jalleLio.Resources;
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Messaging;
using Domain = jalleLio.Domain;
using LabelResources = jalleLio.Resources.LabelResources;
using MessageResources = jalleLio.Resources.MessageResources;
using ErrorMessageResources = jalleLio.Resources.ErrorMessageResources;

namespace GARVANEX.ViewModel
{
    using Domain = jalleLio.Domain;
    /// <summary>
    /// SelectedEntity comes from the base type and gathers the customer, plan, medium, category,
    /// exam and subject values. The pay methods read these values back when they build the request.
    /// </summary>
    public class GovtJobsViewModel : BaseViewModel<Domain.Entities.Jobs>
    {
        #region private members

        /// <summary>
        /// The name looked up in Constant.MenuServiceList to find this screen's endpoint.
        /// </summary>
        private static string ServiceName = Constant.GovtJobExamServiceName;

        /// <summary>
        /// This field is static, so one value is shared by every instance. The constructor
        /// overwrites it only when the menu list holds a matching service; otherwise it keeps
        /// whatever an earlier instance stored, starting from empty. Every request path except the
        /// customer lookup is built by appending to it, as in endpoint + "/GetPlan".
        /// </summary>
        private static string ServiceEndPoint = string.Empty;

        /// <summary>
        /// Holds the runtime class name, which is used as the prefix of each logged exception
        /// message.
        /// </summary>
        private string StrClassName = string.Empty;

        private bool isMediumEnabled = true;

        private bool isPlanEnabled = true;

        Command cmdMakeACall;

        bool isCallBtnVisible;

        /// <summary>
        /// Holds the result status of the last email check. PayMethod sends status 1 to the
        /// new-plan path and any other value, including the default 0, to the upgrade path.
        /// </summary>
        int serviceSubType;
        bool isCategoryEnabled;

        bool isExamEnabled;

        bool isSubjectEnabled;

        /// <summary>
        /// This string and the credit one below swap values whenever IsCreditPayment changes, so
        /// exactly one label carries the first color.
        /// </summary>
        string labelCashColor;

        string labelCreditColor;

        string plansTitle;

        string reEnterPasswordValidation;

        string rePassword;

        bool isPayMethodEnabled;

        bool isVisibleWhenValid;

        bool isEmailEntryEnabled;

        /// <summary>
        /// Acts as a gate for the two pay methods: true means a payment may start. Each pay method
        /// sets it false on entry and sets it back to true one second after its work ends.
        /// </summary>
        bool _isBusy = true;

        string _strSubjectErrorMessage;

        private string mobileNo;

        bool isMobileFocused;

        string _emailIdEntry;

        string emailValidationError;

        /// <summary>
        /// This list and the ones below are replaced as whole collections by the loaders, so
        /// bindings see one property change instead of item-by-item adds.
        /// </summary>
        private ObservableCollection<Domain.Entities.ExamPlan> _lstPlan = new ObservableCollection<Domain.Entities.ExamPlan>();

        private ObservableCollection<Domain.Entities.Medium> _lstMedium = new ObservableCollection<Domain.Entities.Medium>();

        private ObservableCollection<Domain.Entities.ExamCategory> _lstExamCategory = new ObservableCollection<Domain.Entities.ExamCategory>();

        private ObservableCollection<Domain.Entities.Exam> _lstExam = new ObservableCollection<Domain.Entities.Exam>();

        ObservableCollection<Domain.Entities.ExamSubject> lstSubject = new ObservableCollection<ExamSubject>();

        Domain.Entities.ExamPlan selectedPlan;

        Domain.Entities.Medium selectedMedium;

        Domain.Entities.ExamCategory selectedExamCategory;

        Domain.Entities.Exam selectedExam;

        Domain.Entities.ExamSubject selectedSubject;

        string planHeading;

        /// <summary>
        /// These title fields are restored to their resource labels after each successful payment.
        /// </summary>
        public string categoryTitle = LabelResources.Label.ExamCategory;

        public string subjectTitle = LabelResources.Label.Subject;

        public string examTitle = LabelResources.Label.Exam;

        public string planTitle = LabelResources.Label.SelectPlan;

        public string subjectLabel, examLabel, planLabel, examCategoryLabel;

        public string mediumOfExamLabel = LabelResources.Label.MediumOfExam;

        private string mediumTitle;

        /// <summary>
        /// Filled by ShowDescriptionPopUpCommand. The property raises no change notification, so
        /// the list is built before the message that hands this view model to the description view
        /// is sent.
        /// </summary>
        List<PlanDetailItemsClass> planDescription;

        bool isRepasswordFocused;

        bool isPlanButtonVisible;

        bool isSubjectListVisible;

        bool isVisibleOnlyForUpgrade;

        bool isCreditPayment;

        private bool planNameErrorMessage = true;

        string mobileNumberErrorMessage;

        string customerNameErrorMessage;

        string passwordErrorMessage;

        string subjectErrorMessage;

        #endregion

        #region Constructor

        /// <summary>
        /// Wires the commands, resolves the endpoint and starts the plan and medium loads. Both
        /// loaders are async void, so the constructor returns before the lists arrive. Their
        /// failures are handled inside each loader and never reach this catch.
        /// </summary>
        public GovtJobsViewModel()
        {
            StrClassName = this.GetType().Name;
            try
            {
                IsCallBtnVisible = Constant.IsAgentLocator;
                SelectedEntity = new Domain.Entities.Jobs();
                SelectedEntity.IsEnabledCustomerNameEntry = true;
                // Cash starts highlighted, which matches IsCreditPayment defaulting to false.
                LabelCashColor = "#00A0E3";
                LabelCreditColor = "#cdd7db";
                CmdCancelPopUp = new Command(() => ExecuteCancelPopUpMethod());
                CmdSubmit = new Command(() => ExecuteSubmitMethod());
                CmdCancel = new Command(() => ExecuteCancelCommand());
                CmdDescription = new Command(() => ShowDescriptionPopUpCommand());
                CmdMakeACall = new Command(() => ExecuteMakePhoneCallMethod());
                CmdCashOrCredit = new Command((obj) => ExecuteCashOrCreditCommand(obj));
                // The cast yields null when MenuServiceList is not an ObservableCollection of
                // ServiceList. In that case the endpoint lookup is skipped.
                ObservableCollection<Domain.Entities.ServiceList> list = Constant.MenuServiceList as ObservableCollection<Domain.Entities.ServiceList>;

                if (list != null)
                {
                    // Any guards the FirstOrDefault below, which would otherwise return null and
                    // throw on .EndPoint. If several entries share the name, the first entry's
                    // endpoint is used.
                    if (list.Any(i => i.ServiceName == ServiceName))
                    {
                        ServiceEndPoint = list.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                    }
                }
                // Replaces SelectedEntity with a new Jobs instance.
                AddLstItems();
                // The endpoint has to be resolved above before these calls, because both build
                // their URLs from it.
                GetPlansList();
                PlansTitle = LabelResources.Label.Plan;
                GetMediumsList();
                IsEmailEntryEnabled = true;
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - GovtJobsViewModel()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// The command parameter is compared by its string form: "Credit" selects credit and any
        /// other value selects cash. A null parameter throws a NullReferenceException here, because
        /// ToString is called on it.
        /// </summary>
        void ExecuteCashOrCreditCommand(object obj)
        {
            IsCreditPayment = obj.ToString() == "Credit" ? true : false;
        }

        public Command CmdSubmit { get; set; }

        public Command CmdCancel { get; set; }

        public Command CmdDescription { get; set; }

        public Command CmdCashOrCredit { get; set; }

        public Command CmdCancelPopUp { get; set; }

        #endregion

        #region Public Properties

        public Command CmdMakeACall
        {
            get { return cmdMakeACall; }
            set { cmdMakeACall = value; RaisePropertyChanged("CmdMakeACall"); }
        }

        public bool IsCallBtnVisible
        {
            get { return isCallBtnVisible; }
            set { isCallBtnVisible = value; RaisePropertyChanged("IsCallBtnVisible"); }
        }

        public bool IsMediumEnabled
        {
            get { return isMediumEnabled; }
            set { isMediumEnabled = value; RaisePropertyChanged("IsMediumEnabled"); }
        }

        public bool IsPlanEnabled
        {
            get { return isPlanEnabled; }
            set { isPlanEnabled = value; RaisePropertyChanged("IsPlanEnabled"); }
        }

        public bool IsCategoryEnabled
        {
            get { return isCategoryEnabled; }
            set { isCategoryEnabled = value; RaisePropertyChanged("IsCategoryEnabled"); }
        }

        public bool IsExamEnabled
        {
            get { return isExamEnabled; }
            set { isExamEnabled = value; RaisePropertyChanged("IsExamEnabled"); }
        }

        public bool IsSubjectEnabled
        {
            get { return isSubjectEnabled; }
            set { isSubjectEnabled = value; RaisePropertyChanged("IsSubjectEnabled"); }
        }

        public string LabelCashColor
        {
            get { return labelCashColor; }
            set { labelCashColor = value; RaisePropertyChanged("LabelCashColor"); }
        }

        public string LabelCreditColor
        {
            get { return labelCreditColor; }
            set { labelCreditColor = value; RaisePropertyChanged("LabelCreditColor"); }
        }

        public string PlansTitle
        {
            get { return plansTitle; }
            set { plansTitle = value; RaisePropertyChanged("PlansTitle"); }
        }

        public string ReEnterPasswordValidation
        {
            get { return reEnterPasswordValidation; }
            set { reEnterPasswordValidation = value; RaisePropertyChanged("ReEnterPasswordValidation"); }
        }

        public string RePassword
        {
            get { return rePassword; }
            set { rePassword = value; RaisePropertyChanged("RePassword"); }
        }

        public bool IsPayMethodEnabled
        {
            get { return isPayMethodEnabled; }
            set { isPayMethodEnabled = value; RaisePropertyChanged("IsPayMethodEnabled"); }
        }

        public bool IsVisibleWhenValid
        {
            get { return isVisibleWhenValid; }
            set { isVisibleWhenValid = value; RaisePropertyChanged("IsVisibleWhenValid"); }
        }

        public bool IsEmailEntryEnabled
        {
            get { return isEmailEntryEnabled; }
            set { isEmailEntryEnabled = value; RaisePropertyChanged("IsEmailEntryEnabled"); }
        }

        public bool ISBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; RaisePropertyChanged("ISBusy"); }
        }

        public string StrSubjectErrorMessage
        {
            get { return _strSubjectErrorMessage; }
            set { _strSubjectErrorMessage = value; RaisePropertyChanged("StrSubjectErrorMessage"); }
        }

        public string MobileNo
        {
            get
            {
                return mobileNo;
            }

            set
            {
                mobileNo = value;
                RaisePropertyChanged("MobileNo");
            }
        }

        public bool IsMobileFocused
        {
            get
            {
                return isMobileFocused;
            }

            set
            {
                isMobileFocused = value;
                // Losing focus while SelectedEntity already holds a mobile number starts the
                // customer lookup. The check reads SelectedEntity.CustomerMobileNo, not the
                // MobileNo property. The field is written first so that IsMobileFocused returns
                // the new value.
                if (!IsMobileFocused && !string.IsNullOrEmpty(SelectedEntity.CustomerMobileNo))
                {
                    GetCustomerName();
                }
                RaisePropertyChanged("IsMobileFocused");
            }
        }

        public string EmailIdEntry
        {
            get
            {
                return _emailIdEntry;
            }

            set
            {
                _emailIdEntry = value;
                RaisePropertyChanged("EmailIdEntry");
            }
        }

        public ObservableCollection<Domain.Entities.ExamPlan> LstPlan
        {
            get { return _lstPlan; }
            set { _lstPlan = value; RaisePropertyChanged("LstPlan"); }
        }
        public string EmailValidationError
        {
            get
            {
                return emailValidationError;
            }

            set
            {
                emailValidationError = value;
                RaisePropertyChanged("EmailValidationError");
            }
        }

        public ObservableCollection<Domain.Entities.Medium> LstMedium
        {
            get { return _lstMedium; }
            set { _lstMedium = value; RaisePropertyChanged("LstMedium"); }
        }

        public ObservableCollection<Domain.Entities.ExamCategory> LstExamCategory
        {
            get { return _lstExamCategory; }
            set { _lstExamCategory = value; RaisePropertyChanged("LstExamCategory"); }
        }

        public ObservableCollection<Domain.Entities.Exam> LstExam
        {
            get { return _lstExam; }
            set { _lstExam = value; RaisePropertyChanged("LstExam"); }
        }

        public ObservableCollection<Domain.Entities.ExamSubject> LstSubject
        {
            get
            {
                return lstSubject;
            }

            set
            {
                lstSubject = value;
                RaisePropertyChanged("LstSubject");
            }
        }

        public Domain.Entities.ExamPlan SelectedPlan
        {
            get
            {
                return selectedPlan;
            }

            set
            {
                selectedPlan = value;
                // Picking a plan copies its name, id and cost into SelectedEntity, with the cost
                // stored as a string. It then reloads categories for that plan id and clears any
                // chosen category and exam, whose setters then null the copied category and exam
                // names. Setting the plan to null clears only PlanName and PlanId, so
                // TransactionAmount keeps the previous cost.
                if (SelectedPlan != null)
                {
                    IsExamEnabled = false;
                    SelectedEntity.PlanName = SelectedPlan.PlanName;
                    SelectedEntity.PlanId = SelectedPlan.PlanId;
                    SelectedEntity.TransactionAmount = SelectedPlan.PlanCost.ToString();
                    GetCategoriesList();
                    PlanLabel = LabelResources.Label.SelectPlan;
                    IsPlanButtonVisible = true;

                    PlanHeading = SelectedPlan.PlanName;
                    // Only a plan named exactly "One Subject" shows the subject picker. The
                    // comparison is case-sensitive, so any other name hides the picker.
                    // GetSubjectsList later reads this flag to decide whether to fetch subjects.
                    if (selectedPlan.PlanName == "One Subject")
                    {
                        IsSubjectListVisible = true;
                    }
                    else
                    {
                        IsSubjectListVisible = false;
                    }
                    // SelectedPlan is already non-null here, so this enables categories once a
                    // medium has also been chosen. The medium setter makes the same check from its
                    // side, so either pick may come first.
                    if (SelectedMedium != null
                        && SelectedPlan != null)
                    {
                        IsCategoryEnabled = true;
                    }
                    // These null checks skip the dependent setters, and their change
                    // notifications, when nothing is selected at that level.
                    if (SelectedExamCategory != null)
                    {
                        SelectedExamCategory = null;
                    }

                    if (SelectedExam != null)
                    {
                        SelectedExam = null;
                    }
                }
                else
                {
                    if (SelectedEntity != null)
                    {
                        SelectedEntity.PlanName = null;
                        SelectedEntity.PlanId = 0;
                    }
                }
                RaisePropertyChanged("SelectedPlan");
            }
        }

        public Domain.Entities.Medium SelectedMedium
        {
            get
            {
                return selectedMedium;
            }

            set
            {
                selectedMedium = value;
                // The medium id is a string, and clearing the medium writes "0", the same value
                // the pay methods send when no medium is set. Unlike the plan setter, this setter
                // fetches nothing, because the category request carries only the plan id.
                if (SelectedMedium != null)
                {
                    IsExamEnabled = false;
                    SelectedEntity.MediumId = SelectedMedium.MediumId;

                    MediumTitle = LabelResources.Label.MediumOfExam;
                    if (SelectedPlan != null)
                    {
                        IsCategoryEnabled = true;
                    }
                    if (SelectedExamCategory != null)
                    {
                        SelectedExamCategory = null;
                    }

                    if (SelectedExam != null)
                    {
                        SelectedExam = null;
                    }
                }
                else
                {
                    if (SelectedEntity != null)
                    {
                        MediumTitle = LabelResources.Label.MediumOfExam;
                        SelectedEntity.MediumId = "0";
                    }
                }
                RaisePropertyChanged("SelectedMedium");
            }
        }

        public Domain.Entities.ExamCategory SelectedExamCategory
        {
            get
            {
                return selectedExamCategory;
            }

            set
            {
                selectedExamCategory = value;
                // Exams are fetched only when medium, plan and category are all set, because
                // GetExamsList reads all three without null checks. Any chosen exam is cleared
                // because it belongs to the previous category. Clearing the category nulls only
                // CategoryName, so CategoryId keeps its old value.
                if (SelectedExamCategory != null)
                {
                    SelectedEntity.CategoryName = SelectedExamCategory.CategoryName;
                    SelectedEntity.CategoryId = SelectedExamCategory.CategoryId;
                    ExamCategoryLabel = LabelResources.Label.ExamCategory;

                    if (SelectedMedium != null
                   && SelectedPlan != null
                        && SelectedExamCategory != null)
                    {
                        GetExamsList();
                        IsExamEnabled = true;
                    }

                    if (SelectedExam != null)
                    {
                        SelectedExam = null;
                    }
                }
                else
                {
                    if (SelectedEntity != null)
                    {
                        SelectedEntity.CategoryName = null;
                    }
                }
                RaisePropertyChanged("SelectedExamCategory");
            }
        }

        public Domain.Entities.Exam SelectedExam
        {
            get
            {
                return selectedExam;
            }

            set
            {
                selectedExam = value;
                // Picking an exam enables the subject picker and calls GetSubjectsList. For the
                // "One Subject" plan that call loads subjects; for any other plan it only signals
                // the amount field. Clearing the exam nulls ExamName but leaves ExamId.
                if (SelectedExam != null)
                {
                    SelectedEntity.ExamName = SelectedExam.ExamName;
                    SelectedEntity.ExamId = selectedExam.ExamId;
                    ExamLabel = LabelResources.Label.Exam;

                    GetSubjectsList();
                    IsSubjectEnabled = true;
                }
                else
                {
                    if (SelectedEntity != null)
                    {
                        SelectedEntity.ExamName = null;
                    }
                }
                RaisePropertyChanged("SelectedExam");
            }
        }

        public Domain.Entities.ExamSubject SelectedSubject
        {
            get
            {
                return selectedSubject;
            }

            set
            {
                selectedSubject = value;

                // Clearing the subject writes 0 as its id, the same value the pay methods send
                // when no subject is chosen.
                if (SelectedSubject != null)
                {
                    SubjectLabel = LabelResources.Label.Subject;
                    SelectedEntity.SubjectName = SelectedSubject.SubjectName;
                    SelectedEntity.SubjectId = SelectedSubject.SubjectId;
                }
                else
                {
                    if (SelectedEntity != null)
                    {
                        SelectedEntity.SubjectName = null;
                        SelectedEntity.SubjectId = 0;
                    }
                }
                RaisePropertyChanged("SelectedSubject");
            }
        }

        /// <summary>
        /// The "One Subject" plan needs a subject before either plan path may pay.
        /// </summary>
        private bool IsSubjectMissing => SelectedPlan != null && SelectedPlan.PlanName == "One Subject" && SelectedSubject == null;

        public string PlanHeading
        {
            get { return planHeading; }
            set { planHeading = value; RaisePropertyChanged("PlanHeading"); }
        }

        public string SubjectLabel
        {
            get { return subjectLabel; }
            set { subjectLabel = value; RaisePropertyChanged("SubjectLabel"); }
        }

        public string ExamLabel
        {
            get { return examLabel; }
            set { examLabel = value; RaisePropertyChanged("ExamLabel"); }
        }

        public string PlanLabel
        {
            get { return planLabel; }
            set { planLabel = value; RaisePropertyChanged("PlanLabel"); }
        }

        public string ExamCategoryLabel
        {
            get { return examCategoryLabel; }
            set { examCategoryLabel = value; RaisePropertyChanged("ExamCategoryLabel"); }
        }

        public string CategoryTitle
        {
            get { return categoryTitle; }
            set { categoryTitle = value; RaisePropertyChanged("CategoryTitle"); }
        }

        public string SubjectTitle
        {
            get { return subjectTitle; }
            set { subjectTitle = value; RaisePropertyChanged("SubjectTitle"); }
        }

        public string ExamTitle
        {
            get { return examTitle; }
            set { examTitle = value; RaisePropertyChanged("ExamTitle"); }
        }

        public string PlanTitle
        {
            get { return planTitle; }
            set { planTitle = value; RaisePropertyChanged("PlanTitle"); }
        }

        public string MediumOfExamLabel
        {
            get { return mediumOfExamLabel; }
            set { mediumOfExamLabel = value; RaisePropertyChanged("MediumOfExamLabel"); }
        }

        public string MediumTitle
        {
            get { return mediumTitle; }
            set { mediumTitle = value; RaisePropertyChanged("MediumTitle"); }
        }
        public List<PlanDetailItemsClass> PlanDescription
        {
            get
            {
                return planDescription;
            }

            set
            {
                planDescription = value;
            }
        }

        public bool IsRepasswordFocused
        {
            get { return isRepasswordFocused; }
            set
            {
                isRepasswordFocused = value;
                // The mismatch error appears only when focus leaves the field and a password has
                // been typed. Example: password "abcd1234" with "abcd123" re-entered shows
                // PasswordDoesntMatch. With the password empty, any re-entry clears the error. The
                // pay path checks the match again on its own.
                if (!IsRepasswordFocused && SelectedEntity.StudentPassword != RePassword && !string.IsNullOrEmpty(SelectedEntity.StudentPassword))
                {
                    ReEnterPasswordValidation = ErrorMessageResources.ErrorMessage.PasswordDoesntMatch;
                }
                else
                {
                    ReEnterPasswordValidation = string.Empty;
                }
                RaisePropertyChanged("IsRepasswordFocused");
            }
        }

        public bool PlanNameErrorMessage
        {
            get { return planNameErrorMessage; }
            set { planNameErrorMessage = value; RaisePropertyChanged("PlanNameErrorMessage"); }
        }

        public bool IsPlanButtonVisible
        {
            get { return isPlanButtonVisible; }
            set { isPlanButtonVisible = value; RaisePropertyChanged("IsPlanButtonVisible"); }
        }

        public bool IsSubjectListVisible
        {
            get { return isSubjectListVisible; }
            set { isSubjectListVisible = value; RaisePropertyChanged("IsSubjectListVisible"); }
        }

        public bool IsVisibleOnlyForUpgrade
        {
            get { return isVisibleOnlyForUpgrade; }
            set { isVisibleOnlyForUpgrade = value; RaisePropertyChanged("IsVisibleOnlyForUpgrade"); }
        }

        public bool IsCreditPayment
        {
            get
            {
                return isCreditPayment;
            }

            set
            {
                isCreditPayment = value;
                // Each branch gives one label the first color string and the other label the
                // second.
                if (IsCreditPayment)
                {
                    LabelCreditColor = "#00A0E3";
                    LabelCashColor = "#cdd7db";
                }
                else
                {
                    LabelCreditColor = "#cdd7db";
                    LabelCashColor = "#00A0E3";
                }
                RaisePropertyChanged("IsCreditPayment");
            }
        }

        public string MobileNumberErrorMessage
        {
            get { return mobileNumberErrorMessage; }
            set { mobileNumberErrorMessage = value; RaisePropertyChanged("MobileNumberErrorMessage"); }
        }

        public string CustomerNameErrorMessage
        {
            get { return customerNameErrorMessage; }
            set { customerNameErrorMessage = value; RaisePropertyChanged("CustomerNameErrorMessage"); }
        }

        public string PasswordErrorMessage
        {
            get { return passwordErrorMessage; }
            set { passwordErrorMessage = value; RaisePropertyChanged("PasswordErrorMessage"); }
        }

        public string SubjectErrorMessage
        {
            get { return subjectErrorMessage; }
            set { subjectErrorMessage = value; RaisePropertyChanged("SubjectErrorMessage"); }
        }
        #endregion

        #region Public Methods

        private void AddLstItems()
        {
            SelectedEntity = new Domain.Entities.Jobs();
        }

        #region Command Methods

        /// <summary>
        /// Shows an informational message that names this service instead of placing a call. The
        /// finally hides any loading dialog that is still on screen.
        /// </summary>
        public async void ExecuteMakePhoneCallMethod()
        {
            try
            {
                await ZendabexMessage.ShowMessage(string.Format(MessageResources.Message.AgentRequest, LabelResources.Label.Govt_Job_Exam),
                                        MessageResources.Message.StrMessage, "Ok", null);
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecuteMakePhoneCallMethod()");
                ZendabexMessage.ShowException(ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        async void GetMediumsList()
        {
            try
            {
                // The request carries only credentials. A null response or result leaves the
                // earlier medium list in place.
                var listRequest = new ItemListRequest<object>(Constant.Credentials);

                var response = await GenericService<Medium>.GetEntityList(ServiceEndPoint + "/GetMedium", listRequest);

                if (response != null && response.Result != null)
                {
                    LstMedium = new ObservableCollection<Domain.Entities.Medium>(response.Result);
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetMediumsList()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Looks up the customer by mobile number at the fixed path "app_server/GetCustomer", not
        /// under ServiceEndPoint. On a hit, the name is applied on the UI thread: an empty name
        /// clears the field, and a non-empty one locks the name entry and sends the Password label
        /// so listeners move on. On a miss, it sends Customer_Name, shows any server message and
        /// unlocks the name entry.
        /// </summary>
        public async void GetCustomerName()
        {
            try
            {
                ItemRequest<string> getCustomerRequest = new ItemRequest<string>(SelectedEntity.CustomerMobileNo);

                var webRequest = new CompleteRequest<object, ItemRequest<string>>(Constant.Credentials, getCustomerRequest);

                var response = await GenericService<Customer>.Post("app_server/GetCustomer", webRequest);

                if (response != null && response.Result != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            // The loading dialog covers only the synchronous assignments. Both
                            // disposing it here and the HideLoading in finally close it.
                            using (var progress = UserDialogs.Instance.Loading(MessageResources.Message.Processing))
                            {
                                SelectedEntity.CustomerName = response.Result.CustomerName;
                                if (!string.IsNullOrEmpty(response.Result.CustomerName))
                                {
                                    if (SelectedEntity.IsEnabledCustomerNameEntry)
                                        SelectedEntity.IsEnabledCustomerNameEntry = false;
                                    Messenger.Default.Send(LabelResources.Label.Password, LabelResources.Label.Govt_Job_Exam);
                                }
                                else
                                {
                                    SelectedEntity.CustomerName = string.Empty;
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetCustomerName()");
                            ZendabexMessage.ShowException(ex);
                        }
                        finally
                        {
                            UserDialogs.Instance.HideLoading();
                        }
                    });
                }
                else
                {
                    Messenger.Default.Send(LabelResources.Label.Customer_Name, LabelResources.Label.Govt_Job_Exam);
                    if (response != null && !string.IsNullOrEmpty(response.Message))
                    {
                        ZendabexMessage.ShowInformation(response.Message);
                    }

                    SelectedEntity.IsEnabledCustomerNameEntry = true;
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetCustomerName()");
                ZendabexMessage.ShowException(ex);
            }
        }

        async void GetPlansList()
        {
            try
            {
                var listRequest = new ItemListRequest<object>(Constant.Credentials);

                // As with mediums, only credentials are sent. A failed or empty response leaves
                // the previous plan list in place.
                var response = await GenericService<Domain.Entities.ExamPlan>.GetEntityList(ServiceEndPoint + "/GetPlan", listRequest);

                if (response != null && response.Result != null)
                {
                    LstPlan = new ObservableCollection<Domain.Entities.ExamPlan>(response.Result);
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetPlansList()");
                ZendabexMessage.ShowException(ex);
            }
        }

        async void EmailVerifyMethod()
        {
            try
            {
                // The email is checked locally first, so an empty or malformed address sets an
                // error message and makes no network call.
                if (!string.IsNullOrEmpty(SelectedEntity.CustomerEmail))
                {
                    // The pattern has only lower-case letters, and the ignore-case option lets
                    // an address with capitals match as well.
                    if (Regex.IsMatch(SelectedEntity.CustomerEmail, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase))
                    {
                        UserDialogs.Instance.ShowLoading();

                        ItemRequest<string> itemRequest = new ItemRequest<string>(SelectedEntity.CustomerEmail);

                        var webRequest = new CompleteRequest<object, ItemRequest<string>>(Constant.Credentials, itemRequest);

                        var response = await GenericService<EmailVerify>.Post(ServiceEndPoint + "/EmailVerify", webRequest);

                        if (response != null && response.Result != null)
                        {
                           
                            // Status 1 reveals the fields shown only for valid emails and titles
                            // the plans "New"; any other status titles them "Upgrade". Both
                            // branches show the upgrade-only area, enable the pay stage and store
                            // the status, so the next Submit goes to PayMethod and from there to
                            // the matching branch.
                            if (response.Result.ResultStatus == 1)
                            {
                                IsVisibleWhenValid = true;
                                IsVisibleOnlyForUpgrade = true;
                                PlansTitle = LabelResources.Label.NewPlan;
                            }
                            else
                            {
                                IsVisibleOnlyForUpgrade = true;
                                PlansTitle = LabelResources.Label.UpgradePlan;
                            }
                            isPayMethodEnabled = true;
                            serviceSubType = response.Result.ResultStatus;
                        }

                        // These lines run even when the response or its result is null. In that
                        // case the email entry locks and the error clears, but the pay stage stays
                        // off, so the next Submit verifies the same email again.
                        EmailValidationError = string.Empty;
                        IsEmailEntryEnabled = false;
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        EmailValidationError = ErrorMessageResources.ErrorMessage.InvalidEmail;
                    }
                }
                else
                {
                    EmailValidationError = ErrorMessageResources.ErrorMessage.EmailRequired;
                }


            }
            catch (Exception ex)
            {
                // An exception thrown after ShowLoading skips the HideLoading above, so the dialog
                // is closed here instead.
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - EmailVerifyMethod()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Sends nothing when no plan is selected. The request carries the plan id, and on success
        /// the category list is replaced and the ExamCategory label is sent to listeners. The
        /// loading dialog closes right after the await, before the null check, so a null response
        /// just leaves the old list.
        /// </summary>
        public async void GetCategoriesList()
        {
            try
            {
                if (SelectedPlan != null)
                {
                    var getCategoryRequest = new ItemRequest<long>(SelectedPlan.PlanId);

                    var webRequest = new CompleteRequest<object, ItemRequest<long>>(Constant.Credentials, getCategoryRequest);

                    UserDialogs.Instance.ShowLoading();

                    var response = await GenericService<ExamCategory>.GetEntityList(ServiceEndPoint + "/GetCategory", webRequest);

                    UserDialogs.Instance.HideLoading();

                    if (response != null && response.Result != null)
                    {
                        LstExamCategory = new ObservableCollection<Domain.Entities.ExamCategory>(response.Result);
                        Messenger.Default.Send(LabelResources.Label.ExamCategory, LabelResources.Label.Govt_Job_Exam);
                    }
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetCategoriesList()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Builds the request from the plan id, category id and medium id, so all three selections
        /// must be set; the category setter checks this before calling. The fetch runs in a lambda
        /// posted to the UI thread, and the outer try has returned by the time it runs. Exceptions
        /// inside the lambda are therefore handled only by its own catch.
        /// </summary>
        public async void GetExamsList()
        {
            try
            {
                var getExamRequest = new CompleteRequest<object, ItemRequest<long, int, string>>(Constant.Credentials, new ItemRequest<long, int, string>(SelectedPlan.PlanId, SelectedExamCategory.CategoryId, SelectedMedium.MediumId));

                UserDialogs.Instance.ShowLoading();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        var response = await GenericService<Exam>.GetEntityList(ServiceEndPoint + "/GetExam", getExamRequest);

                        if (response != null && response.Result != null)
                        {
                            LstExam = new ObservableCollection<Domain.Entities.Exam>(response.Result);
                            // The 500 ms wait keeps the loading dialog up between replacing
                            // LstExam and sending the Exam label.
                            await System.Threading.Tasks.Task.Delay(500);
                            Messenger.Default.Send(LabelResources.Label.Exam, LabelResources.Label.Govt_Job_Exam);
                        }

                        UserDialogs.Instance.HideLoading();
                    }
                    catch (Exception ex)
                    {
                        UserDialogs.Instance.HideLoading();
                        ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetExamsList()");
                        ZendabexMessage.ShowException(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetExamsList()");
                ZendabexMessage.ShowException(ex);
            }
        }

        public async void GetSubjectsList()
        {
            try
            {
                // The plan setter sets this flag only for the "One Subject" plan. When the flag is
                // off, no request is made and the Amount label is sent. When it is on, the request
                // needs the plan, category and exam ids plus the medium id.
                if (IsSubjectListVisible)
                {
                    var getSubjectRequest = new CompleteRequest<object, ItemRequest<long, int, int, string>>(Constant.Credentials, new ItemRequest<long, int, int, string>(SelectedPlan.PlanId, SelectedExamCategory.CategoryId, SelectedExam.ExamId, SelectedMedium.MediumId));

                    UserDialogs.Instance.ShowLoading();

                    var response = await GenericService<ExamSubject>.GetEntityList(ServiceEndPoint + "/GetSubject", getSubjectRequest);

                    UserDialogs.Instance.HideLoading();

                    if (response != null && response.Result != null)
                    {
                        LstSubject = new ObservableCollection<Domain.Entities.ExamSubject>(response.Result);
                        Messenger.Default.Send(LabelResources.Label.Subject, LabelResources.Label.Govt_Job_Exam);
                    }
                }
                else
                {
                    Messenger.Default.Send(LabelResources.Label.Amount, LabelResources.Label.Govt_Job_Exam);
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetSubjectsList()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Relies on serviceSubType, which EmailVerifyMethod sets, so this should run only after a
        /// verification. ExecuteSubmitMethod enforces that through the pay-stage flag.
        /// </summary>
        public void PayMethod()
        {
            if (serviceSubType == 1)
            {
                NewPlansMethod();
            }
            else
            {
                UpgradePlansMethod();
            }
        }

        public void ExecuteCancelPopUpMethod()
        {
            // The popup pop is not awaited, so this method returns before the popup is gone.
            Xamarin.Forms.Application.Current.MainPage.Navigation.PopPopupAsync();
        }

        public async void NewPlansMethod()
        {
            // The gate drops the call while another payment is in progress. The validation and the
            // request run in a lambda posted to the UI thread.
            if (ISBusy)
            {
                ISBusy = false;
                UserDialogs.Instance.ShowLoading();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // The mobile checks run in order: empty, then length, then digits only.
                        // Example: "98765abcde" has length 10 and so passes the length check, but
                        // fails the digit pattern and gets InvalidCharactersFound.
                        MobileNumberErrorMessage = string.IsNullOrEmpty(SelectedEntity.CustomerMobileNo) ? ErrorMessageResources.ErrorMessage.MobileNoRequired : SelectedEntity.CustomerMobileNo.Length != 10 ? ErrorMessageResources.ErrorMessage.MobileRequiresTenDigits : !Regex.IsMatch(SelectedEntity.CustomerMobileNo, "^[0-9]*$") ? ErrorMessageResources.ErrorMessage.InvalidCharactersFound : string.Empty;

                        // The name must be 3 to 50 characters of letters and spaces. Example: "Al"
                        // fails on length before the character pattern is tested.
                        CustomerNameErrorMessage = string.IsNullOrEmpty(SelectedEntity.CustomerName) ? ErrorMessageResources.ErrorMessage.CustomerNameRequired : SelectedEntity.CustomerName.Length < 3 || SelectedEntity.CustomerName.Length > 50 ? ErrorMessageResources.ErrorMessage.CustomerNameRequiresThreeToFiftyCharacters : !Regex.IsMatch(SelectedEntity.CustomerName, "^[a-zA-Z ]*$") ? ErrorMessageResources.ErrorMessage.InvalidCharactersFound : string.Empty;

                        // The password must be 8 to 13 characters, start with a letter and contain
                        // only letters and digits. Example: "1abcdefg" passes the length check but
                        // fails the pattern because it starts with a digit.
                        PasswordErrorMessage = string.IsNullOrEmpty(SelectedEntity.StudentPassword) ? ErrorMessageResources.ErrorMessage.PasswordRequired : SelectedEntity.StudentPassword.Length < 8 || SelectedEntity.StudentPassword.Length > 13 ? ErrorMessageResources.ErrorMessage.PasswordRequiredEightTo13Characters : !Regex.IsMatch(SelectedEntity.StudentPassword, @"^[a-zA-Z][a-zA-Z0-9]*$") ? ErrorMessageResources.ErrorMessage.InvalidCharactersFound : string.Empty;

                        // An empty confirmation asks the user to confirm, and a different one
                        // reports a mismatch. The comparison is exact and case-sensitive.
                        ReEnterPasswordValidation = string.IsNullOrEmpty(RePassword) ? ErrorMessageResources.ErrorMessage.ConfirmPassword : RePassword != SelectedEntity.StudentPassword ? ErrorMessageResources.ErrorMessage.PasswordDoesntMatch : string.Empty;

                        if (SelectedPlan != null && SelectedPlan.PlanName == "One Subject")
                        {
                            // The subject message appears only once an exam is chosen. With no
                            // exam, no message is set, yet IsSubjectMissing still blocks payment
                            // below.
                            if (SelectedExam != null && SelectedSubject == null)
                            {
                                SubjectErrorMessage = ErrorMessageResources.ErrorMessage.SubjectRequired;
                            }
                            else
                            {
                                SubjectErrorMessage = string.Empty;
                            }
                        }

                        // On the "One Subject" plan, a missing subject shows its message above
                        // and also blocks payment.
                        if (SelectedEntity.ValidateProperties()
                            && !IsSubjectMissing
                            && string.IsNullOrEmpty(MobileNumberErrorMessage)
                            && string.IsNullOrEmpty(CustomerNameErrorMessage)
                            && string.IsNullOrEmpty(ReEnterPasswordValidation)
                            && string.IsNullOrEmpty(PasswordErrorMessage))
                        {
                            ItemRequest<string, string, long, string, string, long, string, int, string, int, string, int, string, string, double, ServiceType, ServiceSubType, int> itemRequest = new ItemRequest<string, string, long, string, string, long, string, int, string, int, string, int, string, string, double, ServiceType, ServiceSubType, int>(SelectedEntity.CustomerMobileNo, SelectedEntity.CustomerName, SelectedEntity.CustomerId, SelectedEntity.CustomerEmail, SelectedEntity.StudentPassword, SelectedPlan.PlanId, SelectedPlan.PlanName, SelectedExamCategory.CategoryId, SelectedExamCategory.CategoryName, SelectedExam.ExamId, SelectedExam.ExamName, SelectedSubject != null ? SelectedSubject.SubjectId : 0, SelectedSubject != null ? selectedSubject.SubjectName : string.Empty, SelectedMedium != null ? SelectedMedium.MediumId : "0", Convert.ToDouble(SelectedPlan.PlanCost), ServiceType.Govt_Job_Exam_Apply, ServiceSubType.New_Plan, IsCreditPayment ? 1 : 0);

                            var webRequest = new CompleteRequest<object, ItemRequest<string, string, long, string, string, long, string, int, string, int, string, int, string, string, double, ServiceType, ServiceSubType, int>>(Constant.Credentials, itemRequest);

                            var response = await GenericService<History>.Post(ServiceEndPoint + "/Pay", webRequest);

                            if (response != null && response.Result != null)
                            {
                                // The entity is replaced first, so the selection setters that
                                // follow write their cleared values into the new entity.
                                SelectedEntity = new Domain.Entities.Jobs();
                                SelectedPlan = null;
                                SelectedMedium = null;
                                SelectedExamCategory = null;
                                SelectedExam = null;
                                SelectedSubject = null;
                                MobileNo = string.Empty;
                               
                                RePassword = string.Empty;
                                ReEnterPasswordValidation = string.Empty;
                                ExamCategoryLabel = string.Empty;
                                ExamLabel = string.Empty;
                                MediumTitle = string.Empty;
                                PlanLabel = string.Empty;
                                SubjectLabel = string.Empty;
                                StrSubjectErrorMessage = string.Empty;

                                MediumOfExamLabel = LabelResources.Label.MediumOfExam;
                                PlanTitle = LabelResources.Label.SelectPlan;
                                CategoryTitle = LabelResources.Label.ExamCategory;
                                ExamTitle = LabelResources.Label.Exams;
                                SubjectTitle = LabelResources.Label.Subject;
                                IsVisibleWhenValid = false;
                                IsVisibleOnlyForUpgrade = false;
                                IsEmailEntryEnabled = true;
                                // Going back to the email stage means the next Submit verifies
                                // again before any payment.
                                IsPayMethodEnabled = false;
                                // The result travels with the "Payment Status" key under the
                                // navigation token; whoever registers for that token handles it.
                                Messenger.Default.Send(new object[] { "Payment Status", response.Result }, Constant.NavigationWithObject);
                            }
                        }
                        else
                        {
                            // A single notice covers every failed check. The field messages set
                            // above show which check failed.
                            ZendabexMessage.ShowInformation(ErrorMessageResources.ErrorMessage.FillAllFields);
                        }
                        UserDialogs.Instance.HideLoading();
                    }
                    catch (Exception ex)
                    {
                        UserDialogs.Instance.HideLoading();
                        ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - NewPlansMethod()");
                        ZendabexMessage.ShowException(ex);
                    }

                    // Runs after success, failure and a caught exception alike, so the gate
                    // reopens one second after every attempt.
                    await Task.Delay(1000);
                    ISBusy = true;
                });
            }
        }

        /// <summary>
        /// This is the upgrade path. It validates through ValidateProperties and the subject, and
        /// skips the mobile, name and password checks used for new plans. It also never calls
        /// ShowLoading, yet it still hides the loading dialog.
        /// </summary>
        public async void UpgradePlansMethod()
        {
            if (ISBusy)
            {
                ISBusy = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        if (SelectedPlan != null && SelectedPlan.PlanName == "One Subject")
                        {
                            if (SelectedExam != null && SelectedSubject == null)
                            {
                                SubjectErrorMessage = ErrorMessageResources.ErrorMessage.SubjectRequired;
                            }
                            else
                            {
                                SubjectErrorMessage = string.Empty;
                            }
                        }
                        if (SelectedEntity.ValidateProperties()
                            && !IsSubjectMissing)
                        {
                            // Empty customer values are replaced by empty strings so the upgrade
                            // request never carries null for them. CustomerEmail is sent as it is,
                            // and the sub-type is Upgrade_Plan. The other fields follow the
                            // new-plan layout.
                            ItemRequest<string, string, long, string, string, long, string, int, string, int, string, int, string, string, double, ServiceType, ServiceSubType, int> itemRequest = new ItemRequest<string, string, long, string, string, long, string, int, string, int, string, int, string, string, double, ServiceType, ServiceSubType, int>(

                                    !string.IsNullOrEmpty(SelectedEntity.CustomerMobileNo) ? SelectedEntity.CustomerMobileNo : string.Empty,
                                !string.IsNullOrEmpty(SelectedEntity.CustomerName) ? SelectedEntity.CustomerName : string.Empty,
                                SelectedEntity.CustomerId,
                                SelectedEntity.CustomerEmail,
                                !string.IsNullOrEmpty(SelectedEntity.StudentPassword) ? SelectedEntity.StudentPassword : string.Empty,
                                SelectedPlan.PlanId,
                                SelectedPlan.PlanName,
                                SelectedExamCategory.CategoryId,
                                SelectedExamCategory.CategoryName,
                                SelectedExam.ExamId,
                                SelectedExam.ExamName,
                                SelectedSubject != null ? SelectedSubject.SubjectId : 0,
                                SelectedSubject != null ? selectedSubject.SubjectName : string.Empty,
                                SelectedMedium != null ? SelectedMedium.MediumId : "0",
                                Convert.ToDouble(SelectedPlan.PlanCost),
                                ServiceType.Govt_Job_Exam_Apply,
                                ServiceSubType.Upgrade_Plan, IsCreditPayment ? 1 : 0);

                            var webRequest = new CompleteRequest<object, ItemRequest<string, string, long, string, string, long, string, int, string, int, string, int, string, string, double, ServiceType, ServiceSubType, int>>(Constant.Credentials, itemRequest);

                            var response = await GenericService<History>.Post(ServiceEndPoint + "/Pay", webRequest);

                            if (response != null && response.Result != null)
                            {
                                // Resets the same selections and labels as the new-plan path, but
                                // leaves MobileNo, RePassword and ReEnterPasswordValidation
                                // untouched.
                                SelectedEntity = new Domain.Entities.Jobs();
                                SelectedSubject = null;
                                SelectedExam = null;
                                SelectedExamCategory = null;
                                SelectedMedium = null;
                                SelectedPlan = null;
                                ExamCategoryLabel = string.Empty;
                                ExamLabel = string.Empty;
                                MediumTitle = string.Empty;
                                PlanLabel = string.Empty;
                                SubjectLabel = string.Empty;
                                StrSubjectErrorMessage = string.Empty;
                                MediumOfExamLabel = LabelResources.Label.MediumOfExam;
                                PlanTitle = LabelResources.Label.SelectPlan;
                                CategoryTitle = LabelResources.Label.ExamCategory;
                                ExamTitle = LabelResources.Label.Exams;
                                SubjectTitle = LabelResources.Label.Subject;
                                IsVisibleWhenValid = false;
                                IsVisibleOnlyForUpgrade = false;
                                IsEmailEntryEnabled = true;
                                IsPayMethodEnabled = false;

                                Messenger.Default.Send(new object[] { "Payment Status", response.Result }, Constant.NavigationWithObject);
                            }
                        }
                        else
                        {
                            ZendabexMessage.ShowInformation(ErrorMessageResources.ErrorMessage.FillAllFields);
                        }
                        UserDialogs.Instance.HideLoading();
                    }
                    catch (Exception ex)
                    {
                        UserDialogs.Instance.HideLoading();
                        ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - UpgradePlansMethod()");
                        ZendabexMessage.ShowException(ex);
                    }
                    // Reopens the gate one second after the attempt, as in the new-plan path.
                    await Task.Delay(1000);
                    ISBusy = true;
                });
            }
        }

        public void ExecuteSubmitMethod()
        {
            // The first Submit verifies the email. Once verification enables the pay stage, later
            // Submits pay until a successful payment turns the stage off again.
            if (!isPayMethodEnabled)
            {
                EmailVerifyMethod();
            }
            else
            {
                PayMethod();
            }
        }

        public void ShowDescriptionPopUpCommand()
        {
            if (SelectedPlan != null && SelectedPlan.Description != null)
            {
                // Splits the description on "</n>" and drops empty pieces. Example:
                // "A</n>B</n></n>C" gives three items, "A", "B" and "C". Nothing happens when no
                // plan is selected or its description is null.
                string[] plan = SelectedPlan.Description.Split(new string[] { "</n>" }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    PlanDescription = new List<PlanDetailItemsClass>();
                    if (plan.Length > 0)
                    {
                        foreach (var values in plan)
                        {
                            PlanDescription.Add(new PlanDetailItemsClass { PlanDetailItem = values });
                        }
                    }

                    // Passes the view model itself so the receiver can bind to PlanDescription.
                    // The token here is the literal string "NavigationWithObject".
                    object[] param = new object[] { "Plan Description Status", this };
                    Messenger.Default.Send(param, "NavigationWithObject");
                }
                catch (Exception ex)
                {
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ShowDescriptionPopUpCommand()");
                    ZendabexMessage.ShowException(ex);
                }


            }
        }

        public void ExecuteCancelCommand()
        {
            // The pop is not awaited, so this method returns while navigation is still in
            // progress.
            Application.Current.MainPage.Navigation.PopAsync();
        }

        #endregion 
        #endregion
    }
}
