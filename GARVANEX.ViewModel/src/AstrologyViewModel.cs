/*
 * Drives an astrology product screen. It loads the product list and the city list from a remote
 * service, lets the user pick a product, and collects birth details for one or two people. It
 * validates those details and then posts a payment request. Setting SelectedAstrology runs
 * GetSelectedAstrology, which resets both horoscope forms, starts loading the product's languages
 * and chart styles, and navigates to the details page by sending this view model through the MVVM
 * Light messenger. Submitting validates the form, replaces each typed place of birth with the
 * matching name from LstAllCities, and navigates again; the pay command builds its request from
 * the same horoscope objects. The selection, submit and pay paths share IsBusyIndicatorLoading as
 * a guard against re-entry, and each clears it one second after it finishes.
 */
#region Import
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using jalleLio.Domain;
using jalleLio.Domain.Entities;
using jalleLio.Common;
using Zendabex.Entity;
using Zendabex.Logger;
using jalleLio.Service;
using jalleLio.Domain.CustomEntities;
using jalleLio.Resources.ErrorMessageResources;
using GalaSoft.MvvmLight.Messaging;
using Label = jalleLio.Resources.LabelResources.Label;
using jalleLio.Resources.MessageResources;
using Zendabex.MessageHandler;
using Xamarin.Forms;
using Acr.UserDialogs;
using GARVANEX.ViewModel.Interface;
using GARVANEX.ViewModel.Constants;
using System.Runtime.CompilerServices;
using jalleLio.Common.Helpers;
using jalleLio.Helpers.Constants;

#endregion

namespace GARVANEX.ViewModel
{
    public class AstrologyViewModel : Zendabex.Mvvm.ViewModels.BaseViewModel<Astrologer>
    {
        #region Global

        /// <summary>
        /// Static, so every instance shares the name used to find this screen's entry in
        /// Constant.MenuServiceList.
        /// </summary>
        private static string ServiceName = Constant.AstrologyServiceName;
        /// <summary>
        /// Static and shared by all instances, and each constructor run can overwrite it. If no
        /// menu entry matches ServiceName it stays empty, and requests then go to bare paths such
        /// as "/GetCity".
        /// </summary>
        private static string ServiceEndPoint = string.Empty;

        private Command cmdSubmitAstrology;
        private Astrologer tempSelectedAstrology;
        private Command cmdMakeACall;
        private AstrologyLanguage selectedAstrologyLanguage1;
        private AstrologyChartStyle selectedAstrologyChartStyle1;
        /// <summary>
        /// Horoscope row that ShoworHiddenProducts last expanded or collapsed; null until the first
        /// tap. It is compared by reference to decide between toggling the same row and switching
        /// to another one.
        /// </summary>
        private AstrologyHoroscope _oldhoroscopedetails;
        private bool isCallBtnVisible;
        private bool isPobFocused2;
        private bool _isCreditPayment;
        private bool isVisibleGender1;
        private bool isVisibleGender2;
        private bool _isSingleDataVisible;
        /// <summary>
        /// Validation messages bound to the form. An empty string means the field passed, and the
        /// final submit condition tests these with IsNullOrEmpty.
        /// </summary>
        private string errorLanguage;
        private string errorChart;
        private string errorEmail;
        private string pob1Error;
        private string pob2Error;
        private bool _isMultiDataVisible;
        private Astrologer selectedAstrology;
        /// <summary>
        /// Product id copied from SelectedAstrology in GetSelectedAstrology and sent as ProdId in
        /// both payment payloads.
        /// </summary>
        private string strProdId;
        private AstrologyHoroscope _selectedAstrologyHoroscope1;
        private AstrologyHoroscope selectedAstrologyHoroscope2;
        /// <summary>
        /// Raw text of the place-of-birth entries. Their setters also write the text into the
        /// matching horoscope's Pob and refresh the suggestion lists.
        /// </summary>
        private string strPlaceOfBirth1;
        private string strPlaceOfBirth2;
        /// <summary>
        /// Suggestion picked from LstCity1 or LstCity2. When it is non-empty it overrides the typed
        /// text in the horoscope's Pob.
        /// </summary>
        private string selectedPOB1;
        private string selectedPOB2;
        private string labelCashColor;
        private string strSelectedAstrology;
        private string labelCreditColor;
        /// <summary>
        /// Label text of a mobile field. It is compared with Label.MaleMobileNumber and
        /// Label.FemaleMobileNumber to choose the gender-specific error text when the product's
        /// input type is not "1".
        /// </summary>
        private string genderMobileNumber1;
        private string mobileNumber1Error;
        private string genderMobileNumber2;
        private string mobileNumber2Error;

        /// <summary>
        /// Never assigned past its initializer, so the class part of every log message written here
        /// stays empty.
        /// </summary>
        readonly string StrClassName = string.Empty;
        /// <summary>
        /// These collections start empty rather than null, so bindings and LINQ queries over them
        /// work before any service reply arrives.
        /// </summary>
        private ObservableCollection<AstrologyLanguage> lstlanguage = new ObservableCollection<AstrologyLanguage>();
        private ObservableCollection<AstrologyChartStyle> lstChartStyle = new ObservableCollection<AstrologyChartStyle>();
        /// <summary>
        /// Full city list filled by GetCity. It is the source for the place suggestions and for the
        /// place-of-birth check during submit.
        /// </summary>
        private ObservableCollection<AstrologyCity> _lstAllCities = new ObservableCollection<AstrologyCity>();
        /// <summary>
        /// Suggestion lists are replaced whole rather than changed in place, because List&lt;T&gt;
        /// raises no change events and only the property setter notifies the view.
        /// </summary>
        private List<string> _lstCity1 = new List<string>();
        private List<string> _lstCity2 = new List<string>();
        /// <summary>
        /// Captured once at construction, so the upper date limit does not move forward while the
        /// instance lives.
        /// </summary>
        private DateTime maximumDate = DateTime.Today;
        /// <summary>
        /// Case-insensitive prefix filter, sorted with the default string comparer. For example,
        /// text "m" over {"Mumbai", "Delhi", "Madurai"} gives ["Madurai", "Mumbai"].
        /// </summary>
        public Func<string, ICollection<string>, ICollection<string>> SortingAlgorithm { get; } = (text, values) => values.Where(x => x.ToLower().StartsWith(text.ToLower())).OrderBy(x => x).ToList();
        private string strPlaceOfBirthErrorMessage = string.Empty;

