/*
 * Builds the astrology request page entirely in code, binding every control to properties of the
 * page's binding context. InitializeComponent sets up page-level resources, then stacks three
 * cards inside a scroll view: a single-person form, a second-person form, and an options card,
 * with a submit button below. Each card's builder calls shared helpers that create entries,
 * pickers and combo boxes and bind them by path strings such as "SelectedAstrologyHoroscope1".
 * Which form cards show is decided only by the view model's IsSingleDataVisible and
 * IsMultiDataVisible flags. GetResource looks in the page dictionary first, so the resources added
 * at the start must exist before any builder runs.
 */
using GARVANEX.ViewModel.Chat;
using GARVANEX.ViewModel.Horoscope;
using jalleLio.CustomRenderer.Behaviors;
using jalleLio.CustomRenderer.CustomControls;
using jalleLio.Domain.Notifications;
using jalleLio.Resources.CommonResources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xfx;

namespace GARVANEX.Views
{
    public partial class AstrologyDetails : ContentPage
    {
        /// <summary>
        /// Builds the whole visual tree at construction time, so every control field is set before
        /// any event handler can fire.
        /// </summary>
        public AstrologyDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The order matters: the page dictionary and its ErrorConverter must exist before the
        /// builder methods ask for that converter. The cards are created in one order but placed by
        /// the row each builder assigns.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("ErrorConverter", new Zendabex.Entity.Validator.ErrorConverter());
            BackgroundColor = GetResource<Color>("ColorBg");
            SetBinding(Page.TitleProperty, new Binding("StrSelectedAstrology"));

            var mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AddRows(mainGrid, 5, GridLength.Auto, 5, GridLength.Auto, 5, GridLength.Auto, 5);

            var contentGrid = new Grid();
            AddRows(contentGrid, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto);
            AddColumns(contentGrid, 5, GridLength.Star, 5);
            contentGrid.Children.Add(CreateSingleDataFrame());
            contentGrid.Children.Add(CreateMultiDataScrollView());
            contentGrid.Children.Add(CreateOptionsFrame());

            var scrollView = new ScrollView { Content = contentGrid };
            Grid.SetRow(scrollView, 1);
            mainGrid.Children.Add(scrollView);

            btnPayHoroscope = new jalleLio.CustomRenderer.CustomControls.ImageButton
            {
                WidthRequest = 50,
                HeightRequest = 50,
                Source = GetResource<ImageSource>("MoveNext"),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(btnPayHoroscope, 3);
            btnPayHoroscope.SetBinding(jalleLio.CustomRenderer.CustomControls.ImageButton.CommandProperty, new Binding("CmdSubmitAstrology"));
            mainGrid.Children.Add(btnPayHoroscope);

            Content = mainGrid;
        }

