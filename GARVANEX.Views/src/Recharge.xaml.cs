/*
 * Tabbed recharge screen that resets its tabs whenever the user switches between them. On each tab
 * change it saves the new tab index in the static Constant.IndexOfRechargeTab. If the selected
 * page is a History page, it gives that page a new HistoryViewModel. For any other page it clears
 * the page's RechargeHereViewModel and picks the service subtype from the saved index before
 * requesting operators. Every failure is logged with the class name and shown to the user.
 */
using GARVANEX.ViewModel;
using GARVANEX.ViewModels;
using jalleLio.Common;
using jalleLio.CustomRenderer;
using jalleLio.Domain;
using jalleLio.Domain.Entities;
using jalleLio.Domain.Enum;
using jalleLio.Resources.LabelResources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using Zendabex.Resources.CommonResourcesEntities;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Recharge : TabbedPage
    {
        /// <summary>
        /// Holds the runtime type name so that every log entry written from the catch blocks can
        /// identify this class.
        /// </summary>
        string StrClassName = string.Empty;
        public Recharge(object data = null)
        {
            // Set before the try block so the class name is already filled in when any of the
            // handlers below log an exception.
            StrClassName = GetType().Name;
            try
            {
                this.InitializeComponent();
                NavigationPage.SetBackButtonTitle(this, "Back");
                // Subscribed once in the constructor, and runs on every tab switch for the life of
                // the page.
                CurrentPageChanged += (sender, e) =>
                  {
                      // Saved before the type checks because the branch further down reads this
                      // value to choose the service subtype.
                      Constant.IndexOfRechargeTab = this.Children.IndexOf(this.CurrentPage);
                      try
                      {
                          // This is an exact type comparison, so a class derived from History
                          // would fall through to the else branch instead.
                          if (this.CurrentPage.GetType() == typeof(History))
                          {
                              var history = (GARVANEX.Views.History)this.CurrentPage;
                              // A new view model is built on every visit, so the History tab
                              // starts from fresh state each time it is selected.
                              history.BindingContext = new HistoryViewModel(ServiceType.GARVANEX);
                          }
                          else
                          {
                              try
                              {
                                  // Only RechargeHere pages have their customer-name field
                                  // enabled, but every non-History tab still goes through the
                                  // view-model reset below.
                                  if (this.CurrentPage is RechargeHere)
                                  {
                                      RechargeHere rechargeHere = (RechargeHere)this.CurrentPage;
                                      rechargeHere.EnableCustomerName();
                                  }
                                  var rechargeHereViewModel = this.CurrentPage.BindingContext as RechargeHereViewModel;
                                  rechargeHereViewModel.IsDthCustomerIdVisible = false;
                                  // The new Recharge entity has to be assigned before the
                                  // CustomerMobileNo and IsEnabledCustomerNameEntry lines further
                                  // down, because those lines write to it.
                                  rechargeHereViewModel.SelectedEntity = new jalleLio.Domain.Entities.Recharge();
                                  rechargeHereViewModel.IsCreditPayment = false;
                                  // Puts the operator and circle titles back in place of the
                                  // earlier selections and clears their labels and error messages.
                                  rechargeHereViewModel.OperatorName = rechargeHereViewModel.operatorTitle;
                                  rechargeHereViewModel.SelectedCircle = null;
                                  rechargeHereViewModel.CircleName = rechargeHereViewModel.circleTitle;
                                  rechargeHereViewModel.CircleLabel = string.Empty;
                                  rechargeHereViewModel.OperatorLabel = string.Empty;
                                  rechargeHereViewModel.SelectedOperator = null;
                                  rechargeHereViewModel.CircleErrorMessage = string.Empty;
                                  rechargeHereViewModel.IsCirclePickerEnabled = false;
                                  rechargeHereViewModel.OperatorErrorMessage = string.Empty;
                                  rechargeHereViewModel.SelectedEntity.CustomerMobileNo = string.Empty;
                                  rechargeHereViewModel.SelectedEntity.IsEnabledCustomerNameEntry = true;
                                  rechargeHereViewModel.RCusIdErrorMessage = string.Empty;
                                  if (rechargeHereViewModel != null)
                                  {
                                      // Tab index 0 selects Mobile and index 1 selects Dth. Any
                                      // other index selects Registraion, so tab 2 gives
                                      // Registraion.
                                      if (Constant.IndexOfRechargeTab == 0)
                                      {
                                          rechargeHereViewModel.serviceSubType = (int)RechargeTypeEnum.Mobile;
                                          rechargeHereViewModel.GetOperatorsList();
                                      }
                                      else if (Constant.IndexOfRechargeTab == 1)
                                      {
                                          // Tab 1 is the only tab that shows the DTH customer-id
                                          // field again after it was hidden earlier in this
                                          // handler.
                                          rechargeHereViewModel.IsDthCustomerIdVisible = true;
                                          rechargeHereViewModel.serviceSubType = (int)RechargeTypeEnum.Dth;
                                          rechargeHereViewModel.GetOperatorsList();
                                      }
                                      else
                                      {
                                          rechargeHereViewModel.serviceSubType = (int)RechargeTypeEnum.Registraion;
                                          rechargeHereViewModel.GetOperatorsList();
                                      }
                                  }
                              }
                              catch (Exception ex)
                              {
                                  ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - Recharge()");
                                  ZendabexMessage.ShowException(ex, "");
                              }
                          }
                      }
                      catch (Exception ex)
                      {
                          ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - Recharge()");
                          ZendabexMessage.ShowException(ex, "");
                      }
                  };
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - Recharge()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        /// <summary>
        /// Does nothing beyond the base call, so all tab reset work happens in the
        /// CurrentPageChanged handler.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
        }
    }
}
