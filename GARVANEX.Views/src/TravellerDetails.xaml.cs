/*
 * Builds a passenger-entry form for a traveller-details page and moves keyboard focus through the
 * customer and passenger fields. The constructor sets a TravellerDetailsViewModel as the binding
 * context. When PassengerCountList gets a non-empty ItemsSource, ListView_PropertyChanged rebuilds
 * stckListView with one ScrollView-wrapped Frame per passenger, holding a name label, title radio
 * group, name combo box and age entry bound by index into
 * SelectedTravellerDetails.CustomerDetails. Later handlers find sibling controls by fixed child
 * positions in those grids, so the build order and the handlers must agree. A ten-digit mobile
 * number binds name suggestions to LstCustomerName and loads stored passengers, and picking one
 * fills name, age and title.
 */
using GARVANEX.ViewModel;
using jalleLio.Common;
using jalleLio.CustomRenderer.Behaviors;
using jalleLio.Domain.CustomEntities;
using jalleLio.Domain.Entities;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using XLabs.Forms.Controls;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravellerDetails : ContentPage
    {
        /// <summary>
        /// Reassigned for each passenger while the rows are built, so after a rebuild it holds the
        /// controls of the last passenger only.
        /// </summary>
        private Xfx.XfxComboBox PassengerNameEntry;
        private Xfx.XfxEntry PassengerAgeEntry;
        /// <summary>
        /// Set to a name combo box's text each time that combo box gains focus.
        /// </summary>
        public string tempComboText = string.Empty;
        /// <summary>
        /// Holds the runtime class name, used only to label log entries in the catch blocks.
        /// </summary>
        private string StrClassName = string.Empty;
        public TravellerDetails(object obj)
        {
            // Set before the try so the constructor's catch block can already put the class name
            // in its log message.
            StrClassName = this.GetType().Name;
            try
            {
                InitializeComponent();
                NavigationPage.SetBackButtonTitle(this, "Back");
                this.BindingContext = new TravellerDetailsViewModel(obj);

                // Clearing the selection right away leaves no row highlighted, and a later tap on
                // the same row raises ItemSelected again.
                this.PassengerCountList.ItemSelected += (sender, e) =>
                {
                    ((ListView)sender).SelectedItem = null;
                };

                TxtErrorCustomerAddress.TextChanged += TxtErrorCustomerAddress_TextChanged;
                this.TxtMobileNo.TextChanged += TxtMobileNo_TextChanged;
            }
            catch (System.Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Constructor - TravellerDetails()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Runs when any passenger's wrapper ScrollView scrolls, and scrolls that wrapper so the
        /// name combo box, grid child 2, sits at the start.
        /// </summary>
        private async void ScrollViewScolled(object sender, ScrolledEventArgs eventArgs)
        {
            if (sender is ScrollView scrollView)
            {
                if (scrollView.Content is Frame frame)
                {
                    // Returns quietly if the frame holds anything but a Grid, so wrappers of
                    // another shape are left alone.
                    if (!(frame.Content is Grid grid)) return;

                    if (grid.Children[2] is Xfx.XfxComboBox entry)
                    {
                        await scrollView.ScrollToAsync(entry, ScrollToPosition.Start, true);
                    }
                }
            }
        }

        /// <summary>
        /// Changing the mobile number clears email, city, address and pincode, then refills the
        /// address from Constant.UserDetails. Name suggestions and stored passengers from the
        /// earlier number are dropped by giving the view model new, empty collections.
        /// </summary>
        private void TxtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            TxtCustomerEmail.Text = TxtCustomerCity.Text = TxtCustomerAddress.Text = TxtCustomerPincode.Text = string.Empty;
            User user = Constant.UserDetails as User;
            TxtCustomerAddress.Text = user.Address.ToString();

            TravellerDetailsViewModel obj = this.BindingContext as TravellerDetailsViewModel;
            // New collection instances replace the old ones rather than clearing them, so anything
            // bound to these properties sees an empty list.
            obj.LstPassengerDetails = new System.Collections.ObjectModel.ObservableCollection<jalleLio.Domain.CustomEntities.BusPassengerDetails>();
            obj.LstCustomerName = new System.Collections.Generic.List<string>();
        }

        /// <summary>
        /// Handles Completed on the pincode entry by climbing from the entry to its enclosing
        /// StackLayout, then going down through fixed child positions to a title grid. If all the
        /// types match, it checks the first title radio button and focuses the entry at child 2. A
        /// layout change in the XAML that moves any of these children makes a pattern test fail,
        /// and the method then does nothing.
        /// </summary>
        private void TxtCustomerPincode_Completed(object sender, System.EventArgs e)
        {
            try
            {
                if (sender is Xfx.XfxEntry txtCustomerPincode)
                {
                    if (txtCustomerPincode.Parent is Grid gridCustomerDetail)
                    {
                        if (gridCustomerDetail.Parent is Frame frameCustomerDetail)
                        {
                            if (frameCustomerDetail.Parent is StackLayout stackCustomerDetail)
                            {
                                // Child 5 of the customer-detail StackLayout is expected to be a
                                // Grid whose child 1 is a StackLayout with a Frame first.
                                if (stackCustomerDetail.Children[5] is Grid mainGridChld && mainGridChld != null)
                                {
                                    if (mainGridChld.Children[1] is StackLayout stackLayout)
                                    {
                                        if (stackLayout.Children[0] is Frame frameGender && frameGender != null)
                                        {
                                            if (frameGender.Content is Grid gridGender)
                                            {
                                                if (gridGender.Children[2] is Xfx.XfxEntry xfxEntry)
                                                {
                                                    var radioGroup = gridGender.Children[1] as XLabs.Forms.Controls.BindableRadioGroup;
                                                    if (radioGroup != null)
                                                    {
                                                        // The first radio button is the first title in the
                                                        // group's items, so finishing the pincode picks that
                                                        // title as a default.
                                                        var radiobutton = radioGroup.Children[0] as CustomRadioButton;
                                                        if (radiobutton != null)
                                                        {
                                                            radiobutton.Checked = true;
                                                        }
                                                    }
                                                    xfxEntry.Focus();
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - TxtCustomerPincode_Completed()");
                ZendabexMessage.ShowException(ex);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Part of the customer-field focus chain: email moves to address, address to city, and
        /// city to pincode.
        /// </summary>
        private void TxtCustomerEmail_Completed(object sender, FocusEventArgs e)
        {
            this.TxtCustomerAddress.Focus();
        }

        private void TxtAddressPlaceHolder_Tapped(object sender, System.EventArgs e)
        {
            this.TxtCustomerAddress.Focus();
        }

        /// <summary>
        /// Looks up stored passengers only when the number has exactly ten characters. For example,
        /// "98765" has five, so the lookup is skipped and focus just moves on to the email field.
        /// </summary>
        private void TxtMobileNo_Completed(object sender, FocusEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(TxtMobileNo.Text) && TxtMobileNo.Text.Length == 10)
                {
                    foreach (var child in this.stckListView.Children)
                    {
                        // Each passenger row is ScrollView, Frame, Grid, and the combo box is grid
                        // child 2. Rebinding replaces the LstTitleName source given at build time,
                        // and the binding resolves against the page's view model through the
                        // inherited binding context.
                        if (child is ScrollView rowScroll && rowScroll.Content is Frame rowFrame && rowFrame.Content is Grid rowGrid && rowGrid.Children[2] is Xfx.XfxComboBox nameCombo)
                            nameCombo.SetBinding(Xfx.XfxComboBox.ItemsSourceProperty, new Binding("LstCustomerName", BindingMode.TwoWay));
                    }
                    var viewmodel = this.BindingContext as TravellerDetailsViewModel;
                    if (viewmodel != null)
                    {
                        // Called after the rebinding, so the name lists it fills reach the combo
                        // boxes through the new bindings.
                        viewmodel.GetPassengerDetails();
                    }
                }
                // Runs whether or not the lookup ran, so focus moves to email even for a number of
                // the wrong length.
                this.TxtCustomerEmail.Focus();
            }
            catch (System.Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - TxtMobileNo_Completed()");
                ZendabexMessage.ShowException(ex);
            }
        }

        private void TxtCustomerAddress_Completed(object sender, System.EventArgs e)
        {
            this.TxtCustomerCity.Focus();
        }

        private void TxtCustomerCity_Completed(object sender, FocusEventArgs e)
        {
            this.TxtCustomerPincode.Focus();
        }

        /// <summary>
        /// Empty handler, kept so an event wired to it has a target.
        /// </summary>
        private void PckrTitle_SelectedIndexChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Hides the label laid over the address editor before focusing it, so the placeholder does
        /// not cover the text being typed.
        /// </summary>
        private void CustomerAddress_Tapped(object sender, System.EventArgs e)
        {
            this.PlaceHolderCustomerAddress.IsVisible = false;
            this.TxtCustomerAddress.Focus();
        }

        private void TxtBoardingPoint_Tapped(object sender, System.EventArgs e)
        {
            this.PckrBoardingPoint.Focus();
        }

        /// <summary>
        /// SelectedIndex is -1 when no item is chosen, so focus moves to the mobile number only
        /// after a real boarding point is picked.
        /// </summary>
        private void PckrBoardingPoint_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (PckrBoardingPoint.SelectedIndex >= 0)
                this.TxtMobileNo.Focus();
        }

        private void ListView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The rows are rebuilt inside a main-thread call because the handler creates and adds
            // views.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Only a change of ItemsSource triggers a rebuild, and other property changes
                    // on the list are ignored.
                    if (e.PropertyName == "ItemsSource")
                    {
                        // A null source, one of another type, or an empty collection falls through
                        // to the else branch, which just clears the rows.
                        if (this.PassengerCountList.ItemsSource is System.Collections.ObjectModel.ObservableCollection<BusPassengerDetails> custDetails && custDetails.Count > 0)
                        {
                            TravellerDetailsViewModel viewmodel = this.BindingContext as TravellerDetailsViewModel;

                            // Clearing first stops a second ItemsSource change from adding the
                            // rows again under the old ones.
                            this.stckListView.Children.Clear();
                            // Position of the passenger in the collection, stored as ClassId on
                            // the radio group, combo box and age entry.
                            // BindableRadioGroup_CheckedChanged parses it back to index
                            // CustomerDetails.
                            int ListCount = 0;
                            foreach (var custDetail in custDetails)
                            {
                                Frame frame = new Frame();
                                Grid grid = new Grid() { RowSpacing = 1, ColumnSpacing = 1 };
                                // Makes two columns: column 0 is one unit wide and column 1 takes
                                // the rest. Every control below goes into column 1.
                                for(int i = 0; i < 2; i++)
                                {
                                    ColumnDefinition col = new ColumnDefinition();

                                    if (i == 0 || i == 2)
                                    {
                                        col.Width = new GridLength(1);
                                    }
                                    grid.ColumnDefinitions.Add(col);
                                }

                                // Adds three auto-height rows.
                                for (int i = 0; i < 3; i++)
                                {

                                    RowDefinition rowDefinition = new RowDefinition();
                                    rowDefinition.Height = GridLength.Auto;
                                    grid.RowDefinitions.Add(rowDefinition);
                                }
                                Label travellerName = new Label
                                {
                                    VerticalOptions = LayoutOptions.Center,
                                    FontAttributes = Device.RuntimePlatform == Device.iOS ? FontAttributes.None : FontAttributes.Bold,
                                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    HorizontalOptions = LayoutOptions.Fill,
                                    Text = custDetail.Traveller,
                                };
                                Grid.SetRow(travellerName, 0);
                                Grid.SetColumn(travellerName, 1);
                                // Controls go in as label, radio group, combo box, age entry, so
                                // they become grid children 0 to 3. The handlers read Children[1],
                                // Children[2] and Children[3] by those positions.
                                grid.Children.Add(travellerName);

                                // Lays the titles out horizontally on Android and vertically on
                                // other platforms.
                                BindableRadioGroup radioGroup = new BindableRadioGroup
                                {
                                    HorizontalOptions = LayoutOptions.Fill,
                                    Orientation = Device.RuntimePlatform == Device.Android ? StackOrientation.Horizontal : StackOrientation.Vertical,
                                    ItemsSource = custDetail.LstCustomerTitle,
                                    ClassId = ListCount.ToString()
                                };
                                Grid.SetRow(radioGroup, 1);
                                Grid.SetColumn(radioGroup, 1);
                                grid.Children.Add(radioGroup);
                                // Title changes go to BindableRadioGroup_CheckedChanged, which
                                // stores the choice in the view model and may move focus to this
                                // row's name.
                                radioGroup.CheckedChanged += BindableRadioGroup_CheckedChanged;

                                // The field is overwritten on every pass, so after the loop it
                                // refers only to the combo box built last. TxtMobileNo_Completed
                                // rebinds ItemsSource on every passenger's combo box.
                                PassengerNameEntry = new Xfx.XfxComboBox
                                {
                                    Placeholder = jalleLio.Resources.LabelResources.Label.FullName,
                                    ClassId = ListCount.ToString(),
                                    FontSize = 14,
                                    HorizontalOptions = LayoutOptions.Fill,
                                    Threshold = 0,
                                    ItemsSource = viewmodel.LstTitleName,
                                };
                                PassengerNameEntry.ItemSelected += PassengerNameEntry_ItemSelected;
                                // For the third passenger this gives
                                // "SelectedTravellerDetails.CustomerDetails[2].PassengerName".
                                // IndexOf returns the first match, so the index equals ListCount
                                // unless the same item appears twice in the collection.
                                var bindingContext = $"SelectedTravellerDetails.CustomerDetails[{custDetails.IndexOf(custDetail)}].PassengerName";
                                // Two-way, so a typed or picked name is written back to that
                                // passenger's PassengerName in the view model.
                                PassengerNameEntry.SetBinding(Xfx.XfxComboBox.TextProperty, new Binding(bindingContext, BindingMode.TwoWay));
                                // The sort order of the suggestions comes from the view model's
                                // PassengerNameSortingAlgorithm.
                                PassengerNameEntry.SetBinding(Xfx.XfxComboBox.SortingAlgorithmProperty, new Binding("PassengerNameSortingAlgorithm", BindingMode.TwoWay));
                                PassengerNameEntry.Completed += PassengerNameEntry_Completed;
                                PassengerNameEntry.TextChanged += PassengerNameEntry_TextChanged;
                                PassengerNameEntry.Focused += PassengerNameEntry_Focused;
                                Grid.SetRow(PassengerNameEntry, 2);
                                Grid.SetColumn(PassengerNameEntry, 1);
                                grid.Children.Add(PassengerNameEntry);

                                PassengerAgeEntry = new Xfx.XfxEntry
                                {
                                    Placeholder = jalleLio.Resources.LabelResources.Label.Age,
                                    ClassId = ListCount.ToString(),
                                    FontSize = 14,
                                    HorizontalOptions = LayoutOptions.Fill,
                                    Keyboard = Keyboard.Numeric
                                };
                                this.PassengerAgeEntry.Behaviors.Add(new MaxLengthNumericBehaviour { MaxLength = 2 });
                                // Uses the same index as the name binding, so name and age write
                                // to the same CustomerDetails entry.
                                var PassengerAge = $"SelectedTravellerDetails.CustomerDetails[{ custDetails.IndexOf(custDetail)}].PassengerAge";
                                PassengerAgeEntry.SetBinding(Xfx.XfxEntry.TextProperty, new Binding(PassengerAge));
                                PassengerAgeEntry.Completed += PassengerAgeEntry_Completed;
                                Grid.SetRow(PassengerAgeEntry, 3);
                                Grid.SetColumn(PassengerAgeEntry, 1);
                                grid.Children.Add(PassengerAgeEntry);

                                frame.Content = grid;
                                // Each passenger frame is wrapped in its own ScrollView so
                                // ScrollViewScolled can bring that row's name box into view.
                                var scrollFrame = new ScrollView { Content = frame };
                                scrollFrame.Scrolled += ScrollViewScolled;

                                this.stckListView.Children.Add(scrollFrame);

                                ListCount++;
                            }
                        }
                        else
                        {
                            // Leaves the form with no passenger rows when there are no passengers
                            // to show.
                            this.stckListView.Children.Clear();
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ListView_PropertyChanged()");
                    ZendabexMessage.ShowException(ex);
                }
            });
        }

        private void PassengerNameEntry_Focused(object sender, FocusEventArgs e)
        {
            // The text is read when focus arrives, before any new typing or selection changes it.
            tempComboText = (sender as Xfx.XfxComboBox).Text;
        }

        /// <summary>
        /// When a suggestion is picked, finds the age entry at child 3 of the same grid. It then
        /// matches the picked text against each stored PassengerInfo, with both sides trimmed. A
        /// pick of "Passenger 1 " matches an entry whose PassengerInfo is "Passenger 1". The match
        /// fills the name, the age and the title buttons.
        /// </summary>
        private void PassengerNameEntry_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var xfxEntry = sender as Xfx.XfxComboBox;
                if (xfxEntry != null)
                {
                    var parentFrame = xfxEntry.Parent as Grid;
                    if (parentFrame != null)
                    {
                        var AgeEntry = parentFrame.Children[3] as Xfx.XfxEntry;
                        if (AgeEntry != null)
                        {
                            var viewModel = this.BindingContext as TravellerDetailsViewModel;
                            if (viewModel != null && viewModel.LstPassengerDetails != null && viewModel.LstPassengerDetails.Count > 0 &&
                                viewModel.LstPassengerDetails.Any(i => i.PassengerInfo.Trim() == xfxEntry.SelectedItem.ToString().Trim()))
                            {
                                var passengerItem = viewModel.LstPassengerDetails.FirstOrDefault(i => i.PassengerInfo.Trim() == xfxEntry.SelectedItem.ToString().Trim());
                                // Records the picked passenger in LstTempPassengerList before its
                                // fields are copied into the row.
                                viewModel.LstTempPassengerList.Add(passengerItem);

                                if (passengerItem != null)
                                {
                                    // Replaces the picked suggestion text with the stored name
                                    // alone. The two-way Text binding then carries the name to the
                                    // view model.
                                    xfxEntry.Text = passengerItem.PassengerName;
                                    AgeEntry.Text = passengerItem.PassengerAge;
                                    var passengerGroup = parentFrame.Children[1] as BindableRadioGroup;
                                    if (passengerGroup != null)
                                        {
                                            // Gender strings map to radio buttons by position:
                                            // "Mr" to 0, "Mrs" to 1 and "Miss" to 2. Any other
                                            // value leaves the title as it was.
                                            switch (passengerItem.PassengerGender)
                                            {
                                                case "Mr":
                                                    var radioButtonMr = passengerGroup.Children[0] as CustomRadioButton;
                                                    if (radioButtonMr != null)
                                                        radioButtonMr.Checked = true;
                                                    break;
                                                case "Mrs":
                                                    var radioButtonMrs = passengerGroup.Children[1] as CustomRadioButton;
                                                    if (radioButtonMrs != null)
                                                        radioButtonMrs.Checked = true;
                                                    break;
                                                case "Miss":
                                                    var radioButtonMiss = passengerGroup.Children[2] as CustomRadioButton;
                                                    if (radioButtonMiss != null)
                                                        radioButtonMiss.Checked = true;
                                                    break;
                                            }
                                        }
                                }
                                else
                                {
                                    AgeEntry.Focus();
                                }
                            }
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - PassengerNameEntry_ItemSelected()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Receives the clicked radio button as sender and reaches its group and the row grid
        /// through Parent links.
        /// </summary>
        private void BindableRadioGroup_CheckedChanged(object sender, int e)
        {
            try
            {
                var obj = this.BindingContext as TravellerDetailsViewModel;
                // Does nothing until the view model has at least one CustomerDetails entry to
                // write into.
                if (obj != null && obj.SelectedTravellerDetails != null && obj.SelectedTravellerDetails.CustomerDetails != null && obj.SelectedTravellerDetails.CustomerDetails.Count > 0)
                {
                    if (sender is CustomRadioButton radiobutton)
                    {
                        var radiogroup = radiobutton.Parent as BindableRadioGroup;
                        if (radiogroup != null)
                        {
                            var grid = radiogroup.Parent as Grid;
                            if (grid != null)
                            {
                                // A group with ClassId "1" writes its selected index to
                                // CustomerDetails[1].SelectedTitleIndex. A ClassId that is not a
                                // number makes Convert.ToInt32 throw, which the catch below logs
                                // and shows.
                                obj.SelectedTravellerDetails.CustomerDetails[System.Convert.ToInt32(radiogroup.ClassId)].SelectedTitleIndex = radiogroup.SelectedIndex;
                                var nextEntry = grid.Children[2] as Xfx.XfxComboBox;
                                // Focuses the name combo box only when it is empty, so changing
                                // the title on a filled row leaves focus where it is.
                                if (nextEntry != null && string.IsNullOrEmpty(nextEntry.Text))
                                    nextEntry.Focus();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - BindableRadioGroup_CheckedChanged()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Finds the Frame that holds this age entry and looks for the next child of stckListView
        /// after it. If that child is a Frame whose grid has a title group at child 1, it checks
        /// that group's first radio button.
        /// </summary>
        private void PassengerAgeEntry_Completed(object sender, System.EventArgs e)
        {
            try
            {
                var viewModel = this.BindingContext as TravellerDetailsViewModel;
                if (viewModel != null && viewModel.SelectedTravellerDetails != null && viewModel.SelectedTravellerDetails.CustomerDetails != null && viewModel.SelectedTravellerDetails.CustomerDetails.Count > 0)
                {
                    var xfxEntry = sender as Xfx.XfxEntry;
                    if (xfxEntry != null)
                    {
                        var parentFrame = xfxEntry.Parent as Grid;
                        if (parentFrame != null)
                        {
                            var nextFrame = parentFrame.Parent as Frame;
                            if (nextFrame != null)
                            {
                                var index = stckListView.Children.IndexOf(nextFrame);
                                // The upper bound makes sure a later child exists, so for the last
                                // row the method does nothing.
                                if (index >= 0 && index < stckListView.Children.Count - 1)
                                {
                                    if (stckListView.Children[index + 1] is Frame nextCustomerFrame)
                                    {
                                        var parentGrid = nextCustomerFrame.Content as Grid;
                                        if (parentGrid != null)
                                        {
                                            var passengerGroup = parentGrid.Children[1] as BindableRadioGroup;
                                            if (passengerGroup != null)
                                            {
                                                var radioButton = passengerGroup.Children[0] as CustomRadioButton;
                                                if (radioButton != null)
                                                    radioButton.Checked = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - PassengerAgeEntry_Completed()");
                ZendabexMessage.ShowException(ex);
            }
        }
    }
}