        /// <summary>
        /// Builds the card for the first person's details. It has a cash/credit toggle and mobile,
        /// name, gender, date, time and birthplace fields, all bound under
        /// SelectedAstrologyHoroscope1 or the view model's "1"-suffixed properties.
        /// </summary>
        private Frame CreateSingleDataFrame()
        {
            var grid = new Grid();
            AddColumns(grid, 3, GridLength.Star, 3);
            // One 3-unit top spacer followed by seven auto rows. The controls fill rows 1 to 7 of
            // the centre column.
            AddRows(grid, 3, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto);

            var paymentLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            paymentLayout.Children.Add(CreatePaymentLabel(jalleLio.Resources.LabelResources.Label.Cash, "LabelCashColor", "Cash"));
            var creditSwitch = new Switch();
            // The switch writes IsCreditPayment back to the view model. The labels on either side
            // set the payment mode through CmdCashOrCredit instead of through this switch.
            creditSwitch.SetBinding(Switch.IsToggledProperty, new Binding("IsCreditPayment", BindingMode.TwoWay));
            paymentLayout.Children.Add(creditSwitch);
            paymentLayout.Children.Add(CreatePaymentLabel(jalleLio.Resources.LabelResources.Label.Credit, "LabelCreditColor", "Credit"));
            AddToCell(grid, paymentLayout, 1, 1);

            TxtMobileNo1 = new XfxEntry();
            // Each field is assigned to its page field before setup, so the same instance that
            // gets the bindings and the Completed handler is the one placed in the grid.
            SetupMobileEntry(TxtMobileNo1, "SelectedAstrologyHoroscope1", "MobileNumber1Error", "GenderMobileNumber1", TxtMobileNo_Completed1);
            AddToCell(grid, CreateMobileGrid(TxtMobileNo1), 2, 1);

            TxtCustomerName1 = new XfxEntry();
            // TwoWay here, unlike the second form, lets the view model's
            // IsEnabledCustomerNameEntry be written back from the control.
            SetupCustomerNameEntry(TxtCustomerName1, "SelectedAstrologyHoroscope1", BindingMode.TwoWay);
            AddToCell(grid, TxtCustomerName1, 3, 1);

            GenderMale = new XLabs.Forms.Controls.CustomRadioButton();
            GenderFemale = new XLabs.Forms.Controls.CustomRadioButton();
            // Gender choice appears only while IsVisibleGender1 is true.
            AddToCell(grid, CreateGenderLayout(GenderMale, GenderFemale, "IsVisibleGender1"), 4, 1);

            DtPicker1 = new DatePicker();
            TxtDateval1 = new XfxEntry();
            AddToCell(grid, CreateDateGrid(DtPicker1, TxtDateval1, "SelectedAstrologyHoroscope1", DateTapped_Tapped1), 5, 1);

            TimePicker1 = new TimePicker();
            TxtTime1 = new XfxEntry();
            AddToCell(grid, CreateTimeGrid(TimePicker1, TxtTime1, "SelectedAstrologyHoroscope1", TimeTapped_Tapped1), 6, 1);

            ComboBoxPlaceName = new XfxComboBox();
            // The selected city, the typed text, the city list and the error text each bind to
            // separate view-model properties with the "1" suffix.
            SetupPlaceComboBox(ComboBoxPlaceName, "SelectedPOB1", "StrPlaceOfBirth1", "LstCity1", "POB1Error");
            var placeBehaviour = new MaxLengthAlphabeticBehaviour();
            // Birthplace text is limited to 50 characters by the alphabetic behaviour. The second
            // form's combo box gets no such behaviour.
            placeBehaviour.SetValue(MaxLengthAlphabeticBehaviour.MaxLengthProperty, 50);
            ComboBoxPlaceName.Behaviors.Add(placeBehaviour);
            AddToCell(grid, ComboBoxPlaceName, 7, 1);

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            layout.Children.Add(grid);

            var frame = CreateFrame();
            frame.Content = layout;
            // This binding hides the whole first card, not just its fields.
            frame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSingleDataVisible"));
            // Row 1, column 1 of contentGrid, which is the middle column between the 5-unit
            // margins.
            Grid.SetRow(frame, 1);
            Grid.SetColumn(frame, 1);
            return frame;
        }

