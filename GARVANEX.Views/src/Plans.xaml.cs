/*
 * Builds a two-level plan browser from the bound RechargeHereViewModel the first time the page
 * appears. There is one outer tab for each distinct PlanType in LstAllPlans, and inside it one
 * inner tab for each distinct RechargeType, each listing the matching plans. When the outer tab
 * changes, the page stores its index in the shared Constant.IndexOfPlansTab and refilters the view
 * model's LstPlans to a fixed plan type for indexes 0 to 2. Each appearance hides the loading
 * dialog after a two-second delay, and the back button relies on IsBusy, which the constructor
 * sets.
 */
using GARVANEX.ViewModels;
using jalleLio.Common;
using jalleLio.CustomRenderer.CustomRenderers;
using jalleLio.Domain.Entities;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Plans : TabbedPage
    {
        /// <summary>
        /// OnAppearing runs every time the page is shown, so this flag stops the tabs from being
        /// built and added again.
        /// </summary>
        bool _isTabCreated = false;
        string StrClassName = string.Empty;
        public List<string> LstRegion { get; set; }
        protected override bool OnBackButtonPressed()
        {
            // The constructor sets IsBusy, so the first back press clears it and navigates
            // normally. Later presses return true, which consumes the press and leaves the page in
            // place.
            if (IsBusy)
            {
                IsBusy = false;
                return base.OnBackButtonPressed();
            }
            else
            {
                return true;
            }
        }
        public Plans(RechargeHereViewModel rechargeHereViewModel)
        {
            StrClassName = this.GetType().Name;
            InitializeComponent();
            BindingContext = rechargeHereViewModel;
            IsBusy = true;
            CurrentPageChanged += (sender, e) =>
            {
                // IndexOf gives -1 if CurrentPage is not a child, and TabClickMethod then matches
                // no branch and leaves LstPlans unchanged.
                Constant.IndexOfPlansTab = Children.IndexOf(CurrentPage);
                TabClickMethod();
            };

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                if (!_isTabCreated)
                {
                    RechargeHereViewModel rechargeHereViewModel = BindingContext as RechargeHereViewModel;
                    if (rechargeHereViewModel != null)
                    {
                        // With lableplans "Plans" and OperatorName "X", the title becomes "Plans
                        // ( X )".
                        rechargeHereViewModel.TitlePlans = rechargeHereViewModel.lableplans + "   ( " + rechargeHereViewModel.OperatorName + " )";
                        foreach (var planType in rechargeHereViewModel.LstAllPlans.Select(i => i.PlanType).Distinct())
                        {
                            ScrollableTabbedPage scrollableTabbedPage = new ScrollableTabbedPage
                            {
                                Title = planType
                            };
                            foreach (var rechargeType in rechargeHereViewModel.LstAllPlans.Where(i => i.PlanType == planType).Select(i => i.RechargeType).Distinct().ToList())
                            {
                                // The as-cast gives null if the inner page's Content is not a
                                // ListView; the exception from setting ItemsSource is then caught
                                // below.
                                PlansCC plansCC = new PlansCC
                                {
                                    Title = rechargeType
                                };

                                (plansCC.Content as ListView).ItemsSource = rechargeHereViewModel.LstAllPlans.Where(i => i.PlanType == planType && i.RechargeType == rechargeType).ToList();
                                plansCC.Appearing += PlansCC_Appearing;
                                scrollableTabbedPage.Children.Add(plansCC);
                            }
                            Children.Add(scrollableTabbedPage);
                        }
                    }
                    // The flag is set even when the binding context is not a
                    // RechargeHereViewModel, so no tabs are built on later appearances either.
                    _isTabCreated = true;
                }
                // The background task waits 2000 ms and then hides the loading dialog, and it runs
                // on every appearance, not only the first.
                Task.Factory.StartNew(async () =>
                   {
                       await Task.Delay(2000);
                       UserDialogs.Instance.HideLoading();
                   });
            }
            catch (Exception ex)
            {
                // Failures are logged with the class and method name, then shown to the user, so
                // the page stays open with whatever tabs were added.
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - OnAppearing()");
                ZendabexMessage.ShowException(ex, "");
            }
        }

        private void PlansCC_Appearing(object sender, EventArgs e)
        {

        }
        private void TabClickMethod()
        {
            try
            {
                RechargeHereViewModel rechargeHereViewModel = BindingContext as RechargeHereViewModel;
                // The index maps to a fixed plan type; for example, index 1 gives an
                // ObservableCollection of only the "SMS" plans, and any other index keeps the
                // previous list.
                if (Constant.IndexOfPlansTab == 0)
                {
                    rechargeHereViewModel.LstPlans = new ObservableCollection<Plan>(rechargeHereViewModel.LstAllPlans.Where(t => t.PlanType == "Talktime"));
                }
                else if (Constant.IndexOfPlansTab == 1)
                {
                    rechargeHereViewModel.LstPlans = new ObservableCollection<Plan>(rechargeHereViewModel.LstAllPlans.Where(t => t.PlanType == "SMS"));
                }
                else if (Constant.IndexOfPlansTab == 2)
                {
                    rechargeHereViewModel.LstPlans = new ObservableCollection<Plan>(rechargeHereViewModel.LstAllPlans.Where(t => t.PlanType == "Data"));
                }
            }
            catch (Exception ex)
            {
                // This follows the same log-then-show pattern as OnAppearing, which also covers a
                // binding context that is not a RechargeHereViewModel.
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - TabClickMethod()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
    }

}
