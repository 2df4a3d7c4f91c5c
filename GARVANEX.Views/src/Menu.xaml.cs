/*
 * A Xamarin.Forms page that binds to a MenuViewModel, shows the current user name as its title,
 * and briefly shows or animates the TradeBal element when a string message arrives on the
 * messenger's Menu token. An ISBusy flag, read and set on the main thread, drops messages that
 * arrive while an earlier one is still being handled. The back button is intercepted. In
 * agent-locator mode it pops the page; otherwise it asks for logout confirmation and sends a Login
 * message on the navigation token. Click raises a short-lived hasClicked flag that Reset clears
 * after about 800 ms.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using GARVANEX.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Lottie.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalleLio.CustomRenderer.CustomControls;
using jalleLio.Helpers;
using LabelResources = jalleLio.Resources.LabelResources;
using Zendabex.Resources;
using jalleLio.Common;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Menu : ContentPage
    {
        /// <summary>
        /// Set by Click and cleared by Reset, so other code can read it as a short click guard.
        /// </summary>
        public bool hasClicked = false;
        string StrClassName = string.Empty;
        private bool _isBusy;
        /// <summary>
        /// Raises a property change on every set, including when the value is unchanged.
        /// </summary>
        public bool ISBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                OnPropertyChanged("ISBusy");
            }
        }

        public Menu()
        {
            StrClassName = this.GetType().Name;
            try
            {


                InitializeComponent();

                this.BindingContext = new MenuViewModel();

                Title = Constant.UserName;

                // TradeBal stays hidden until ReceivedMessages shows it.
                TradeBal.IsVisible = false;

                // Only Send calls that use this page's Menu label as their token reach
                // ReceivedMessages.
                Messenger.Default.Register<string>(this, LabelResources.Label.Menu, ReceivedMessages);

                // In agent-locator mode the page shows no toolbar items.
                if (Constant.IsAgentLocator)
                {
                    ToolbarItems.Clear();

                }
            }
            catch (Exception ex)
            {
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - Menu()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
            }
        }
        /// <summary>
        /// Every call ends with hasClicked true and starts its own Reset. Two clicks 500 ms apart
        /// therefore clear the flag about 800 ms after the first click.
        /// </summary>
        public void Click()
        {
            if (!hasClicked)
            {
                hasClicked = true;
            }
            Reset();
        }
        /// <summary>
        /// Click does not await this async void method, so Click returns before the flag clears.
        /// </summary>
        async void Reset()
        {
            await Task.Delay(800);

            await Task.Run(() =>
            {
                hasClicked = false;

            });
        }

        private void ReceivedMessages(string msg)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The check and the set both run on the main thread, so two queued messages
                    // cannot both pass. A message that arrives while the page is busy is dropped,
                    // not deferred.
                    if (!ISBusy)
                    {
                        ISBusy = true;
                        // Nothing in this page re-enables TradeBal after this line.
                        TradeBal.IsEnabled = false;

                        if (!string.IsNullOrEmpty(msg))
                        {
                            switch (msg)
                            {
                                // The sequence shows TradeBal and fades it in over 10 ms. Two 500
                                // ms translates to its current origin hold it in place for about a
                                // second. It then fades out over 3 s and is hidden, about 4 s in
                                // all.
                                case "Animate":
                                    try
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            TradeBal.IsVisible = true;
                                            await TradeBal.FadeTo(1, 10).ContinueWith(a => Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await TradeBal.TranslateTo(0, 0, 500);
                                                await TradeBal.TranslateTo(0, 0, 500).ContinueWith(b =>
                                                Device.BeginInvokeOnMainThread(async () =>
                                                {
                                                    await TradeBal.FadeTo(0, 3000);
                                                    TradeBal.IsVisible = false;
                                                })); ;
                                            }));
                                        });
                                        // The animation is posted, not awaited, so this delay only
                                        // paces this handler.
                                        await Task.Delay(1500);
                                    }
                                    catch (Exception ex)
                                    {
                                        Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + this.GetType().Name + ", Method - ReceivedMessages()");
                                        Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
                                    }
                                    break;
                            }

                            // Any non-empty message leaves TradeBal visible. For Animate this runs
                            // after the 1.5 s delay, and the posted fade-out still hides TradeBal
                            // at its end.
                            TradeBal.IsVisible = true;
                        }

                        // The busy window lasts about 4.5 s for Animate (1.5 s plus 3 s) and 3 s
                        // for other messages.
                        await Task.Delay(3000);
                        ISBusy = false;
                    }
                });

            }
            catch (Exception ex)
            {
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ReceivedMessages()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
            }
        }

        void method(Application arg1, string arg2) { }
        void PropertyCheckFirst(object obj) { }

        private void AnimationView1_PropertyChanged(AnimationView sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            // An empty animation is replaced with the shared default so the view always has one to
            // play.
            if (string.IsNullOrEmpty(sender.Animation))
            {
                sender.Animation = Constant.BlastAnimation;
            }
        }
        private void AnimationView2_PropertyChanged(AnimationView sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            if (string.IsNullOrEmpty(sender.Animation))
            {
                sender.Animation = Constant.BlastAnimation;
            }
        }
        // Temp code for Property changed testing
        void propertyCheckSecond(object obj) { }

        /// <summary>
        /// Returning true suppresses the default back navigation. The chosen action then runs
        /// asynchronously on the main thread.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!Constant.IsAgentLocator)
                {
                    bool res = await Application.Current.MainPage.DisplayAlert(string.Empty, MessageResource.LogoutMessage, LabelResources.Label.Yes, LabelResources.Label.No);
                    if (res)
                    {
                        // Navigation to login is left to whichever recipient listens on the
                        // NavigationModel token.
                        Messenger.Default.Send<string>(LabelResources.Label.Login, Constant.NavigationModel);

                    }
                }
                else
                {
                    Application.Current.MainPage.Navigation.PopAsync();
                }
            });
            return true;
        }
        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, true);
            try
            {

                // The loading dialog is hidden two seconds after the page appears. The surrounding
                // catch covers only starting the task, not the code that runs after the delay.
                Task.Factory.StartNew(async () =>
                {
                    await Task.Delay(2000);
                    UserDialogs.Instance.HideLoading();
                });
            }
            catch (Exception ex)
            {
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - OnAppearing()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
            }

        }

        protected override void OnDisappearing()
        {

            // Added for animation issue in Menu page //
            if (!Constant.IsAgentLocator)
            {
                // OnAppearing shows the navigation bar again, but the back button stays hidden.
                NavigationPage.SetHasBackButton(this, false);
                NavigationPage.SetHasNavigationBar(this, false);
            }

            base.OnDisappearing();
        }

    }
}
