/*
 * Shows a popup whose XAML controls bind to the object passed to the constructor; any exception
 * during construction is logged and shown to the user instead of being thrown.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Animations;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SortByPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        readonly string StrClassName = string.Empty;

        public SortByPopup(object obj)
        {
            try
            {
                // Set before InitializeComponent so the log message names the class even if the
                // XAML load fails.
                StrClassName = this.GetType().Name;
                InitializeComponent();

                BindingContext = obj;

                //used to avoid xamarin forms bug
                if(SortByRadioGroup.SelectedIndex == 0)
                {
                    // Moving away and back makes index 0 register as an actual change rather than
                    // an unchanged value.
                    SortByRadioGroup.SelectedIndex = -1;
                    SortByRadioGroup.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                // After this the page may be only partly built, since construction stops at the
                // failing step.
                Zendabex.Logger.ZendabexLogger.LogException(ex, $"Class - {StrClassName}, Constructor - SortByPopup()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, string.Empty);
            }
        }
    }
}
