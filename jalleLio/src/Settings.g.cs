#pragma warning disable 1591

namespace jalleLio.Views {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class Settings : global::Xamarin.Forms.ContentPage {
        
        private string StrClassName = string.Empty;
        
        public Settings() {
            this.StrClassName = this.GetType().Name;
            try {
                this.InitializeComponent();
            }
            catch (System.Exception e) {
                Zendabex.Logger.ZendabexLogger.LogException(e, (("Class - " 
                                + (this.StrClassName + ", Constructor - Settings()"))));
                Zendabex.MessageHandler.ZendabexMessage.ShowException(e, "");
            }
        }
        
        protected override bool OnBackButtonPressed() {
            base.OnBackButtonPressed();
            this.BackConfirmation();
            return true;
        }
        
        private void BackConfirmation() {
            try {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>("Master", jalleLio.Common.Constant.NavigationModel);
            }
            catch (System.Exception e) {
                Zendabex.Logger.ZendabexLogger.LogException(e, (("Class - " 
                                + (this.StrClassName + ", Method - BackConfirmation()"))));
                Zendabex.MessageHandler.ZendabexMessage.ShowException(e, "");
            }
        }
    }
}