        /// <summary>
        /// Titles start as the language and chart-style label resources, and their setters let them
        /// be changed later.
        /// </summary>
        private string languageTitle = Label.Language;
        private string chartTitle = Label.ChartStyle;
        #endregion

        #region Constructor

        /// <summary>
        /// Wires every command, resolves the static service endpoint and creates the first
        /// horoscope. The colours set here match the state IsCreditPayment=false, although that
        /// setter is not run.
        /// </summary>
        public AstrologyViewModel()
        {
            IsCallBtnVisible = Constant.IsAgentLocator;
            CmdShowDescription = new Command(ExecuteShowDescriptionMethod);
            LabelCashColor = "#00A0E3";
            LabelCreditColor = "#cdd7db";
            GetGenderList();
            CmdMakeACall = new Command(ExecuteMakePhoneCallMethod);
            CmdSubmitAstrology = new Command(ExecuteSubmitAstrologyMethod);
            CmdPayAstrology = new Command(ExecutePayAstrologyMethod);
            CmdCashOrCredit = new Command<object>(ExecuteCashOrCreditCommand);
            // Only the first horoscope is created here. SelectedAstrologyHoroscope2 stays null
            // until GetSelectedAstrology runs, so the StrPlaceOfBirth2 and SelectedPOB2 setters
            // need that call first.
            SelectedAstrologyHoroscope1 = new AstrologyHoroscope();
            SelectedAstrologyHoroscope1.IsEnabledCustomerNameEntry = true;
            // The "as" cast gives null when the menu list is missing or is another collection
            // type, and the endpoint then keeps whatever value it already had.
            var list = Constant.MenuServiceList as ObservableCollection<ServiceList>;
            if (list != null)
            {
                if (list.Any(i => i.ServiceName == ServiceName))
                {
                    // Takes the endpoint of the first matching entry; the Any check above
                    // guarantees that FirstOrDefault finds one.
                    ServiceEndPoint = list.FirstOrDefault(i => i.ServiceName == ServiceName).EndPoint;
                }
            }
        }

        #endregion

