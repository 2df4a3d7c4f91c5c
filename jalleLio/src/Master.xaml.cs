/*
 * Builds a navigation drawer of six menu entries and shows the chosen page in the detail area. The
 * constructor sets the view model, fills menuList, binds it to navigationDrawerList and opens a
 * Menu page as the first detail. Tapping an entry creates a page of its TargetType, except the
 * last entry, which asks for logout confirmation and, on yes, clears Constant.IsLogin and replaces
 * the app's main page with Login. Exceptions from a tap are logged and then shown to the user.
 */
using jalleLio.Common;
using Label = jalleLio.Resources.LabelResources.Label;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalleLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Master : MasterDetailPage
    {
        #region Variables
        /// <summary>
        /// Holds the runtime type name, used only to label logged exceptions.
        /// </summary>
        private string StrClassName = String.Empty;
        /// <summary>
        /// Drawer entries in display order; OnMenuItemSelected treats whatever sits last as logout,
        /// so the order matters.
        /// </summary>
        public List<Domain.CustomEntities.MasterItem> menuList { get; set; }
        #endregion

        #region Initializer
        public Master(object data = null)
        {
            this.StrClassName = this.GetType().Name;
            this.InitializeComponent();
            this.BindingContext = new ViewModel.MasterViewModel();
            this.menuList = new List<Domain.CustomEntities.MasterItem>();
            // Must run after InitializeComponent, because it uses navigationDrawerList from the
            // XAML, and after menuList exists, because it adds to it.
            this.MasterMenuItems();
        }
        #endregion

        #region Functions
        private void MasterMenuItems()
        {
            Domain.CustomEntities.MasterItem itemHome = new Domain.CustomEntities.MasterItem()
            {
                Title = Label.Home,
                Icon = Constant.Home,
                TargetType = typeof(GARVANEX.Views.Menu)
            };
            Domain.CustomEntities.MasterItem itemProfile = new Domain.CustomEntities.MasterItem()
            {
                Title = Label.My_Profile,
                Icon = Constant.Profile,
                TargetType = typeof(Profile)
            };
            Domain.CustomEntities.MasterItem itemQues = new Domain.CustomEntities.MasterItem()
            {
                Title = Label.AllTransactions,
                Icon = Constant.ClockBlue,
                TargetType = typeof(GARVANEX.Views.History)
            };
            Domain.CustomEntities.MasterItem itemAgentQues = new Domain.CustomEntities.MasterItem()
            {
                Title = Label.CustomerRequest,
                Icon = Constant.ClockBlue,
                TargetType = typeof(GARVANEX.Views.AgentHistory)
            };

            Domain.CustomEntities.MasterItem itemRate = new Domain.CustomEntities.MasterItem()
            {
                Title = Label.Help,
                Icon = Constant.AboutUs,
                TargetType = typeof(AboutUs)
            };
            // Its TargetType is never instantiated, because the tap handler sends the last entry
            // down the logout path instead.
            Domain.CustomEntities.MasterItem itemLogout = new Domain.CustomEntities.MasterItem()
            {
                Title = Label.LogOut,
                Icon = Constant.Logout,
                TargetType = typeof(GARVANEX.Views.Menu)
            };

            // The Add order sets the drawer order: Home is index 0 and Logout is index 5, which
            // equals Count - 1 for six entries.
            this.menuList.Add(itemHome);
            this.menuList.Add(itemProfile);
            this.menuList.Add(itemQues);
            this.menuList.Add(itemAgentQues);
            this.menuList.Add(itemRate);
            this.menuList.Add(itemLogout);
            this.navigationDrawerList.ItemsSource = this.menuList;
            navigationDrawerList.ItemSelected += NavigationDrawerList_ItemSelected;
            // The detail starts as a Menu page wrapped in a NavigationPage, so pages pushed later
            // get a navigation bar there.
            Detail = new NavigationPage((Page)Activator.CreateInstance(typeof(GARVANEX.Views.Menu)));
            NavigationPage.SetHasNavigationBar(this, false);
            this.OnToggleMasterIsPresented();
        }

        private void NavigationDrawerList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null raises ItemSelected again, and this null check ends
            // that second call; clearing the selection lets the same entry be picked again.
            if (navigationDrawerList.SelectedItem != null)
            {
                navigationDrawerList.SelectedItem = null;
            }
        }

        private void OnToggleMasterIsPresented()
        {
            MasterDetailPage masterDetailPage = new MasterDetailPage();
            masterDetailPage.IsPresented = !masterDetailPage.IsPresented;
        }

        private void OnMenuItemSelected(object sender, ItemTappedEventArgs e)
        {
            try
            {
                Domain.CustomEntities.MasterItem item = e.Item as Domain.CustomEntities.MasterItem;

                // The tapped item's position in the bound list decides the path: with six entries,
                // only index 5 leads to logout. A null item throws at item.TargetType, and the
                // catch below handles it.
                if ((this.navigationDrawerList.ItemsSource as List<Domain.CustomEntities.MasterItem>).IndexOf(item) != this.menuList.Count - 1)
                {
                    Page page = (Page)Activator.CreateInstance(item.TargetType);

                    // History is given ServiceType.Q through its constructor, so the page created
                    // just above is replaced.
                    if (item.TargetType == typeof(GARVANEX.Views.History))
                    {
                        page = new GARVANEX.Views.History(Domain.Enum.ServiceType.Q);
                        this.Detail = new NavigationPage(page);
                    }
                    else
                    {
                        this.Detail = new NavigationPage(page);
                    }
                }
                else
                {
                    // The alert is awaited inside the posted action, so this method returns and
                    // closes the drawer before the user answers.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        bool result = await Application.Current.MainPage.DisplayAlert(String.Empty, Zendabex.Resources.MessageResource.LogoutMessage, "Yes", "No");
                        if (result)
                        {
                            Constant.IsLogin = false;
                            Application.Current.MainPage = new NavigationPage(new Login());
                        }
                    });
                }
                IsPresented = false;
            }
            catch (Exception ex)
            {
                // The log entry names the class and method; the same exception is then shown with
                // an empty caption.
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + this.StrClassName + ", Method - OnMenuItemSelected()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
            }
        }
        #endregion
    }
}
