/*
 * Code-behind for a Xamarin.Forms tabbed page that collects a customer's details and a
 * government-exam selection, bound to a GovtJobsViewModel created in the constructor. The
 * constructor links entry Completed events into a focus chain and tracks tab changes. While the
 * page is visible it listens on the MvvmLight messenger for field labels and focuses the matching
 * control. Tap handlers ask the view model to load each dependent list (categories, exams,
 * subjects) once the earlier selections exist. The back button either sends a navigation message
 * or resets the form.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Resources;
using jalleLio.Resources.LabelResources;
using LabelResources = jalleLio.Resources.LabelResources;
using GARVANEX.ViewModel;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using jalleLio.Domain.Entities;
using jalleLio.Domain.Enum;
using jalleLio.Common;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GovtJobs : TabbedPage
    {

        #region "Variables and Properties"
        #region "String Variables"
        /// <summary>
        /// Runtime type name, used as the class part of every logged exception message.
        /// </summary>
        string StrClassName = string.Empty;
        #endregion "String Variables"
        #region "Integer variables"
        /// <summary>
        /// Static, so it is shared by all instances of this page; each new page resets it to 0.
        /// </summary>
        public static int flag;
        #endregion "Integer variables"

        #endregion
        #region "Constructor"
        GovtJobsViewModel govtJobsViewModel;
        public GovtJobs()
        {
            // Set before the try block so the catch handler can include the class name in its log
            // entry.
            StrClassName = this.GetType().Name;
            try
            {
                InitializeComponent();
                NavigationPage.SetBackButtonTitle(this, "Back");

                this.govtJobsViewModel = new GovtJobsViewModel();
                this.BindingContext = this.govtJobsViewModel;

                // Toolbar items declared for the page are kept only when Constant.IsAgentLocator
                // is true.
                if (!Constant.IsAgentLocator)
                {
                    ToolbarItems.Clear();
                }
                flag = 0;

                // Stores the selected tab index in Constant.IndexOfGovtJobTab. Each time the
                // History tab is selected it gets a new HistoryViewModel for the GovtJob service
                // type, replacing any earlier one.
                CurrentPageChanged += (sender, e) => 
                {
                   Constant.IndexOfGovtJobTab =  Children.IndexOf(this.CurrentPage);
                     
                    if (this.CurrentPage.GetType() == typeof(History))
                    {
                        this.CurrentPage.BindingContext = new HistoryViewModel(ServiceType.GovtJob);
                    }
                };

                // Finishing the email entry runs the submit button's bound command with a null
                // parameter, as if the button were pressed.
                TxtEmail.Completed += (s, e) => 
                {
                    BtnSubmit.Command.Execute(null);
                };

                IsBusy = true;

                TxtCustomerName.IsEnabled = true;

                TxtMobileNo.TextChanged += TxtMobileNo_TextChanged;

                // Completed events move focus forward: name, then password, then re-enter
                // password, then the exam-medium picker.
                TxtCustomerName.Completed += (sender, e) =>
                {
                    TxtPassword.Focus();
                };

                TxtPassword.Completed += (sender, e) =>
                {
                    TxtReEnterPassword.Focus();
                };

                TxtReEnterPassword.Completed += (sender, e) =>
                {
                    PckrMediumOfExam.Focus();
                };
            }
            catch(Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - GovtJobs()");
                ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Any edit to the mobile number clears the customer name and makes it editable again, so a
        /// name fetched for an earlier number does not stay.
        /// </summary>
        private void TxtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            TxtCustomerName.IsEnabled = true;
            TxtCustomerName.Text = string.Empty;
        }
        #endregion

        #region "Events and methods"
        protected override void OnAppearing()
        {
            base.OnAppearing();
                       
            // Only string messages sent with the Govt_Job_Exam label as token reach
            // ReceivedMessage, and only while the page is visible.
            Messenger.Default.Register<string>(this, LabelResources.Label.Govt_Job_Exam, ReceivedMessage);
        }

        protected override void OnDisappearing()
        {
            // Removes every string registration for this page, so a hidden page stops moving
            // focus.
            Messenger.Default.Unregister<string>(this);
        }

        /// <summary>
        /// An empty number does nothing. A number that is not exactly 10 characters, such as
        /// "98765" (5), clears the name and focuses it for manual entry. A 10-character number
        /// locks the name field while the view model looks the name up.
        /// </summary>
        private void TxtMobileNo_Completed(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(TxtMobileNo.Text))
            {
                if (TxtMobileNo.Text.Length != 10)
                {
                    TxtCustomerName.Text = string.Empty;
                    TxtCustomerName.IsEnabled = true;
                    TxtCustomerName.Focus();
                    return;
                }

                TxtCustomerName.IsEnabled = false;

                if (govtJobsViewModel != null)
                {
                    govtJobsViewModel.GetCustomerName();
                }
            }
        }

        /// <summary>
        /// The message is a field label, compared against the labels in order; the first match
        /// moves focus there and returns. The Amount label focuses the submit button.
        /// </summary>
        private void ReceivedMessage(string focusMsg)
        {
            if (focusMsg == LabelResources.Label.Customer_Name)
            {
                TxtCustomerName.Text = string.Empty;
                TxtCustomerName.IsEnabled = true;
                TxtCustomerName.Focus();
                return;
            }
            
            if (focusMsg == LabelResources.Label.Password)
            {
                TxtPassword.Focus();
                return;
            }

            if (focusMsg == LabelResources.Label.MediumOfExam)
            {
                PckrMediumOfExam.Focus();
                return;
            }
            

            if (focusMsg == LabelResources.Label.Plan)
            {
                PckrPlan.Focus();
                return;
            }

            if (focusMsg == LabelResources.Label.ExamCategory)
            {
                if (this.govtJobsViewModel != null)
                {
                    // The picker gets a new ObservableCollection copied from LstExamCategory, so
                    // it shows the list as it stands when the message arrives.
                    PckrExamCategory.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<ExamCategory>(this.govtJobsViewModel.LstExamCategory);
                    PckrExamCategory.Focus();
                    return;
                }
            }

            if (focusMsg == LabelResources.Label.Exam)
            {
                PckrExam.Focus();
                return;
            }

            if (focusMsg == LabelResources.Label.Subject)
            {
                PckrSubject.Focus();
                return;
            }

            if (focusMsg == LabelResources.Label.Amount)
            {
                BtnSubmit.Focus();
            }
        }

        private void TxtMedium_Tapped(object sender, EventArgs e)
        {
            PckrMediumOfExam.Focus();
        }

        private void TxtPlan_Tapped(object sender, EventArgs e)
        {
            PckrPlan.Focus();
        }

        /// <summary>
        /// Categories are requested only after a plan is selected.
        /// </summary>
        private void TxtExamCategory_Tapped(object sender, EventArgs e)
        {
            if (this.govtJobsViewModel != null && this.govtJobsViewModel.SelectedPlan != null)
            {
                govtJobsViewModel.GetCategoriesList();
            }
        }

        /// <summary>
        /// Exams are requested only after an exam category is selected.
        /// </summary>
        private void TxtExam_Tapped(object sender, EventArgs e)
        {
            if (this.govtJobsViewModel != null && this.govtJobsViewModel.SelectedExamCategory != null)
            {
                govtJobsViewModel.GetExamsList();
            }
        }

        private void TxtSubject_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Subjects need all four earlier choices: medium, plan, exam category and exam.
                if (this.govtJobsViewModel != null && this.govtJobsViewModel.SelectedMedium != null && this.govtJobsViewModel.SelectedPlan != null && this.govtJobsViewModel.SelectedExamCategory != null && this.govtJobsViewModel.SelectedExam != null)
                {
                    govtJobsViewModel.GetSubjectsList();
                }
            }
            catch(Exception ex)
            {

                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Medium - TxtSubject_Tapped()");
                ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Choosing a medium moves focus to the plan picker; clearing the text leaves focus where
        /// it is.
        /// </summary>
        private void TxtMedium_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                PckrPlan.Focus();
            }
        }
        private void TxtPlan_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                if (this.govtJobsViewModel != null)
                {
                    var x = this.govtJobsViewModel.SelectedPlan;
                }
            }
        }

        private void TxtExamCategory_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        
        private void TxtExam_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                if (govtJobsViewModel != null)
                {
                    // Once an exam is chosen, scrolls without animation until the email entry sits
                    // at the top of the view; the returned task is not awaited.
                    ScrollGovtExam.ScrollToAsync(TxtEmail, ScrollToPosition.Start, false);
                }
            }
        }

        private void TxtSubject_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the platform does not pop the page.
        /// When the valid-only section is hidden, it sends "Master" with the "NavigationModel"
        /// token. Otherwise it hides that section, turns off the upgrade-only and payment-method
        /// states, clears the email and re-enables its entry, and stays on the page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var viewmodel = this.BindingContext as GovtJobsViewModel;
            if (!viewmodel.IsVisibleWhenValid)
            {
                Messenger.Default.Send<string>("Master", "NavigationModel");
            }
            else
            {
                viewmodel.IsVisibleWhenValid = false;
                viewmodel.IsVisibleOnlyForUpgrade = false;
                viewmodel.IsPayMethodEnabled = false;
                viewmodel.SelectedEntity.CustomerEmail = string.Empty;
                viewmodel.IsEmailEntryEnabled = true;

                GovtJobsViewModel st = new GovtJobsViewModel();
            }
            
            return true;
        }
        #endregion
    }
}
