/*
 * Backs registration: CmdRegister sends "Otp" on the navigation channel, and IsBusy is a bindable
 * flag that starts true.
 */
namespace jalleLio.ViewModel
{
    using jalleLio.Domain.Entities;
    using Zendabex.Mvvm.ViewModels;
    using Zendabex.MessageHandler;
    using GalaSoft.MvvmLight.Messaging;
    using Xamarin.Forms;
    using GalaSoft.MvvmLight.Command;
    using jalleLio.Common;
    using Zendabex.Logger;
    using jalleLio.Resources;
    using jalleLio.Helpers;

    public class RegisterViewModel : BaseViewModel<Register>
    {

        public Command CmdRegister
        {
            get;
            set;
        }
        private string StrClassName = string.Empty;
        private string ServiceEndPoint = string.Empty;
        private bool _isBusy = true;

        public RegisterViewModel()
        {
            StrClassName = GetType().Name;
            SelectedEntity = new Register();
            CmdRegister = new Command(ExecuteRegisterCommand);

        }
        /// <summary>
        /// Sends the navigation message without reading the Register entity or IsBusy, so no
        /// registration data leaves this class here.
        /// </summary>
        public async void ExecuteRegisterCommand()
        {
            Messenger.Default.Send("Otp", Constant.NavigationModel);
        }
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }
    }
}