        #region Get City
        /// <summary>
        /// Fetches every city the service offers and replaces LstAllCities with them. The request
        /// sends credentials only, with no filter, so the whole list comes back in one call and is
        /// filtered locally by the place-of-birth setters.
        /// </summary>
        public async Task GetCity()
        {
            try
            {
                string strData = IsPobFocused2 ? StrPlaceOfBirth2 : StrPlaceOfBirth1;
                var obj = new
                {
                    Credentials = Constant.Credentials
                };

                ZendabexObjectResult<ObservableCollection<AstrologyCity>> result = await GenericService<AstrologyCity>.GetEntityList(ServiceEndPoint + "/GetCity", obj);
                // A null response or null payload leaves the previous city list in place.
                // Exceptions are logged and shown, and nothing is rethrown to the caller.
                if (result != null && result.Result != null)
                {
                    LstAllCities = new ObservableCollection<AstrologyCity>(result.Result);
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetCity()");
                ZendabexMessage.ShowException(ex);
            }
        }
        #endregion

        #region Get Gender List
        /// <summary>
        /// Fills the fixed picker lists. It runs from the constructor, so these lists exist before
        /// the view binds.
        /// </summary>
        private void GetGenderList()
        {
            LstGender = new List<string>
            {
               "Male",
               "Female"
            };
            LstHoroscope = new List<string>
            {
               "Horoscope"
            };
            // Both rows start collapsed, and ShoworHiddenProducts keeps at most one of them
            // expanded at a time.
            HoroscopeDetails = new ObservableCollection<AstrologyHoroscope>
            {
                new AstrologyHoroscope() { Name = "Male", IsVisible = false },
                new AstrologyHoroscope() { Name = "Female", IsVisible = false }
            };
        }
        #endregion

        #region Add Cash /Credit
        /// <summary>
        /// Receives the command parameter as the chosen payment kind. PayType keeps its text, and
        /// IsCreditPayment records whether it is credit.
        /// </summary>
        private void ExecuteCashOrCreditCommand(object obj)
        {
            PayType = obj.ToString();
            // The match is exact and case-sensitive, so "credit" or any other text selects cash.
            // The IsCreditPayment setter also swaps the two label colours.
            IsCreditPayment = obj.ToString() == "Credit";
        }
        #endregion

        #region Execute Submit Astrology
        /// <summary>
        /// Validates both horoscope forms and the language, chart and email selections, and writes
        /// each result to its bound error property. When every check passes for the product's mode,
        /// it replaces the typed places of birth with the city list's spelling and navigates to the
        /// confirmation page.
        /// </summary>
        private async void ExecuteSubmitAstrologyMethod()
        {
            try
            {
                // The loader appears before the busy check, so a repeated tap while busy still
                // shows it briefly; the finally block hides it again.
                UserDialogs.Instance.ShowLoading();
                // Skips the whole submit while another guarded action is running; the finally
                // block still clears the flag after one second.
                if (!IsBusyIndicatorLoading)
                {
                    IsBusyIndicatorLoading = true;
                    // An empty first mobile gets a "required" error. Input type "1" uses the
                    // generic customer text, and other types pick male or female text from
                    // GenderMobileNumber1.
                    if (string.IsNullOrEmpty(SelectedAstrologyHoroscope1.CustomerMobileNo))
                    {
                        if (TempSelectedAstrology.InputType == "1")
                        {
                            MobileNumber1Error = ErrorMessage.CustomerMobileRequired;
                        }
                        else
                        {
                            // If the label matches neither gender, MobileNumber1Error keeps the
                            // value it held before this submit.
                            if (GenderMobileNumber1 == Label.MaleMobileNumber)
                            {
                                MobileNumber1Error = ErrorMessage.MaleMobileRequired;
                            }
                            else if (GenderMobileNumber1 == Label.FemaleMobileNumber)
                            {
                                MobileNumber1Error = ErrorMessage.FemaleMobileRequired;
                            }
                        }
                    }
                    else
                    {
                        MobileNumber1Error = string.Empty;
                    }
                    // Runs after the required check and can overwrite it. "98765" (5 characters)
                    // gets the ten-digit error, while "9876543210" clears it. Only the character
                    // count is tested, so 10 or more characters of any kind pass.
                    if (!string.IsNullOrEmpty(SelectedAstrologyHoroscope1.CustomerMobileNo))
                    {
                        if (SelectedAstrologyHoroscope1.CustomerMobileNo.Length < 10)
                        {
                            if (TempSelectedAstrology.InputType == "1")
                            {
                                MobileNumber1Error = ErrorMessage.CustomerMobileRequiresTenDigits;
                            }
                            else
                            {
                                if (GenderMobileNumber1 == Label.MaleMobileNumber)
                                {
                                    MobileNumber1Error = ErrorMessage.MaleMobileRequiresTenDigits;
                                }
                                else if (GenderMobileNumber1 == Label.FemaleMobileNumber)
                                {
                                    MobileNumber1Error = ErrorMessage.FemaleMobileRequiresTenDigits;
                                }
                            }
                        }
                        else
                        {
                            MobileNumber1Error = string.Empty;
                        }
                    }
                    // The second person's fields are checked in every mode, but for input type "1"
                    // the final condition ignores their errors.
                    if (string.IsNullOrEmpty(SelectedAstrologyHoroscope2.CustomerMobileNo))
                    {
                        if (TempSelectedAstrology.InputType == "1")
                        {
                            MobileNumber2Error = ErrorMessage.CustomerMobileRequired;
                        }
                        else
                        {
                            if (GenderMobileNumber2 == Label.MaleMobileNumber)
                            {
                                MobileNumber2Error = ErrorMessage.MaleMobileRequired;
                            }
                            else if (GenderMobileNumber2 == Label.FemaleMobileNumber)
                            {
                                MobileNumber2Error = ErrorMessage.FemaleMobileRequired;
                            }
                        }
                    }
                    else
                    {
                        MobileNumber2Error = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(SelectedAstrologyHoroscope2.CustomerMobileNo))
                    {
                        if (SelectedAstrologyHoroscope2.CustomerMobileNo.Length < 10)
                        {
                            if (TempSelectedAstrology.InputType == "1")
                            {
                                MobileNumber2Error = ErrorMessage.CustomerMobileRequiresTenDigits;
                            }
                            else
                            {
                                if (GenderMobileNumber2 == Label.MaleMobileNumber)
                                {
                                    MobileNumber2Error = ErrorMessage.MaleMobileRequiresTenDigits;
                                }
                                else if (GenderMobileNumber2 == Label.FemaleMobileNumber)
                                {
                                    MobileNumber2Error = ErrorMessage.FemaleMobileRequiresTenDigits;
                                }
                            }
                        }
                        else
                        {
                            MobileNumber2Error = string.Empty;
                        }
                    }

                    // This only tests for emptiness. Whether the text names a known city is
                    // checked later, once the rest of the form has passed.
                    if (string.IsNullOrEmpty(SelectedAstrologyHoroscope1.Pob))
                    {
                        POB1Error = ErrorMessage.PobRequired;
                    }
                    else
                    {
                        POB1Error = string.Empty;
                    }
                    if (string.IsNullOrEmpty(SelectedAstrologyHoroscope2.Pob))
                    {
                        POB2Error = ErrorMessage.PobRequired;
                    }
                    else
                    {
                        POB2Error = string.Empty;
                    }

                    // Reads LangName from the selected language, so a language must already be
                    // selected. GetLangChartsList selects "Tamil" by default when the service
                    // lists it.
                    if (string.IsNullOrEmpty(SelectedAstrologyLanguage1.LangName))
                    {
                        ErrorLanguage = ErrorMessage.LangNameRequired;
                    }
                    else
                    {
                        ErrorLanguage = string.Empty;
                    }
                    // Same rule for the chart style; GetLangChartsList selects "South Indian" by
                    // default when it is listed.
                    if (string.IsNullOrEmpty(SelectedAstrologyChartStyle1.ChartName))
                    {
                        ErrorChart = ErrorMessage.ChartNameRequired;
                    }
                    else
                    {
                        ErrorChart = string.Empty;
                    }
                    // An empty email is allowed. A non-empty email must match the pattern, which
                    // has only lowercase letters and is tested with the ignore-case option.
                    if (!string.IsNullOrEmpty(SelectedAstrologyHoroscope1.CustomerEmail))
                    {
                        if (!Regex.IsMatch(SelectedAstrologyHoroscope1.CustomerEmail, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase))
                        {
                            ErrorEmail = ErrorMessage.InvalidEmail;
                        }
                        else
                        {
                            ErrorEmail = string.Empty;
                        }
                    }
                    else
                    {
                        ErrorEmail = string.Empty;
                    }

                    // Submission passes only when every check for the selected product's mode is
                    // clear. Input type "1" looks at the first person's fields, mobile and
                    // place-of-birth errors; input type "2" looks at both people's.
                    // Language, chart and email errors count in both modes.
                    if ((SelectedAstrologyHoroscope1.ValidateProperties() && TempSelectedAstrology.InputType == "1"
                        && string.IsNullOrEmpty(MobileNumber1Error) && string.IsNullOrEmpty(POB1Error) &&
                        string.IsNullOrEmpty(ErrorLanguage) && string.IsNullOrEmpty(ErrorChart) && string.IsNullOrEmpty(ErrorEmail))
                        || (SelectedAstrologyHoroscope2.ValidateProperties() && TempSelectedAstrology.InputType == "2"
                        && SelectedAstrologyHoroscope1.ValidateProperties() && string.IsNullOrEmpty(MobileNumber1Error) && string.IsNullOrEmpty(POB1Error)
                        && string.IsNullOrEmpty(MobileNumber2Error) && string.IsNullOrEmpty(POB2Error) &&
                        string.IsNullOrEmpty(ErrorLanguage) && string.IsNullOrEmpty(ErrorChart) && string.IsNullOrEmpty(ErrorEmail)))
                    {
                        // Matches while ignoring case and surrounding spaces, so an entry of "
                        // chennai " matches a PlaceName of "Chennai". With no match it sets the
                        // error and returns, and the finally block still hides the loader and
                        // clears the busy flag.
                        if (!LstAllCities.Any(i => i.PlaceName.ToLower().Equals(SelectedAstrologyHoroscope1.Pob.Trim().ToLower())))
                        {
                            POB1Error = ErrorMessage.InvalidPOB;
                            return;
                        }
                        // Replaces the typed text with the list's spelling, so the payment request
                        // later sends that exact PlaceName.
                        SelectedAstrologyHoroscope1.Pob = LstAllCities.FirstOrDefault(i => i.PlaceName.ToLower().Equals(SelectedAstrologyHoroscope1.Pob.Trim().ToLower())).PlaceName;
                        POB1Error = string.Empty;

                        // The second place is only checked and replaced for two-person products.
                        if (TempSelectedAstrology.InputType == "2")
                        {
                            if (!LstAllCities.Any(i => i.PlaceName.ToLower().Equals(SelectedAstrologyHoroscope2.Pob.Trim().ToLower())))
                            {
                                POB2Error = ErrorMessage.InvalidPOB;
                                return;
                            }
                            SelectedAstrologyHoroscope2.Pob = LstAllCities.FirstOrDefault(i => i.PlaceName.ToLower().Equals(SelectedAstrologyHoroscope2.Pob.Trim().ToLower())).PlaceName;
                            POB2Error = string.Empty;
                        }


                        // Navigation happens by message. The page title and this view model go to
                        // the recipient registered for the NavigationWithObject token, so the
                        // confirmation page works with the same state.
                        object[] payload = { "Astrology Confirmation Details", this };
                        Messenger.Default.Send(payload, Constant.NavigationWithObject);
                    }
                    else
                    {
                        // Field errors set above stay visible next to the generic message.
                        ZendabexMessage.ShowInformation(ErrorMessage.FillAllFields);
                    }
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecutePayAstrologyMethod()");
                ZendabexMessage.ShowException(ex);
            }

            finally
            {
                // Runs on every exit, including the early returns. The one-second wait keeps the
                // busy flag set a little longer, so quick repeated taps are still skipped.
                UserDialogs.Instance.HideLoading();
                await Task.Delay(1000);
                IsBusyIndicatorLoading = false;
            }

        }
        #endregion

        #region Execute Pay Astrology

        /// <summary>
        /// Posts the payment to ServiceEndPoint + "/Pay" using the horoscope data that submit has
        /// already validated. A returned History navigates to the payment status page; otherwise
        /// the server's message, if any, is shown.
        /// </summary>
        private async void ExecutePayAstrologyMethod(object obj)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                if (!IsBusyIndicatorLoading)
                {
                    IsBusyIndicatorLoading = true;
                    // A null email is sent as an empty string, and schema2 reads this same field
                    // below.
                    if (string.IsNullOrEmpty(SelectedAstrologyHoroscope1.CustomerEmail))
                    {
                        SelectedAstrologyHoroscope1.CustomerEmail = string.Empty;
                    }
                    // Payload for the first person. IsCreditPayment is sent as 1 or 0, and
                    // Operator is the ASTROLOGY member of Operators cast to int.
                    var schema1 = new
                    {
                        MobileNumber = SelectedAstrologyHoroscope1.CustomerMobileNo,
                        Name = SelectedAstrologyHoroscope1.CustomerName,
                        CustId = SelectedAstrologyHoroscope1.CustomerId,
                        Email = SelectedAstrologyHoroscope1.CustomerEmail,
                        Gender = SelectedAstrologyHoroscope1.Gender,
                        Dob = SelectedAstrologyHoroscope1.StrDob,
                        Tob = SelectedAstrologyHoroscope1.StrTob,
                        Pob = SelectedAstrologyHoroscope1.Pob,
                        LngId = SelectedAstrologyHoroscope1.LangId,
                        ChartId = SelectedAstrologyHoroscope1.ChartId,
                        Operator = (int)Operators.ASTROLOGY,
                        ProdId = StrProdId,
                        IsCreditPayment = IsCreditPayment ? 1 : 0
                    };
                    // The second person's payload takes its email, language and chart from the
                    // first horoscope. The language and chart setters write their ids only into
                    // SelectedAstrologyHoroscope1.
                    var schema2 = new
                    {
                        MobileNumber = SelectedAstrologyHoroscope2.CustomerMobileNo,
                        Name = SelectedAstrologyHoroscope2.CustomerName,
                        CustId = SelectedAstrologyHoroscope2.CustomerId,
                        Email = SelectedAstrologyHoroscope1.CustomerEmail,
                        Gender = SelectedAstrologyHoroscope2.Gender,
                        Dob = SelectedAstrologyHoroscope2.StrDob,
                        Tob = SelectedAstrologyHoroscope2.StrTob,
                        Pob = SelectedAstrologyHoroscope2.Pob,
                        LngId = SelectedAstrologyHoroscope1.LangId,
                        ChartId = SelectedAstrologyHoroscope1.ChartId,
                        Operator = (int)Operators.ASTROLOGY,
                        ProdId = StrProdId,
                        IsCreditPayment = IsCreditPayment ? 1 : 0
                    };
                    object obj1 = new object();
                    // Input type "1" sends only Astrology. Any other value sends both people,
                    // under Astrology and Astrology1.
                    if (TempSelectedAstrology.InputType == "1")
                    {
                        obj1 = new { Credentials = Constant.Credentials, Astrology = schema1 };
                    }
                    else
                    {
                        obj1 = new { Credentials = Constant.Credentials, Astrology = schema1, Astrology1 = schema2 };
                    }

                    ZendabexObjectResult<History> result1 = await GenericService<History>.Post(ServiceEndPoint + "/Pay", obj1);
                    if (result1 != null && result1.Result != null)
                    {
                        // Success navigates to the payment status page with the returned History,
                        // using the same messenger token as the other page changes.
                        object[] payload = { "Payment Status", result1.Result };
                        Messenger.Default.Send(payload, Constant.NavigationWithObject);
                    }
                    else
                    {
                        // On failure the server message is shown only when one came back. The
                        // shared Constant.IsProcessBusy flag is cleared as well.
                        UserDialogs.Instance.HideLoading();
                        if (result1 != null && !string.IsNullOrEmpty(result1.Message))
                        {
                            ZendabexMessage.ShowInformation(result1.Message);
                        }
                        Constant.IsProcessBusy = false;
                    }
                }
                // Reached after both outcomes. The busy flag stays set for one more second after
                // the loader hides.
                UserDialogs.Instance.HideLoading();
                await Task.Delay(1000);
                IsBusyIndicatorLoading = false;
            }
            catch (Exception ex)
            {
                // Unlike the normal path, an exception clears the busy flag at once, with no
                // delay.
                UserDialogs.Instance.HideLoading();
                IsBusyIndicatorLoading = false;
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ExecutePayAstrologyMethod()");
                ZendabexMessage.ShowException(ex);
            }
        }
        #endregion

