/*
 * Holds a new, empty Otp entity as SelectedEntity for binding and records the class name; it sets
 * up nothing else.
 */
namespace jalleLio.ViewModel
{
    using GalaSoft.MvvmLight.Messaging;
    using jalleLio.Common;
    using jalleLio.Domain.Entities;
    using jalleLio.Resources;
    using Xamarin.Forms;
    using Zendabex.Logger;
    using Zendabex.Mvvm.ViewModels;
    using Zendabex.MessageHandler;

    public class OtpViewModel : BaseViewModel<Otp>
    {
        public Command CmdVerify
        {
            get;
            set;
        }
        private string StrClassName = string.Empty;
        private string ServiceEndPoint = string.Empty;
      

        public OtpViewModel()
        {
            SelectedEntity = new Otp();
            StrClassName = GetType().Name;

        }

    }
}
