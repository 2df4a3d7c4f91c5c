/*
 * Code-behind for a history page that shows History entities in a Xamarin.Forms ListView, filters
 * them from a search bar and lays out each entry's additional name/value details. The constructor
 * taking a ServiceType attaches a HistoryViewModel, whose PrimaryEntityList is the source that
 * SearchBar_TextChanged filters into a new ObservableCollection assigned to the list's
 * ItemsSource. Each cell adds itself to viewCellList through OnCellBindingContextChanged. The
 * messenger handlers use that list to find a cell by position and briefly blank, then restore, an
 * icon and label inside it. OnAppearing registers for "History"-tokened object arrays and
 * OnDisappearing unregisters, so the page listens only while it is shown.
 */
using GARVANEX.ViewModel;
using Acr.UserDialogs;
using System;
using System.Text.RegularExpressions;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using System.Linq;
using jalleLio.Common;
using jalleLio.Domain.Entities;
using Zendabex.Logger;
using Zendabex.MessageHandler;
using Xfx;
using jalleLio.Domain.Enum;
using Xamarin.Forms;

namespace GARVANEX.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class History : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Cells in the order their binding contexts changed; ReceivedObject and ReceivedMessage
        /// index into it by position, so an index refers to that order, not directly to an item in
        /// ItemsSource.
        /// </summary>
        private List<Xamarin.Forms.ViewCell> viewCellList;
        /// <summary>
        /// ServiceType given to the second constructor and passed on to HistoryViewModel.
        /// </summary>
        private ServiceType allRecharge;
        /// <summary>
        /// Prefix for logged exception messages. Only the parameterless constructor fills it, so
        /// log entries from a page built with a ServiceType carry an empty class name.
        /// </summary>
        private string StrClassName = string.Empty;

        /// <summary>
        /// Sets no BindingContext, so SearchBar_TextChanged finds no HistoryViewModel and shows an
        /// empty list until a view model is assigned some other way.
        /// </summary>
        public History()
        {
            StrClassName = GetType().Name;
            InitializeComponent();

            viewCellList = new List<Xamarin.Forms.ViewCell>();
            // Setting SelectedItem back to null on every selection keeps a tapped row from staying
            // highlighted; the follow-up event with a null item just sets null again.
            historyList.ItemSelected += (sender, e) =>
            {
                ((Xamarin.Forms.ListView)sender).SelectedItem = null;
            };
            // The search area starts hidden; SearchClicked toggles it.
            searchLayout.IsVisible = false;
        }     

        /// <summary>
        /// Expects data[0] to be a position whose string form parses as an int; a non-numeric value
        /// makes int.Parse throw, and the catch block handles it. It walks cell Frame → StackLayout
        /// → first child Grid → second Grid child StackLayout, saves the image from that stack's
        /// first child stack and the label at index 2, blanks both, waits, then puts them back,
        /// making the icon and text flash. For example, data[0] = "3" targets viewCellList[3].
        /// </summary>
        private async void ReceivedObject(object[] data)
        {
            try
            {
                if (data != null)
                {
                    var position = int.Parse(data[0].ToString());
                    var ssClassName = data[1].ToString();
                    var iconColor = data[2].ToString();
                    // Holds the label's current text so it can be restored after the delay.
                    var labelColor = "";
                    Xamarin.Forms.ImageSource icon = "";

                    Xamarin.Forms.Image img = null;
                    Xamarin.Forms.Label lbl = null;

                    // The list must be non-empty and the position non-negative before any cell is
                    // looked up.
                    if (viewCellList != null && viewCellList.Count > 0 && position >= 0 && viewCellList.Count >= position)
                    {
                        // Each level of the cell's layout is checked with a pattern match, so the
                        // image and label are only touched when the whole expected structure is
                        // present.
                        if (viewCellList[position].View is Xamarin.Forms.Frame xamFrame)
                        {
                            if (xamFrame.Content is Xamarin.Forms.StackLayout MainStackLayout)
                            {
                                if (MainStackLayout.Children[0] is Xamarin.Forms.Grid MainGrid)
                                {
                                    if (MainGrid.Children[1] is Xamarin.Forms.StackLayout StkBal)
                                    {
                                        var StkIcon = StkBal.Children[0] as Xamarin.Forms.StackLayout;

                                        img = StkIcon.Children[0] as Xamarin.Forms.Image;
                                        icon = img.Source;
                                        // Clearing the source hides the icon; the original is kept
                                        // in icon for the restore below.
                                        img.Source = "";

                                        lbl = StkBal.Children[2] as Xamarin.Forms.Label;

                                        if (lbl != null)
                                        {
                                            labelColor = lbl.Text;
                                            lbl.Text = "";
                                        }

                                        // Awaiting hands control back to the UI thread so the
                                        // blanked icon and text render for 150 ms before they are
                                        // restored.
                                        await System.Threading.Tasks.Task.Delay(150);

                                        Xamarin.Forms.Entry ent = new XfxEntry();
                                        ent.FontSize = Xamarin.Forms.Device.GetNamedSize(Xamarin.Forms.NamedSize.Medium, typeof(Xamarin.Forms.Label));
                                        ent.FontAttributes = Xamarin.Forms.FontAttributes.Bold;
                                        ent.Text = "Medium Bold Font";
                                    }
                                }
                            }
                        }

                        // Puts back the saved text and image source, ending the flash.
                        lbl.Text = labelColor;
                        img.Source = icon;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a bad position string or a cast that doesn't fit the
                // layout, is logged with class and method names and then shown to the user.
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ReceivedObject()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Removes this page's messenger registrations for both object[] and int messages while it
        /// is off screen; OnAppearing registers the object[] handler again when the page returns.
        /// </summary>
        protected override void OnDisappearing()
        {
            Messenger.Default.Unregister<object[]>(this);
            Messenger.Default.Unregister<int>(this);
        }

        /// <summary>
        /// Follows the same cell walk as ReceivedObject, except it takes the StackLayout at Grid
        /// child index 2 rather than 1. It blanks only the label's text for 300 ms and then
        /// restores it.
        /// </summary>
        private async void ReceivedMessage(int position)
        {
            try
            {
                var lblColor = string.Empty;
                Xamarin.Forms.Label lbl = null;

                if (viewCellList != null && viewCellList.Count > 0 && position >= 0 && viewCellList.Count >= position)
                {
                    if (viewCellList[position].View is Xamarin.Forms.Frame StkFrame)
                    {
                        if (StkFrame.Content is Xamarin.Forms.StackLayout MainStackLayout)
                        {
                            if (MainStackLayout.Children[0] is Xamarin.Forms.Grid MainGrid)
                            {
                                if (MainGrid.Children[2] is Xamarin.Forms.StackLayout StkBal)
                                {
                                    var StkIcon = StkBal.Children[0] as Xamarin.Forms.StackLayout;

                                    // The first child of the icon stack is read but not kept; only
                                    // the label changes here.
                                    _ = StkIcon.Children[0];

                                    lbl = StkBal.Children[2] as Xamarin.Forms.Label;

                                    if (lbl != null)
                                    {
                                        lblColor = lbl.Text;
                                        lbl.Text = string.Empty;
                                    }
                                    // The longer 300 ms pause lets the empty label be seen before
                                    // its text returns.
                                    await System.Threading.Tasks.Task.Delay(300);
                                }
                            }
                        }
                    }
                    // Restores the label text saved before the delay.
                    lbl.Text = lblColor;
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - ReceivedMessage()");
                ZendabexMessage.ShowException(ex);
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();


        }
        /// <summary>
        /// Appends each cell whose binding context changes. There is no duplicate check, so a cell
        /// rebound more than once appears more than once and shifts the indices of cells added
        /// after it.
        /// </summary>
        private void OnCellBindingContextChanged(object sender, EventArgs e)
        {
            try
            {
                // Recreates the list if it is null, so adding never hits a null list.
                viewCellList = viewCellList ?? new List<Xamarin.Forms.ViewCell>();
                // A direct cast: a sender that isn't a ViewCell throws, and the catch block logs
                // it.
                var cell = (Xamarin.Forms.ViewCell)sender;
                viewCellList.Add(cell);
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - OnCellBindingContextChanged()");
                ZendabexMessage.ShowException(ex);
            }
        }
        /// <summary>
        /// Main entry for this page. It sets up the cell list, the selection reset and the hidden
        /// search state first, and assigns the binding context last.
        /// </summary>
        public History(ServiceType allRecharge)
        {
            this.viewCellList = new List<Xamarin.Forms.ViewCell>();

            this.allRecharge = allRecharge;
            InitializeComponent();


            historyList.ItemSelected += (sender, e) =>
            {
                ((Xamarin.Forms.ListView)sender).SelectedItem = null;
            };
            searchLayout.IsVisible = false;
            // Search text starts out null, so no filter is in force when the view model is
            // attached.
            HistorySearchBar.Text = null;
            // The view model built from the service type supplies PrimaryEntityList, which the
            // search handler filters, and PrimaryEntityCollection, which decides whether the
            // no-record message is shown.
            BindingContext = new HistoryViewModel(allRecharge);
        }

        /// <summary>
        /// Each time the page appears, it registers ReceivedObject under the "History" token, so
        /// only object[] messages sent with that token reach it.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                Messenger.Default.Register<object[]>(this, "History", ReceivedObject);
                // Dismisses any Acr.UserDialogs loading indicator still on screen once the page is
                // visible.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - OnAppearing()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Returning true stops the platform's default back handling; BackConfirmation sends a
        /// navigation message instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            BackConfirmation();
            return true;
        }

        private void BackConfirmation()
        {
            try
            {
                // Sends the string "Master" with the Constant.NavigationModel token; whatever is
                // registered for that token does the navigation.
                Messenger.Default.Send("Master", Constant.NavigationModel);
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - BackConfirmation()");
                ZendabexMessage.ShowException(ex);
            }
        }

        /// <summary>
        /// Shows or hides the search area. Hiding it also clears the text. If the text wasn't
        /// empty, that raises TextChanged with empty text and the full list comes back.
        /// </summary>
        private void SearchClicked(object sender, EventArgs e)
        {
            try
            {
                // Focus leaves the search bar before the area's visibility changes.
                HistorySearchBar.Unfocus();
                if (searchLayout.IsVisible == false)
                {
                    searchLayout.IsVisible = true;
                }
                else
                {
                    searchLayout.IsVisible = false;
                    HistorySearchBar.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - SearchClicked()");
                ZendabexMessage.ShowException(ex);
            }
        }
        /// <summary>
        /// Fades the search bar to opacity 0 and slides the container back to translation 0,0, each
        /// over 500 ms with linear easing. The animations are not awaited, so the text is cleared
        /// at once and TextChanged restores the full list.
        /// </summary>
        private void CloseSearchTapped(object sender, EventArgs e)
        {

            try
            {
                HistorySearchBar.FadeTo(0, 500, Xamarin.Forms.Easing.Linear);
                container.TranslateTo(0, 0, 500, Xamarin.Forms.Easing.Linear);
                HistorySearchBar.IsVisible = true;
                HistorySearchBar.Text = string.Empty;
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - CloseSearchTapped()");
                ZendabexMessage.ShowException(ex);
            }
        }
        private void AdditionalInfoList_ItemAppearing(object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {

        }
        /// <summary>
        /// Sets the nested list's height to 35 units for each AdditionalInfo entry whose FieldValue
        /// is neither empty nor "0". Example: values "A", "0", "" and "B" count 2, so HeightRequest
        /// is 70. It only applies when the list sits in a StackLayout inside a Grid bound to a
        /// History entity.
        /// </summary>
        private void AdditionalInfoSizeChanged(object sender, System.EventArgs eventArgs)
        {
            if (sender is Xamarin.Forms.ListView lst && lst.Parent is Xamarin.Forms.StackLayout stack)
            {
                    if (stack.Parent is Xamarin.Forms.Grid grd)
                    {
                        if (grd.BindingContext is jalleLio.Domain.Entities.History history)
                        {
                            if (history != null && history.AdditionalInfo != null)
                            {
                                lst.HeightRequest = (history.AdditionalInfo.Where(i => !string.IsNullOrEmpty(i.FieldValue) && i.FieldValue != "0").Count() * 35);
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// Filters the visible list from the view model's full PrimaryEntityList on every text
        /// change. Each result is a new ObservableCollection, so the view model's own list is never
        /// changed.
        /// </summary>
        private void SearchBar_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                HistoryViewModel DataModel = BindingContext as HistoryViewModel;
                // With no view model, or an empty PrimaryEntityList, the list gets an empty
                // collection whatever the search text is.
                if (DataModel != null && DataModel.PrimaryEntityList != null && DataModel.PrimaryEntityList.Count > 0)
                {
                    // Blank or whitespace-only text shows a copy of the whole list.
                    if (string.IsNullOrWhiteSpace(e.NewTextValue))
                    {
                        historyList.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<jalleLio.Domain.Entities.History>(DataModel.PrimaryEntityList);
                    }
                    else
                    {
                        System.Collections.ObjectModel.ObservableCollection<jalleLio.Domain.Entities.History> objFilteredData
                            = new System.Collections.ObjectModel.ObservableCollection<jalleLio.Domain.Entities.History>(
                                DataModel.PrimaryEntityList.Where
                                (i => !string.IsNullOrEmpty(i.CustomerName) && i.CustomerName.ToLower().Contains(e.NewTextValue.ToLower()))
                                );

                        System.Collections.ObjectModel.ObservableCollection<jalleLio.Domain.Entities.History> objFilteredDataService
                        = new System.Collections.ObjectModel.ObservableCollection<jalleLio.Domain.Entities.History>(
                            DataModel.PrimaryEntityList.Where
                            (i => !string.IsNullOrEmpty(i.ServiceName) && i.ServiceName.ToLower().Contains(e.NewTextValue.ToLower()))
                            );

                        System.Collections.ObjectModel.ObservableCollection<jalleLio.Domain.Entities.History> objFilteredDataCustMob
                       = new System.Collections.ObjectModel.ObservableCollection<jalleLio.Domain.Entities.History>(
                           DataModel.PrimaryEntityList.Where
                           (i => !string.IsNullOrEmpty(i.CustomerMobileNo) && i.CustomerMobileNo.ToLower().Contains(e.NewTextValue.ToLower()))
                           );

                        // An entry is kept when the lower-cased search text appears in the
                        // lower-cased CustomerName, ServiceName, OperatorName or CustomerMobileNo;
                        // null or empty fields are skipped. Example: text "PAID" matches
                        // ServiceName "Prepaid" because both sides become lower case.
                        historyList.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<jalleLio.Domain.Entities.History>(
                            DataModel.PrimaryEntityList.Where
                            (i => (
                              (!string.IsNullOrEmpty(i.CustomerName) && i.CustomerName.ToLower().Contains(e.NewTextValue.ToLower()))
                              || (!string.IsNullOrEmpty(i.ServiceName) && i.ServiceName.ToLower().Contains(e.NewTextValue.ToLower()))
                              || (!string.IsNullOrEmpty(i.OperatorName) && i.OperatorName.ToLower().Contains(e.NewTextValue.ToLower()))
                              || (!string.IsNullOrEmpty(i.CustomerMobileNo) && i.CustomerMobileNo.ToLower().Contains(e.NewTextValue.ToLower()))
                              ))
                            );
                    }
                }
                else
                {
                    historyList.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<jalleLio.Domain.Entities.History>();
                }

                if (DataModel != null)
                {
                    // Visibility comes from PrimaryEntityCollection, not from the filtered
                    // ItemsSource, so a search that matches nothing does not by itself turn the
                    // no-record message on.
                    DataModel.IsNoRecordFoundVisible = (DataModel.PrimaryEntityCollection == null || DataModel.PrimaryEntityCollection.Count == 0);
                }
            }
            catch (Exception ex)
            {
                ZendabexLogger.LogException(ex, "Class - " + StrClassName + ", Method - SearchBar_TextChanged()");
                ZendabexMessage.ShowException(ex);
            }
        }

        private void Grid_BindingContextChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds an entry's detail rows when a nested ListView's ItemsSource changes. The
        /// ListView's parent must be a StackLayout with exactly two children, inside a visible Grid
        /// bound to a History that has AdditionalInfo entries. The stack's second child must be the
        /// Grid that receives the rows.
        /// </summary>
        private void AdditionalInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ItemsSource")
            {
                if (sender is Xamarin.Forms.ListView view)
                {
                    if (view.Parent is Xamarin.Forms.StackLayout stack)
                    {
                        if (stack != null && stack.Children.Count == 2)
                        {
                            if (stack.Parent is Xamarin.Forms.Grid grd)
                            {
                                if (grd != null && grd.IsVisible)
                                {
                                    var model = grd.BindingContext as jalleLio.Domain.Entities.History;

                                    if (model != null && model.AdditionalInfo != null && model.AdditionalInfo.Count > 0)
                                    {
                                        if (stack.Children[1] is Xamarin.Forms.Grid detailsGrid)
                                        {
                                            // Clearing rows and children first means repeated
                                            // ItemsSource changes replace the details instead of
                                            // stacking duplicates.
                                            detailsGrid.RowDefinitions.Clear();
                                            detailsGrid.Children.Clear();
                                            for (int i = 0; i < model.AdditionalInfo.Count; i++)
                                            {
                                                // Skips null entries, empty names or values, values
                                                // equal to "0", and any field named downloadurl in
                                                // any letter case.
                                                if (model.AdditionalInfo[i] != null && !string.IsNullOrEmpty(model.AdditionalInfo[i].FieldName) && !string.IsNullOrEmpty(model.AdditionalInfo[i].FieldValue) && model.AdditionalInfo[i].FieldValue != "0"
                                                    && model.AdditionalInfo[i].FieldName.ToLower() != "downloadurl"
                                                   )
                                                {
                                                    // Each shown entry gets an Auto-height row so
                                                    // wrapped text can grow the row.
                                                    detailsGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition
                                                    {
                                                        Height = Xamarin.Forms.GridLength.Auto
                                                    });
                                                    Xamarin.Forms.Label lblName = new Xamarin.Forms.Label
                                                    {
                                                        Text = model.AdditionalInfo[i].FieldName,
                                                        FontSize = 14,
                                                        LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap
                                                    };
                                                    // Field names that equal known Constant keys are
                                                    // swapped for their LabelResources text; any other
                                                    // name is shown as it is.
                                                    if (lblName.Text == Constant.OpTransNo)
                                                    { lblName.Text = jalleLio.Resources.LabelResources.Label.OpTransNo; }
                                                    else if (lblName.Text == Constant.BcoaNo)
                                                    { lblName.Text = jalleLio.Resources.LabelResources.Label.BcoaNo; }
                                                    else if (lblName.Text == Constant.RCusId)
                                                    { lblName.Text = jalleLio.Resources.LabelResources.Label.RCusId; }
                                                    else if (lblName.Text == Constant.EbServiceNo)
                                                    { lblName.Text = jalleLio.Resources.LabelResources.Label.EbSeviceNo; }
                                                    else if (lblName.Text == Constant.RegionName)
                                                    { lblName.Text = jalleLio.Resources.LabelResources.Label.Region; }
                                                    else if (lblName.Text == Constant.DueDate)
                                                    { lblName.Text = jalleLio.Resources.LabelResources.Label.DueDate; }
                                                    else if (lblName.Text == Constant.Plan)
                                                    { lblName.Text = jalleLio.Resources.LabelResources.Label.Plan; }
                                                    else if (lblName.Text == Constant.Category)
                                                    { lblName.Text = jalleLio.Resources.LabelResources.Label.Category; }
                                                    else if (lblName.Text == Constant.Exam)
                                                    { lblName.Text = jalleLio.Resources.LabelResources.Label.Exam; }
                                                    else if (lblName.Text == Constant.Subject)
                                                    { lblName.Text = jalleLio.Resources.LabelResources.Label.Subject; }
                                                    else if (lblName.Text == Constant.Medium)
                                                    { lblName.Text = jalleLio.Resources.LabelResources.Label.Medium; }
                                                    else if (lblName.Text == Constant.LicenseKey)
                                                    { lblName.Text = jalleLio.Resources.LabelResources.Label.LicenseKey; }
                                                    else if (lblName.Text == Constant.CustomerEmail)
                                                    { lblName.Text = jalleLio.Resources.LabelResources.Label.CustomerEmail; }
                                                    // The row number is the AdditionalInfo index i, not
                                                    // a count of rows added, so an entry skipped by the
                                                    // filter above leaves its row number unused. Names
                                                    // go in column 1.
                                                    Xamarin.Forms.Grid.SetRow(lblName, i);
                                                    Xamarin.Forms.Grid.SetColumn(lblName, 1);
                                                    detailsGrid.Children.Add(lblName);

                                                    // Values are bold, black and word-wrapped, so long
                                                    // values wrap within their column.
                                                    Xamarin.Forms.Label lblValue = new Xamarin.Forms.Label
                                                    {
                                                        Text = model.AdditionalInfo[i].FieldValue,
                                                        FontSize = 14,
                                                        TextColor = Xamarin.Forms.Color.Black,
                                                        LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap,
                                                        FontAttributes = Xamarin.Forms.FontAttributes.Bold
                                                    };

                                                    // Values matching this pattern, an optional http or
                                                    // https prefix followed by dotted word groups, get a
                                                    // different text color from other values. Only the
                                                    // color changes; no tap handling is added.
                                                    Regex reg = new Regex(@"(?i)(http(s)?:\/\/)?(\w{2,25}\.)+\w{3}([a-z0-9\-?=$-_.+!*()]+)(?i)", RegexOptions.Singleline);

                                                    if (reg.IsMatch((model.AdditionalInfo[i].FieldValue)))
                                                    {
                                                        var value = (model.AdditionalInfo[i].FieldValue);
                                                        lblValue.TextColor = Xamarin.Forms.Color.FromHex("#00A0E3");
                                                    }

                                                    // The value shares its name's row and is placed in
                                                    // column 3.
                                                    Xamarin.Forms.Grid.SetRow(lblValue, i);
                                                    Xamarin.Forms.Grid.SetColumn(lblValue, 3);
                                                    detailsGrid.Children.Add(lblValue);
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
        }
    }
}
