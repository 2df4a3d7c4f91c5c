/*
 * Android helper that keeps app settings and session values in the default shared preferences,
 * reads app version numbers, writes and emails a local log file, launches or downloads an external
 * app, and talks to a bound payment service. Most getters and setters are separate key/value pairs
 * in the same preferences store, so each getter returns what its matching setter last wrote, or an
 * empty string when nothing was written. The payment flow spans calls. PinlabIntegration stores
 * the reference and amount, then binds the service through Constants.connection. SendMsg sends a
 * request only when Constants.mSeverMessenger is non-null and Constants.isBound is true, and
 * IncomingHandler receives the reply. LaunchApp and Completed share the DownloadURL field, so
 * Completed rebuilds the download path from the URL LaunchApp last stored.
 */
using Android.App;
using Xamarin.Forms;
using Android.Content;
using Android.Graphics;
using Android.OS;
using System.IO;
using System.Collections.ObjectModel;
using Android.Preferences;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Mail;
using System.Net;
using Plugin.DeviceInfo;
using Acr.UserDialogs;
using jalleLio.Domain.Entities;
using Xamarin.Forms.Platform.Android;
using Environment = System.Environment;
using System.ComponentModel;
using System.Threading.Tasks;
using jalleLio.Droid.Service;
using Android.Runtime;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO;
using System.Text;
using Zendabex.Entity;
using jalleLio.Common;
using jalleLio.Domain.Entities;
using jalleLio.Service;
using Zendabex.MessageHandler;
using Zendabex.Logger;
using IOPath = System.IO.Path;
using Environment1 = Android.OS.Environment;
using Android.Locations;
using Android.Provider;
using Plugin.Permissions;

using jalleLio.Helpers;
using Android.Content.PM;
using Android.Net.Wifi;
using Plugin.Permissions.Abstractions;
using Plugin.Connectivity;
using System.Text.RegularExpressions;
using System.Globalization;
using jalleLio.Resources.ErrorMessageResources;
using Android.Net;

namespace jalleLio.Droid.FileHelper
{
    public class FileHelperImplementation : FileHelpers
    {
        /// <summary>
        /// Taken from the application context when the instance is created; LaunchApp and
        /// IsAppInstalled use it to look up packages.
        /// </summary>
        private PackageManager packageManager = Android.App.Application.Context.PackageManager;

        /// <summary>
        /// Static, so it is shared by all instances; only PushPageAsync fills it, from the
        /// LoginStatus preference.
        /// </summary>
        public static string login_details;
        /// <summary>
        /// Set by LaunchApp before a download starts and read by Completed to rebuild the saved
        /// file's name, so a second LaunchApp call before the first download ends changes which
        /// file Completed opens.
        /// </summary>
        private string DownloadURL;

