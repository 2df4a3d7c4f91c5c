/*
 * Sends a JSON body by HTTP POST to the central API address built from Constant.ApiServerUrl and a
 * method name, and returns the reply deserialized into a ZendabexObjectResult wrapping either one
 * TEntity or an ObservableCollection of them. Each call first checks connectivity, builds its own
 * HttpClient, and on success replaces the empty starting result with the parsed body. Network
 * errors and timeouts are caught, shown to the user and logged, so callers receive a result object
 * instead of an exception. Afterwards a result with no Result payload is treated as a server-side
 * failure: its Message is shown, and one exact message sends the app back to login.
 */
using System;
using jalleLio.Common;
using jalleLio.Domain.Entities;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Zendabex.Entity;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace jalleLio.Service
{
    /// <summary>
    /// Static helpers that post JSON to the central API and turn the reply into a ZendabexObjectResult,
    /// showing user messages along the way. Since all members are static, subclasses only fix
    /// TEntity.
    /// </summary>
    public class GenericService<TEntity> where TEntity : BaseEntity
    {
        /// <summary>
        /// Returns the parsed reply or, when offline, on an empty body or after a caught error, the
        /// starting result object; only a body that deserializes to null yields null. Example: a
        /// reply of {"Result":null,"Message":"Invalid OTP"} comes back with Result null, and
        /// "Invalid OTP" is shown to the user.
        /// </summary>
        public static async Task<ZendabexObjectResult<TEntity>> Post(string url, object obj)
        {
            // Declared outside the try so both catch blocks can log whatever body was read before
            // the failure.
            string result = string.Empty;
            // Constant.ApiServerUrl is a format string and the method name in url fills its {0} slot.
            url = string.Format(Constant.ApiServerUrl, url);
            // This starting value is returned as is when offline or when the body is empty, so
            // those paths never hand the caller null.
            ZendabexObjectResult<TEntity> response = new ZendabexObjectResult<TEntity>();
            try
            {
                // No request is attempted without a connection; the user sees the check-internet
                // message instead and gets the empty result.
                if (CrossConnectivity.Current.IsConnected)
                {
                    var content = new StringContent(JsonConvert.SerializeObject(obj), System.Text.Encoding.Default,
                        "application/json");
                    // The client is created and disposed on every call, so no headers or
                    // connections carry over between requests.
                    using (var client = new System.Net.Http.HttpClient())
                    {
                        // Basic scheme: the fixed user:password text is ASCII-encoded, then
                        // base64-encoded into the header value.
                        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(
                            "Basic", Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("YOUR_API_USER:YOUR_API_PASSWORD")));
                        // PostAsync does not throw for error status codes, so a 4xx or 5xx reply
                        // body still goes to deserialization below.
                        var clientResponse = await client.PostAsync(url, content);
                        result = clientResponse.Content.ReadAsStringAsync().Result;
                        if (!string.IsNullOrEmpty(result))
                        {
                            // A body that is not valid JSON for this shape throws here and lands
                            // in the general catch; a literal null body sets response to null.
                            response = Newtonsoft.Json.JsonConvert.DeserializeObject<ZendabexObjectResult<TEntity>>(result);
                        }
                    }
                }
                else
                {
                    
                    ZendabexMessage.ShowInformation(Resources.ErrorMessageResources.ErrorMessage.PleaseCheckInternet, ""
                        
                        );
                }
            }
            catch (System.Threading.Tasks.TaskCanceledException ex)
            {
                // HttpClient reports a request timeout as TaskCanceledException; this clause has
                // to stay ahead of the general catch, which would otherwise take it.
                ZendabexMessage.ShowInformation(Resources.ErrorMessageResources.ErrorMessage.UnreachableService, "");
                response = PopulateTaskCanceledException(ex, response);
                ZendabexLogger.LogException(ex, string.Empty, result);
            }
            catch (Exception ex)
            {
                ZendabexMessage.ShowInformation(Resources.ErrorMessageResources.ErrorMessage.UnreachableService, "");
                // The exception text is stored on the result so the caller can tell a failed call
                // from an empty reply.
                response = PopulateExceptionInfo(ex, response);
                ZendabexLogger.LogException(ex, string.Empty, result);
            }
            // A missing Result counts as failure even after an HTTP success; the null check covers
            // a body that deserialized to null.
            if(response != null && response.Result == null)
            {
                if (!string.IsNullOrEmpty(response.Message))
                {
                    ZendabexMessage.ShowInformation(response.Message, "");
                    // Exact, case-sensitive comparison with the server's wording; any change in
                    // that text skips the forced re-login.
                    if(response.Message == "Your account is logged into some other device, please login again")
                    {
                        // Closes any loading overlay first so it does not stay over the login
                        // page.
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                        // Broadcasts "Login" to recipients registered with the
                        // Constant.NavigationModel token, which carry out the navigation.
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send("Login", Constant.NavigationModel);
                    }
                }
                ZendabexMessage.ShowInformation(response.Message, "");
            }
            return response;
        }

        /// <summary>
        /// Post for callers that name the arguments endPoint: and parameter:.
        /// </summary>
        public static Task<ZendabexObjectResult<TEntity>> Post<TParameter>(string endPoint, TParameter parameter) => Post(endPoint, (object)parameter);

        /// <summary>
        /// Same flow and error handling as Post, except this request carries no Authorization
        /// header.
        /// </summary>
        public static async Task<ZendabexObjectResult<TEntity>> PostPinelabData(string methodName, object obj)
        {
            string result = string.Empty;
            var url = string.Format(Constant.ApiServerUrl, methodName);
            ZendabexObjectResult<TEntity> response = new ZendabexObjectResult<TEntity>();
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var content = new StringContent(JsonConvert.SerializeObject(obj), System.Text.Encoding.Default,
                        "application/json");
                    using (var client = new System.Net.Http.HttpClient())
                    {
                        var clientResponse = await client.PostAsync(url, content);
                        result = clientResponse.Content.ReadAsStringAsync().Result;
                        if (!string.IsNullOrEmpty(result))
                        {
                            // Replaces the empty starting result; a literal null body leaves
                            // response null, and the failure check below then does nothing.
                            response = Newtonsoft.Json.JsonConvert.DeserializeObject<ZendabexObjectResult<TEntity>>(result);
                        }
                    }
                }
                else
                {

                    ZendabexMessage.ShowInformation(Resources.ErrorMessageResources.ErrorMessage.PleaseCheckInternet, ""

                        );
                }
            }
            catch (System.Threading.Tasks.TaskCanceledException ex)
            {
                ZendabexMessage.ShowInformation(Resources.ErrorMessageResources.ErrorMessage.UnreachableService, "");
                response = PopulateTaskCanceledException(ex, response);
                ZendabexLogger.LogException(ex, string.Empty, result);
            }
            catch (Exception ex)
            {
                ZendabexMessage.ShowInformation(Resources.ErrorMessageResources.ErrorMessage.UnreachableService, "");
                response = PopulateExceptionInfo(ex, response);
                ZendabexLogger.LogException(ex, string.Empty, result);
            }
            if (response != null && response.Result == null)
            {
                if (!string.IsNullOrEmpty(response.Message))
                {
                    ZendabexMessage.ShowInformation(response.Message, "");
                    if (response.Message == "Your account is logged into some other device, please login again")
                    {
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send("Login", Constant.NavigationModel);
                    }
                }
                ZendabexMessage.ShowInformation(response.Message, "");
            }
            return response;
        }

        /// <summary>
        /// PostPinelabData for callers that name the arguments url: and obj:.
        /// </summary>
        public static Task<ZendabexObjectResult<TEntity>> PostPinelabData<TParameter>(string url, TParameter obj) => PostPinelabData(url, (object)obj);

        /// <summary>
        /// Same request flow as Post, but the reply is parsed as a collection, so an empty list in
        /// Result counts as success while a missing list counts as failure.
        /// </summary>
        public static async Task<ZendabexObjectResult<ObservableCollection<TEntity>>> GetEntityList(string methodName, object obj)
        {
            string result = string.Empty;
            var url = string.Format(Constant.ApiServerUrl, methodName);
            ZendabexObjectResult<ObservableCollection<TEntity>> response = new ZendabexObjectResult<ObservableCollection<TEntity>>();
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var content = new StringContent(JsonConvert.SerializeObject(obj), System.Text.Encoding.Default,
                        "application/json");
                    using (var client = new System.Net.Http.HttpClient())
                    {
                        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(
                            "Basic", Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("YOUR_API_USER:YOUR_API_PASSWORD")));
                        var clientResponse = await client.PostAsync(url, content);
                        result = clientResponse.Content.ReadAsStringAsync().Result;
                        if (!string.IsNullOrEmpty(result))
                        {
                            response = Newtonsoft.Json.JsonConvert.DeserializeObject<ZendabexObjectResult<ObservableCollection<TEntity>>>(result);
                        }
                    }
                }
                else
                {
                    ZendabexMessage.ShowInformation(Resources.ErrorMessageResources.ErrorMessage.PleaseCheckInternet, ""
                        );
                }
            }
            catch (System.Threading.Tasks.TaskCanceledException ex)
            {
                // The exception is only shown and logged here; unlike Post, nothing is written to
                // ExceptionInfo, so the caller gets a result with no error text.
                ZendabexMessage.ShowInformation(Resources.ErrorMessageResources.ErrorMessage.UnreachableService, "");
                ZendabexLogger.LogException(ex, string.Empty, result);
            }
            catch (Exception ex)
            {
                ZendabexMessage.ShowInformation(Resources.ErrorMessageResources.ErrorMessage.UnreachableService, "");
                ZendabexLogger.LogException(ex, string.Empty, result);
            }
            if (response != null && response.Result == null)
            {
                if (!string.IsNullOrEmpty(response.Message))
                {
                        ZendabexMessage.ShowInformation(response.Message, "");
                    // On this path the login message is sent without first closing the loading
                    // overlay.
                    if(response.Message == "Your account is logged into some other device, please login again")
                    {
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send("Login", Constant.NavigationModel);
                    }
                }
                ZendabexMessage.ShowInformation(response.Message, "");
            }
            return response;
        }

        /// <summary>
        /// GetEntityList for callers that name the argument queryStringParameters:.
        /// </summary>
        public static Task<ZendabexObjectResult<ObservableCollection<TEntity>>> GetEntityList<TParameter>(string methodName, TParameter queryStringParameters) => GetEntityList(methodName, (object)queryStringParameters);

        /// <summary>
        /// Creates a result if none is passed, so the method always returns an object carrying
        /// ex.Message.
        /// </summary>
        private static ZendabexObjectResult<TEntity> PopulateExceptionInfo(Exception ex, ZendabexObjectResult<TEntity> result)
        {
            result = result ?? new ZendabexObjectResult<TEntity>();
            result.ExceptionInfo = ex.Message;
            return result;
        }

        /// <summary>
        /// Same body as PopulateExceptionInfo but typed for timeouts, so the two catch paths stay
        /// separate.
        /// </summary>
        private static ZendabexObjectResult<TEntity> PopulateTaskCanceledException(System.Threading.Tasks.TaskCanceledException ex, ZendabexObjectResult<TEntity> result)
        {
            result = result ?? new ZendabexObjectResult<TEntity>();
            result.ExceptionInfo = ex.Message;
            return result;
        }
    }
}
