// Stand-in for the phone (an Android device running Xamarin.Forms.Platform.Android): the start. Does what the
// activity does (platform services, DependencyService registrations, LoadApplication) with the backend stand-in
// started in-process, then shows the app as text and takes typed input. Usage: dotnet run --project stubs/PhoneHost
using System;
using Xamarin.Forms;

namespace PhoneHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Run(Boot(), Console.In);
        }

        /// <summary>What the phone does before the app shows: the platform, the backend stand-in (started once),
        /// the Android side's DependencyService registrations, then `new App(true)`.</summary>
        public static jalleLio.App Boot()
        {
            Platform.Init();
            jalleLio.Common.Constant.ApiServerUrl = ApiServer.ApiServerHost.Start(0);
            DependencyService.Register<jalleLio.Droid.FileHelper.FileHelperImplementation>();
            DependencyService.Register<jalleLio.Droid.FileHelper.ShareClass>();
            return new jalleLio.App(true);
        }

        /// <summary>Starts the app and runs the screen on the typed lines until `quit` or the end of input.</summary>
        public static void Run(Application app, System.IO.TextReader input)
        {
            Application.Current = app;
            app.SendStart();
            var screen = new Screen();
            Console.WriteLine("Phone: type N (tap), N text (type), N M (pick), back, menu, quit, or an empty line to look again.");
            Platform.Settle();
            screen.Print();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (Console.IsInputRedirected)
                    Console.WriteLine("> " + line);
                Platform.Pump();
                if (!screen.Handle(line))
                    break;
                Platform.Settle();
                screen.Print();
            }
            app.SendSleep();
        }
    }
}