        /// <summary>
        /// Builds the second person's card, wrapped in its own scroll view. It mirrors the first
        /// card but has no payment row and binds under SelectedAstrologyHoroscope2 and "2"-suffixed
        /// properties.
        /// </summary>
        private ScrollView CreateMultiDataScrollView()
        {
            var grid = new Grid();
            // Nine auto rows, of which only rows 0 to 5 receive controls. The unused auto rows
            // take no height.
            AddRows(grid, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto, GridLength.Auto);
            AddColumns(grid, 3, GridLength.Star, 3);

            TxtMobileNo2 = new XfxEntry();
            SetupMobileEntry(TxtMobileNo2, "SelectedAstrologyHoroscope2", "MobileNumber2Error", "GenderMobileNumber2", TxtMobileNo_Completed2);
            // This binding overrides the IsEnabled value left by SetupMobileEntry. Its path starts
            // at SelectedEntity rather than at SelectedAstrologyHoroscope2, so it follows a
            // different object from the name entry's enabled state.
            TxtMobileNo2.SetBinding(VisualElement.IsEnabledProperty, new Binding("SelectedEntity.IsEnabledCustomerNameEntry", BindingMode.TwoWay));
            AddToCell(grid, CreateMobileGrid(TxtMobileNo2), 0, 1);

            TxtCustomerName2 = new XfxEntry();
            // BindingMode.Default lets the control's own default mode apply, where the first form
            // forces TwoWay.
            SetupCustomerNameEntry(TxtCustomerName2, "SelectedAstrologyHoroscope2", BindingMode.Default);
            AddToCell(grid, TxtCustomerName2, 1, 1);

            GenderMale2 = new XLabs.Forms.Controls.CustomRadioButton();
            GenderFemale2 = new XLabs.Forms.Controls.CustomRadioButton();
            AddToCell(grid, CreateGenderLayout(GenderMale2, GenderFemale2, "IsVisibleGender2"), 2, 1);

            DtPicker2 = new DatePicker();
            TxtDateval2 = new XfxEntry();
            AddToCell(grid, CreateDateGrid(DtPicker2, TxtDateval2, "SelectedAstrologyHoroscope2", DateTapped_Tapped2), 3, 1);

            TimePicker2 = new TimePicker();
            TxtTime2 = new XfxEntry();
            AddToCell(grid, CreateTimeGrid(TimePicker2, TxtTime2, "SelectedAstrologyHoroscope2", TimeTapped_Tapped2), 4, 1);

            ComboBoxPlaceName2 = new XfxComboBox();
            // IsPobFocused2 is bound before SetupPlaceComboBox applies the remaining bindings.
            // None of those bindings touch focus.
            ComboBoxPlaceName2.SetBinding(VisualElement.IsFocusedProperty, new Binding("IsPobFocused2"));
            SetupPlaceComboBox(ComboBoxPlaceName2, "SelectedPOB2", "StrPlaceOfBirth2", "LstCity2", "POB2Error");
            AddToCell(grid, ComboBoxPlaceName2, 5, 1);

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            layout.Children.Add(grid);

            var frame = CreateFrame();
            frame.Content = layout;
            // Visibility is bound on the inner frame, so when IsMultiDataVisible is false the
            // outer layout and scroll view remain with an empty card.
            frame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMultiDataVisible"));

            var outerLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = GetResource<Color>("ColorBg")
            };
            outerLayout.Children.Add(frame);

            var scrollView = new ScrollView { Content = outerLayout };
            // Placed in row 2, column 1 of contentGrid, between the first card and the options
            // card.
            Grid.SetRow(scrollView, 2);
            Grid.SetColumn(scrollView, 1);
            return scrollView;
        }