        /// <summary>
        /// Returns the version name of the running package (the user-visible string, not the
        /// integer version code), looked up through Forms.Context.
        /// </summary>
        public string GetAppVersionCodeName()
        {
            Android.Content.Context context = Forms.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        /// <summary>
        /// Deserializes the JSON that PutSharedPref(ObservableCollection) stores under
        /// FavoriteListJsonString; if that key was never written, the empty-string default goes to
        /// the deserializer instead of a list.
        /// </summary>
        public ObservableCollection<MenuDetails> GetSharedPref()
        {
            ISharedPreferences userDetails = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            ObservableCollection<MenuDetails> _test = new ObservableCollection<MenuDetails>();
            string commandDetails = "";
            return JsonConvert.DeserializeObject<ObservableCollection<MenuDetails>>(userDetails.GetString("FavoriteListJsonString", commandDetails));
        }

        /// <summary>
        /// Stores signup under Register. The old entry is removed and committed through one editor,
        /// then the new value is written through the editor obtained earlier; Commit writes to disk
        /// before returning. MobNoPutSharedPref, UNamePutSharedPref and PutVersionChecked repeat
        /// this pattern on their own keys.
        /// </summary>
        public void PutSharedPref(string signup)
        {
            ISharedPreferences userDetails = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            ISharedPreferencesEditor editor = userDetails.Edit();
            string commandDetails = userDetails.GetString("Register", "");
            if (commandDetails != null)
            {
                userDetails.Edit().Remove("Register").Commit();
            }
            editor.PutString("Register", signup);
            editor.Commit();
            editor.Apply();
        }



        /// <summary>
        /// Serializes the whole list to JSON and replaces the FavoriteListJsonString entry that
        /// GetSharedPref reads. An empty collection is stored as [] and a null list as the JSON
        /// text null.
        /// </summary>
        public void PutSharedPref(ObservableCollection<MenuDetails> list)
        {
            ISharedPreferences userDetails = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            ISharedPreferencesEditor editor = userDetails.Edit();
            string MenudetailsJson = JsonConvert.SerializeObject(list);
            string commandDetails = userDetails.GetString("FavoriteListJsonString", "");
            if (commandDetails != null)
            {
                userDetails.Edit().Remove("FavoriteListJsonString").Commit();
            }
            editor.PutString("FavoriteListJsonString", MenudetailsJson);
            editor.Commit();
            editor.Apply();
        }

        /// <summary>
        /// Reads the value stored by MobNoPutSharedPref; empty string if none was saved.
        /// </summary>
        public string MobNoGetSharedPref()
        {
            ISharedPreferences userDetails = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            string commandDetails = userDetails.GetString("mobno", "");
            return commandDetails;
        }

        /// <summary>
        /// Opens the system location-source settings screen so the user can turn location on; it
        /// returns at once and does not wait for the user to come back.
        /// </summary>
        public void OpenAndroidSettings()
        {
            Forms.Context.StartActivity(new Android.Content.Intent(Android.Provider.Settings.ActionLocationSourceSettings));
        }

        /// <summary>
        /// Reads the value stored by UNamePutSharedPref; empty string when unset.
        /// </summary>
        public string UNameGetSharedPref()
        {
            ISharedPreferences userDetails = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            string commandDetails = userDetails.GetString("uname", "");
            return commandDetails;
        }

        /// <summary>
        /// Reads what PutVersionChecked stored under updateVersion; empty string when unset.
        /// </summary>
        public string GetVersionChecked()
        {
            ISharedPreferences userDetails = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            string commandDetails = userDetails.GetString("updateVersion", "");
            return commandDetails;
        }

        /// <summary>
        /// Same remove-then-write sequence as PutSharedPref(string), on the uname key.
        /// </summary>
        public void UNamePutSharedPref(string uname)
        {
            ISharedPreferences userDetails = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            ISharedPreferencesEditor editor = userDetails.Edit();
            string commandDetails = userDetails.GetString("uname", "");
            if (commandDetails != null)
            {
                userDetails.Edit().Remove("uname").Commit();
            }
            editor.PutString("uname", uname);
            editor.Commit();
            editor.Apply();
        }

        /// <summary>
        /// Same remove-then-write sequence as PutSharedPref(string), on the updateVersion key.
        /// </summary>
        public void PutVersionChecked(string updateVersion)
        {
            ISharedPreferences userDetails = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            ISharedPreferencesEditor editor = userDetails.Edit();
            string commandDetails = userDetails.GetString("updateVersion", "");
            if (commandDetails != null)
            {
                userDetails.Edit().Remove("updateVersion").Commit();
            }
            editor.PutString("updateVersion", updateVersion);
            editor.Commit();
            editor.Apply();
        }

        /// <summary>
        /// Copies the LoginStatus preference into the static login_details and does nothing else.
        /// It has no await, so the task it returns has already completed when the call returns.
        /// </summary>
        public static async Task PushPageAsync(string pagetype)
        {
            login_details = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("LoginStatus", string.Empty);
        }

        /// <summary>
        /// Same remove-then-write sequence as PutSharedPref(string), on the mobno key.
        /// </summary>
        public void MobNoPutSharedPref(string MobileNo)
        {
            ISharedPreferences userDetails = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            ISharedPreferencesEditor editor = userDetails.Edit();
            string commandDetails = userDetails.GetString("mobno", "");
            if (commandDetails != null)
            {
                userDetails.Edit().Remove("mobno").Commit();
            }
            editor.PutString("mobno", MobileNo);
            editor.Commit();
            editor.Apply();
        }

        /// <summary>
        /// Static, so it can be called without an instance. Apply writes asynchronously;
        /// GetMobileDeviceToken reads the value back.
        /// </summary>
        public static void SetMobileDeviceToken(String RegId)
        {
            ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit();
            editor.PutString("MobileDeviceToken", RegId);
            editor.Apply();
        }

        /// <summary>
        /// Static setter paired with GetDeviceType; the value is written asynchronously through
        /// Apply.
        /// </summary>
        public static void SetDeviceType(String DevType)
        {
            ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit();
            editor.PutString("DeviceType", DevType);
            editor.Apply();
        }

        /// <summary>
        /// Returns the in-memory reply that IncomingHandler.HandleMessage puts in
        /// Constants.DataValue; GetPinelabRequest reads the copy persisted in preferences.
        /// </summary>
        public string GetPineLabValue()
        {
            return Constants.DataValue;
        }

        public string GetMobileDeviceToken()
        {
            return PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("MobileDeviceToken", string.Empty);
        }

        /// <summary>
        /// Reads the DataValue preference. IncomingHandler writes it with the service reply and
        /// clears it to empty after the server returns a payment result.
        /// </summary>
        public string GetPinelabRequest()
        {
            return PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("DataValue", string.Empty);
        }

        public string GetDeviceType()
        {
            return PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("DeviceType", string.Empty);
        }

        /// <summary>
        /// Appends a three-line record (device model, manufacturer, and the text prefixed by
        /// "exception") to LogFolder/LogFile.txt under the personal documents folder, creating the
        /// folder first. SendEmailException attaches and then deletes this same file. Any I/O
        /// failure is swallowed, so this method does not throw to its caller.
        /// </summary>
        public void SaveTextLog(string text)
        {
            try
            {
                var directory = new Java.IO.File(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/LogFolder");
                // Path.Combine with a single argument returns that argument unchanged, so dirPath
                // is just the folder path string.
                var dirPath = System.IO.Path.Combine(directory.ToString());
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(((dirPath)));
                }

                // FileMode.Append creates the file if it is missing and writes at its end, so
                // records accumulate across calls until a successful email deletes the file.
                using (FileStream fs = new FileStream(System.IO.Path.Combine(((dirPath)), "LogFile.txt"), FileMode.Append, FileAccess.Write, FileShare.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        var mobileModel = Android.OS.Build.Model;
                        sw.WriteLine("Model : " + mobileModel);
                        sw.WriteLine("Brand : " + Build.Manufacturer);
                        sw.WriteLine("exception" + text);
                        sw.Flush();
                        sw.Close();
                        fs.Close();
                    }
                }
            }
            catch (System.Exception ex)
            {

            }
        }

        /// <summary>
        /// Being async void, callers cannot await it, and its failures end in the catch block's
        /// alert. It builds a mail whose body lists device details and the customer id, attaches
        /// the log file if present, sends it synchronously over SMTP with the given host, port and
        /// credentials, deletes the log after the send, and shows a success alert.
        /// </summary>
        public async void SendEmailException(string customerid, string mailUserName, string mailPassword, string mailSmtp, string mailFromAddress, string mailToAddress, string mailCcAddress, int smtp_port)
        {
            try
            {
                var device = CrossDevice.Device;
                string infoMessage = "Device Info: " + Environment.NewLine
          + "Model: " + device.Model + Environment.NewLine
          + "OS: " + device.OperatingSystem + Environment.NewLine
          + "Manufacturer: " + device.Manufacturer + Environment.NewLine
          + "ImeiNo: " + device.DeviceId + Environment.NewLine
          + "CustomerID:" + customerid;
                // This loading dialog is hidden later on both the success and the failure paths.
                UserDialogs.Instance.Loading("Please wait...");
                var mail = new MailMessage();
                SmtpClient SmtpServer = new SmtpClient();
                var fileEmailAttachmentPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "LogFolder/LogFile.txt");
                mail.From = new MailAddress(mailFromAddress);
                mail.From = new MailAddress(mailFromAddress);
                mail.To.Add(mailToAddress);
                // MailAddressCollection.Add throws on a null or empty address, which sends control
                // to the catch block, so callers must pass both a To and a CC address.
                mail.CC.Add(mailCcAddress);
                mail.CC.Add("support.logs@mail.example");
                mail.Subject = "Exception Message details";
                mail.Body = infoMessage;
                // A missing log file is not an error; the mail goes out without an attachment.
                if (File.Exists(fileEmailAttachmentPath))
                {
                    Attachment data = new Attachment(fileEmailAttachmentPath);
                    mail.Attachments.Add(data);
                }
                SmtpServer.Host = mailSmtp;
                SmtpServer.UseDefaultCredentials = false;
                SmtpServer.Credentials = new NetworkCredential(mailUserName, mailPassword);
                SmtpServer.Port = smtp_port;
                SmtpServer.EnableSsl = false;
                // Send blocks until the SMTP exchange finishes or throws, so the log file below is
                // deleted only after a send that did not throw.
                SmtpServer.Send(mail);
                SmtpServer.SendCompleted += SmtpClient_SendCompleted;
                mail.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure | DeliveryNotificationOptions.OnSuccess;
                if (File.Exists(fileEmailAttachmentPath))
                {
                    // Removing the file here means the next SaveTextLog starts a fresh log.
                    File.Delete(fileEmailAttachmentPath);
                }
                // Opening a loading dialog and calling HideLoading inside it leaves no loading
                // dialog on screen, including the one opened at the top.
                using (UserDialogs.Instance.Loading("Please wait..."))
                {
                    UserDialogs.Instance.HideLoading();
                }
                await UserDialogs.Instance.AlertAsync(jalleLio.Resources.MessageResources.Message.LogSendSuccess, "Status");
            }
            catch (System.Exception ex)
            {
                using (UserDialogs.Instance.Loading("Please wait..."))
                {
                    UserDialogs.Instance.HideLoading();
                }
                await UserDialogs.Instance.AlertAsync("Error sending mail", "Status");
            }

        }

