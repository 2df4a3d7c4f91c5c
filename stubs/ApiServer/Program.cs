// Stand-in for the app's backend API server (not available here): runs it standalone on 127.0.0.1:5080,
// the default of Constant.ApiServerUrl. Usage: dotnet run --project stubs/ApiServer [port]
namespace ApiServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 && int.TryParse(args[0], out var p) ? p : 5080;
            var url = ApiServerHost.Start(port);
            Console.WriteLine("API stand-in listening: " + url + "  (agent01 / agent@123). Press Ctrl+C to stop.");
            ApiServerHost.WaitForShutdown();
            ApiServerHost.Stop();
        }
    }
}
