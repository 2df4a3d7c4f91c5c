/*
 * Confirmation page that asks whether to send a service request to an agent. Each of its three
 * constructors (no details, an Agent, or a map pin) binds a RequestViewModel and fills the header
 * labels. The hardware back button does not pop the page. Instead it sends a messenger navigation
 * request to the Agents screen for the current service.
 */
using jalleLio.Common;
using jalleLio.Domain.Entities;
using jalleLio.Domain.CustomEntities;
using jalleLio.CustomRenderer.CustomControls;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GARVANEX.ViewModel;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using GalaSoft.MvvmLight.Messaging;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Request : ContentPage
    {
        /// <summary>
        /// Holds the runtime type name, used only to tag log entries in OnBackButtonPressed.
        /// </summary>
        string StrClassName = string.Empty;
        public Request()
        {
            InitializeComponent();
            this.StrClassName = this.GetType().Name;
            // Generic wording, because no agent or service context is passed in.
            RequestLbl.Text = "Your request will be sent to our agent and you will be contacted by them in a short while, Do you want to continue?";
            this.BindingContext = new RequestViewModel();
        }
        public Request(jalleLio.Domain.Entities.Agent obj)
        {
            InitializeComponent();
            this.StrClassName = this.GetType().Name;
            RequestLbl.Text = "Your " + Constant.ServiceName + " request will be sent to our agent and you will be contacted by them in a short while, Do you want to continue?";
            this.BindingContext = new RequestViewModel(obj);
            // When obj is null the view model still receives null, and the labels keep their XAML
            // values.
            if (obj != null)
            {
                CustomerName.Text = obj.ShopName;
                NameAndMobileNo.Text = obj.Name + " - " + obj.MobileNo;
                Address.Text = obj.Address;
                Locality.Text = obj.Locality;
            }
        }

        public Request(CustomPin customPin)
        {
            InitializeComponent();
            // Wraps the pin's EboId in an otherwise empty Agent so the view model gets the same
            // input type as the agent constructor.
            jalleLio.Domain.Entities.Agent obj = new jalleLio.Domain.Entities.Agent();
            obj.EboId = customPin.EboId;
            this.BindingContext = new RequestViewModel(obj);
            RequestLbl.Text = "Your " + Constant.ServiceName + " request will be sent to our agent and you will be contacted by them in a short while, Do you want to continue?";
            if (customPin != null)
            {
                CustomerName.Text = customPin.CustomerName;
                // A pin carries no agent name, so only the mobile number is shown, and Locality is
                // left unset.
                NameAndMobileNo.Text = customPin.MobileNo;
                Address.Text = customPin.Address;
            }
        }
        protected override bool OnBackButtonPressed()
        {
            try
            {
                // The `as` cast yields null for any other collection type, which skips navigation
                // entirely.
                var menuSvrLst = Constant.MenuServiceList as ObservableCollection<MenuItemDetail>;
                if (Constant.ServiceName != null && menuSvrLst != null)
                {
                    if (menuSvrLst.Any(i => i.ServiceName == Constant.ServiceName))
                    {
                        var serviceName = Constant.ServiceName;
                        var svrMenu = menuSvrLst.FirstOrDefault(i => i.ServiceName == serviceName);
                        // The payload pairs the page key with the matching menu item; only
                        // receivers registered for the NavigationModel token get it.
                        object[] arrObj = new object[] { "Agents", svrMenu };
                        Messenger.Default.Send(arrObj, Constant.NavigationModel);                        
                    }
                }

            }
            catch (Exception oErr)
            {
                ZendabexLogger.LogException(oErr, "Class - " + this.StrClassName + ", Method - OnBackButtonPressed()");
                ZendabexMessage.ShowException(oErr, "");
            }

            // Returning true marks back as handled, so if no service matches, pressing back does
            // nothing.
            return true;
        }
    }
}
