// Stand-in for the Android.OS namespace of Mono.Android (not served here): device build facts, storage folders,
// bundles, and the Handler/Message/Messenger IPC that 004 uses to talk to the card terminal service. A handler's
// messages run on the host's main-thread queue (Xamarin.Forms Device.BeginInvokeOnMainThread) when a platform is
// set up, else at once on the sending thread.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Android.OS
{
    public static class Build
    {
        public static string Model => System.Environment.MachineName;

        public static string Manufacturer => RuntimeInformation.OSDescription;
    }

    /// <summary>The device's shared storage: a "storage" folder beside the preferences file (see Android.Preferences.PreferenceManager).</summary>
    public static class Environment
    {
        public static string DirectoryDownloads => "Download";

        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                string root = System.IO.Path.Combine(Android.Preferences.PreferenceManager.DataFolder, "storage");
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(root, DirectoryDownloads));
                return new Java.IO.File(root);
            }
        }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(System.IO.Path.Combine(ExternalStorageDirectory.AbsolutePath, type));
        }
    }

    public interface IParcelable
    {
    }

    public interface IBinder
    {
    }

    public class RemoteException : Exception
    {
        public RemoteException(string message) : base(message)
        {
        }
    }

    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public void PutString(string key, string value)
        {
            values[key] = value;
        }

        public string GetString(string key)
        {
            return values.TryGetValue(key, out string value) ? value : null;
        }
    }

    public sealed class Message : Java.Lang.Object
    {
        private Bundle data;

        private Message()
        {
        }

        public int What { get; set; }

        public Java.Lang.Object Obj { get; set; }

        public Messenger ReplyTo { get; set; }

        public Bundle Data
        {
            get => data ?? (data = new Bundle());
            set => data = value;
        }

        public static Message Obtain(Handler h, int what, Java.Lang.Object obj)
        {
            return new Message { What = what, Obj = obj };
        }
    }

    public class Handler : Java.Lang.Object
    {
        public virtual void HandleMessage(Message msg)
        {
        }

        internal bool SendMessage(Message msg)
        {
            PostToMainThread(() => HandleMessage(msg));
            return true;
        }

        internal static void PostToMainThread(Action action)
        {
            IPlatformServices services = null;
            try
            {
                services = Device.PlatformServices;
            }
            catch (InvalidOperationException)
            {
                // No platform is set up (a bare test): deliver at once.
            }
            if (services != null)
                services.BeginInvokeOnMainThread(action);
            else
                action();
        }
    }

    /// <summary>A reference to a handler that others can send messages to, possibly from another app.</summary>
    public sealed class Messenger : Java.Lang.Object
    {
        private readonly IBinder binder;

        public Messenger(Handler target)
        {
            binder = new MessengerBinder(target);
        }

        public Messenger(IBinder target)
        {
            binder = target;
        }

        internal IBinder Binder => binder;

        public void Send(Message message)
        {
            if (!(binder is MessengerBinder messengerBinder))
                throw new RemoteException("The binder does not take messages.");
            messengerBinder.Target.SendMessage(message);
        }

        private sealed class MessengerBinder : Java.Lang.Object, IBinder
        {
            public MessengerBinder(Handler target)
            {
                Target = target ?? throw new ArgumentNullException(nameof(target));
            }

            public Handler Target { get; }
        }
    }
}