        #region Get Langs/ChartsList
        /// <summary>
        /// Loads the language and chart-style lists for the selected product and picks default
        /// entries. As an async void method it cannot be awaited, so GetSelectedAstrology navigates
        /// before these lists arrive.
        /// </summary>
        private async void GetLangChartsList()
        {
            try
            {
                // Reads SelectedAstrology.ProdId, so it needs a selected product;
                // GetSelectedAstrology calls it only after its own null check.
                var Schema = new { ProdId = SelectedAstrology.ProdId };
                var obj = new { Credentials = Constant.Credentials, Astrology = Schema };
                UserDialogs.Instance.ShowLoading();
                ZendabexObjectResult<AstrologyLanguageChart> result = await GenericService<AstrologyLanguageChart>.Post(ServiceEndPoint + "/GetLang", obj);
                if (result != null && result.Result != null)
                {
                    LstLanguage = new ObservableCollection<AstrologyLanguage>(result.Result.Language);
                    LstChartStyle = new ObservableCollection<AstrologyChartStyle>(result.Result.ChartStyle);
                    // The defaults are set on the UI thread. FirstOrDefault gives null when a name
                    // is absent, and the setters then leave the horoscope's LangId or ChartId
                    // unchanged.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        SelectedAstrologyLanguage1 = LstLanguage.FirstOrDefault(i => i.LangName.Equals("Tamil"));
                        SelectedAstrologyChartStyle1 = LstChartStyle.FirstOrDefault(i => i.ChartName.Equals("South Indian"));
                    });
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetLangChartsList()");
                ZendabexMessage.ShowException(ex);
            }
        }
        #endregion

