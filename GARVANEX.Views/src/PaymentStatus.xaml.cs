/*
 * A payment status page whose constructors that take a History entity wrap it in a
 * HistoryViewModel as the binding context. Most of them also subscribe this page to two MVVM Light
 * messenger channels. String messages on the Label.PaymentStatus token add or clear a refresh
 * toolbar item. Object-array messages on the "PaymentStatus" token briefly blank and restore a
 * label found by walking the frame's layout tree. When paymentGrid's binding context changes, rows
 * built from the entity's AdditionalInfo are appended to DetailGrid, and the back button is
 * overridden so the page beneath this one in the navigation stack decides which pages are removed,
 * popped or pushed.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using jalleLio.CustomRenderer.CustomRenderers;
using jalleLio.CustomRenderer.PCLHelpers;
using jalleLio.Domain.Entities;
using jalleLio.Helpers;
using GARVANEX.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalleLio.Common;
using XLabs.Forms.Controls;
using GalaSoft.MvvmLight.Messaging;
using Zendabex.Mvvm.ViewModels;
using Acr.UserDialogs;
using Zendabex.MessageHandler;
using Zendabex.Logger;
using jalleLio.Resources.LabelResources;
using Label = jalleLio.Resources.LabelResources.Label;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentStatus : CustomNavigation
    {
        /// <summary>
        /// Runtime type name used in the log text of every catch block; only the parameterless
        /// constructor assigns it, so the other constructors keep the initial value.
        /// </summary>
        private string StrClassName = string.Empty;
        /// <summary>
        /// Builds the page with no binding context and no messenger registrations, so nothing here
        /// fills DetailGrid or reacts to status messages.
        /// </summary>
        public PaymentStatus()
        {
            StrClassName = GetType().Name;
            // This sets the back-button caption shown on pages pushed on top of this one, not on
            // this page itself.
            NavigationPage.SetBackButtonTitle(this, "Back");
            InitializeComponent();
            // The flag is set just before it is tested, so the custom back action is always
            // installed; the same pattern repeats in the two History constructors.
            EnableBackButtonOverride = true;
            if (EnableBackButtonOverride)
            {
                // The custom action routes the navigation-bar back button into
                // OnBackButtonPressed, so it takes the same stack handling as the hardware back
                // button.
                CustomBackButtonAction = async () =>
                {
                    OnBackButtonPressed();
                };
            }
        }

        private void AdditionalInfoList_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
          
        }

        public PaymentStatus(jalleLio.Domain.Entities.History history)         
        {
            InitializeComponent();
            // The page is the recipient, so the registration stays tied to this instance until it
            // is unregistered; object-array messages with this token go to ReceivedObject.
            Messenger.Default.Register<object[]>(this, "PaymentStatus", ReceivedObject);
            // Register<string> needs an Action<string>, so the string overload of ReceivedMessage
            // is the one chosen here.
            Messenger.Default.Register<string>(this, Label.PaymentStatus, ReceivedMessage);
            // Assigned after InitializeComponent so the context flows down to paymentGrid, whose
            // BindingContextChanged handler then builds the AdditionalInfo rows.
            BindingContext = new HistoryViewModel(history);
            EnableBackButtonOverride = true;
            if (EnableBackButtonOverride)
            {
                CustomBackButtonAction = async () =>
                {
                    OnBackButtonPressed();
                };
            }
        }

        /// <summary>
        /// Same setup as the constructor above, except the flag is passed through to the view
        /// model.
        /// </summary>
        public PaymentStatus(jalleLio.Domain.Entities.History history, bool CanShowPendingToasterMessage)
        {
            InitializeComponent();
            Messenger.Default.Register<object[]>(this, "PaymentStatus", ReceivedObject);
            Messenger.Default.Register<string>(this, Label.PaymentStatus, ReceivedMessage);
            BindingContext = new HistoryViewModel(history, CanShowPendingToasterMessage);
            EnableBackButtonOverride = true;
            if (EnableBackButtonOverride)
            {
                CustomBackButtonAction = async () =>
                {
                    OnBackButtonPressed();
                };
            }
        }


      
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Clears a flag held on the shared Constant class, so any other code reading it
                // sees the process as no longer busy once this page shows.
                Constant.IsProcessBusy = false;


                // The task is not awaited, so OnAppearing returns at once and the loading dialog
                // is hidden about two seconds later; the surrounding try only covers starting the
                // task, not the delay or the hide call.
                Task.Factory.StartNew(async () =>
                {
                    await Task.Delay(2000);
                    UserDialogs.Instance.HideLoading();              
                });
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - OnAppearing()");
                ZendabexMessage.ShowException(ex, "");
            }
        }


        protected override void OnDisappearing()
        {
            // Only the object-array registration is removed here; the string registration for
            // Label.PaymentStatus stays in place.
            Messenger.Default.Unregister<object[]>(this);
        }

        /// <summary>
        /// HideCheckStatus empties the toolbar and ShowCheckStatus adds a refresh item; any other
        /// string is ignored.
        /// </summary>
        private void ReceivedMessage(string msg)
        {

            if (msg == Constant.HideCheckStatus && ToolbarItems != null)
            {
                ToolbarItems.Clear();
            }
            else if (msg == Constant.HideCheckStatus)
            {
               
                    ToolbarItems.Clear();
                
            }
            else if (msg == Constant.ShowCheckStatus)
            {
                // The refresh item is added only on Android and iOS, and each ShowCheckStatus
                // message adds another item, so two such messages without a hide in between give
                // two refresh icons.
                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                {
                    ToolbarItem toolbarItem = new ToolbarItem();
                    toolbarItem.Icon = "refresh.png";
                    var viewModel = BindingContext;
                    // The binding path is resolved against the binding context the page passes to
                    // its toolbar items, here the HistoryViewModel.
                    toolbarItem.SetBinding(MenuItem.CommandProperty, new Binding("CmdRefreshPaymentStatus"));
                    ToolbarItems.Add(toolbarItem);
                }                
            }
        }

        /// <summary>
        /// Async void, so the messenger call returns at the first await while the rest runs later
        /// on the same context.
        /// </summary>
        private async void ReceivedObject(object[] data)
        {
            try
            {
                if (data != null)
                {


                    string IMG;
                    string BLANK;

                    // A message with fewer than two elements, or with a null in either of the
                    // first two slots, throws here and is handled by the catch below.
                    IMG = data[0].ToString();
                    BLANK = data[1].ToString();
                    var originalText = "";
                    Xamarin.Forms.Label LBLVIEW = null;
                    ImageSource image_source = "";
                    Image image = null;
                    if (frame != null)
                    {
                        // The walk depends on the XAML layout order: the frame holds a StackLayout
                        // whose first child is a Grid, and that Grid's third child is a
                        // StackLayout holding an inner StackLayout (first child) and the target
                        // label (third child).
                        var cont = frame.Content as StackLayout;
                        if (cont != null)
                        {
                            var grd = cont.Children[0] as Grid;
                            if (grd != null)
                            {
                                var parentSL = grd.Children[2] as StackLayout;
                                if (parentSL != null)
                                {
                                    var innersL = parentSL.Children[0] as StackLayout;
                                    // The image is taken from the first child of the inner
                                    // StackLayout; its source is replaced after the delay.
                                    image = innersL.Children[0] as Image;
                                    LBLVIEW = parentSL.Children[2] as Xamarin.Forms.Label;
                                    if (LBLVIEW != null)
                                    {
                                        originalText = LBLVIEW.Text;
                                        LBLVIEW.Text = "";
                                    }
                                    // The delay sits inside the innermost check, so the 300 ms
                                    // pause happens only when the layout path resolves down to
                                    // parentSL.
                                    await Task.Delay(300);
                                }
                            }
                        }
                    }
                    if (LBLVIEW != null)
                    {
                        // Restoring after the pause makes the label go blank for about 300 ms and
                        // then show its previous text again.
                        LBLVIEW.Text = originalText;
                    }
                    if (image != null)
                    {
                        image.Source = image_source;
                    }
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ReceivedObject()");
                ZendabexMessage.ShowException(ex, "");
            }
        }

        private void ReceivedMessage(int obj)
        {
        }

        /// <summary>
        /// Builds one extra row per usable AdditionalInfo entry of the view model's SelectedEntity.
        /// The XAML wires this handler to the BindingContextChanged of paymentGrid, and each run
        /// appends rows and labels to DetailGrid.
        /// </summary>
        private void Grid_BindingContextChanged(object sender, EventArgs e)
        {
            try
            {
                HistoryViewModel viewmodel = BindingContext as HistoryViewModel;
                if (viewmodel != null && DetailGrid != null)
                {
                    jalleLio.Domain.Entities.History tempHistory = viewmodel.SelectedEntity;

                    if (tempHistory != null && tempHistory.AdditionalInfo != null && tempHistory.AdditionalInfo.Count > 0)
                    {
                        // RowIndex counts only the entries actually drawn, separate from i, so
                        // skipped entries leave no gaps: for values "x", "0", "y" the first and
                        // third entries land on grid rows 8 and 9.
                        int RowIndex = 0;
                        for (int i = 0; i < tempHistory.AdditionalInfo.Count; i++)
                        {
                            // An entry is drawn only if it is non-null, has a non-empty name and a
                            // non-empty value, and its value is not exactly "0".
                            if (tempHistory.AdditionalInfo[i] != null && !string.IsNullOrEmpty(tempHistory.AdditionalInfo[i].FieldName) && !string.IsNullOrEmpty(tempHistory.AdditionalInfo[i].FieldValue) && !tempHistory.AdditionalInfo[i].FieldValue.Equals("0") )
                            {
                                // One auto-height row definition is appended per drawn entry, so
                                // the row grows to fit wrapped text.
                                DetailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                                Xamarin.Forms.Label lbl = new Xamarin.Forms.Label();
                                lbl.Text = tempHistory.AdditionalInfo[i].FieldName;
                                lbl.FontSize = 14;
                                lbl.TextColor = Color.Gray;
                                lbl.LineBreakMode = LineBreakMode.WordWrap;

                                // Known raw field names, compared against the values on Constant,
                                // are swapped for localised Label strings; a name that matches
                                // none of them is shown as received.
                                if (lbl.Text == Constant.OpTransNo)
                                {
                                    lbl.Text = Label.OpTransNo;
                                }
                                else if (lbl.Text == Constant.BcoaNo)
                                {
                                    lbl.Text = Label.BcoaNo;
                                }
                                else if (lbl.Text == Constant.RCusId)
                                {
                                    lbl.Text = Label.RCusId;
                                }
                                else if (lbl.Text == Constant.EbServiceNo)
                                {
                                    lbl.Text = Label.EbSeviceNo;
                                }
                                else if (lbl.Text == Constant.RegionName)
                                {
                                    lbl.Text = Label.Region;
                                }
                                else if (lbl.Text == Constant.DueDate)
                                {
                                    lbl.Text = Label.DueDate;
                                }
                                else if (lbl.Text == Constant.Plan)
                                {
                                    lbl.Text = Label.Plan;
                                }
                                else if (lbl.Text == Constant.Category)
                                {
                                    lbl.Text = Label.Category;
                                }
                                else if (lbl.Text == Constant.Exam)
                                {
                                    lbl.Text = Label.Exam;
                                }
                                else if (lbl.Text == Constant.Subject)
                                {
                                    lbl.Text = Label.Subject;
                                }
                                else if (lbl.Text == Constant.Medium)
                                {
                                    lbl.Text = Label.Medium;
                                }
                                else if(lbl.Text==Constant.LicenseKey)
                                {
                                    lbl.Text = Label.LicenseKey;
                                }
                                else if(lbl.Text==Constant.CustomerEmail)
                                {
                                    lbl.Text = Label.CustomerEmail;
                                }

                                // The field name goes in column 1 and its value in column 3 of the
                                // same row, from row 8 onward.
                                Grid.SetRow(lbl, RowIndex + 8);
                                Grid.SetColumn(lbl, 1);
                                DetailGrid.Children.Add(lbl);

                                Xamarin.Forms.Label lbl1 = new Xamarin.Forms.Label();
                                lbl1.Text = tempHistory.AdditionalInfo[i].FieldValue;
                                lbl1.FontSize = 14;
                                lbl1.TextColor = Color.Black;
                                lbl1.LineBreakMode = LineBreakMode.WordWrap;
                                lbl1.FontAttributes = FontAttributes.Bold;
                                // A value that matches this pattern is drawn in the link colour
                                // and opens on tap. The pattern does not require a scheme, so a
                                // value like "abc.com" also matches. If the value is then not an
                                // absolute URI, it is opened with an http scheme in front, and a
                                // value that still cannot form a URI is not opened.
                                Regex linkParser = new Regex(@"(?i)(http(s)?:\/\/)?(\w{2,25}\.)+\w{3}([a-z0-9\-?=$-_.+!*()]+)(?i)", RegexOptions.Singleline);
                                var CheckURL = linkParser.IsMatch(tempHistory.AdditionalInfo[i].FieldValue);
                                if (CheckURL)
                                {
                                    // Copied into a local so that the tap command captures this
                                    // entry's value; capturing the loop variable i would read
                                    // whatever i holds when the tap happens.
                                    var downloadUrl = tempHistory.AdditionalInfo[i].FieldValue;
                                    lbl1.TextColor = Color.FromHex("#00A0E3");
                                    lbl1.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => HistoryViewModel.OpenLink(downloadUrl)) });
                                }
                                Grid.SetRow(lbl1, RowIndex + 8);
                                Grid.SetColumn(lbl1, 3);
                                DetailGrid.Children.Add(lbl1);
                                // Advanced only after both labels are placed, so the next drawn
                                // entry moves to the next grid row.
                                RowIndex++;
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - Grid_BindingContextChanged()");
                ZendabexMessage.ShowException(ex, "");
            }
        }

        /// <summary>
        /// Sets only the binding context; this constructor registers no messenger handlers and
        /// installs no custom back action.
        /// </summary>
        public PaymentStatus (jalleLio.Domain.Entities.History history, string gg)
                { InitializeComponent(); BindingContext = new HistoryViewModel(history); }

        private void GeneratePDF(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Always returns true, so the platform's default back handling never runs and this method
        /// alone decides the navigation; failures are logged and shown, not rethrown.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                if (Navigation != null && Navigation.NavigationStack != null && Navigation.NavigationStack.Count > 0)
                {
                    // While the shared IsOpen flag is set, back clears it and sends "Master" on
                    // the NavigationModel token instead of leaving the page.
                    if (Constant.IsOpen)
                    {
                        Constant.IsOpen = false;
                        Messenger.Default.Send<string>("Master", Constant.NavigationModel);
                    }
                    else if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is TravelBookingConfirmation)
                    {
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                        Navigation.PushAsync(new BusBooking("bus booking"));
                    }
                    else if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is ClassifiedPostAd)
                    {
                        // Removing the page underneath first makes the following pop land two
                        // levels down, skipping the ClassifiedPostAd page; the SeatCancellation
                        // and BBPSView branches below work the same way.
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                        Navigation.PopAsync();
                    }
                    else if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is SeatCancellation)
                    {
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                        Navigation.PopAsync();
                    }
                    else if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is AstrologyConfirmation)
                    {
                        // Here the first removal targets the top entry, so after it the
                        // AstrologyConfirmation page is on top and the next three Count-2 removals
                        // take the three pages under it; AstrologyConfirmation stays and a new
                        // Astrology page is pushed above it.
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1]);
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                        Navigation.PushAsync(new Astrology());
                    }
                    else if (Navigation.NavigationStack.Count>=2 && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is BBPSView)
                    {
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                        Navigation.PopAsync();
                    }
                    else
                    {
                        // For any other page underneath, back is a plain pop of this page.
                        Navigation.PopAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - OnBackButtonPressed()");
                ZendabexMessage.ShowException(ex, "");
            }
            return true;
        }

        /// <summary>
        /// Exposes the XAML-named paymentGrid, the grid whose binding-context change builds the
        /// AdditionalInfo rows.
        /// </summary>
        public Grid GetContentGrid()
        {
            return paymentGrid;
        }
    }
}
