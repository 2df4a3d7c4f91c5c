/*
 * Holds the binding to the card terminal's service and uses it to send one sale request as soon as
 * the binding arrives. The payment fields in Constants must be filled before binding, since the
 * request is built from them only at that moment. The terminal's answer comes back through a new
 * IncomingHandler. Losing the service clears the shared messenger and bound flag that other code
 * checks.
 */
using System;
using Android.Content;
using Android.OS;
using jalleLio.Common;
using jalleLio.Droid.FileHelper;
using Newtonsoft.Json;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace jalleLio.Droid.Service
{
    /// <summary>
    /// Connection to the card terminal's service. Once bound it sends the sale request for
    /// Constants.BillingRefNum and Constants.TransactionAmount; the reply goes to IncomingHandler.
    /// </summary>
    public class ServiceConnection : Java.Lang.Object, IServiceConnection
    {
        #region IServiceConnection

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            try
            {
                Constants.mSeverMessenger = new Messenger(service);
                Constants.isBound = true;
                // The request is kept in Constants.RequestData as well as sent, so it can still be
                // read after the send.
                Constants.RequestData = JsonConvert.SerializeObject(new
                {
                    Header = new { ApplicationId = Android.App.Application.Context.PackageName, UserId = Constant.CustomerId, MethodId = FileHelperImplementation.MESSAGE_CODE.ToString(), VersionNo = "1.0" },
                    Detail = new { TransactionType = "4001", BillingRefNo = Constants.BillingRefNum, PaymentAmount = Constants.TransactionAmount }
                });
                Bundle reqValues = new Bundle();
                reqValues.PutString(FileHelperImplementation.REQUEST_KEY, Constants.RequestData);
                // The request bundle travels as the message's Obj, not its Data, under
                // FileHelperImplementation.REQUEST_KEY.
                Message msg = Message.Obtain(null, FileHelperImplementation.MESSAGE_CODE, reqValues);
                // The terminal answers through ReplyTo, so without it IncomingHandler would never
                // see the reply.
                msg.ReplyTo = new Messenger(new IncomingHandler());
                Constants.mSeverMessenger.Send(msg);
            }
            catch (Exception ex)
            {
                // The messenger and bound flag set above stay set even when building or sending
                // the request fails here.
                ZendabexLogger.LogException(ex, "Class - " + GetType().Name + ", Method - OnServiceConnected()");
                ZendabexMessage.ShowException(ex, "");
            }
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            Constants.mSeverMessenger = null;
            Constants.isBound = false;
        }

        #endregion
    }
}