        /// <summary>
        /// Has no effect on Android.
        /// </summary>
        public void SetIOSMobileDeviceToken(string DeviceId)
        {
        }

        /// <summary>
        /// Shows a success toast: three seconds on iOS, otherwise TimeSpan.MinValue is passed as
        /// the duration.
        /// </summary>
        private void SmtpClient_SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                UserDialogs.Instance.Toast("Email Sent Successfully", TimeSpan.FromSeconds(3));
            }
            else
            {
                UserDialogs.Instance.Toast("Email Sent Successfully", TimeSpan.MinValue);
            }
        }

        public void SetIOSDeviceType(string DeviceType)
        {
        }

        public double GetAppStoreVersionCodeName()
        {
            var version = "https://play.google.com/store/apps/details?id=com.solrivik.garvanex&hl=en";

            double storeVersion = 0;

            try
            {
                if (CrossConnectivity.Current.IsConnected == true)
                {
                    using (var wc = new WebClient())
                    {
                        // string.Format with no arguments returns its format text, so uriString is
                        // the same as version.
                        var uriString = string.Format(version);
                        var receivedString = wc.DownloadString(uriString);
                        // Group 1 lazily captures the text up to the next '<' after the nested div
                        // and span tags that follow the Current Version label.
                        Regex regex =
                            new Regex("<div[^>]*>Current Version</div><span[^>]*><div[^>]*><span[^>]*>(.*?)<");
                        Match match = regex.Match(receivedString);
                        Group group = match.Groups[1];
                        // A failed match returns an unsuccessful group rather than throwing, so
                        // storeVersion stays 0.
                        if (group.Success)
                        {
                            storeVersion =
                                Convert.ToDouble(group.Value.Trim(), CultureInfo.InvariantCulture);
                        }
                    }
                }
                else
                {
                    // When offline, any loading dialog is hidden and the user is asked to check
                    // the connection; the method still returns 0.
                    UserDialogs.Instance.HideLoading();
                    ZendabexMessage.ShowInformation(ErrorMessage.PleaseCheckInternet, "");

                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + this.GetType().Name + ", Method - GetAppStoreVersionCodeName() , I Condition Check permission granted");
            }
            return storeVersion;
        }

        /// <summary>
        /// Checks whether two prerequisite apps, matched by task affinity, are installed. If either
        /// is missing, it returns two bools joined by a dash, each True when that app is missing;
        /// with only the second app installed this gives "True-False". If both are present, it
        /// launches the target package. When that package has no launch intent, it gets storage
        /// permission, starts a background download of stringUri into the AEPS folder, and returns
        /// "OpenAEPSScreen#" plus that folder. Every other path returns an empty string.
        /// </summary>
        public async Task<string> LaunchApp(string stringUri)
        {
            try
            {
                // Stored first so that Completed can locate the downloaded file.
                DownloadURL = stringUri;
                var intent = new Intent(Intent.ActionMain);
                intent.AddCategory(Intent.CategoryLauncher);

                string packageName = "com.equitasbank.aeps";
                bool appInstalled = false;
                bool appInstalled1 = false;
                // The prerequisite apps are detected by their TaskAffinity, not their package
                // names.
                var appDetails = Android.App.Application.Context.PackageManager.GetInstalledApplications(PackageInfoFlags.MatchAll);
                if (appDetails != null && appDetails.Count > 0)
                {
                    appInstalled = appDetails.Any(i => i.TaskAffinity == "com.mantra.clientmanagement");
                    appInstalled1 = appDetails.Any(i => i.TaskAffinity == "com.mantra.rdservice");
                }
                if (appInstalled && appInstalled1)
                {
                    // GetLaunchIntentForPackage returns null when the package is not installed or
                    // has no launcher activity, and that sends control to the download branch.
                    Intent i = packageManager.GetLaunchIntentForPackage(packageName);
                    if (i != null)
                    {
                        // NewTask starts the other app in its own task.
                        i.AddFlags(ActivityFlags.NewTask);
                        UserDialogs.Instance.HideLoading();
                        Forms.Context.StartActivity(i);
                    }
                    else
                    {
                        var pathToNewFolder = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "AEPS");
                        // Storage permission is checked, requested if not granted, then checked
                        // again; the second check decides whether to continue.
                        var cameraAndStorageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                        if (cameraAndStorageStatus != PermissionStatus.Granted)
                        {
                            await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                        }
                        var cameraAndStorageStatus1 = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                        if (cameraAndStorageStatus1 == PermissionStatus.Granted)
                        {
                            if (!Directory.Exists(pathToNewFolder))
                            {
                                Directory.CreateDirectory(pathToNewFolder);
                            }
                            try
                            {
                                WebClient client = new WebClient();
                                client.DownloadFileCompleted += new AsyncCompletedEventHandler(Completed);
                                var zippath = System.IO.Path.Combine(pathToNewFolder, System.IO.Path.GetFileName(stringUri));
                                // DownloadFileAsync returns at once and writes the file in the
                                // background, and Completed runs when it ends, so the caller gets
                                // the string below before the download finishes.
                                client.DownloadFileAsync(new System.Uri(stringUri), zippath);
                                // The returned folder path ends with a slash after the AEPS
                                // segment.
                                return await Task.FromResult("OpenAEPSScreen#" + System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "AEPS/"));
                            }
                            catch (Exception Ex)
                            {
                                UserDialogs.Instance.HideLoading();
                                ZendabexLogger.LogException(Ex, "Class - " + this.GetType().Name + ", Method - LaunchApp() , I Condition Check permission granted");
                                ZendabexMessage.ShowException(Ex, "");
                            }
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Alert("Unable to launch AEPS", "Permission Denied");
                        }
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    // For example, when neither prerequisite is installed this returns
                    // "True-True".
                    return (!appInstalled).ToString() + "-" + (!appInstalled1).ToString();
                }
            }
            catch (Exception Ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(Ex, "Class - " + this.GetType().Name + ", Method - LaunchApp()");
                ZendabexMessage.ShowException(Ex, "");
            }
            // Reached after a successful launch, after a download that failed to start, after
            // denied permission, or after any caught exception.
            return await Task.FromResult(string.Empty);
        }

        /// <summary>
        /// Returns true only when GetPackageInfo finds the package. For a missing package
        /// GetPackageInfo throws, and the exception is logged and shown to the user before false is
        /// returned.
        /// </summary>
        private bool IsAppInstalled(string packageName)
        {
            PackageManager pm = packageManager;
            bool installed = false;
            try
            {
                PackageInfo info = pm.GetPackageInfo(packageName, PackageInfoFlags.Activities);
                installed = (info != null);
            }
            catch (Exception Ex)
            {
                ZendabexLogger.LogException(Ex, "Class - " + this.GetType().Name + ", Properties - IsAppInstalled()");
                ZendabexMessage.ShowException(Ex, "");
            }
            return installed;
        }

        /// <summary>
        /// Download-finished handler for LaunchApp. It opens the file at AEPS/ plus the file name
        /// of DownloadURL with the package-archive MIME type, which asks the system to install it.
        /// </summary>
        private void Completed(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                UserDialogs.Instance.HideLoading();
                Intent promptInstall = new Intent(Intent.ActionView);
                Java.IO.File file = new Java.IO.File(System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "AEPS/" + System.IO.Path.GetFileName(DownloadURL)));
                promptInstall.SetDataAndType(Android.Net.Uri.FromFile(file), "application/vnd.android.package-archive");
                Forms.Context.StartActivity(promptInstall);
            }
            catch (Exception Ex)
            {
                UserDialogs.Instance.HideLoading();
                ZendabexLogger.LogException(Ex, "Class - " + this.GetType().Name + ", Method - Completed()");
                ZendabexMessage.ShowException(Ex, "");
            }
        }

        /// <summary>
        /// Saves the reference number and amount in preferences, so GetTransactionRefNum and
        /// GetTransacrionAmount still return them after a restart, and copies them into Constants
        /// for IncomingHandler. It then binds to the service named by PINE_ACTION and PINE_PACKAGE.
        /// Binding is asynchronous, and SendMsg sends only once Constants.mSeverMessenger is
        /// non-null and Constants.isBound is true.
        /// </summary>
        public void PinlabIntegration(string Refnum, string amount)
        {
            ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit();
            editor.PutString("TransactionRefnum", Refnum);
            editor.PutString("TransactionAmount", amount);
            editor.Apply();
            Constants.TransactionAmount = amount;
            Constants.BillingRefNum = Refnum;
            try
            {
                Intent bindIntent = new Intent();
                bindIntent.SetAction(PINE_ACTION);
                bindIntent.SetPackage(PINE_PACKAGE);
                // AutoCreate starts the service if it is not already running; IncomingHandler
                // unbinds Constants.connection after the reply arrives.
                Forms.Context.BindService
                      (bindIntent, Constants.connection, Bind.AutoCreate);

            }
            catch (Exception ex)
            {
                ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Bundle key under which SendMsg stores the request JSON.
        /// </summary>
        public static string REQUEST_KEY = "MASTERAPPREQUEST";
        /// <summary>
        /// Has the same text as IncomingHandler.BILLING_RESPONSE_TAG, which is the key the handler
        /// uses to read the reply.
        /// </summary>
        public static string RESPONSE_KEY = "MASTERAPPRESPONSE";
        public static string PINE_ACTION = "com.pinelabs.masterapp.SERVER";
        public static string PINE_PACKAGE = "com.pinelabs.masterapp";
        /// <summary>
        /// Sent as the message's what value.
        /// </summary>
        public static int MESSAGE_CODE = 1001;

        /// <summary>
        /// Does nothing until a messenger is set and isBound is true. It puts a fixed JSON request
        /// in a Bundle under REQUEST_KEY and sets ReplyTo to a new IncomingHandler, so the
        /// service's reply reaches that handler's HandleMessage.
        /// </summary>
        public void SendMsg()
        {
            if ((Constants.mSeverMessenger != null) && Constants.isBound)
            {
                Bundle reqValues = new Bundle();
                string jsonString = "{ 'Header': { 'ApplicationId': 'com.solrivik.garvanex', 'UserId': 'demo_user', 'MethodId': '1001', 'VersionNo': '1.0' }, 'Detail' : { 'TransactionType': '4001','BillingRefNo': 'TXN12345678','PaymentAmount': '100' } }";
                reqValues.PutString(REQUEST_KEY, jsonString);
                // Message.Obtain with an object argument places the Bundle in the message's obj
                // field, not in its data bundle.
                Message msg = Message.Obtain(null, MESSAGE_CODE, reqValues);
                try
                {
                    // A new Handler created without a looper argument binds to the current
                    // thread's looper, so the reply is handled on this thread.
                    msg.ReplyTo = new Messenger(new IncomingHandler());
                    Constants.mSeverMessenger.Send(msg);

                }
                catch (RemoteException e)
                {
                    ZendabexMessage.ShowException(e, "");
                }
            }
        }

        /// <summary>
        /// Keeps the credentials in memory (Constants.UserCredentails) and in preferences, written
        /// asynchronously through Apply.
        /// </summary>
        public void SetUserCredentials(string UserCredentials)
        {
            Constants.UserCredentails = UserCredentials;
            ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit();
            editor.PutString("UserCredentials", UserCredentials);
            editor.Apply();
        }

        /// <summary>
        /// Becomes empty after IncomingHandler clears it when a payment result comes back.
        /// </summary>
        public string GetTransactionRefNum()
        {
            return PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("TransactionRefnum", string.Empty);
        }

        /// <summary>
        /// Becomes empty after IncomingHandler clears it when a payment result comes back.
        /// </summary>
        public string GetTransacrionAmount()
        {
            return PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("TransactionAmount", string.Empty);
        }

        /// <summary>
        /// Stores the customer as JSON under CustomerCredentials. For a null customer the key is
        /// first removed and committed, then the JSON text null is written.
        /// </summary>
        public void PutCustomerSharedPref(jalleLio.Domain.CustomEntities.UserDetails customer)
        {
            ISharedPreferences userDetails = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            ISharedPreferencesEditor editor = userDetails.Edit();
            if (customer == null)
            {
                userDetails.Edit().Remove("CustomerCredentials").Commit();
            }
            editor.PutString("CustomerCredentials", JsonConvert.SerializeObject(customer));
            editor.Commit();
            editor.Apply();
        }

        /// <summary>
        /// Reads CustomerCredentials back; a stored JSON null gives a null customer.
        /// </summary>
        public jalleLio.Domain.CustomEntities.UserDetails GetCustomerSharedPref()
        {
            ISharedPreferences userDetails = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            jalleLio.Domain.CustomEntities.UserDetails _test = new jalleLio.Domain.CustomEntities.UserDetails();
            string customer1 = "";
            return JsonConvert.DeserializeObject<jalleLio.Domain.CustomEntities.UserDetails>(userDetails.GetString("CustomerCredentials", customer1));
        }
    }
}