        /// <summary>
        /// Builds the options card: language and chart-style pickers, plus an email entry for the
        /// first person's record.
        /// </summary>
        private Frame CreateOptionsFrame()
        {
            var grid = new Grid();
            // A 5-unit spacer row, then three auto rows for language (row 1), chart style (row 2)
            // and email (row 3).
            AddRows(grid, 5, GridLength.Auto, GridLength.Auto, GridLength.Auto);
            AddColumns(grid, 3, GridLength.Star, 3);

            LanguagePicker = new Picker();
            TxtLanguagePicker = new XfxEntry();
            // Each picker grid pairs a hidden Picker with a read-only entry. Here the entry shows
            // SelectedAstrologyLanguage1.LangName, and tapping runs TxtLanguagePicker_Tapped.
            AddToCell(grid, CreatePickerGrid(LanguagePicker, TxtLanguagePicker, "LanguageTitle", "LstLanguage", "SelectedAstrologyLanguage1", "LangName", "ErrorLanguage", jalleLio.Resources.LabelResources.Label.Language, TxtLanguagePicker_Tapped), 1, 1);

            ChartPicker = new Picker();
            TxtChartPicker = new XfxEntry();
            AddToCell(grid, CreatePickerGrid(ChartPicker, TxtChartPicker, "ChartTitle", "LstChartStyle", "SelectedAstrologyChartStyle1", "ChartName", "ErrorChart", jalleLio.Resources.LabelResources.Label.ChartStyle, TxtChartPicker_Tapped), 2, 1);

            var emailEntry = new XfxEntry
            {
                Style = GetResource<Style>("FieldsEntry"),
                Keyboard = Keyboard.Email,
                HorizontalOptions = LayoutOptions.Fill,
                Placeholder = jalleLio.Resources.LabelResources.Label.Email
            };
            // The email is stored on SelectedAstrologyHoroscope1 even when the second form is
            // shown. There is one email field for the request.
            emailEntry.SetBinding(Entry.TextProperty, new Binding("SelectedAstrologyHoroscope1.CustomerEmail", BindingMode.TwoWay));
            emailEntry.SetBinding(XfxEntry.ErrorTextProperty, new Binding("ErrorEmail", BindingMode.TwoWay));
            var emailBehaviour = new MaxLengthValidatorBehavior();
            // Caps typed email text at 75 characters.
            emailBehaviour.SetValue(MaxLengthValidatorBehavior.MaxLengthProperty, 75);
            emailEntry.Behaviors.Add(emailBehaviour);
            AddToCell(grid, emailEntry, 3, 1);

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            layout.Children.Add(grid);

            var frame = CreateFrame();
            frame.Content = layout;
            Grid.SetRow(frame, 3);
            Grid.SetColumn(frame, 1);
            return frame;
        }

        /// <summary>
        /// Both payment labels run the same CmdCashOrCredit command, and the parameter "Cash" or
        /// "Credit" picks that payment mode, as the switch between them does. Each label's colour is bound
        /// separately, so the view model can highlight the active choice.
        /// </summary>
        private Label CreatePaymentLabel(string text, string colorPath, string commandParameter)
        {
            // The label's text and style are fixed when it is built. Only its colour and tap
            // command come from bindings.
            var label = new Label
            {
                Style = GetResource<Style>("EntryLabel"),
                Text = text,
                HorizontalOptions = LayoutOptions.Start
            };
            label.SetBinding(Label.TextColorProperty, new Binding(colorPath));
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CmdCashOrCredit"));
            tap.CommandParameter = commandParameter;
            label.GestureRecognizers.Add(tap);
            return label;
        }

        /// <summary>
        /// Places a fixed, disabled "+91" prefix in an auto-width column and the given mobile entry
        /// in the star column beside it. The entry must already be configured, because this method
        /// only positions it.
        /// </summary>
        private Grid CreateMobileGrid(XfxEntry mobileEntry)
        {
            var grid = new Grid();
            AddColumns(grid, GridLength.Auto, GridLength.Star);

            var prefixEntry = new XfxEntry
            {
                PlaceholderColor = Color.Transparent,
                TextColor = Color.FromHex("#09174C"),
                Text = "+91",
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.Start
            };
            AddToCell(grid, prefixEntry, 0, 0);
            // Only the column is set, so the entry stays in the single implicit row 0 next to the
            // prefix.
            Grid.SetColumn(mobileEntry, 1);
            grid.Children.Add(mobileEntry);
            return grid;
        }

        /// <summary>
        /// Configures a mobile-number entry. For example, a horoscopePath of
        /// "SelectedAstrologyHoroscope1" binds Text to
        /// "SelectedAstrologyHoroscope1.CustomerMobileNo". Its error text and placeholder come from
        /// separate view-model properties.
        /// </summary>
        private void SetupMobileEntry(XfxEntry entry, string horoscopePath, string errorPath, string placeholderPath, EventHandler completed)
        {
            entry.Style = GetResource<Style>("FieldsEntry");
            entry.Keyboard = Keyboard.Numeric;
            entry.HorizontalOptions = LayoutOptions.FillAndExpand;
            entry.SetBinding(Entry.TextProperty, new Binding(horoscopePath + ".CustomerMobileNo", BindingMode.TwoWay));
            entry.SetBinding(XfxEntry.ErrorTextProperty, new Binding(errorPath, BindingMode.TwoWay));
            // The placeholder is bound, not fixed, so the view model can change the hint text
            // shown in the empty field.
            entry.SetBinding(Entry.PlaceholderProperty, new Binding(placeholderPath, BindingMode.TwoWay));
            // The handler is added, never removed. Calling this twice on one entry would run it
            // twice per completion.
            entry.Completed += completed;
            var behaviour = new MaxLengthNumericBehaviour();
            // Input is numeric and capped at 10 characters by the behaviour.
            behaviour.SetValue(MaxLengthNumericBehaviour.MaxLengthProperty, 10);
            entry.Behaviors.Add(behaviour);
        }

