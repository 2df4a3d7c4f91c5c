/*
 * Sets up an astrology tab page and loads its data each time the page appears. The page's view
 * model fetches the astrology list and then the city, while a loading indicator stays up until
 * both finish or one fails.
 */
using System;
using Acr.UserDialogs;
using GARVANEX.ViewModel;
using jalleLio.Domain.Enum;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;
using Zendabex.MessageHandler;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Astrology : TabbedPage
    {
        public Astrology()
        {
            InitializeComponent();
            BindingContext = new AstrologyViewModel();
            // Each time the History tab becomes current, it gets a new HistoryViewModel for the
            // astrology service, replacing any earlier one.
            CurrentPageChanged += (sender, e) =>
            {
                if (CurrentPage.GetType() == typeof(History))                
                    CurrentPage.BindingContext = new HistoryViewModel(ServiceType.Astrology);                
            };
            // Clearing the selection right away lets the same row be chosen again.
            AstrologyList.ItemSelected += (sender, e) => ((ListView)sender).SelectedItem = null;            
        }
        protected override async void OnAppearing()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                if (BindingContext is AstrologyViewModel Vm)
                {
                    // These calls run one after the other, so if the list fails, the city is never
                    // fetched.
                    await Vm.GetAstrologyList();
                    await Vm.GetCity();
                }
                // The loading indicator is hidden here on success and in the catch block after an error.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception x)
            {
                UserDialogs.Instance.HideLoading();
                // An error is logged and then shown to the user.
                ZendabexLogger.LogException(x, "Class - Astrology, Method - OnAppearing()");
                ZendabexMessage.ShowException(x, "");
            }
        }
    }
}
