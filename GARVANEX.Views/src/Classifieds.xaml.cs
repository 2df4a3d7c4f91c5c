/*
 * A page of classified ads, bound to a ClassifiedsViewModel that the constructor creates once.
 * Each time the page appears, it clears the city and category selections and the my-ad toggle. If
 * a PaymentStatus page sits just beneath it in the navigation stack, it removes that page and the
 * one below it, and any error is logged and shown.
 */
using GARVANEX.ViewModel;
using System;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using System.Reflection;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using jalleLio.Common;
using jalleLio.Domain.Entities;

namespace GARVANEX.Views
{
    public partial class Classifieds : ContentPage
    {
        #region Declaration
        private ClassifiedsViewModel classifiedsViewModel;
        private string StrClassName = String.Empty;
        #endregion
        public Classifieds()
        {
            // Kept for the class name in exception log entries.
            this.StrClassName = this.GetType().Name;
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Back");
            this.classifiedsViewModel = new ClassifiedsViewModel();
            this.BindingContext = this.classifiedsViewModel;
            // Toolbar items are kept only when Constant.IsAgentLocator is set.
            if (!Constant.IsAgentLocator)
            {
                this.ToolbarItems.Clear();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.classifiedsViewModel.SelectedClassifiedCity = new ClassifiedCity();
            this.classifiedsViewModel.SelectedClassifiedCategory = new ClassifiedCategory();
            this.classifiedsViewModel.ToggledToMyAd = false;
            try
            {
                if ((this.Navigation != null) && (this.Navigation.NavigationStack != null) && (this.Navigation.NavigationStack.Count > 1) && (this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 2] is PaymentStatus))
                {
                    this.Navigation.RemovePage(this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 2]);
                    // Count shrinks after the first removal, so this removes the page that was
                    // below PaymentStatus. For example, [A, B, PaymentStatus, Classifieds] becomes
                    // [A, Classifieds].
                    this.Navigation.RemovePage(this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 2]);
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + this.StrClassName + ", Method - " + MethodBase.GetCurrentMethod().Name + "()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
    }
}