        /// <summary>
        /// Configures a customer-name entry. Its enabled state, text and validation message all
        /// hang off the same horoscope object.
        /// </summary>
        private void SetupCustomerNameEntry(XfxEntry entry, string horoscopePath, BindingMode enabledMode)
        {
            entry.Style = GetResource<Style>("FieldsEntry");
            entry.HorizontalOptions = LayoutOptions.Fill;
            entry.Placeholder = jalleLio.Resources.LabelResources.Label.Customer_Name;
            entry.SetBinding(VisualElement.IsEnabledProperty, new Binding(horoscopePath + ".IsEnabledCustomerNameEntry", enabledMode));
            entry.SetBinding(Entry.TextProperty, new Binding(horoscopePath + ".CustomerName", BindingMode.TwoWay));
            // The path indexes that object's Errors collection with the key CustomerName.
            // ErrorConverter turns the result into the shown error text. It is looked up from the
            // page dictionary filled in InitializeComponent.
            entry.SetBinding(XfxEntry.ErrorTextProperty, new Binding(horoscopePath + ".Errors[CustomerName]", converter: GetResource<IValueConverter>("ErrorConverter")));
            var behaviour = new MaxLengthAlphabeticBehaviour();
            // Caps the name at 30 characters through the alphabetic behaviour.
            behaviour.SetValue(MaxLengthAlphabeticBehaviour.MaxLengthProperty, 30);
            entry.Behaviors.Add(behaviour);
        }

        /// <summary>
        /// Lays out the two radio buttons side by side. Column 0 holds male, column 2 holds female,
        /// and a fixed 15-unit column keeps them apart. The whole block's visibility follows
        /// visiblePath.
        /// </summary>
        private StackLayout CreateGenderLayout(XLabs.Forms.Controls.CustomRadioButton maleButton, XLabs.Forms.Controls.CustomRadioButton femaleButton, string visiblePath)
        {
            var layout = new StackLayout();
            layout.SetBinding(VisualElement.IsVisibleProperty, new Binding(visiblePath));

            var grid = new Grid();
            AddColumns(grid, GridLength.Auto, 15, GridLength.Auto);

            maleButton.HorizontalOptions = LayoutOptions.Start;
            maleButton.WidthRequest = 30;
            maleButton.HeightRequest = 20;
            AddToCell(grid, CreateGenderOption(maleButton, jalleLio.Resources.LabelResources.Label.Male), 0, 0);

            femaleButton.HorizontalOptions = LayoutOptions.Start;
            // Only the female button gets its own Text and TextColor set. Both options also get a
            // separate black label from CreateGenderOption.
            femaleButton.SetValue(XLabs.Forms.Controls.CustomRadioButton.TextProperty, "Female");
            femaleButton.SetValue(XLabs.Forms.Controls.CustomRadioButton.TextColorProperty, Color.Black);
            femaleButton.WidthRequest = 30;
            femaleButton.HeightRequest = 20;
            AddToCell(grid, CreateGenderOption(femaleButton, jalleLio.Resources.LabelResources.Label.Female), 0, 2);

            layout.Children.Add(grid);
            return layout;
        }

