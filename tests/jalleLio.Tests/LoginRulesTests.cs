/*
 * Checks that LoginViewModel refuses a sign-in with an empty user id or password before it reaches
 * the server. Each case points Constant.ApiServerUrl at a local RequestRecorder, runs CmdLogin,
 * and waits for the refused field's error. It then checks that the other field has none and that
 * the recorder got no request. The original URL is restored in finally, so later tests reach the
 * usual server.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using jalleLio.Common;
using jalleLio.Helpers;
using jalleLio.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace jalleLio.Tests
{
    /// <summary>
    /// LoginViewModel checks the user id and password before it calls the server: with either one
    /// empty the sign-in command marks the field and nothing is sent.
    /// </summary>
    [Collection("Phone")]
    public class LoginRulesTests
    {
        [Theory]
        [InlineData("", "agent@123", "UserId", "Password")]
        [InlineData("agent01", "", "Password", "UserId")]
        public void SignInWithAnEmptyFieldIsRefusedAndSendsNothing(string userId, string password, string refused, string accepted)
        {
            // Resets the app and platform so the view model runs inside a fresh app.
            Phone.Start();
            string serverUrl = Constant.ApiServerUrl;
            using (var server = new RequestRecorder())
            {
                // The URL is swapped before the view model exists, so any call it could make goes
                // to the recorder.
                Constant.ApiServerUrl = server.ApiUrl;
                try
                {
                    var viewModel = new LoginViewModel();
                    viewModel.SelectedEntity.UserId = userId;
                    viewModel.SelectedEntity.Password = password;

                    viewModel.CmdLogin.Execute(null);

                    // Validation results arrive asynchronously; RunUntil runs the main thread
                    // until the refused field has an error or the wait gives up.
                    Assert.True(PhoneHost.Platform.RunUntil(() => viewModel.SelectedEntity.Errors[refused].Count > 0));
                    Assert.Empty(viewModel.SelectedEntity.Errors[accepted]);
                    // The command's guard is released a second later; the server heard nothing.
                    Assert.True(PhoneHost.Platform.RunUntil(() => viewModel.IsBusy));
                    Assert.Empty(server.Requests);
                }
                finally
                {
                    Constant.ApiServerUrl = serverUrl;
                }
            }
        }

        /// <summary>
        /// A loopback HTTP listener that records the request line of every request it gets and
        /// answers 404.
        /// </summary>
        private sealed class RequestRecorder : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system choose a free port, which the constructor reads back.
            /// </summary>
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

            public RequestRecorder()
            {
                this.listener.Start();
                // The URL ends in the "{0}" placeholder that the endpoint name fills.
                this.ApiUrl = "http://127.0.0.1:" + ((IPEndPoint)this.listener.LocalEndpoint).Port + "/api/{0}";
                // The accept loop runs in the background and is never awaited; it ends only when
                // Dispose stops the listener.
                Task.Run(this.AcceptAsync);
            }

            public string ApiUrl { get; }

            public List<string> Requests { get; } = new List<string>();

            private async Task AcceptAsync()
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient client = await this.listener.AcceptTcpClientAsync())
                        using (NetworkStream stream = client.GetStream())
                        {
                            var buffer = new byte[8192];
                            // A single read of up to 8192 bytes is taken, and only its first line
                            // is kept.
                            int read = await stream.ReadAsync(buffer, 0, buffer.Length);
                            string head = Encoding.ASCII.GetString(buffer, 0, read);
                            lock (this.Requests)
                            {
                                // The request line comes before the first CR or LF. An empty read
                                // records an empty string.
                                this.Requests.Add(head.Split('\r', '\n')[0]);
                            }
                            // A zero Content-Length and Connection: close let the client finish at
                            // once; each connection handles one request and is then closed.
                            byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                            await stream.WriteAsync(answer, 0, answer.Length);
                        }
                    }
                }
                catch (Exception)
                {
                    // The listener was stopped.
                }
            }

            public void Dispose()
            {
                // Stopping the listener makes the pending accept throw, which the catch ends
                // quietly.
                this.listener.Stop();
            }
        }
    }
}
