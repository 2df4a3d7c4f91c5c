using System;
using jalleLio.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVANEX.ViewModel;
using jalleLio.Resources.LabelResources;
using Zendabex.Mvvm.ViewModels;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using jalleLio.Domain.Enum;

using jalleLio.Domain.Entities;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolrivikSupportTicket : TabbedPage
    {
        #region Declaration Section

        /// <summary>
        /// The str class name
        /// </summary>
        string StrClassName = string.Empty;

        #endregion Declaration Section

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SolrivikSupportTicket"/> class.
        /// </summary>
        public SolrivikSupportTicket()
        {
            InitializeComponent();

            StrClassName = this.GetType().Name;

            BindingContext = new SolrivikSupportTicketViewModel();

            // Toolbar items from the XAML are kept only when IsAgentLocator is set.
            if (!jalleLio.Common.Constant.IsAgentLocator)
            {
                ToolbarItems.Clear();
            }

            // Leaving the form tab resets every field it binds, so coming back always starts an
            // empty ticket, with no selections, no mobile error and no attached image.
            this.CurrentPageChanged += (sender, e) =>
            {
                // The History tab gets a fresh HistoryViewModel for tickets each time it is shown,
                // so its list is rebuilt on every visit rather than kept from the last one.
                if (this.CurrentPage.GetType() == typeof(History))
                {
                    (this.CurrentPage as History).BindingContext = new HistoryViewModel(ServiceType.Ticket);
                }
                else
                {
                    try
                    {
                        // This is the view model set in the constructor; the cast is null only if
                        // something else replaces BindingContext.
                        SolrivikSupportTicketViewModel viewModel = this.BindingContext as SolrivikSupportTicketViewModel;
                        // A new entity also drops the validation errors bound through
                        // SelectedEntity.Errors, since they belong to the replaced object.
                        viewModel.SelectedEntity = new jalleLio.Domain.Entities.SolrivikSupportTicket();
                        viewModel.SelectedSolrivikSupportTicketType = null;
                        viewModel.SelectedSolrivikSupportClassification = null;
                        viewModel.StrMobileNumberError = string.Empty;
                        // The picker titles go back to their default labels.
                        viewModel.StrTicketTypeTitle = jalleLio.Resources.LabelResources.Label.TicketType;
                        viewModel.StrSupportClassificationTitle = jalleLio.Resources.LabelResources.Label.IssueClassification;
                        viewModel.ByteArrAttachedImage = null;
                    }
                    catch (Exception exp)
                    {
                        // Failures are logged and shown to the user instead of escaping the event
                        // handler.
                        ZendabexLogger.LogException(exp, "Class - " + StrClassName + ", Constructor - SolrivikSupportTicket()");
                        ZendabexMessage.ShowException(exp, "");
                    }
                }

            };
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Handles the SelectedIndexChanged event of thePckrTicketType control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void PckrTicketType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (PckrTicketType.SelectedIndex >= 0)
            {
                // After a ticket type is chosen, the classification picker opens next; a cleared
                // selection (index -1) does not open it.
                PckrIssueClassification.Focus();
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the PckrIssueClassification control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void PckrIssueClassification_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the Tapped event of the TxtTicketType control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void TxtTicketType_Tapped(object sender, EventArgs e)
        {
            // The picker is hidden and the entry is disabled, so tapping the surrounding grid is
            // the only way to open the picker.
            PckrTicketType.Focus();
        }

        /// <summary>
        /// Handles the Tapped event of the TxtIssueClassification control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void TxtIssueClassification_Tapped(object sender, EventArgs e)
        {
            PckrIssueClassification.Focus();
        }

        #endregion Methods
    }
}
