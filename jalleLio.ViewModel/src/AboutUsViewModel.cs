/*
 * Shows the app version for an about screen and lets the user email the app's logs. The
 * constructor fills an AboutUs entity with the version label, and CmdSendLog passes mail settings
 * held in Constant to the platform FileHelpers service. Failures in either step are logged and
 * shown to the user, not rethrown.
 */
namespace jalleLio.ViewModel
{
    using System;
    using Xamarin.Forms.Internals;
    using System.Windows.Input;
    using Zendabex.Mvvm.ViewModels;
    using Zendabex.MessageHandler;
    using jalleLio.Domain.Entities;
    using jalleLio.Common;
    using jalleLio.Helpers;
    using jalleLio.Resources;
    using Xamarin.Forms;
    using Zendabex.Logger;
    using LabelResources = jalleLio.Resources.LabelResources;

    public class AboutUsViewModel : BaseViewModel<AboutUs>
    {
        private string StrClassName = string.Empty;
        /// <summary>
        /// Field initializers run before the constructor body, so this DependencyService lookup
        /// sits outside the constructor's try block.
        /// </summary>
        string versionName = DependencyService.Get<FileHelpers>().GetAppVersionCodeName();

        public AboutUsViewModel()
        {
            StrClassName = GetType().Name;
            try
            {
                SelectedEntity = new AboutUs();
                // This is the label text, a space, then the version name, so a version name of
                // "2.1" makes the text end in " 2.1".
                SelectedEntity.AppVersion = LabelResources.Label.Version +" "+ versionName;
                CmdSendLog = new Command(LogExecution);
            }
            catch (System.Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - AboutUsViewModel()");
                ZendabexMessage.ShowException(ex, "");
            }
        }
        private void LogExecution(object obj)
        {
            try {

             // Constant.CustomerId is filled in by LoginDetails after a successful login, so the
             // value sent here depends on whether a login has already happened.
             DependencyService.Get<FileHelpers>().SendEmailException( Constant.CustomerId,
               Constant.MailFromAddress,
               Constant.MailPassword,
               Constant.MailSMTP,
               Constant.MailFromAddress,
               Constant.MailToAddress,
               Constant.MailCCAddress,
               Constant.SMTP_Port);
            }
            catch (System.Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - LogExecution()");
                ZendabexMessage.ShowException(ex, "");
            }

        }
        public ICommand CmdSendLog
        {
            get;
            private set;
        }
    }
}
