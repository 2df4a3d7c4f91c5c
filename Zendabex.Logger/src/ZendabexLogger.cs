/*
 * Builds a plain-text log entry from an exception or a message and hands it to a FileHelpers
 * implementation, which DependencyService resolves at call time, through SaveTextLog. The
 * exception methods combine the current local time, the exception and inner-exception messages,
 * the stack trace and the device model and OS taken from CrossDevice. LogInformation passes its
 * text through unchanged. Each method catches and discards every exception, so logging never
 * throws back to its caller.
 */
using jalleLio.Helpers;
using Plugin.DeviceInfo;
using System;
using Xamarin.Forms;

namespace Zendabex.Logger
{
    public class ZendabexLogger
    {
        /// <summary>
        /// Log the error in the text file
        /// </summary>
        public static void LogException(Exception ex, string methodName = "", string AdditionalInfo = "")
        {
            // Any failure here, including a null ex or a failing SaveTextLog, is swallowed by the
            // empty catch below.
            try
            {
                var device = CrossDevice.Device;
                string Info = string.Empty;
                // Entry order is method name, timestamp, inner message, message, stack trace, then
                // additional info and device info on one line; ex.Message is written a second time
                // at the end.
                Info = (!string.IsNullOrEmpty(methodName) ? methodName : string.Empty)
                    + Environment.NewLine + DateTime.Now +
                    Environment.NewLine +
                    " Inner Exception - " + (ex.InnerException != null ? ex.InnerException.Message : string.Empty) +
                    Environment.NewLine +
                    " Message - " + (!string.IsNullOrEmpty(ex.Message) ? ex.Message : string.Empty) +
                    Environment.NewLine +
                    " StackTrace - " + (!string.IsNullOrEmpty(ex.StackTrace) ? ex.StackTrace : string.Empty) +
                    Environment.NewLine + "Additional Info - " + (!string.IsNullOrEmpty(AdditionalInfo) ? AdditionalInfo : string.Empty) +
                    " DeviceInfo - Device Model" + device.Model + "Device OS Version" + device.OperatingSystem +
                    Environment.NewLine + " Message - " + (!string.IsNullOrEmpty(ex.Message) ? ex.Message : string.Empty) +
                    Environment.NewLine;
                // The helper is looked up on every call rather than cached, so it uses whatever
                // platform implementation is registered at that moment.
                DependencyService.Get<FileHelpers>().SaveTextLog(Info);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Log the error in the text file
        /// </summary>
        public static void LogException(Exception ex, string methodName = "")
        {
            // A call passing exactly an exception and a method name binds to this overload,
            // because it needs no default value.
            try
            {
                var device = CrossDevice.Device;
                string Info = string.Empty;
                // Unlike the other overload, a blank line follows the method name and the stack
                // trace comes last with no trailing newline.
                Info = methodName + Environment.NewLine + Environment.NewLine + DateTime.Now + Environment.NewLine + " Exception-" + ex.Message +
                    Environment.NewLine + " Inner Exception - " + (ex.InnerException != null ? ex.InnerException.Message : string.Empty) +
                    Environment.NewLine + " Message - " + (ex.Message) +
                    Environment.NewLine + " DeviceInfo - Device Model" + device.Model + "Device OS Version" + device.OperatingSystem +
                      Environment.NewLine + " StackTrace - " + ex.StackTrace;
                DependencyService.Get<FileHelpers>().SaveTextLog(Info);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Log the error in the text file
        /// </summary>
        public static void ExceptionMessage(Exception ex)
        {
            try
            {
                var device = CrossDevice.Device;
                string Info = string.Empty;
                // ex.ToString() already includes the message and stack trace. Concatenating a null
                // InnerException adds nothing.
                Info = DateTime.Now + " Exception-" + ex.ToString()
                    + Environment.NewLine + " Inner Exception - " + ex.InnerException +
                    Environment.NewLine + " Message - " + (ex.Message) +
                    Environment.NewLine + " DeviceInfo - Device Model" + device.Model + "Device OS Version" + device.OperatingSystem +
                    Environment.NewLine + " StackTrace " + ex.StackTrace;
                DependencyService.Get<FileHelpers>().SaveTextLog(Info);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Log the information in text file
        /// </summary>
        public static void LogInformation(string ex)
        {
            try
            {
                string Info = string.Empty;
                // The text is saved as given, with no timestamp or device details added.
                Info = ex;
                DependencyService.Get<FileHelpers>().SaveTextLog(Info);
            }
            catch (Exception)
            {
            }
        }

    }
}
