using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PhoneHost;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace jalleLio.Tests
{
    /// <summary>The tests that drive the app share one main thread, one backend stand-in and static state
    /// (the resource culture too, so no two test classes run at once).</summary>
    [CollectionDefinition("Phone", DisableParallelization = true)]
    public class PhoneCollection
    {
    }

    /// <summary>
    /// The program's start as the phone host does it (Program.Boot), and a person's inputs on its text screen:
    /// each input renders the screen, acts on the numbered element whose line holds the given text, and waits
    /// until the app is idle again.
    /// </summary>
    public sealed class Phone
    {
        public readonly Screen Screen = new Screen();
        public readonly App App;

        private Phone()
        {
            Environment.SetEnvironmentVariable("JALLELIO_PREFS", Path.Combine(Path.GetTempPath(), "jalleLio-tests-" + Environment.ProcessId, "prefs.json"));
            PopupNavigation.Instance.PopAllAsync();
            // Nobody types on the console unless a test says what: a dialog that asks gets no answer (cancel).
            Console.SetIn(new StringReader(""));
            // A phone runs one app: the previous test's app and pages must not also handle the navigation messages.
            GalaSoft.MvvmLight.Messaging.Messenger.Reset();
            if (ApiServer.ApiServerHost.State != null)
                ApiServer.ApiServerHost.Reseed();
            App = PhoneHost.Program.Boot();
            Application.Current = App;
            App.SendStart();
            Platform.Settle();
        }

        public static Phone Start() => new Phone();

        /// <summary>What the phone printed (toasts, messages, shares, opened addresses) while the inputs ran.</summary>
        public static string Told(Action inputs)
        {
            var told = new StringWriter();
            var console = Console.Out;
            Console.SetOut(told);
            try
            {
                inputs();
            }
            finally
            {
                Console.SetOut(console);
            }
            return told.ToString();
        }

        /// <summary>Starts the app and signs in as the seeded agent (the password's return key signs in).</summary>
        public static Phone SignedIn()
        {
            var phone = Start();
            phone.Type("User ID", "agent01");
            phone.Type("Password", "agent@123");
            Assert.True(Platform.RunUntil(() => phone.Shows("Menu")), phone.Show());
            return phone;
        }

        public ApiServer.ApiState Server => ApiServer.ApiServerHost.State;

        public string Show()
        {
            Platform.Settle();
            return Screen.Render();
        }

        public bool Shows(string text) => Show().Contains(text);

        /// <summary>The number of the first element whose line holds the text (after the given one, if any).</summary>
        public int Find(string text, string after = null)
        {
            var lines = Show().Split('\n');
            int start = after == null ? 0 : Array.FindIndex(lines, l => l.Contains(after));
            var line = lines.Skip(Math.Max(start, 0)).FirstOrDefault(l => Regex.IsMatch(l, @"^\s*\[\d+\]") && l.Contains(text));
            Assert.True(line != null, "no element '" + text + "' on:\n" + string.Join("\n", lines));
            return int.Parse(Regex.Match(line, @"\[(\d+)\]").Groups[1].Value);
        }

        public void Do(string input)
        {
            Screen.Render();
            Screen.Handle(input);
            Platform.Settle();
        }

        public void Tap(string text, string after = null) => Do(Find(text, after).ToString());

        public void Type(string text, string value, string after = null) => Do(Find(text, after) + " " + value);

        public void Pick(string text, int item, string after = null) => Do(Find(text, after) + " " + item);

        /// <summary>
        /// Taps the element three times, 1.2 seconds apart, while the server is slow: it answers no
        /// request until the last tap is done. Then waits for the answers.
        /// </summary>
        public void TapThriceWhileTheServerIsSlow(string text)
        {
            var element = Find(text).ToString();
            lock (Server)
            {
                for (int tap = 0; tap < 3; tap++)
                {
                    Screen.Render();
                    Screen.Handle(element);
                    Platform.RunUntil(() => false, 1200);
                }
            }
            Platform.Settle();
        }
    }
}
