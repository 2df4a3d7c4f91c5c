/*
 * Shows a travel booking confirmation page whose contents come from whatever object the caller
 * passes in as the binding context. The constructor binds that object and registers a messenger
 * handler. OnAppearing resets the shared busy flag and hides the loading dialog about two seconds
 * later. When the binding context is a TravellerDetailsViewModel, Grid_BindingContextChanged
 * builds one row in PassengerListGrid for each passenger. Each step catches its own exceptions,
 * which are logged with the class and method name and then shown to the user.
 */
using GARVANEX.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelBookingConfirmation : ContentPage
    {
        /// <summary>
        /// Holds the runtime type name for the log context strings, and stays empty until the
        /// constructor's first step runs.
        /// </summary>
        private string StrClassName = string.Empty;
        public TravelBookingConfirmation(object obj)
        {
            try
            {
                // Assigned before anything that can throw, so the catch block's log entry names
                // the class.
                StrClassName = this.GetType().Name;
                InitializeComponent();
                NavigationPage.SetBackButtonTitle(this, "Back");
                // The object is untyped here, and the passenger rows are built only when it turns
                // out to be a TravellerDetailsViewModel.
                BindingContext = obj;
                // Registration is keyed to this page and the token, so only List<View> messages
                // sent with the same token reach ReceivedMessage.
                Messenger.Default.Register<List<View>>(this, "TravelBookingConfirmation", ReceivedMessage);
            }
            catch (Exception ex)
            {
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - TravelBookingConfirmation()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
            }
        }

        private void ReceivedMessage(List<View> obj)
        {
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                Constant.IsProcessBusy = false;
                // The task is started and not awaited, so OnAppearing returns at once and the
                // loading dialog is hidden from a background task about two seconds later.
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

        private void Grid_BindingContextChanged(object sender, EventArgs e)
        {
            try
            {
                // This reads the page's binding context rather than the sender's.
                var obj = BindingContext as TravellerDetailsViewModel;
                if (obj != null && PassengerListGrid != null && obj.SelectedTravellerDetails != null &&
                     obj.SelectedTravellerDetails.CustomerDetails != null && obj.SelectedTravellerDetails.CustomerDetails.Count > 0)
                {
                    // Row is counted separately from item and advances only for entries that are
                    // not null, so the grid has no gaps: for entries [A, null, B], A goes in row 0
                    // and B in row 1.
                    int row = 0;
                    for (int item = 0; item < obj.SelectedTravellerDetails.CustomerDetails.Count; item++)
                    {
                        if (obj.SelectedTravellerDetails.CustomerDetails[item] != null)
                        {
                            // Each passenger adds one Auto-height row. Existing rows and children
                            // are not cleared, so every run that has passenger data appends
                            // further rows.
                            this.PassengerListGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                            StackLayout firstStackLayout = new StackLayout
                            {
                                Spacing = 0,
                                Orientation = StackOrientation.Horizontal,
                            };
                            firstStackLayout.Children.Add(new Label
                            {
                                Text = obj.SelectedTravellerDetails.CustomerDetails[item].PassengerGender + " ",
                                FontSize = 14,
                                TextColor = Color.Gray,
                                LineBreakMode = LineBreakMode.TailTruncation,
                            });
                            firstStackLayout.Children.Add(new Label
                            {
                                Text = obj.SelectedTravellerDetails.CustomerDetails[item].PassengerName,
                                FontSize = 14,
                                TextColor = Color.Gray,
                                FontAttributes = FontAttributes.Bold,
                                LineBreakMode = LineBreakMode.TailTruncation,
                            });
                            // The gender and bold name labels sit together in column 0 of the
                            // passenger's row.
                            Grid.SetRow(firstStackLayout, row);
                            Grid.SetColumn(firstStackLayout, 0);
                            this.PassengerListGrid.Children.Add(firstStackLayout);

                            StackLayout secondStackLayout = new StackLayout
                            {
                                Spacing = 0,
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.End
                            };
                            secondStackLayout.Children.Add(new Label()
                            {
                                Text = jalleLio.Resources.LabelResources.Label.Age + " ",
                                FontSize = 14,
                                LineBreakMode = LineBreakMode.TailTruncation,
                                HorizontalOptions = LayoutOptions.End,
                            });
                            secondStackLayout.Children.Add(new Label()
                            {
                                Text = obj.SelectedTravellerDetails.CustomerDetails[item].PassengerAge,
                                FontSize = 14,
                                LineBreakMode = LineBreakMode.TailTruncation,
                                FontAttributes = FontAttributes.Bold,
                                HorizontalOptions = LayoutOptions.Start,
                            });
                            Grid.SetRow(secondStackLayout, row);
                            // The age caption and bold value go in column 2, aligned to the End.
                            // Column 1 is given no content here.
                            Grid.SetColumn(secondStackLayout, 2);
                            this.PassengerListGrid.Children.Add(secondStackLayout);
                            row++;
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                // Logged with the method name, then shown to the user, and the rows added before
                // the failure stay in the grid.
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - Grid_BindingContextChanged()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, "");
            }
        }
    }
}
