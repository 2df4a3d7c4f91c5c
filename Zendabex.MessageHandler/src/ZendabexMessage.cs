/*
 * Shows user messages through Acr.UserDialogs, as short toasts for information and exceptions or
 * as modal alerts with a button. Methods taking a callback await the alert's closing before
 * invoking it. Messages passed through GetResult have certain connection-error texts replaced by a
 * localized server-not-connected message.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Zendabex.Entity;
using Zendabex.Resources;

namespace Zendabex.MessageHandler
{
    public class ZendabexMessage
    {
        public static void ShowInformation(string message, string title = "")
        {
            title = title ?? MessageResource.Information;
            UserDialogs.Instance.Toast(GetResult(message));
        }

        public static void ShowException(Exception ex, string title = "")
        {
            title = title ?? MessageResource.Error;
            // Only one level is unwrapped, so a message nested deeper than the first inner
            // exception is never shown.
            UserDialogs.Instance.Toast(ex.InnerException != null ? ex.InnerException.Message : ex.Message);
        }

        public static void ShowResourceResult(ZendabexObjectResult result, string title = "")
        {
            title = string.IsNullOrEmpty(title) ? MessageResource.Error : title;
            UserDialogs.Instance.AlertAsync(result.AdditionalInfo, title, MessageResource.Ok);
        }

        public static async Task ShowMessage(string title, string message, string buttonText, Action afterHideCallback = null)
        {
            // The callback runs only after the user dismisses the alert, because AlertAsync
            // completes when the dialog closes.
            await UserDialogs.Instance.AlertAsync(GetResult(message), title, buttonText);
            afterHideCallback?.Invoke();
        }

        public static async Task ShowException(string message, string title, string buttonText, Action afterHideCallback)
        {
            await UserDialogs.Instance.AlertAsync(GetResult(message), title, buttonText);
            afterHideCallback?.Invoke();
        }

        public static async Task ShowResourceResultException(Exception exception, string title = "")
        {
            title = string.IsNullOrEmpty(title) ? MessageResource.Error : title;
            await UserDialogs.Instance.AlertAsync(exception.Message, title, MessageResource.Ok);
        }

        private static string GetResult(string msg)
        {
            // For example, "An error occurred while sending" becomes the server-not-connected
            // text, while a null msg fails both checks and is returned as null.
            return msg?.Contains("An error occurred") == true || msg?.Contains("Task was cancelled") == true ? MessageResource.ServerNotConnected : msg;
        }
    }
}
