/*
 * Builds a bus seat-selection page from the seat data of the view model's selected bus and keeps a
 * running fare summary as seats are picked. The constructor reads the lower and upper deck seat
 * lists and their size values, then picks a regular or a special layout builder for each deck.
 * Each builder fills one of the page's two seat grids with an image plus a transparent button per
 * drawable seat. The two deck buttons switch which grid is visible. Every seat button is wired to
 * Seat_Clicked, which finds the seat's image as the grid child just before the button and toggles
 * it between its available and selected pictures. It keeps four per-seat lists in step and writes
 * the count, total, base fare and service-tax sum back to the view model.
 */
using GARVANEX.ViewModel;
using jalleLio.Domain.CustomEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusSeatLayout : ContentPage
    {
        /// <summary>
        /// Points at the view model's lower deck collection, since assignment shares the reference.
        /// The lower-deck builders and Seat_Clicked read seat numbers, statuses, types, grid
        /// positions and fares from it.
        /// </summary>
        private ObservableCollection<BusLower> LstLowerSeats;
        /// <summary>
        /// Upper deck seats from the same view model. The upper grid and the deck switch are only
        /// filled when this is non-null and non-empty and both size lists have a second entry.
        /// </summary>
        private ObservableCollection<BusLower> LstUpperSeats;
        /// <summary>
        /// The same object the constructor sets as BindingContext. Seat_Clicked adds and removes
        /// seat numbers through this reference.
        /// </summary>
        private BusBookingViewModel vm;
        private int flag;
        private string busSeatitems;
        /// <summary>
        /// Set first thing in the constructor so that every logged exception message names this
        /// page's class.
        /// </summary>
        string StrClassName = string.Empty;
        /// <summary>
        /// Upper bound on selected seats, checked in Seat_Clicked before a seat is added.
        /// </summary>
        int MaxSeatCount = 10;
        /// <summary>
        /// One pair per selected seat, mapping seat number to seatFare. Its Count is the shown seat
        /// count, and its summed values are the shown total.
        /// </summary>
        private List<KeyValuePair<string, double>> LstSelectedSeats;
        /// <summary>
        /// Together with the two lists below it, parallel to LstSelectedSeats. Each holds one pair
        /// per selected seat, keyed by seat number, for operatorServiceCharge, baseFare and
        /// operatorServiceTax. Seat_Clicked adds to and removes from all four together.
        /// </summary>
        private List<KeyValuePair<string, double>> LstSelectedSeatOperator;
        private List<KeyValuePair<string, double>> LstSelectedSeatBaseFare;
        private List<KeyValuePair<string, double>> LstSelectedSeatServiceTax;

        /// <summary>
        /// Background of the active deck button; the inactive button gets SideUnselectedColor,
        /// which is also used as the active button's text color.
        /// </summary>
        private Color SideSelectedColor = Color.FromHex("#e34300");
        private Color SideUnselectedColor = Color.White;

        /// <summary>
        /// Wires the page to the view model and builds both deck grids. Each builder has its own
        /// try/catch, so a failure while drawing a deck is reported there and does not reach this
        /// constructor's catch.
        /// </summary>
        public BusSeatLayout(BusBookingViewModel busBookingViewModel)
        {
            try
            {
                // Assigned before anything that can throw, so the catch below can put the class
                // name in its log text.
                StrClassName = this.GetType().Name;
                // Named XAML elements such as BtnLower and the seat grids are only set after
                // InitializeComponent runs, so every line that touches them must come after this.
                InitializeComponent();
                NavigationPage.SetBackButtonTitle(this, "Back");
                BindingContext = busBookingViewModel;
                vm = busBookingViewModel;
                LstSelectedSeats = new List<KeyValuePair<string, double>>();
                LstSelectedSeatOperator = new List<KeyValuePair<string, double>>();
                LstSelectedSeatBaseFare = new List<KeyValuePair<string, double>>();
                LstSelectedSeatServiceTax = new List<KeyValuePair<string, double>>();
                // Without a selected bus and a seat structure, nothing is built and the page shows
                // only what its XAML defines.
                if (busBookingViewModel != null && busBookingViewModel.SelectedBusSeat != null && busBookingViewModel.SelectedBusSeat.SeatStructure != null)
                {
                    this.LstLowerSeats = vm.SelectedBusSeat.SeatStructure.busMapStructure.lower;
                    this.LstUpperSeats = vm.SelectedBusSeat.SeatStructure.busMapStructure.upper;
                    List<int> col = new List<int>(); List<int> row = new List<int>();
                    // columnsList can arrive either as a JSON array, with one value per deck, or
                    // as a plain string holding one number.
                    if (vm.SelectedBusSeat.SeatStructure.columnsList is JArray)
                    {
                        // For example, a JSON array [4,4] becomes the list {4, 4}: index 0 feeds
                        // the lower deck and index 1 the upper deck.
                        col = ((JArray)vm.SelectedBusSeat.SeatStructure.columnsList).ToObject<List<int>>();
                    }
                    else if (vm.SelectedBusSeat.SeatStructure.columnsList is string)
                    {
                        // A string such as "4" gives the one-entry list {4}, so the upper deck is
                        // never built from it. If columnsList is neither type, col stays empty and
                        // col[0] below throws; the catch then logs and shows the error. A
                        // non-numeric string makes int.Parse throw, and that is handled the same
                        // way.
                        col.Add(int.Parse(vm.SelectedBusSeat.SeatStructure.columnsList.ToString()));
                    }
                    if (vm.SelectedBusSeat.SeatStructure.rowsList is JArray)
                    {
                        row = ((JArray)vm.SelectedBusSeat.SeatStructure.rowsList).ToObject<List<int>>();
                    }
                    else if (vm.SelectedBusSeat.SeatStructure.rowsList is string)
                    {
                        row.Add(int.Parse(vm.SelectedBusSeat.SeatStructure.rowsList.ToString()));
                    }



                    // Starts with the lower deck button highlighted, matching BtnLower_Clicked's
                    // colors.
                    this.BtnLower.BackgroundColor = SideSelectedColor;
                    this.BtnLower.TextColor = Color.White;
                    this.BtnUpper.BackgroundColor = SideUnselectedColor;
                    // Large values pick the special builders, which always use five grid columns
                    // and remap seat columns into them. For example, col {9,9} and row {10,10}
                    // take this path, while col {4,4} and row {12,12} take the regular one.
                    if (col[0] >= 8 && row[0] >= 9)
                    {
                        CreateSpecialSeatsLower(col[0], row[0]);
                        // On this path both decks receive the first entries of the size lists,
                        // col[0] and row[0]. The upper deck is still only drawn when there are
                        // upper seats and both lists have a second entry.
                        if (LstUpperSeats != null && LstUpperSeats.Count > 0 && col.Count > 1 && row.Count > 1)
                            CreateSpecialSeatsUpper(col[0], row[0]);  
                        else
                        {
                            // With no upper deck, the deck switch and the upper grid are hidden,
                            // leaving only the lower layout.
                            this.GrdUpperLowerSelection.IsVisible = false;
                            this.GrdUpperSeatLayout.IsVisible = false;
                        }
                    }
                    else
                    {
                        // In the regular builders, the first argument named totalColumns decides
                        // the number of grid rows and the second decides the number of grid
                        // columns. The lower deck gets index 0 of each list and the upper deck
                        // gets index 1.
                        CreateLowerSeats(col[0], row[0]);
                        if (LstUpperSeats != null && LstUpperSeats.Count > 0 && col.Count > 1 && row.Count > 1)
                            CreateUpperSeats(col[1], row[1]);
                        else
                        {
                            this.GrdUpperLowerSelection.IsVisible = false;
                            this.GrdUpperSeatLayout.IsVisible = false;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Only exceptions thrown directly in the constructor body land here. Examples are
                // an empty size list or a parse failure, and the page is then left partly built.
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + this.StrClassName + ", Constructor - BusSeatLayout()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, string.Empty);

            }
        }

        /// <summary>
        /// Shows the lower grid, hides the upper one and swaps the two buttons' background and text
        /// colors. BtnUpper_Clicked does the mirror image.
        /// </summary>
        private void BtnLower_Clicked(object sender, EventArgs e)
        {
            this.GrdLowerSeatLayout.IsVisible = true;
            this.GrdUpperSeatLayout.IsVisible = false;
            this.BtnLower.BackgroundColor = SideSelectedColor;
            this.BtnLower.TextColor = SideUnselectedColor;
            this.BtnUpper.BackgroundColor = SideUnselectedColor; 
            this.BtnUpper.TextColor = Color.Black;

        }

        /// <summary>
        /// Mirror of BtnLower_Clicked: shows the upper grid and highlights BtnUpper.
        /// </summary>
        private void BtnUpper_Clicked(object sender, EventArgs e)
        {
            this.GrdLowerSeatLayout.IsVisible = false;
            this.GrdUpperSeatLayout.IsVisible = true;
            this.BtnLower.BackgroundColor = SideUnselectedColor;
            this.BtnLower.TextColor = Color.Black;
            this.BtnUpper.BackgroundColor = SideSelectedColor;
            this.BtnUpper.TextColor = SideUnselectedColor;


        }

        /// <summary>
        /// Handles a tap on any seat button. It selects an available seat, deselects a selected
        /// one, and ignores seats shown with the busseat3 or sleeper3 picture. Each change keeps
        /// the four selection lists, the labels and the view model totals in agreement.
        /// </summary>
        void Seat_Clicked(object sender, EventArgs e)
        {

            try
            {
                if (sender is Button b)
                {
                    // Seat buttons are added straight into the deck grid, so the button's Parent
                    // is that grid and its Children list holds the seat images and buttons.
                    if (b.Parent is Grid g)
                    {
                        var index = g.Children.IndexOf(b);
                        if (index >= 0)
                        {
                            // Each builder adds a seat's image immediately before its button, so
                            // the child one position earlier is that seat's image. Changing the
                            // order of the two Add calls in the builders would break this lookup.
                            if (g.Children[index - 1] is Image image)
                            {
                                // ClassId was set to the seat number when the button was created,
                                // and it is the key for every list below.
                                var SelectedSeatNo = b.ClassId;
                                // BindingContext was set to the same object as vm in the
                                // constructor, so both names reach one view model unless
                                // BindingContext is replaced later.
                                var viewModel = BindingContext as BusBookingViewModel;
                                // Seat pictures are assigned as plain file-name strings, which
                                // Xamarin.Forms turns into FileImageSource. That lets the current
                                // picture name tell the seat's state.
                                if (image.Source is FileImageSource fileImage)
                                {
                                    // Seats drawn with busseat3 or sleeper3 (status B in the
                                    // builders) fall through every branch, so tapping them changes
                                    // nothing.
                                    if (!(fileImage.File.Equals("busseat3.png") || fileImage.File.Equals("sleeper3.png")))
                                    {
                                        // busseat1/sleeper1 come from status A or M, and
                                        // busseatL/sleeperL from status F; all four mean the seat
                                        // can be selected.
                                        if (fileImage.File.Equals("busseat1.png") || fileImage.File.Equals("busseatL.png") || fileImage.File.Equals("sleeper1.png") || fileImage.File.Equals("sleeperL.png"))
                                        {
                                            // The limit is checked before a seat is added, so at
                                            // most MaxSeatCount (10) seats can be picked.
                                            if (LstSelectedSeats.Count < MaxSeatCount)
                                            {
                                                // Switches the picture to its selected form.
                                                // Deselecting later reads this name to know the seat
                                                // is selected.
                                                if (fileImage.File.Equals("busseat1.png") || fileImage.File.Equals("busseatL.png"))
                                                    image.Source = "busseat2.png";
                                                if (fileImage.File.Equals("sleeper1.png") || fileImage.File.Equals("sleeperL.png"))
                                                    image.Source = "sleeper2.png";
                                                // The seat number goes into the view model list
                                                // before the fare lookup. A number found in neither
                                                // deck is still listed there and still changes
                                                // picture, but it adds no entries to the four fare
                                                // lists.
                                                if (!string.IsNullOrEmpty(SelectedSeatNo))
                                                    vm.LstSelectedSeatNumber.Add(SelectedSeatNo);
                                                // The lower deck is searched first. If a number
                                                // appeared in both decks, the lower deck's fares
                                                // would be used.
                                                if (LstLowerSeats != null && LstLowerSeats.Any(i => i.seatNumber == SelectedSeatNo))
                                                {
                                                    // All four lists get one entry for this seat, taken
                                                    // from the same seat record, so their counts stay
                                                    // equal. For example, two seats with fares 550 and
                                                    // 600 give a count of 2 and a total of 1150.
                                                    LstSelectedSeats.Add(new KeyValuePair<string, double>(SelectedSeatNo, LstLowerSeats.FirstOrDefault(i => i.seatNumber == SelectedSeatNo).seatFare));
                                                    LstSelectedSeatOperator.Add(new KeyValuePair<string, double>(SelectedSeatNo, LstLowerSeats.FirstOrDefault(i => i.seatNumber == SelectedSeatNo).operatorServiceCharge));
                                                    LstSelectedSeatBaseFare.Add(new KeyValuePair<string, double>(SelectedSeatNo, LstLowerSeats.FirstOrDefault(i => i.seatNumber == SelectedSeatNo).baseFare));
                                                    LstSelectedSeatServiceTax.Add(new KeyValuePair<string, double>(SelectedSeatNo, LstLowerSeats.FirstOrDefault(i => i.seatNumber == SelectedSeatNo).operatorServiceTax));
                                                }
                                                else if (LstUpperSeats != null && LstUpperSeats.Any(i => i.seatNumber == SelectedSeatNo))
                                                {
                                                    LstSelectedSeats.Add(new KeyValuePair<string, double>(SelectedSeatNo, LstUpperSeats.FirstOrDefault(i => i.seatNumber == SelectedSeatNo).seatFare));
                                                    LstSelectedSeatOperator.Add(new KeyValuePair<string, double>(SelectedSeatNo, LstUpperSeats.FirstOrDefault(i => i.seatNumber == SelectedSeatNo).operatorServiceCharge));
                                                    LstSelectedSeatBaseFare.Add(new KeyValuePair<string, double>(SelectedSeatNo, LstUpperSeats.FirstOrDefault(i => i.seatNumber == SelectedSeatNo).baseFare));
                                                    LstSelectedSeatServiceTax.Add(new KeyValuePair<string, double>(SelectedSeatNo, LstUpperSeats.FirstOrDefault(i => i.seatNumber == SelectedSeatNo).operatorServiceTax));
                                                }


                                                // After a selection, the summary bar replaces the
                                                // profile area and the Book button is enabled.
                                                this.gridViewProfile.IsVisible = false;
                                                this.gridProceed.IsVisible = true;
                                                this.BtnProceed.IsEnabled = true;
                                                this.BtnProceed.Text = "Book";
                                                this.gridProceed.BackgroundColor = Color.FromHex("#09384c");
                                                // The shown seat count is the number of fare
                                                // entries, not the length of the view model's
                                                // seat-number list.
                                                lblSeatCount.Text = LstSelectedSeats.Count.ToString();
                                                // The total is shown with grouping and two
                                                // decimals in invariant culture, for example
                                                // 1234.5 becomes "1,234.50".
                                                // The "0,0" pattern keeps at least two integer
                                                // digits, so 5 is shown as "05.00".
                                                double Fare = LstSelectedSeats.Sum(i => i.Value);
                                                lblTotalAmt.Text = "₹ " + string.Format(CultureInfo.InvariantCulture, "{0:0,0.00}", Fare);
                                                // viewModel is null only if BindingContext is no
                                                // longer a BusBookingViewModel; then only the labels
                                                // are updated.
                                                if (viewModel != null)
                                                {
                                                    viewModel.SeatCount = LstSelectedSeats.Count;
                                                    // TotalFare uses the same sum as the label, so the
                                                    // shown total and the stored total match.
                                                    viewModel.TotalFare = LstSelectedSeats.Sum(i => i.Value);
                                                    // ServiceCharge is the sum of operatorServiceTax.
                                                    // The operator service charges collected in
                                                    // LstSelectedSeatOperator are never summed into the
                                                    // view model.
                                                    viewModel.BaseFare = LstSelectedSeatBaseFare.Sum(i => i.Value);
                                                    viewModel.ServiceCharge = LstSelectedSeatServiceTax.Sum(i => i.Value);
                                                }

                                            }
                                            else
                                            {
                                                // At the limit the tap only shows this message; the
                                                // picture, the lists and the totals stay as they
                                                // were.
                                                Zendabex.MessageHandler.ZendabexMessage.ShowInformation("Maximum " + MaxSeatCount + " seats are allowed to book", string.Empty);
                                            }
                                        }
                                        else if (fileImage.File.Equals("sleeper2.png") || fileImage.File.Equals("busseat2.png"))
                                        {
                                            // Gender (seatStatus) and seat type are read from the
                                            // deck that holds the seat, looking at the lower deck
                                            // first, as the fare lookup does.
                                            var deckSeats = (LstUpperSeats == null || LstLowerSeats.Any(seat => seat.seatNumber == SelectedSeatNo)) ? LstLowerSeats : LstUpperSeats;
                                            // Matching seats are taken from the chosen deck only,
                                            // so a number present in both decks reads its
                                            // lower-deck record.
                                            var seatStatuses = deckSeats.Where(seat => seat.seatNumber == SelectedSeatNo).Select(seat => seat.seatStatus.ToString());
                                            var seatTypes = deckSeats.Where(seat => seat.seatNumber == SelectedSeatNo).Select(seat => seat.seatType.ToString());
                                            string gender = null, seaterType = null;

                                            // Both loops keep the last non-null value. With one
                                            // matching seat, that is simply its status and type.
                                            foreach (var item in seatStatuses)
                                            {
                                                if (item != null)
                                                {
                                                    gender = item;
                                                }
                                            }
                                            foreach (var item in seatTypes)
                                            {
                                                if (item != null)
                                                {
                                                    seaterType = item;
                                                }
                                            }

                                            // Removes one occurrence of the seat number from the
                                            // view model list, undoing the Add made when the seat
                                            // was selected.
                                            if (!string.IsNullOrEmpty(SelectedSeatNo))
                                                vm.LstSelectedSeatNumber.Remove(SelectedSeatNo);
                                            // A selected seater returns to busseatL when its
                                            // status is F and to busseat1 otherwise, the same
                                            // pictures the builders chose for statuses F and A/M.
                                            if (fileImage.File.Equals("busseat2.png") && gender == "F" && seaterType == "Seater")
                                            {
                                                image.Source = "busseatL.png";
                                            }
                                            else if (fileImage.File.Equals("busseat2.png") && seaterType == "Seater")
                                                image.Source = "busseat1.png";
                                            // A ladies sleeper goes back to sleeperL, and any
                                            // other sleeper goes back to sleeper1.
                                            if (fileImage.File.Equals("sleeper2.png") && gender == "F")
                                            {
                                                image.Source = "sleeperL.png";
                                            }
                                            else if (fileImage.File.Equals("sleeper2.png"))
                                                image.Source = "sleeper1.png";
                                            // Each list drops the first pair with this seat
                                            // number. If the number is absent, FirstOrDefault
                                            // yields a default pair that the list does not hold,
                                            // so Remove leaves the list unchanged.
                                            LstSelectedSeats.Remove(LstSelectedSeats.FirstOrDefault(i => i.Key == SelectedSeatNo));
                                            LstSelectedSeatOperator.Remove(LstSelectedSeatOperator.FirstOrDefault(i => i.Key == SelectedSeatNo));
                                            LstSelectedSeatBaseFare.Remove(LstSelectedSeatBaseFare.FirstOrDefault(i => i.Key == SelectedSeatNo));
                                            LstSelectedSeatServiceTax.Remove(LstSelectedSeatServiceTax.FirstOrDefault(i => i.Key == SelectedSeatNo));
                                            // Totals and the count are recomputed from the
                                            // remaining entries, not adjusted by the removed
                                            // amounts.
                                            double Fare = LstSelectedSeats.Sum(i => i.Value);
                                            lblTotalAmt.Text = "₹ " + string.Format(CultureInfo.InvariantCulture, "{0:0,0.00}", Fare);
                                            lblSeatCount.Text = LstSelectedSeats.Count.ToString();

                                            // The summary bar is hidden based on the summed fare
                                            // rather than the count. Once every seat is deselected
                                            // the sum is 0, and the profile area comes back.
                                            if (LstSelectedSeats.Sum(i => i.Value) <= 0)
                                            {
                                                this.gridViewProfile.IsVisible = true;
                                                this.gridProceed.IsVisible = false;

                                            }
                                            // Pushes the same four summary values as the selection
                                            // branch, so the view model reflects the list contents
                                            // after every tap.
                                            if (viewModel != null)
                                            {
                                                viewModel.SeatCount = LstSelectedSeats.Count;
                                                viewModel.TotalFare = LstSelectedSeats.Sum(i => i.Value);
                                                viewModel.BaseFare = LstSelectedSeatBaseFare.Sum(i => i.Value);
                                                viewModel.ServiceCharge = LstSelectedSeatServiceTax.Sum(i => i.Value);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while handling a tap is logged with the method name and shown to the
                // user, and the tap may then be left half applied.
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + this.StrClassName + ", Method - Seat_Clicked()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, string.Empty);

            }
        }





        /// <summary>
        /// Regular lower-deck builder. It sizes the grid rows from totalColumns, or from the
        /// distinct drawn rows for an 11-wide sleeper deck, and adds totalRows equal columns. It
        /// then places an image and a button in the same cell for each seat with status A, B, F or
        /// M.
        /// </summary>
        private void CreateLowerSeats(int totalColumns, int totalRows)
        {
            try
            {
                if (LstLowerSeats != null)
                {
                    var named = LstLowerSeats.Select(i => i.seatStatus).Distinct().ToList();
                    var snamed = LstLowerSeats.Select(i => i.seatNumber).Distinct().ToList();
                    // Distinct column numbers over all lower seats, including undrawn ones. They
                    // are used only to decide whether columns are one-based.
                    var CoulmnList = LstLowerSeats.Select(i => i.column).Distinct().ToList();
                    // Distinct row numbers of drawable seats only. They set the row count for the
                    // sleeper layout and decide whether rows are one-based.
                    var RowsList = LstLowerSeats.Where(seat => !string.IsNullOrEmpty(seat.seatStatus) && (seat.seatStatus == "A" || seat.seatStatus == "B" || seat.seatStatus == "F" || seat.seatStatus == "M")).Select(i => i.row).Distinct().ToList();

                    var seaterType = LstLowerSeats.Select(i => i.seatType).Distinct().ToList();

                    // Set to 1 when any lower seat has type "Sleeper". It gives taller rows and
                    // enables the 11-wide row compaction below.
                    int direction = 0;
                    foreach (var item in seaterType)
                    {
                        if (item == "Sleeper")
                        {
                            direction = 1;
                        }
                    }

                    // An 11-wide deck with sleepers gets one 50-high row per distinct drawable
                    // row, because its odd rows are packed together further down.
                    if (direction == 1 && totalColumns == 11)
                    {
                        for (int i = 0; i < RowsList.Count; i++)
                        {
                            if (direction == 1)
                            {
                                RowDefinition rows = new RowDefinition { Height = new GridLength(50) };
                                this.GrdLowerSeatLayout.RowDefinitions.Add(rows);
                            }
                            else
                            {
                                RowDefinition rows = new RowDefinition { Height = new GridLength(40) };
                                this.GrdLowerSeatLayout.RowDefinitions.Add(rows);
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the grid gets totalColumns rows: 50 high when there are
                        // sleepers, else 40.
                        for (int i = 0; i < totalColumns; i++)
                        {
                            if (direction == 1)
                            {
                                RowDefinition rows = new RowDefinition { Height = new GridLength(50) };
                                this.GrdLowerSeatLayout.RowDefinitions.Add(rows);
                            }
                            else
                            {
                                RowDefinition rows = new RowDefinition { Height = new GridLength(40) };
                                this.GrdLowerSeatLayout.RowDefinitions.Add(rows);
                            }
                        }
                    }
                    // totalRows equal-width columns.
                    for (int j = 0; j < totalRows; j++)
                    {
                        ColumnDefinition columns = new ColumnDefinition();
                        this.GrdLowerSeatLayout.ColumnDefinitions.Add(columns);
                    }

                    // Seats with an empty status, or a status other than A, B, F or M, are not
                    // drawn and so cannot be tapped.
                    foreach (var item in LstLowerSeats)
                    {
                        if (!string.IsNullOrEmpty(item.seatStatus))
                        {
                            if (item.seatStatus == "A" || item.seatStatus == "B" || item.seatStatus == "F" || item.seatStatus == "M")
                            {
                                Image image;
                                // Seater seats use the busseat pictures and every other type uses
                                // the sleeper pictures. Status B gets the number 3 picture that
                                // Seat_Clicked ignores, F gets the L picture, and A or M get
                                // picture 1.
                                if (item.seatType == "Seater")
                                {
                                    image = new Image
                                    {
                                        Source = item.seatStatus == "A" ? "busseat1.png" : (item.seatStatus == "B" ? "busseat3.png" : (item.seatStatus == "M" ? "busseat1.png" : (item.seatStatus == "F" ? "busseatL.png" : "busseat1.png")))
                                    };
                                    image.ClassId = item.seatNumber.ToString();
                                }
                                else
                                {
                                    image = new Image
                                    {
                                        Source = item.seatStatus == "A" ? "sleeper1.png" : (item.seatStatus == "B" ? "sleeper3.png" : (item.seatStatus == "M" ? "sleeper1.png" : (item.seatStatus == "F" ? "sleeperL.png" : "sleeper1.png")))
                                    };
                                    image.ClassId = item.seatNumber.ToString();
                                }

                                // The button sits over the image in the same cell with a
                                // transparent background. The picture stays visible while the seat
                                // number is drawn on top, and the button takes the taps.
                                Button btn = new Button
                                {
                                    Text = item.seatNumber,
                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    FontAttributes = FontAttributes.Bold,
                                    TextColor = Color.FromHex("#09384c"),
                                    ClassId = item.seatNumber.ToString(),
                                    BackgroundColor = Color.Transparent
                                };
                                btn.Clicked += Seat_Clicked;
                                int coulmn = item.column;
                                // When no seat uses column 0, columns are treated as one-based and
                                // shifted down. For example, data columns 1 to 4 become grid
                                // columns 0 to 3. The row shift below works the same way, using
                                // only the drawable rows.
                                if (!CoulmnList.Any(i => i == 0))
                                {
                                    coulmn = coulmn - 1;
                                }
                                int row = item.row;
                                if (!RowsList.Any(i => i == 0))
                                {
                                    row = row - 1;
                                }

                                // For an 11-wide sleeper deck, zero-based rows 1, 3, 5, 7, 9 and
                                // 11 are packed into rows 0 to 5. For example, data row 4 with
                                // one-based rows becomes 3, then 1. Rows not listed keep their
                                // number.
                                if (direction == 1 && totalColumns == 11)
                                {
                                    switch (row)
                                    {
                                        case 1:
                                            row = 0;
                                            break;
                                        case 3:
                                            row = 1;
                                            break;
                                        case 5:
                                            row = 2;
                                            break;
                                        case 7:
                                            row = 3;
                                            break;
                                        case 9:
                                            row = 4;
                                            break;
                                        case 11:
                                            row = 5;
                                            break;
                                        default:

                                            break;
                                    }
                                }



                                // Image and button get the same column and row, so they share one
                                // cell.
                                Grid.SetColumn(image, coulmn);
                                Grid.SetRow(image, row);
                                Grid.SetColumn(btn, coulmn);
                                Grid.SetRow(btn, row);
                                // The image is added before the button, which is the order
                                // Seat_Clicked relies on to find a seat's picture.
                                this.GrdLowerSeatLayout.Children.Add(image);
                                this.GrdLowerSeatLayout.Children.Add(btn);

                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // A failure here stops drawing the remaining lower seats but is reported without
                // ending the constructor.
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + this.StrClassName + ", Method - CreateLowerSeats()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, string.Empty);
            }
        }




        /// <summary>
        /// Special lower-deck builder used for large size values. It creates one row per distinct
        /// drawable row, 50 high with sleepers or 40 without, and always exactly five columns. Seat
        /// columns are then remapped into those five.
        /// </summary>
        private void CreateSpecialSeatsLower(int totalColumns, int totalRows)
        {
            try
            {
                if (LstLowerSeats != null)
                {
                    var named = LstLowerSeats.Select(i => i.seatStatus).Distinct().ToList();
                    var snamed = LstLowerSeats.Select(i => i.seatNumber).Distinct().ToList();
                    var CoulmnList = LstLowerSeats.Select(i => i.column).Distinct().ToList();
                    var RowsList = LstLowerSeats.Where(seat => !string.IsNullOrEmpty(seat.seatStatus) && (seat.seatStatus == "A" || seat.seatStatus == "B" || seat.seatStatus == "F" || seat.seatStatus == "M")).Select(i => i.row).Distinct().ToList();

                    var seaterType = LstLowerSeats.Select(i => i.seatType).Distinct().ToList();

                    int direction = 0;
                    foreach (var item in seaterType)
                    {
                        if (item == "Sleeper")
                        {
                            direction = 1;
                        }
                    }


                    for (int i = 0; i < RowsList.Count; i++)
                    {
                        if (direction == 1)
                        {
                            RowDefinition rows = new RowDefinition { Height = new GridLength(50) };
                            this.GrdLowerSeatLayout.RowDefinitions.Add(rows);
                        }
                        else
                        {
                            RowDefinition rows = new RowDefinition { Height = new GridLength(40) };
                            this.GrdLowerSeatLayout.RowDefinitions.Add(rows);
                        }
                    }

                    // The column count is fixed at five whatever the size values are, so every
                    // seat has to land in columns 0 to 4.
                    for (int j = 0; j < 5; j++)
                    {
                        ColumnDefinition columns = new ColumnDefinition();
                        this.GrdLowerSeatLayout.ColumnDefinitions.Add(columns);
                    }
                    foreach (var item in LstLowerSeats)
                    {
                        if (!string.IsNullOrEmpty(item.seatStatus))
                        {
                            if (item.seatStatus == "A" || item.seatStatus == "B" || item.seatStatus == "F" || item.seatStatus == "M")
                            {
                                Image image;
                                if (item.seatType == "Seater")
                                {
                                    image = new Image
                                    {
                                        Source = item.seatStatus == "A" ? "busseat1.png" : (item.seatStatus == "B" ? "busseat3.png" : (item.seatStatus == "M" ? "busseat1.png" : (item.seatStatus == "F" ? "busseatL.png" : "busseat1.png")))
                                    };
                                    image.ClassId = item.seatNumber.ToString();
                                }
                                else
                                {
                                    image = new Image
                                    {
                                        Source = item.seatStatus == "A" ? "sleeper1.png" : (item.seatStatus == "B" ? "sleeper3.png" : (item.seatStatus == "M" ? "sleeper1.png" : (item.seatStatus == "F" ? "sleeperL.png" : "sleeper1.png")))
                                    };
                                    image.ClassId = item.seatNumber.ToString();
                                }

                                Button btn = new Button
                                {
                                    Text = item.seatNumber,
                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    FontAttributes = FontAttributes.Bold,
                                    TextColor = Color.FromHex("#09384c"),
                                    ClassId = item.seatNumber.ToString(),
                                    BackgroundColor = Color.Transparent
                                };
                                btn.Clicked += Seat_Clicked;
                                int coulmn = item.column;
                                if (!CoulmnList.Any(i => i == 0))
                                {
                                    coulmn = coulmn - 1;
                                }
                                int row = item.row;
                                if (!RowsList.Any(i => i == 0))
                                {
                                    row = row - 1;
                                }
                                // With a size value above 9, shifted columns 2 to 5 move one place
                                // left into 1 to 4. For example, data column 3 with one-based
                                // columns becomes 2, then 1. Columns not listed keep their number.
                                if (totalColumns > 9)
                                {
                                    switch (coulmn)
                                    {
                                        case 2:
                                            coulmn = 1;
                                            break;
                                        case 3:
                                            coulmn = 2;
                                            break;
                                        case 4:
                                            coulmn = 3;
                                            break;
                                        case 5:
                                            coulmn = 4;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                else
                                {
                                    // With a size value of 8 or 9, shifted columns 0 to 3 move one
                                    // place right into 1 to 4. For example, data column 1 becomes
                                    // 0, then 1, and data column 4 becomes 3, then 4. Columns not
                                    // listed keep their number.
                                    switch (coulmn)
                                    {
                                        case 0:
                                            coulmn = 1;
                                            break;
                                        case 1:
                                            coulmn = 2;
                                            break;
                                        case 2:
                                            coulmn = 3;
                                            break;
                                        case 3:
                                            coulmn = 4;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                // Same shared-cell placement and image-then-button order as the
                                // regular builder.
                                Grid.SetColumn(image, coulmn);
                                Grid.SetRow(image, row);
                                Grid.SetColumn(btn, coulmn);
                                Grid.SetRow(btn, row);
                                this.GrdLowerSeatLayout.Children.Add(image);
                                this.GrdLowerSeatLayout.Children.Add(btn);
                            }

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors are reported here, and any seats not yet drawn stay missing from the
                // lower grid.
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + this.StrClassName + ", Method - CreateSpecialSeatsLower()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, string.Empty);
            }
        }

        /// <summary>
        /// Special upper-deck builder. It makes one 50-high row per distinct upper row and five
        /// columns, and always uses sleeper pictures. Its column remap differs from the lower
        /// deck's.
        /// </summary>
        private void CreateSpecialSeatsUpper(int totalColumns, int totalRows)
        {
            try
            {
                if (LstUpperSeats != null)
                {
                    var named = LstUpperSeats.Select(i => i.seatStatus).Distinct().ToList();
                    var snamed = LstUpperSeats.Select(i => i.seatNumber).Distinct().ToList();
                    var CoulmnList = LstUpperSeats.Select(i => i.column).Distinct().ToList();
                    // Unlike the lower builders, rows here are counted over all upper seats,
                    // whatever their status.
                    var RowsList = LstUpperSeats.Select(i => i.row).Distinct().ToList();
                    for (int i = 0; i < RowsList.Count; i++)
                    {
                        RowDefinition rows = new RowDefinition { Height = new GridLength(50) };
                        this.GrdUpperSeatLayout.RowDefinitions.Add(rows);
                    }
                    for (int j = 0; j < 5; j++)
                    {
                        ColumnDefinition columns = new ColumnDefinition();
                        this.GrdUpperSeatLayout.ColumnDefinitions.Add(columns);
                    }
                    foreach (var item in LstUpperSeats)
                    {
                        if (!string.IsNullOrEmpty(item.seatStatus))
                        {
                            if (item.seatStatus == "A" || item.seatStatus == "B" || item.seatStatus == "F" || item.seatStatus == "M")
                            {
                               // The picture is always a sleeper one, whatever seatType says.
                               // Seat_Clicked therefore restores these seats with the sleeper
                               // pictures.
                               Image image = new Image
                                {
                                    Source = item.seatStatus == "A" ? "sleeper1.png" : (item.seatStatus == "B" ? "sleeper3.png" : (item.seatStatus == "M" ? "sleeper1.png" : (item.seatStatus == "F" ? "sleeperL.png" : "sleeper1.png")))
                                };
                                
                                image.ClassId = item.seatNumber.ToString();
                                Button btn = new Button
                                {
                                    Text = item.seatNumber,
                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    FontAttributes = FontAttributes.Bold,
                                    TextColor = Color.FromHex("#09384c"),
                                    ClassId = item.seatNumber.ToString(),
                                    BackgroundColor = Color.Transparent
                                };
                                btn.Clicked += Seat_Clicked;
                                int coulmn = item.column;
                                if (!CoulmnList.Any(i => i == 0))
                                {
                                    coulmn = coulmn - 1;
                                }
                                int row = item.row;
                                if (!RowsList.Any(i => i == 0))
                                {
                                    row = row - 1;
                                }
                                // With a size value above 9, shifted columns 0, 1, 7 and 8 map to
                                // 1, 2, 3 and 4. For example, data column 9 with one-based columns
                                // becomes 8, then 4. Other columns keep their number.
                                if (totalColumns > 9)
                                {
                                    switch (coulmn)
                                    {
                                        case 0:
                                            coulmn = 1;
                                            break;
                                        case 1:
                                            coulmn = 2;
                                            break;
                                        case 7:
                                            coulmn = 3;
                                            break;
                                        case 8:
                                            coulmn = 4;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                else
                                {
                                    // With a size value of 8 or 9, shifted columns 5 to 8 map to 1
                                    // to 4. For example, data column 6 becomes 5, then 1. Other
                                    // columns keep their number.
                                    switch (coulmn)
                                    {
                                        case 5:
                                            coulmn = 1;
                                            break;
                                        case 6:
                                            coulmn = 2;
                                            break;
                                        case 7:
                                            coulmn = 3;
                                            break;
                                        case 8:
                                            coulmn = 4;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                // Same cell for image and button, with the image added first so
                                // Seat_Clicked can find it.
                                Grid.SetColumn(image, coulmn);
                                Grid.SetRow(image, row);
                                Grid.SetColumn(btn, coulmn);
                                Grid.SetRow(btn, row);
                                this.GrdUpperSeatLayout.Children.Add(image);
                                this.GrdUpperSeatLayout.Children.Add(btn);
                            }

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // A failure is reported here, and the upper grid keeps whatever seats were added
                // before it.
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + this.StrClassName + ", Method - CreateSpecialSeatsUpper()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, string.Empty);
            }
        }


        /// <summary>
        /// Regular upper-deck builder. Rows come from the distinct upper rows, halved for an
        /// 11-wide sleeper deck, and there are totalRows equal columns. Every drawable seat gets a
        /// sleeper picture and a button in one cell.
        /// </summary>
        private void CreateUpperSeats(int totalColumns, int totalRows)
        {
            try
            {
                if (LstUpperSeats != null)
                {
                    // Set to 1 when any upper seat has type "Sleeper"; only the 11-wide compaction
                    // below depends on it.
                    var seaterType = LstUpperSeats.Select(i => i.seatType).Distinct().ToList();
                    int direction = 0;
                    foreach (var item in seaterType)
                    {
                        if (item == "Sleeper")
                        {
                            direction = 1;
                        }
                    }
                    var named = LstUpperSeats.Select(i => i.seatStatus).Distinct().ToList();
                    var snamed = LstUpperSeats.Select(i => i.seatNumber).Distinct().ToList();
                    var CoulmnList = LstUpperSeats.Select(i => i.column).Distinct().ToList();
                    var RowsList = LstUpperSeats.Select(i => i.row).Distinct().ToList();
                    // For an 11-wide sleeper deck, a row is added only for even loop indexes,
                    // giving the count halved and rounded up. For example, 12 distinct rows give 6
                    // grid rows, matching the six packed rows below.
                    if (direction == 1 && totalColumns == 11)
                    {
                        for (int i = 0; i < RowsList.Count; i++)
                        {
                            if (direction == 1 && i % 2 == 0)
                            {
                                RowDefinition rows = new RowDefinition { Height = new GridLength(50) };
                                this.GrdUpperSeatLayout.RowDefinitions.Add(rows);
                            }
                        }
                    }
                    else
                    {
                        // Otherwise there is one 50-high row per distinct upper row.
                        for (int i = 0; i < RowsList.Count; i++)
                        {
                            RowDefinition rows = new RowDefinition { Height = new GridLength(50) };
                            this.GrdUpperSeatLayout.RowDefinitions.Add(rows);
                        }
                    }
                    // totalRows equal-width columns, the same convention as the lower builder.
                    for (int j = 0; j < totalRows; j++)
                    {
                        ColumnDefinition columns = new ColumnDefinition();
                        this.GrdUpperSeatLayout.ColumnDefinitions.Add(columns);
                    }
                    foreach (var item in LstUpperSeats)
                    {
                        if (!string.IsNullOrEmpty(item.seatStatus))
                        {
                            if (item.seatStatus == "A" || item.seatStatus == "B" || item.seatStatus == "F" || item.seatStatus == "M")
                            {
                                // Sleeper pictures are used regardless of seatType: B gets
                                // sleeper3, F gets sleeperL and A or M get sleeper1.
                                Image image = new Image
                                {
                                    Source = item.seatStatus == "A" ? "sleeper1.png" : (item.seatStatus == "B" ? "sleeper3.png" : (item.seatStatus == "M" ? "sleeper1.png" : (item.seatStatus == "F" ? "sleeperL.png" : "sleeper1.png")))
                                };
                                image.ClassId = item.seatNumber.ToString();
                                Button btn = new Button
                                {
                                    Text = item.seatNumber,
                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                    FontAttributes = FontAttributes.Bold,
                                    TextColor = Color.FromHex("#09384c"),
                                    ClassId = item.seatNumber.ToString(),
                                    BackgroundColor = Color.Transparent
                                };
                                btn.Clicked += Seat_Clicked;
                                int coulmn = item.column;
                                // One-based columns and rows are shifted to zero-based when no
                                // seat uses 0. Here the row check looks at every upper seat.
                                if (!CoulmnList.Any(i => i == 0))
                                {
                                    coulmn = coulmn - 1;
                                }
                                int row = item.row;
                                if (!RowsList.Any(i => i == 0))
                                {
                                    row = row - 1;
                                }
                                // For an 11-wide sleeper deck, the even zero-based rows 0 to 10
                                // are packed into 0 to 5. For example, data rows 1, 3 and 11 with
                                // one-based numbering become 0, 2 and 10, then 0, 1 and 5. Odd
                                // rows keep their number.
                                if (direction == 1 && totalColumns == 11)
                                {
                                    switch (row)
                                    {
                                        case 0:
                                            row = 0;
                                            break;
                                        case 2:
                                            row = 1;
                                            break;
                                        case 4:
                                            row = 2;
                                            break;
                                        case 6:
                                            row = 3;
                                            break;
                                        case 8:
                                            row = 4;
                                            break;
                                        case 10:
                                            row = 5;
                                            break;
                                        default:

                                            break;
                                    }
                                }
                                // Same shared-cell placement, with the image added before the
                                // button for Seat_Clicked's lookup.
                                Grid.SetColumn(image, coulmn);
                                Grid.SetRow(image, row);
                                Grid.SetColumn(btn, coulmn);
                                Grid.SetRow(btn, row);
                                this.GrdUpperSeatLayout.Children.Add(image);
                                this.GrdUpperSeatLayout.Children.Add(btn);
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reported here, so an upper-deck failure leaves the lower deck and the rest of
                // the page usable.
                Zendabex.Logger.ZendabexLogger.LogException(ex, "Class - " + this.StrClassName + ", Method - CreateUpperSeats()");
                Zendabex.MessageHandler.ZendabexMessage.ShowException(ex, string.Empty);
            }
        }

    }
}
