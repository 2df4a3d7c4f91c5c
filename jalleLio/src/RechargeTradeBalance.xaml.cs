/*
 * A Xamarin.Forms page for a recharge form that binds a view model and moves focus from field to
 * field as each one is completed. It also takes a maximum amount sent as a double under the
 * "RechargeTradeBalance" messenger token and uses it to limit the amount field. Errors in the
 * constructor are logged and then shown.
 */
using GARVANEX.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.CustomRenderer.Behaviors;
using System;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalleLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RechargeTradeBalance : ContentPage
    {
        string StrClassName = string.Empty;

        public RechargeTradeBalance()
        {
            StrClassName = this.GetType().Name;
            try
            {
                InitializeComponent();
                BindingContext = new RechargeTradeBalanceViewModel();
                CustomerId.Completed += (sender, e) => CustomerName.Focus();
                CustomerName.Completed += (sender, e) => TransactionAmount.Focus();
                TransactionAmount.Completed += (sender, e) => Description.Focus();
                Messenger.Default.Register<double>(this, "RechargeTradeBalance", ReceivedMessage);
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, $"Class - {StrClassName}, Constructor - RechargeTradeBalance()");
                ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// This constructor only builds the UI, with no binding context, focus chain or message
        /// registration, and it ignores isVisible.
        /// </summary>
        public RechargeTradeBalance(bool isVisible)
        {
            InitializeComponent();
        }

        private void ReceivedMessage(double obj)
        {
            // Clearing first leaves only the newest maximum in force, so repeated messages don't
            // add more validators.
            TransactionAmount.Behaviors.Clear();
            TransactionAmount.Behaviors.Add(new MaxValueNumericValidator()
            {
                MaxValue = obj,
            });
        }
    }
}