        /// <summary>
        /// Wraps a radio button and its caption label in a horizontal stack, so the pair is
        /// positioned as one unit.
        /// </summary>
        private StackLayout CreateGenderOption(XLabs.Forms.Controls.CustomRadioButton radioButton, string text)
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            layout.Children.Add(radioButton);
            layout.Children.Add(new Label { Text = text, TextColor = Color.Black });
            return layout;
        }

        /// <summary>
        /// Overlays a hidden DatePicker and a disabled entry in the same grid cell, since neither
        /// sets a row or column. The entry shows StrDob and its validation error. Taps on the grid
        /// run the supplied handler.
        /// </summary>
        private Grid CreateDateGrid(DatePicker datePicker, XfxEntry dateEntry, string horoscopePath, EventHandler tapped)
        {
            var grid = new Grid();
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            grid.GestureRecognizers.Add(tap);

            datePicker.Format = "dd-mm-yyyy";
            datePicker.IsVisible = false;
            // DateTime.Now is read once, when the page is built, so the upper limit stays at that
            // moment for the life of the page.
            datePicker.MaximumDate = DateTime.Now;
            datePicker.SetBinding(DatePicker.DateProperty, new Binding(horoscopePath + ".Dob"));
            grid.Children.Add(datePicker);

            dateEntry.Style = GetResource<Style>("FieldsEntry");
            // Disabled so the date cannot be typed. The text only changes through the StrDob
            // binding.
            dateEntry.IsEnabled = false;
            dateEntry.Placeholder = jalleLio.Resources.LabelResources.Label.Dob;
            dateEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            dateEntry.SetBinding(Entry.TextProperty, new Binding(horoscopePath + ".StrDob"));
            dateEntry.SetBinding(XfxEntry.ErrorTextProperty, new Binding(horoscopePath + ".Errors[StrDob]", converter: GetResource<IValueConverter>("ErrorConverter")));
            grid.Children.Add(dateEntry);
            return grid;
        }

        /// <summary>
        /// Same overlay pattern as CreateDateGrid for the time of birth. Tob is bound TwoWay, so
        /// the picker's value flows back to the horoscope object.
        /// </summary>
        private Grid CreateTimeGrid(TimePicker timePicker, XfxEntry timeEntry, string horoscopePath, EventHandler tapped)
        {
            var grid = new Grid();
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            grid.GestureRecognizers.Add(tap);

            timePicker.Format = "hh:mm";
            timePicker.IsVisible = false;
            timePicker.SetBinding(TimePicker.TimeProperty, new Binding(horoscopePath + ".Tob", BindingMode.TwoWay));
            grid.Children.Add(timePicker);

            timeEntry.Style = GetResource<Style>("FieldsEntry");
            timeEntry.IsEnabled = false;
            timeEntry.Placeholder = jalleLio.Resources.LabelResources.Label.Tob;
            timeEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            timeEntry.SetBinding(Entry.TextProperty, new Binding(horoscopePath + ".StrTob"));
            timeEntry.SetBinding(XfxEntry.ErrorTextProperty, new Binding(horoscopePath + ".Errors[StrTob]", converter: GetResource<IValueConverter>("ErrorConverter")));
            grid.Children.Add(timeEntry);
            return grid;
        }

        /// <summary>
        /// Applies the shared style, placeholder and bindings to a birthplace combo box. The paths
        /// passed in pick which person's city list, selection, text and error are used.
        /// </summary>
        private void SetupPlaceComboBox(XfxComboBox comboBox, string selectedPath, string textPath, string citiesPath, string errorPath)
        {
            comboBox.Style = GetResource<Style>("FieldsEntry");
            comboBox.HorizontalOptions = LayoutOptions.Fill;
            // Sets the combo box's threshold property to 3.
            comboBox.SetValue(XfxComboBox.ThresholdProperty, 3);
            comboBox.Placeholder = jalleLio.Resources.LabelResources.Label.PlaceOfBirth;
            comboBox.SetBinding(XfxComboBox.SelectedItemProperty, new Binding(selectedPath, BindingMode.TwoWay));
            comboBox.SetBinding(Entry.TextProperty, new Binding(textPath, BindingMode.TwoWay));
            comboBox.SetBinding(XfxComboBox.ItemsSourceProperty, new Binding(citiesPath, BindingMode.TwoWay));
            // Both combo boxes share the single SortingAlgorithm property, so one view-model value
            // orders suggestions in both forms.
            comboBox.SetBinding(XfxComboBox.SortingAlgorithmProperty, new Binding("SortingAlgorithm"));
            comboBox.SetBinding(XfxEntry.ErrorTextProperty, new Binding(errorPath, BindingMode.TwoWay));
        }

        /// <summary>
        /// Overlays a hidden Picker and a disabled entry. The entry's text path joins selectedPath
        /// and displayPath. For example, "SelectedAstrologyChartStyle1" and "ChartName" give
        /// "SelectedAstrologyChartStyle1.ChartName", so the entry shows the chosen item's name.
        /// </summary>
        private Grid CreatePickerGrid(Picker picker, XfxEntry pickerEntry, string titlePath, string itemsPath, string selectedPath, string displayPath, string errorPath, string placeholder, EventHandler tapped)
        {
            var grid = new Grid();
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            grid.GestureRecognizers.Add(tap);

            picker.IsVisible = false;
            picker.HorizontalOptions = LayoutOptions.Fill;
            picker.SetBinding(Picker.TitleProperty, new Binding(titlePath));
            picker.SetBinding(Picker.ItemsSourceProperty, new Binding(itemsPath));
            picker.SetBinding(Picker.SelectedItemProperty, new Binding(selectedPath, BindingMode.TwoWay));
            // ItemDisplayBinding uses the same displayPath as the entry, so the picker list and
            // the entry show the same property.
            picker.ItemDisplayBinding = new Binding(displayPath);
            grid.Children.Add(picker);

            pickerEntry.Style = GetResource<Style>("FieldsEntry");
            pickerEntry.IsEnabled = false;
            pickerEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            pickerEntry.Placeholder = placeholder;
            pickerEntry.SetBinding(Entry.TextProperty, new Binding(selectedPath + "." + displayPath, BindingMode.TwoWay));
            pickerEntry.SetBinding(XfxEntry.ErrorTextProperty, new Binding(errorPath, BindingMode.TwoWay));
            grid.Children.Add(pickerEntry);
            return grid;
        }

        /// <summary>
        /// Returns a new frame each call. Each card needs its own instance because a view can have
        /// only one parent.
        /// </summary>
        private static Frame CreateFrame()
        {
            return new Frame
            {
                CornerRadius = 6,
                Padding = new Thickness(1),
                OutlineColor = Color.Silver,
                HasShadow = true
            };
        }

        /// <summary>
        /// Appends one row per argument in order, so argument position equals row index. Integers
        /// passed here convert to absolute heights.
        /// </summary>
        private static void AddRows(Grid grid, params GridLength[] heights)
        {
            foreach (var height in heights)
                grid.RowDefinitions.Add(new RowDefinition { Height = height });
        }

        /// <summary>
        /// Appends one column per argument in order, so argument position equals column index.
        /// </summary>
        private static void AddColumns(Grid grid, params GridLength[] widths)
        {
            foreach (var width in widths)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = width });
        }

        /// <summary>
        /// Sets the attached row and column before adding the view, so the grid lays it out in the
        /// intended cell.
        /// </summary>
        private static void AddToCell(Grid grid, View view, int row, int column)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            grid.Children.Add(view);
        }

        /// <summary>
        /// Looks in the page's own dictionary first, then falls back to the application-wide
        /// dictionary. The cast to T throws if the stored value has a different type.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Returns the parsed date, or null when Convert.ToDateTime throws. For example, "" or
        /// "not-a-date" give null. A null string does not throw: Convert.ToDateTime returns
        /// DateTime.MinValue for it, so the result is MinValue rather than null.
        /// </summary>
        private DateTime? BirthdayCheck(string strdob)
        {
            DateTime? dt = null;
            try
            {
                // Parsing uses the current culture, so the same text can succeed or fail depending
                // on the device's settings.
                dt = Convert.ToDateTime(strdob);

            }
            catch
            {
                dt = null;
            }
            return dt;
        }

       
    }
   
}