        #region Get Astrology List

        /// <summary>
        /// Fetches the product list. Both product collections are reset first, so the view is empty
        /// while loading and stays empty if the call fails or returns nothing.
        /// </summary>
        public async Task GetAstrologyList()
        {
            try
            {
                PrimaryEntityCollection = new ObservableCollection<Astrologer>();
                PrimaryEntityList = new List<Astrologer>();
                var obj = new { Credentials = Constant.Credentials };

                ZendabexObjectResult<ObservableCollection<Astrologer>> result = await GenericService<Astrologer>.GetEntityList(ServiceEndPoint + "/GetProduct", obj);
                if (result != null && result.Result != null)
                {
                    // The list and the collection are built from the same result; the collection
                    // is what ExecuteShowDescriptionMethod searches and rebuilds.
                    PrimaryEntityList = new List<Astrologer>(result.Result);
                    PrimaryEntityCollection = new ObservableCollection<Astrologer>(result.Result);
                    // Every product starts collapsed with the "more.png" icon. This matches
                    // ExecuteShowDescriptionMethod, which shows "less.png" only while a
                    // description is expanded.
                    foreach (var astro in PrimaryEntityCollection)
                    {
                        astro.MoreLess = "more.png";
                    }
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetAstrologyList()");
                ZendabexMessage.ShowException(ex);
            }
        }
        #endregion

        #region GetCustomer Name
        /// <summary>
        /// Looks up a customer by mobile number and fills the name and id of one horoscope. When
        /// isMobileNumber1 is false it fills the first horoscope, and when it is true it fills the
        /// second. It uses the fixed "app_server/GetCustomer" path, not ServiceEndPoint.
        /// </summary>
        public async void GetCustomerName(string CustomerMobileNo, bool isMobileNumber1)
        {
            try
            {
                var Schema = new { MobileNumber = CustomerMobileNo };

                var obj = new { Credentials = Constant.Credentials, Customer = Schema };
                UserDialogs.Instance.ShowLoading();

                ZendabexObjectResult<Customer> result = await GenericService<Customer>.Post("app_server/GetCustomer", obj);
                if (result != null && result.Result != null)
                {
                    if (!isMobileNumber1)
                    {
                        SelectedAstrologyHoroscope1.CustomerName = result.Result.CustomerName;
                        // Convert.ToInt64 throws on a value it cannot convert, and that case lands
                        // in the catch block with the loader hidden.
                        SelectedAstrologyHoroscope1.CustomerId = Convert.ToInt64(result.Result.CustomerId);
                    }
                    else
                    {
                        SelectedAstrologyHoroscope2.CustomerName = result.Result.CustomerName;
                        SelectedAstrologyHoroscope2.CustomerId = Convert.ToInt64(result.Result.CustomerId);
                    }
                    // A known customer with a name locks the name entry and sends Label.Dob to
                    // recipients registered for the Label.Astrology token.
                    if (!string.IsNullOrEmpty(result.Result.CustomerName))
                    {
                        if (!isMobileNumber1)
                        {
                            if (SelectedAstrologyHoroscope1.IsEnabledCustomerNameEntry)
                            {
                                SelectedAstrologyHoroscope1.IsEnabledCustomerNameEntry = false;
                            }
                        }
                        else
                        {
                            if (SelectedAstrologyHoroscope2.IsEnabledCustomerNameEntry)
                            {
                                SelectedAstrologyHoroscope2.IsEnabledCustomerNameEntry = false;
                            }
                        }

                        Messenger.Default.Send(Label.Dob, Label.Astrology);
                    }
                    else
                    {
                        // A result with an empty name clears the name, and the entry's enabled
                        // state stays as it was.
                        if (!isMobileNumber1)
                        {
                            SelectedAstrologyHoroscope1.CustomerName = string.Empty;
                        }
                        else
                        {
                            SelectedAstrologyHoroscope2.CustomerName = string.Empty;
                        }

                    }
                }
                else
                {
                    // With no customer found it sends Label.Customer_Name on the same token and
                    // re-enables the name entry, so the name can be typed.
                    Messenger.Default.Send(Label.Customer_Name, Label.Astrology);

                    if (!isMobileNumber1)
                    {
                        SelectedAstrologyHoroscope1.IsEnabledCustomerNameEntry = true;
                    }
                    else
                    {
                        SelectedAstrologyHoroscope2.IsEnabledCustomerNameEntry = true;
                    }
                    if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        ZendabexMessage.ShowInformation(result.Message);
                    }
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetCustomerName()");
                ZendabexMessage.ShowException(ex);
            }
        }
        #endregion

        #region Astrology_Method
        /// <summary>
        /// Accordion over HoroscopeDetails. With rows Male and Female: tapping Male expands it;
        /// tapping Female collapses Male and expands Female; tapping Female again collapses it, and
        /// a further tap expands it again.
        /// </summary>
        public void ShoworHiddenProducts(AstrologyHoroscope astrologyHoroscope)
        {
            if (_oldhoroscopedetails == astrologyHoroscope)
            {
                astrologyHoroscope.IsVisible = !astrologyHoroscope.IsVisible;
                UpdateProducts(astrologyHoroscope);
            }
            else
            {
                if (_oldhoroscopedetails != null)
                {
                    _oldhoroscopedetails.IsVisible = false;
                    UpdateProducts(_oldhoroscopedetails);

                }
                astrologyHoroscope.IsVisible = true;
                UpdateProducts(astrologyHoroscope);
            }
            _oldhoroscopedetails = astrologyHoroscope;
        }
        /// <summary>
        /// Removing and reinserting the item at the same index raises collection change events, so
        /// the bound list redraws that row with its new IsVisible. The item must already be in
        /// HoroscopeDetails: otherwise IndexOf returns -1 and Insert throws.
        /// </summary>
        private void UpdateProducts(AstrologyHoroscope astrolo)
        {
            var index = HoroscopeDetails.IndexOf(astrolo);
            HoroscopeDetails.Remove(astrolo);
            HoroscopeDetails.Insert(index, astrolo);
        }
        /// <summary>
        /// The command parameter is the product id and is compared through ToString. The icon
        /// follows the state before the flip: a collapsed item (IsDescriptionVisible false) gets
        /// "less.png" and becomes expanded.
        /// </summary>
        private void ExecuteShowDescriptionMethod(object obj)
        {
            Astrologer SelectedItem = PrimaryEntityCollection.FirstOrDefault(i => i.ProdId.Equals(obj.ToString()));
            if (SelectedItem.IsDescriptionVisible)
            {
                SelectedItem.MoreLess = "more.png";
            }
            else
            {
                SelectedItem.MoreLess = "less.png";
            }
            SelectedItem.IsDescriptionVisible = !SelectedItem.IsDescriptionVisible;
            // Wraps the same items in a new collection; assigning it raises the property change,
            // so the view reads the list again.
            PrimaryEntityCollection = new ObservableCollection<Astrologer>(PrimaryEntityCollection);
        }
        #endregion

        #region Make a Phone Call Method
        /// <summary>
        /// Only shows a message built from Message.AgentRequest and Label.Recharge. The finally
        /// block hides the loader whether or not the dialog succeeded.
        /// </summary>
        public async void ExecuteMakePhoneCallMethod()
        {
            try
            {
                await ZendabexMessage.ShowMessage(string.Format(Message.AgentRequest, Label.Recharge), Message.StrMessage, "Ok");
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
        #endregion

        #region Execute Selected Astrology Method
        /// <summary>
        /// Runs when SelectedAstrology is set. It copies the product into TempSelectedAstrology,
        /// sets which sections are visible, resets both horoscope forms and the place fields,
        /// starts loading languages and charts, and navigates to the details page.
        /// </summary>
        public async void GetSelectedAstrology()
        {
            try
            {
                if (!IsBusyIndicatorLoading)
                {
                    IsBusyIndicatorLoading = true;
                    if (PrimaryEntityCollection != null)
                    {
                        if (PrimaryEntityCollection.Count > 0)
                        {
                            if (SelectedAstrology != null)
                            {
                                // TempSelectedAstrology's InputType later drives validation in
                                // submit and the payload shape in pay.
                                TempSelectedAstrology = new Astrologer();
                                TempSelectedAstrology = SelectedAstrology;
                                // Input type "2" shows both data sections and hides the gender
                                // pickers. Any other value shows one section and the first gender
                                // picker, and IsVisibleGender2 is left as it was.
                                if (SelectedAstrology.InputType == "2")
                                {
                                    IsSingleDataVisible = true;
                                    IsMultiDataVisible = true;
                                    IsVisibleGender1 = false;
                                    IsVisibleGender2 = false;
                                }
                                else
                                {
                                    IsSingleDataVisible = true;
                                    IsMultiDataVisible = false;
                                    IsVisibleGender1 = true;
                                }
                                // New horoscope objects wipe earlier entries. They must exist
                                // before the place fields are reset, because those setters write
                                // into them.
                                SelectedAstrologyHoroscope1 = new AstrologyHoroscope();
                                SelectedAstrologyHoroscope2 = new AstrologyHoroscope();
                                SelectedAstrologyHoroscope1.IsEnabledCustomerNameEntry = true;
                                SelectedAstrologyHoroscope2.IsEnabledCustomerNameEntry = true;
                                StrPlaceOfBirthErrorMessage = string.Empty;
                                StrPlaceOfBirth1 = string.Empty;
                                StrPlaceOfBirth2 = string.Empty;
                                StrSelectedAstrology = SelectedAstrology.ProdName;
                                StrProdId = SelectedAstrology.ProdId;
                                // Not awaited, so the lists and default selections fill in after
                                // the page has been sent.
                                GetLangChartsList();
                                object[] param = { "Astrology Details", this };
                                Messenger.Default.Send(param, Constant.NavigationWithObject);
                                // Set after navigation on the new first horoscope, so the date
                                // text starts empty.
                                SelectedAstrologyHoroscope1.StrDob = string.Empty;
                            }
                        }
                    }
                }
                // The busy flag stays set for a second after selection, which also blocks submit
                // and pay during that time.
                await Task.Delay(1000);
                IsBusyIndicatorLoading = false;
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - GetSelectedAstrology()");
                ZendabexMessage.ShowException(ex);
            }

        }
        #endregion

        #region Properties



        public Command CmdShowDescription { get; set; }

        public Command CmdCashOrCredit { get; set; }

        public Command CmdPayAstrology { get; set; }

        /// <summary>
        /// Each RaisePropertyChanged string must match its property's name exactly for bindings to
        /// update.
        /// </summary>
        public Command CmdSubmitAstrology
        {
            get
            {
                return cmdSubmitAstrology;
            }
            set
            {
                cmdSubmitAstrology = value;
                RaisePropertyChanged("CmdSubmitAstrology");
            }
        }

        /// <summary>
        /// Holds the product being filled in. Submit and pay read its InputType, so it must be set,
        /// via GetSelectedAstrology, before either runs.
        /// </summary>
        public Astrologer TempSelectedAstrology
        {
            get
            {
                return tempSelectedAstrology;
            }
            set
            {
                tempSelectedAstrology = value;
                RaisePropertyChanged("TempSelectedAstrology");
            }
        }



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


        public ObservableCollection<AstrologyLanguage> LstLanguage
        {
            get
            {
                return lstlanguage;
            }
            set
            {
                lstlanguage = value;
                RaisePropertyChanged("LstLanguage");
            }
        }

        /// <summary>
        /// Besides storing the selection, the setter copies LangId into the first horoscope only. A
        /// null selection leaves the old id in place. It relies on SelectedAstrologyHoroscope1
        /// being non-null, which the constructor ensures.
        /// </summary>
        public AstrologyLanguage SelectedAstrologyLanguage1
        {
            get
            {
                return selectedAstrologyLanguage1;
            }
            set
            {
                selectedAstrologyLanguage1 = value;
                if (SelectedAstrologyLanguage1 != null)
                {
                    SelectedAstrologyHoroscope1.LangId = SelectedAstrologyLanguage1.LangId;
                }
                RaisePropertyChanged("SelectedAstrologyLanguage1");
            }
        }


        public ObservableCollection<AstrologyChartStyle> LstChartStyle
        {
            get
            {
                return lstChartStyle;
            }
            set
            {
                lstChartStyle = value;
                RaisePropertyChanged("LstChartStyle");
            }
        }

        /// <summary>
        /// Same pattern as the language: ChartId goes into the first horoscope only, and null
        /// changes nothing.
        /// </summary>
        public AstrologyChartStyle SelectedAstrologyChartStyle1
        {
            get
            {
                return selectedAstrologyChartStyle1;
            }
            set
            {
                selectedAstrologyChartStyle1 = value;
                if (SelectedAstrologyChartStyle1 != null)
                {
                    SelectedAstrologyHoroscope1.ChartId = SelectedAstrologyChartStyle1.ChartId;
                }
                RaisePropertyChanged("SelectedAstrologyChartStyle1");

            }
        }

        public List<string> LstGender { get; set; }

        public List<string> LstHoroscope { get; set; }


        /// <summary>
        /// Plain auto-property. Replacing the collection raises no change event, so the view sees
        /// only changes made inside the existing collection.
        /// </summary>
        public ObservableCollection<AstrologyHoroscope> HoroscopeDetails { get; set; }

        public ObservableCollection<AstrologyCity> LstAllCities
        {
            get
            {
                return _lstAllCities;
            }
            set
            {
                _lstAllCities = value;
                RaisePropertyChanged("LstAllCities");
            }
        }

        public List<string> LstCity1
        {
            get
            {
                return _lstCity1;
            }
            set
            {
                _lstCity1 = value;
                RaisePropertyChanged("LstCity1");
            }
        }
        public List<string> LstCity2
        {
            get
            {
                return _lstCity2;
            }
            set
            {
                _lstCity2 = value;
                RaisePropertyChanged("LstCity2");
            }
        }

        public DateTime MaximumDate
        {
            get
            {
                return maximumDate;
            }
            set
            {
                maximumDate = value;
                RaisePropertyChanged("MaximumDate");
            }
        }

        /// <summary>
        /// Starts from Constant.IsAgentLocator in the constructor.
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

        public bool IsPobFocused2
        {
            get
            {
                return isPobFocused2;
            }
            set
            {
                isPobFocused2 = value;
                RaisePropertyChanged("IsPobFocused2");
            }
        }

        /// <summary>
        /// Assigning the value also swaps the two label colours, so the chosen option always shows
        /// the first colour and the other option the second.
        /// </summary>
        public bool IsCreditPayment
        {
            get
            {
                return _isCreditPayment;
            }
            set
            {
                _isCreditPayment = value;
                LabelCreditColor = IsCreditPayment ? "#00A0E3" : "#cdd7db";
                LabelCashColor = IsCreditPayment ? "#cdd7db" : "#00A0E3";
                RaisePropertyChanged("IsCreditPayment");
            }
        }

        public bool IsVisibleGender1
        {
            get
            {
                return isVisibleGender1;
            }
            set
            {
                isVisibleGender1 = value;
                RaisePropertyChanged("IsVisibleGender1");
            }
        }

        public bool IsVisibleGender2
        {
            get
            {
                return isVisibleGender2;
            }
            set
            {
                isVisibleGender2 = value;
                RaisePropertyChanged("IsVisibleGender2");
            }
        }

        public string StrPlaceOfBirthErrorMessage
        {
            get
            {
                return strPlaceOfBirthErrorMessage;
            }
            set
            {
                strPlaceOfBirthErrorMessage = value;
                RaisePropertyChanged("StrPlaceOfBirthErrorMessage");
            }
        }

        public bool IsSingleDataVisible
        {
            get
            {
                return _isSingleDataVisible;
            }
            set
            {
                _isSingleDataVisible = value;
                RaisePropertyChanged("IsSingleDataVisible");
            }
        }

        public string LanguageTitle
        {
            get
            {
                return languageTitle;
            }
            set
            {
                languageTitle = value;
                RaisePropertyChanged("LanguageTitle");
            }
        }

        public string ErrorLanguage
        {
            get
            {
                return errorLanguage;
            }
            set
            {
                errorLanguage = value;
                RaisePropertyChanged("ErrorLanguage");
            }
        }

        public string ChartTitle
        {
            get
            {
                return chartTitle;
            }
            set
            {
                chartTitle = value;
                RaisePropertyChanged("ChartTitle");
            }
        }
        public string ErrorChart
        {
            get
            {
                return errorChart;
            }
            set
            {
                errorChart = value;
                RaisePropertyChanged("ErrorChart");
            }
        }
        public string ErrorEmail
        {
            get
            {
                return errorEmail;
            }
            set
            {
                errorEmail = value;
                RaisePropertyChanged("ErrorEmail");
            }
        }

        public string POB1Error
        {
            get
            {
                return pob1Error;
            }
            set
            {
                pob1Error = value;
                RaisePropertyChanged("POB1Error");
            }
        }
        public string POB2Error
        {
            get
            {
                return pob2Error;
            }
            set
            {
                pob2Error = value;
                RaisePropertyChanged("POB2Error");
            }
        }
        public bool IsMultiDataVisible
        {
            get
            {
                return _isMultiDataVisible;
            }
            set
            {
                _isMultiDataVisible = value;
                RaisePropertyChanged("IsMultiDataVisible");
            }
        }

        /// <summary>
        /// Setting a non-null product starts GetSelectedAstrology before the change is raised;
        /// setting null only stores it.
        /// </summary>
        public Astrologer SelectedAstrology
        {
            get
            {
                return selectedAstrology;
            }
            set
            {
                selectedAstrology = value;
                if (SelectedAstrology != null)
                {
                    GetSelectedAstrology();
                }
                RaisePropertyChanged("SelectedAstrology");
            }
        }

        public string StrProdId
        {
            get
            {
                return strProdId;
            }
            set
            {
                strProdId = value;
                RaisePropertyChanged("StrProdId");
            }
        }



        /// <summary>
        /// Replacing the horoscope object drops everything typed into the old one; the place and
        /// selection setters always write into whichever object is current.
        /// </summary>
        public AstrologyHoroscope SelectedAstrologyHoroscope1
        {
            get
            {
                return _selectedAstrologyHoroscope1;
            }
            set
            {
                _selectedAstrologyHoroscope1 = value;
                RaisePropertyChanged("SelectedAstrologyHoroscope1");
            }
        }

        public AstrologyHoroscope SelectedAstrologyHoroscope2
        {
            get
            {
                return selectedAstrologyHoroscope2;
            }
            set
            {
                selectedAstrologyHoroscope2 = value;
                RaisePropertyChanged("SelectedAstrologyHoroscope2");
            }
        }
        /// <summary>
        /// Writes the typed text straight into the first horoscope's Pob and refreshes the city
        /// suggestions for it.
        /// </summary>
        public string StrPlaceOfBirth1
        {
            get
            {
                return strPlaceOfBirth1;
            }
            set
            {
                // The horoscope's place is set from the field's new text. A selected suggestion
                // also sets it.
                SelectedAstrologyHoroscope1.Pob = value;
                strPlaceOfBirth1 = value;
                // Suggestions refresh only from three characters on, so shorter or empty text
                // leaves LstCity1 as it was. For "che" it gives at most 25 PlaceNames that start
                // with "che" in any case, in list order.
                if (!string.IsNullOrEmpty(StrPlaceOfBirth1))
                {
                    if (StrPlaceOfBirth1.Length > 2)
                    {
                        LstCity1 = LstAllCities.Where(i => i.PlaceName.ToLower().StartsWith(StrPlaceOfBirth1.ToLower())).Select(i => i.PlaceName).Take(25).ToList();

                    }
                }
                RaisePropertyChanged("StrPlaceOfBirth1");
            }
        }
        /// <summary>
        /// Same as StrPlaceOfBirth1 but for the second person. It needs
        /// SelectedAstrologyHoroscope2, which exists only after GetSelectedAstrology.
        /// </summary>
        public string StrPlaceOfBirth2
        {
            get
            {
                return strPlaceOfBirth2;
            }
            set
            {
                SelectedAstrologyHoroscope2.Pob = value;
                strPlaceOfBirth2 = value;
                if (!string.IsNullOrEmpty(StrPlaceOfBirth2))
                {
                    if (StrPlaceOfBirth2.Length > 2)
                    {
                        LstCity2 = LstAllCities.Where(i => i.PlaceName.ToLower().StartsWith(StrPlaceOfBirth2.ToLower())).Select(i => i.PlaceName).Take(25).ToList();

                    }
                }
                RaisePropertyChanged("StrPlaceOfBirth2");
            }
        }

        /// <summary>
        /// A non-empty suggestion becomes the first horoscope's Pob. Clearing it falls back to the
        /// typed text, so Pob always follows the latest of the two.
        /// </summary>
        public string SelectedPOB1
        {
            get
            {
                return selectedPOB1;
            }
            set
            {
                selectedPOB1 = value;
                if (!string.IsNullOrEmpty(SelectedPOB1))
                {
                    SelectedAstrologyHoroscope1.Pob = selectedPOB1;
                }
                else
                {
                    SelectedAstrologyHoroscope1.Pob = StrPlaceOfBirth1;
                }
                RaisePropertyChanged("SelectedPOB1");
            }
        }
        /// <summary>
        /// Mirror of SelectedPOB1 for the second horoscope, with the same fallback to the typed
        /// text.
        /// </summary>
        public string SelectedPOB2
        {
            get
            {
                return selectedPOB2;
            }
            set
            {
                selectedPOB2 = value;
                if (!string.IsNullOrEmpty(SelectedPOB2))
                {
                    SelectedAstrologyHoroscope2.Pob = selectedPOB2;
                }
                else
                {
                    SelectedAstrologyHoroscope2.Pob = StrPlaceOfBirth2;
                }
                RaisePropertyChanged("SelectedPOB2");
            }
        }

        /// <summary>
        /// Raw text of the last cash-or-credit parameter. It raises no change event, and
        /// IsCreditPayment is what the payment request reads.
        /// </summary>
        public string PayType { get; set; }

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

        public string StrSelectedAstrology
        {
            get
            {
                return strSelectedAstrology;
            }
            set
            {
                strSelectedAstrology = value;
                RaisePropertyChanged("StrSelectedAstrology");
            }
        }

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
        /// Compared with the male and female mobile labels during submit to choose the error
        /// wording for the first mobile field.
        /// </summary>
        public string GenderMobileNumber1
        {
            get
            {
                return genderMobileNumber1;
            }
            set
            {
                genderMobileNumber1 = value;
                RaisePropertyChanged("GenderMobileNumber1");
            }
        }

        public string MobileNumber1Error
        {
            get
            {
                return mobileNumber1Error;
            }
            set
            {
                mobileNumber1Error = value;
                RaisePropertyChanged("MobileNumber1Error");
            }
        }

        /// <summary>
        /// Plays the same role for the second mobile field and MobileNumber2Error.
        /// </summary>
        public string GenderMobileNumber2
        {
            get
            {
                return genderMobileNumber2;
            }
            set
            {
                genderMobileNumber2 = value;
                RaisePropertyChanged("GenderMobileNumber2");
            }
        }

        public string MobileNumber2Error
        {
            get
            {
                return mobileNumber2Error;
            }
            set
            {
                mobileNumber2Error = value;
                RaisePropertyChanged("MobileNumber2Error");
            }
        }
        #endregion
    }
}
