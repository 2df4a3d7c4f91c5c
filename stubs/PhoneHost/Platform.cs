// Stand-in for the phone (an Android device running Xamarin.Forms.Platform.Android): the platform's part that
// Forms.Init and the activity do there. Device.PlatformServices (RuntimePlatform Android, a main-thread queue,
// timers, OpenUri prints and records the address), the system styles, a SynchronizationContext on the main thread, page
// appearing/disappearing as the shown page changes, focus as the renderers keep it (a picker's Focus() opens its
// list), and DisplayAlert/DisplayActionSheet and picker lists kept open until answered.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public static class Platform
    {
        private static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
        private static int mainThreadId;
        private static Page shownPage;
        private static bool initialized;
        private static VisualElement focused;
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<VisualElement, object> Rendered = new System.Runtime.CompilerServices.ConditionalWeakTable<VisualElement, object>();
        private static readonly BindablePropertyKey IsFocusedKey = (BindablePropertyKey)typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        private static readonly PropertyInfo PlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>The open dialog waiting for an answer (AlertArguments, ActionSheetArguments, PromptArguments, or the
        /// Picker/DatePicker/TimePicker whose list is open); the screen shows it on top.</summary>
        public static object PendingDialog { get; private set; }

        /// <summary>The address the app last opened outside itself (Device.OpenUri: browser, store).</summary>
        public static Uri OpenedUri { get; private set; }

        /// <summary>Makes Xamarin.Forms usable on this thread, which becomes the main (UI) thread.</summary>
        public static void Init()
        {
            mainThreadId = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
            if (initialized)
                return;
            initialized = true;
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(Array.Empty<string>());
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Platform), Page.AlertSignalName, (p, a) => Ask(a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Platform), Page.ActionSheetSignalName, (p, a) => Ask(a));
            MessagingCenter.Subscribe<Page, PromptArguments>(typeof(Platform), Page.PromptSignalName, (p, a) => Ask(a));
        }

        private static void Ask(object dialog)
        {
            PendingDialog = dialog;
        }

        /// <summary>Answers the pending dialog: an alert with true/false, an action sheet with a button text,
        /// a prompt with the typed text, a picker with the item index, a date/time picker with its text (null = cancel).</summary>
        public static void Answer(object answer)
        {
            var dialog = PendingDialog;
            PendingDialog = null;
            switch (dialog)
            {
                case AlertArguments alert: alert.SetResult(answer is bool b && b); break;
                case ActionSheetArguments sheet: sheet.SetResult(answer as string); break;
                case PromptArguments prompt: prompt.SetResult(answer as string); break;
                case Picker picker:
                    if (answer is int index)
                        picker.SelectedIndex = index;
                    SetFocus(picker, false);
                    break;
                case DatePicker date:
                    if (answer is string d)
                        date.Date = DateTime.Parse(d);
                    SetFocus(date, false);
                    break;
                case TimePicker time:
                    if (answer is string t)
                        time.Time = TimeSpan.Parse(t);
                    SetFocus(time, false);
                    break;
            }
        }

        /// <summary>What a renderer does on a focus change: IsFocused (so Focused/Unfocused fire), one focused view at a time.</summary>
        public static void SetFocus(VisualElement view, bool focus)
        {
            if (focus && focused != null && focused != view)
                SetFocus(focused, false);
            if (focus)
                focused = view;
            else if (focused == view)
                focused = null;
            ((IElementController)view).SetValueFromRenderer(IsFocusedKey, focus);
        }

        /// <summary>Gives every view of the app a renderer's answer to Focus()/Unfocus(); a picker's Focus() opens its
        /// list as Android does (even for a hidden picker).</summary>
        private static void AttachRenderers(Element e)
        {
            if (e == null)
                return;
            if (e is VisualElement v && !Rendered.TryGetValue(v, out _))
            {
                Rendered.Add(v, null);
                v.FocusChangeRequested += (s, a) =>
                {
                    SetFocus(v, a.Focus);
                    a.Result = true;
                    if (a.Focus && (v is Picker || v is DatePicker || v is TimePicker))
                        PendingDialog = v;
                };
                // As the navigation renderer does: a popped page leaves the stack when its transition ends, on a
                // later turn of the main loop, not inside PopAsync.
                if (v is NavigationPage nav)
                    ((INavigationPageController)nav).PopRequested += (s, a) =>
                    {
                        var popped = new TaskCompletionSource<bool>();
                        a.Task = popped.Task;
                        BeginInvokeOnMainThread(() => popped.SetResult(true));
                    };
            }
            foreach (var child in ((IElementController)e).LogicalChildren)
                AttachRenderers(child);
            if (e is FlyoutPage flyout)
            {
                AttachRenderers(flyout.Flyout);
                AttachRenderers(flyout.Detail);
            }
        }

        public static bool IsMainThread => Environment.CurrentManagedThreadId == mainThreadId;

        public static void BeginInvokeOnMainThread(Action action) => Queue.Add(action);

        /// <summary>Runs the queued main-thread work (and what it queues in turn); returns how much ran, animation frames not counted.</summary>
        public static int Pump()
        {
            var ran = 0;
            while (Queue.TryTake(out var action))
            {
                if (!(action.Target is QueueTicker))
                    ran++;
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("[Crash] " + ex);
                }
            }
            UpdateShownPage();
            return ran;
        }

        /// <summary>Pumps until cond holds (true) or timeoutMs pass (false).</summary>
        public static bool RunUntil(Func<bool> cond, int timeoutMs = 10000)
        {
            var clock = Stopwatch.StartNew();
            while (true)
            {
                Pump();
                if (cond())
                    return true;
                if (clock.ElapsedMilliseconds > timeoutMs)
                    return false;
                WaitForWork(10);
            }
        }

        /// <summary>Whether the app's loading indicator (the Acr.UserDialogs stand-in's) is showing.</summary>
        private static bool IsLoading()
        {
            var dialogs = Type.GetType("Acr.UserDialogs.UserDialogs, Acr.UserDialogs")?.GetProperty("Instance")?.GetValue(null);
            return dialogs?.GetType().GetField("_loadingCount", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(dialogs) is int count && count > 0;
        }

        private static void WaitForWork(int ms)
        {
            var clock = Stopwatch.StartNew();
            while (Queue.Count == 0 && clock.ElapsedMilliseconds < ms)
                Thread.Sleep(2);
        }

        /// <summary>Pumps until no work has come for idleMs and no loading indicator is up (at most maxMs): the screen
        /// is then settled.</summary>
        public static void Settle(int idleMs = 300, int maxMs = 10000)
        {
            var clock = Stopwatch.StartNew();
            var idle = Stopwatch.StartNew();
            while (idle.ElapsedMilliseconds < idleMs && clock.ElapsedMilliseconds < maxMs)
            {
                if (Pump() > 0 || IsLoading())
                    idle.Restart();
                else
                    WaitForWork(20);
            }
        }

        /// <summary>The page the user sees: the top modal page, else the main page's current leaf page.</summary>
        public static Page ShownPage()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
                return null;
            var modals = main.Navigation.ModalStack;
            return Leaf(modals.Count > 0 ? modals[modals.Count - 1] : main);
        }

        /// <summary>Follows NavigationPage/FlyoutPage/TabbedPage down to the page shown inside.</summary>
        public static Page Leaf(Page page)
        {
            while (true)
            {
                switch (page)
                {
                    case FlyoutPage flyout: page = flyout.Detail; break;
                    case NavigationPage nav: page = nav.CurrentPage; break;
                    case TabbedPage tabs when tabs.CurrentPage != null: page = tabs.CurrentPage; break;
                    case CarouselPage carousel when carousel.CurrentPage != null: page = carousel.CurrentPage; break;
                    default: return page;
                }
                if (page == null)
                    return null;
            }
        }

        /// <summary>What the renderers do as pages come and go: Appearing on the page now shown (and the pages
        /// holding it), Disappearing on the one that was.</summary>
        private static void UpdateShownPage()
        {
            var main = Application.Current?.MainPage;
            foreach (var popup in Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack)
            {
                PlatformEnabled.SetValue(popup, true);
                AttachRenderers(popup);
            }
            AttachRenderers(main);
            if (main != null)
                foreach (var modal in main.Navigation.ModalStack)
                    AttachRenderers(modal);
            var page = ShownPage();
            if (page == shownPage || page == null)
                return;
            var old = shownPage;
            shownPage = page;
            old?.SendDisappearing();
            main.SendAppearing();
            for (Element e = page; e is Page p; e = e.Parent)
            {
                // A renderer is attached: pages now send their alerts and action sheets (DisplayAlert waits for this).
                PlatformEnabled.SetValue(p, true);
                p.SendAppearing();
                if (p is FlyoutPage flyout && flyout.Flyout != null)
                {
                    PlatformEnabled.SetValue(flyout.Flyout, true);
                    flyout.Flyout.SendAppearing();
                }
            }
        }

        #region Platform services

        private class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Queue.Add(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    Queue.Add(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }

        private class PlatformServices : IPlatformServices
        {
            private static readonly HttpClient Http = new HttpClient();

            public bool IsInvokeRequired => !IsMainThread;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Platform.BeginInvokeOnMainThread(action);

            public Ticker CreateTicker() => new QueueTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                var sb = new StringBuilder();
                foreach (var b in MD5.HashData(Encoding.UTF8.GetBytes(input)))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Header: return 96;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: return 16;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 40)));

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
                Http.GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore();

            public void OpenUriAction(Uri uri)
            {
                OpenedUri = uri;
                Console.WriteLine("[Open] " + uri);
            }

            public void QuitApplication() => Console.WriteLine("[Quit]");

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Queue.Add(() =>
                {
                    if (callback())
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else
                        timer.Dispose();
                }), null, interval, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>The app's isolated storage (UriImageSource keeps its image cache there): an "isolated" folder
        /// beside the preferences file (JALLELIO_PREFS).</summary>
        private class FolderStore : IIsolatedStorageFile
        {
            private static string Root => Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Environment.GetEnvironmentVariable("JALLELIO_PREFS")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "jalleLio", "prefs.json"))), "isolated");

            private static string Full(string path) => Path.Combine(Root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }

        /// <summary>Animation frames at 60 per second, run on the main queue.</summary>
        private class QueueTicker : Ticker
        {
            private Timer timer;

            protected override void EnableTimer()
            {
                timer = new Timer(_ => Queue.Add(Frame), null, 16, 16);
            }

            private void Frame()
            {
                SendSignals();
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        private class PhoneInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 3;
        }

        /// <summary>The system styles (Device.Styles keys) the Android platform supplies.</summary>
        private class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                Style Text(double size) => new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
                return new ResourceDictionary
                {
                    [Device.Styles.TitleStyleKey] = Text(24),
                    [Device.Styles.SubtitleStyleKey] = Text(16),
                    [Device.Styles.BodyStyleKey] = Text(16),
                    [Device.Styles.CaptionStyleKey] = Text(12),
                    [Device.Styles.ListItemTextStyleKey] = Text(16),
                    [Device.Styles.ListItemDetailTextStyleKey] = Text(14),
                };
            }
        }

        #endregion
    }
}
