/*
 * Receives the payment service's reply on the Messenger that SendMsg creates. It saves the reply
 * in memory and in preferences, posts it with the stored billing reference to the server, and
 * unbinds the service. When the server returns a payment result, it copies that result into a
 * History record, clears the stored transaction values and opens the payment status page.
 */
using Android.Content;
using Android.OS;
using Android.Preferences;


using GARVANEX.Views;
using jalleLio.Common;
using jalleLio.Domain.ApiData;
using jalleLio.Domain.CustomEntities;
using jalleLio.Domain.Entities;
using History = jalleLio.Domain.Entities.History;
using jalleLio.Droid.Service;
using jalleLio.Service;
using System;
using Xamarin.Forms;
using Zendabex.MessageHandler;


namespace jalleLio.Droid.FileHelper
{
    public class IncomingHandler : Handler
    {
        /// <summary>
        /// Static, so the latest reply is shared across instances; PassDataToServer reads it.
        /// </summary>
        public static string value;
        public ServiceConnection connection = new ServiceConnection();
        public static String BILLING_RESPONSE_TAG = "MASTERAPPRESPONSE";

        public override void HandleMessage(Message msg)
        {
            base.HandleMessage(msg);

            // GetString returns null when the reply bundle lacks this key, and that null is then
            // stored and posted as is.
            value = msg.Data.GetString(BILLING_RESPONSE_TAG);
            Constants.DataValue = value;
            ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit();
            editor.PutString("DataValue", Constants.DataValue);
            editor.Apply();
            // PassDataToServer is async void, so HandleMessage goes on to unbind without waiting
            // for the post.
            PassDataToServer();
            try
            {
                Forms.Context.UnbindService(Constants.connection);
            }
            catch (Exception ex)
            {
                ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Posts the billing reference, Constants.RequestData and the reply together with
        /// Constant.Credentials. If the response or its Result is null, nothing is cleared and the
        /// stored transaction values remain.
        /// </summary>
        public async void PassDataToServer()
        {
            PaymentValues<string, string, string> s_command = new PaymentValues<string, string, string>(Constants.BillingRefNum, Constants.RequestData, value);
            CredentialCommand<object, PaymentValues<string, string, string>> Mapping = new CredentialCommand<object, PaymentValues<string, string, string>>(Constant.Credentials, s_command);
            var result = await GenericService<Payment>.Post("tb_request/Payment", Mapping);

            if (result != null && result.Result != null)
            {
                History _history = new History();
                _history.CustomerMobileNo = result.Result.CustomerMobileNo;
                _history.CustomerName = result.Result.CustomerName;
                _history.CreationUserId = result.Result.CreationUserId;
                _history.CustomerRefId = result.Result.CustomerRefId;
                _history.TransactionId = result.Result.TransactionId;
                _history.TransactionAmount = result.Result.TransactionAmount;
                _history.TransactionStatus = result.Result.TransactionStatus;
                _history.TransactionTs = result.Result.TransactionTs;
                _history.PaymentType = result.Result.PaymentType;
                _history.OperatorName = result.Result.OperatorName;
                _history.ServiceType = result.Result.ServiceType;
                _history.ServiceSubType = result.Result.ServiceSubType;
                _history.TransactionInfo = result.Result.TransactionInfo;
                // Both the in-memory and the preference copies are cleared, so
                // GetTransactionRefNum, GetTransacrionAmount and GetPinelabRequest return empty
                // strings afterwards.
                Constants.TransactionAmount = "";
                Constants.BillingRefNum = "";
                Constants.RequestData = "";
                ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit();
                editor.PutString("TransactionRefnum", "");
                editor.PutString("TransactionAmount", "");
                editor.PutString("DataValue", "");
                editor.Apply();
                await Application.Current.MainPage.Navigation.PushAsync(new PaymentStatus(_history));
            }
        }
    }
}
