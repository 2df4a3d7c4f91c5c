/*
 * Popup page that shows a list bound to the object passed in, clears each selection as it happens,
 * and reports any error from that setup.
 */
using DLToolkit.Forms.Controls;
using jalleLio.Common;
using jalleLio.CustomRenderer.CustomControls;
using jalleLio.CustomRenderer.CustomRenderers;
using jalleLio.Helpers;
using jalleLio.Resources;
using GARVANEX.ViewModel;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using Rg.Plugins.Popup.Pages;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperatorListPopUp : PopupPage
    {
        string StrClassName = string.Empty;

        public OperatorListPopUp(Object obj)
        {
            StrClassName = this.GetType().Name;
            // Must run before the handler is attached, because it creates LstOperatorName from the
            // XAML.
            InitializeComponent();
            try
            {
               // Resetting the selection keeps no row highlighted, so tapping the same row again
               // raises the event again.
               LstOperatorName.ItemSelected+= (sender, e) => { ((ListView)sender).SelectedItem = null; };
            }
            catch (Exception ex)
            {
                //log
                ZendabexLogger.LogException(ex, "Class - " + StrClassName
                         + ", Constructor - OperatorListPopUp()");

                ZendabexMessage.ShowException(ex, "");
            }
            // Set outside the try block, so the bindings still get their source even if attaching
            // the handler failed.
            BindingContext = obj;  
        }
    }
}
