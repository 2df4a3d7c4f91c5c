// Stand-in for the Android.Content namespace of Mono.Android (not served here): the context (package manager,
// starting activities, binding services), intents, shared preferences and service connections. With no screen
// of its own, StartActivity prints what it would open; BindService connects the services present on this
// device, which is only the card terminal's (PineLabs.MasterApp.PineLabTerminal).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content.PM;
using Android.OS;

namespace Android.Content
{
    /// <summary>The device context. Every context of this process shares one package manager and one set of bound services.</summary>
    public class Context : Java.Lang.Object
    {
        private static readonly PackageManager packageManager = new PackageManager();
        private static readonly List<IServiceConnection> boundConnections = new List<IServiceConnection>();

        public PackageManager PackageManager => packageManager;

        public string PackageName => PackageManager.OwnPackageName;

        public void StartActivity(Intent intent)
        {
            if (intent == null)
                throw new ArgumentNullException(nameof(intent));
            Console.WriteLine("[Android] would open: " + intent.Describe());
        }

        /// <summary>
        /// The flags are ignored here and the service is always reached. On Android, without
        /// AutoCreate the service is not started by this call.
        /// </summary>
        public bool BindService(Intent service, IServiceConnection conn, Bind flags)
        {
            if (service == null || conn == null)
                throw new ArgumentNullException(service == null ? nameof(service) : nameof(conn));
            if (string.IsNullOrEmpty(service.Package))
                throw new ArgumentException("Service Intent must be explicit: " + service);

            IBinder binder = PineLabs.MasterApp.PineLabTerminal.OnBind(service);
            if (binder == null)
            {
                Console.WriteLine("[Android] no service installed for " + service);
                return false;
            }
            lock (boundConnections)
                boundConnections.Add(conn);
            var component = new ComponentName(PineLabs.MasterApp.PineLabTerminal.PackageName, PineLabs.MasterApp.PineLabTerminal.ServiceClassName);
            Handler.PostToMainThread(() => conn.OnServiceConnected(component, binder));
            return true;
        }

        public void UnbindService(IServiceConnection conn)
        {
            lock (boundConnections)
            {
                // Android throws IllegalArgumentException for a connection that is not bound.
                if (!boundConnections.Remove(conn))
                    throw new ArgumentException("Service not registered: " + conn);
            }
        }
    }

    public interface IServiceConnection
    {
        void OnServiceConnected(ComponentName name, IBinder service);

        void OnServiceDisconnected(ComponentName name);
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        /// <summary>
        /// PackageName and ClassName are private here, so only ToString shows them. On Android both
        /// are public.
        /// </summary>
        private string PackageName { get; }

        private string ClassName { get; }

        public override string ToString() => "ComponentInfo{" + PackageName + "/" + ClassName + "}";
    }

    [Flags]
    public enum Bind
    {
        AutoCreate = 1,
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
    }

    /// <summary>A description of something to open: action, data, type, target package, categories, flags and extras.</summary>
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        private const string ActionChooser = "android.intent.action.CHOOSER";
        private const string ExtraIntent = "android.intent.extra.INTENT";
        private const string ExtraTitle = "android.intent.extra.TITLE";

        private readonly List<string> categories = new List<string>();
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        /// <summary>
        /// These getters are internal here, so app code cannot read back an intent's action, type,
        /// package, data or flags. On Android they are public.
        /// </summary>
        internal string Action { get; private set; }

        internal string Type { get; private set; }

        internal string Package { get; private set; }

        internal Android.Net.Uri Data { get; private set; }

        internal ActivityFlags Flags { get; private set; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent AddCategory(string category)
        {
            if (!categories.Contains(category))
                categories.Add(category);
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            extras[name] = value;
            return this;
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        /// <summary>What opening this intent would show, in words (a chooser names its title and target).</summary>
        internal string Describe()
        {
            if (Action == ActionChooser && extras.TryGetValue(ExtraIntent, out object target) && target is Intent inner)
                return "chooser \"" + (extras.TryGetValue(ExtraTitle, out object title) ? title : "") + "\" for " + inner.Describe();
            return ToString();
        }

        public override string ToString()
        {
            var text = new StringBuilder("Intent {");
            if (Action != null) text.Append(" act=").Append(Action);
            if (categories.Count > 0) text.Append(" cat=[").Append(string.Join(",", categories)).Append(']');
            if (Data != null) text.Append(" dat=").Append(Data);
            if (Type != null) text.Append(" typ=").Append(Type);
            if (Flags != 0) text.Append(" flg=0x").Append(((int)Flags).ToString("x"));
            if (Package != null) text.Append(" pkg=").Append(Package);
            if (extras.Count > 0)
                text.Append(" extras={").Append(string.Join(", ", extras.Select(e => e.Key + "=" + e.Value))).Append('}');
            return text.Append(" }").ToString();
        }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor Remove(string key);

        bool Commit();

        void Apply();
    }
}
