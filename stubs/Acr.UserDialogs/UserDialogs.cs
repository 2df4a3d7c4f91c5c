// Stand-in for the Acr.UserDialogs package (not served here): only the members the app calls.
// Alerts, toasts and the loading indicator print a line on the console; ConfirmAsync asks on the
// console (Console.In), and no answer (end of input or an empty line) means cancel.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IProgressDialog : IDisposable
    {
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
    }

    public interface IUserDialogs
    {
        IDisposable Alert(string message, string title = null, string okText = null);
        Task AlertAsync(string message, string title = null, string okText = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
        Task<bool> ConfirmAsync(ConfirmConfig config);
        IDisposable Toast(string title, TimeSpan? dismissTimer = null);
        void ShowLoading(string title = null);
        void HideLoading();
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new ConsoleUserDialogs();
    }

    /// <summary>
    /// The dialogs of a console phone: one line each, read answers from Console.In.
    /// </summary>
    internal class ConsoleUserDialogs : IUserDialogs
    {
        private static readonly object ConsoleLock = new object();
        private int _loadingCount;

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            Write("Alert", Join(title, message));
            return new Closer(null);
        }

        /// <summary>
        /// Only prints and returns a task that has already completed, whereas the real AlertAsync
        /// completes when the user dismisses the alert.
        /// </summary>
        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            Alert(message, title, okText);
            return Task.CompletedTask;
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            return ConfirmAsync(new ConfirmConfig { Message = message, Title = title, OkText = okText ?? "Ok", CancelText = cancelText ?? "Cancel" });
        }

        public Task<bool> ConfirmAsync(ConfirmConfig config)
        {
            string okText = string.IsNullOrEmpty(config.OkText) ? "Ok" : config.OkText;
            string cancelText = string.IsNullOrEmpty(config.CancelText) ? "Cancel" : config.CancelText;
            string answer;
            lock (ConsoleLock)
            {
                Console.WriteLine("[Confirm] " + Join(config.Title, config.Message) + " [" + okText + "/" + cancelText + "] (y = " + okText + ")");
                answer = Console.In.ReadLine();
            }
            answer = answer?.Trim();
            // No answer at all (end of input or an empty line) is the cancel button.
            bool ok = !string.IsNullOrEmpty(answer)
                && (answer.Equals(okText, StringComparison.OrdinalIgnoreCase)
                    || answer.Equals("y", StringComparison.OrdinalIgnoreCase)
                    || answer.Equals("yes", StringComparison.OrdinalIgnoreCase));
            Write("Confirm", ok ? okText : cancelText);
            return Task.FromResult(ok);
        }

        /// <summary>
        /// dismissTimer is ignored and disposing the result does nothing, whereas the real toast
        /// closes itself once its timer runs out.
        /// </summary>
        public IDisposable Toast(string title, TimeSpan? dismissTimer = null)
        {
            Write("Toast", title);
            return new Closer(null);
        }

        public void ShowLoading(string title = null)
        {
            Interlocked.Increment(ref _loadingCount);
            Write("Loading", string.IsNullOrEmpty(title) ? "..." : title);
        }

        public void HideLoading()
        {
            // The app hides far more often than it shows; only a shown indicator prints its end.
            if (Interlocked.Exchange(ref _loadingCount, 0) > 0)
                Write("Loading", "done");
        }

        /// <summary>
        /// onCancel and cancelText are ignored because no cancel button is shown, whereas the real
        /// progress dialog offers one that calls onCancel.
        /// </summary>
        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true)
        {
            if (show)
                ShowLoading(title);
            return new Closer(show ? HideLoading : (Action)null);
        }

        private static string Join(string title, string message)
        {
            return string.IsNullOrEmpty(title) ? message : title + ": " + message;
        }

        private static void Write(string kind, string text)
        {
            lock (ConsoleLock)
                Console.WriteLine("[" + kind + "] " + text);
        }

        private class Closer : IProgressDialog
        {
            private Action _onClose;

            public Closer(Action onClose)
            {
                _onClose = onClose;
            }

            public void Dispose()
            {
                Interlocked.Exchange(ref _onClose, null)?.Invoke();
            }
        }
    }
}
