/*
 * Builds the bill payment tabbed page in code. It has two form tabs, each with a cash/credit
 * switch, bound entry fields and action buttons, followed by a history tab. Fields bind to
 * view-model properties, and validation messages pass through the shared ErrorConverter.
 */
using System.Collections.Generic;
using jalleLio.CustomRenderer.Behaviors;
using Xamarin.Forms;
using Xfx;
using ImageButton = jalleLio.CustomRenderer.CustomControls.ImageButton;
using LabelResources = jalleLio.Resources.LabelResources.Label;

namespace GARVANEX.Views
{
    public partial class BillPayment : TabbedPage
    {
        /// <summary>
        /// Named controls are registered so the code-behind fields reference them. Resources is
        /// assigned before any GetStaticResource call, so page-level keys are checked first.
        /// </summary>
        private void InitializeComponent()
        {
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);

            var errorConverter = new Zendabex.Entity.Validator.ErrorConverter();
            var resourceDictionary = new ResourceDictionary();
            this.Resources = resourceDictionary;
            resourceDictionary.Add("ErrorConverter", errorConverter);
            this.SetValue(Zendabex.Entity.Validator.ViewModelLocator.AutoWireViewModelProperty, true);
            this.Title = LabelResources.Bill_Payments;
            this.BackgroundColor = (Color)GetStaticResource("ColorBg");

            var postpaidContent = new ContentPage();
            postpaidContent.Title = LabelResources.PostPaid;
            postpaidContent.BackgroundColor = (Color)GetStaticResource("ColorBg");
            postpaidContent.Icon = (FileImageSource)GetStaticResource("PostPaid");

            var postpaidLayout = new StackLayout();

            var postpaidFrame = new Frame();
            postpaidFrame.Margin = new Thickness(10, 10, 10, 10);
            postpaidFrame.CornerRadius = 6f;
            postpaidFrame.Padding = new Thickness(1);
            postpaidFrame.OutlineColor = Color.Silver;
            postpaidFrame.HasShadow = true;

            var postpaidFrameStack = new StackLayout();
            postpaidFrameStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            postpaidFrameStack.VerticalOptions = LayoutOptions.Center;

            var scrllPostpaid = new ScrollView();
            scrllPostpaid.VerticalOptions = LayoutOptions.FillAndExpand;
            ScrllPostpaid = scrllPostpaid;
            nameScope.RegisterName("ScrllPostpaid", scrllPostpaid);

            var postpaidFields = new StackLayout();
            postpaidFields.Margin = new Thickness(10, 5, 10, 5);
            postpaidFields.VerticalOptions = LayoutOptions.CenterAndExpand;

            var postpaidSwitchStack = new StackLayout();
            postpaidSwitchStack.Orientation = StackOrientation.Horizontal;
            postpaidSwitchStack.HorizontalOptions = LayoutOptions.EndAndExpand;
            postpaidSwitchStack.Children.Add(CreatePaymentModeLabel(LabelResources.Cash, "LabelCashColor", "Cash"));
            var swtchLandlineCashCredit = new Switch();
            swtchLandlineCashCredit.SetBinding(Switch.IsToggledProperty, new Binding("IsCreditPayment", BindingMode.TwoWay));
            SwtchLandlineCashCredit = swtchLandlineCashCredit;
            nameScope.RegisterName("SwtchLandlineCashCredit", swtchLandlineCashCredit);
            postpaidSwitchStack.Children.Add(swtchLandlineCashCredit);
            postpaidSwitchStack.Children.Add(CreatePaymentModeLabel(LabelResources.Credit, "LabelCreditColor", "Credit"));
            postpaidFields.Children.Add(postpaidSwitchStack);

            var mobileGrid = new Grid();
            mobileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            mobileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var mobileCode = new XfxEntry();
            Grid.SetColumn(mobileCode, 0);
            mobileCode.Style = (Style)GetStaticResource("MobileNumberCodeEntry");
            mobileCode.HorizontalOptions = LayoutOptions.Start;
            mobileGrid.Children.Add(mobileCode);
            var txtMobileNo = new XfxEntry();
            Grid.SetColumn(txtMobileNo, 1);
            txtMobileNo.Style = (Style)GetStaticResource("NumericEntry");
            txtMobileNo.SetBinding(Entry.TextProperty, new Binding("PostpaidNumber", BindingMode.TwoWay));
            txtMobileNo.SetBinding(XfxEntry.ErrorTextProperty, new Binding("MobileNumberError"));
            txtMobileNo.VerticalOptions = LayoutOptions.End;
            txtMobileNo.HorizontalOptions = LayoutOptions.FillAndExpand;
            txtMobileNo.Placeholder = LabelResources.MobileNumber;
            var mobileMaxLength = new MaxLengthNumericBehaviour();
            mobileMaxLength.SetValue(MaxLengthNumericBehaviour.MaxLengthProperty, 10);
            txtMobileNo.Behaviors.Add(mobileMaxLength);
            TxtMobileNo = txtMobileNo;
            nameScope.RegisterName("TxtMobileNo", txtMobileNo);
            mobileGrid.Children.Add(txtMobileNo);
            postpaidFields.Children.Add(mobileGrid);

            var txtCustomerName = new XfxEntry();
            txtCustomerName.SetBinding(VisualElement.IsEnabledProperty, new Binding("SelectedEntity.IsEnabledCustomerNameEntry"));
            txtCustomerName.Style = (Style)GetStaticResource("FieldsEntry");
            txtCustomerName.HorizontalOptions = LayoutOptions.Fill;
            txtCustomerName.Placeholder = LabelResources.Customer_Name;
            txtCustomerName.SetBinding(Entry.TextProperty, new Binding("SelectedEntity.CustomerName", BindingMode.TwoWay));
            txtCustomerName.SetBinding(XfxEntry.ErrorTextProperty, new Binding("SelectedEntity.Errors[CustomerName]", converter: errorConverter));
            var customerNameMaxLength = new MaxLengthAlphabeticBehaviour();
            customerNameMaxLength.SetValue(MaxLengthAlphabeticBehaviour.MaxLengthProperty, 30);
            txtCustomerName.Behaviors.Add(customerNameMaxLength);
            TxtCustomerName = txtCustomerName;
            nameScope.RegisterName("TxtCustomerName", txtCustomerName);
            postpaidFields.Children.Add(txtCustomerName);

            var operatorGrid = new Grid();
            var operatorTap = new TapGestureRecognizer();
            operatorTap.Tapped += this.TxtOperatorName_Tapped;
            operatorGrid.GestureRecognizers.Add(operatorTap);
            var txtOperatorName = new XfxEntry();
            txtOperatorName.Style = (Style)GetStaticResource("FieldsEntry");
            txtOperatorName.IsEnabled = false;
            txtOperatorName.SetBinding(Entry.TextProperty, new Binding("SelectedOperator.OperatorName"));
            txtOperatorName.SetBinding(XfxEntry.ErrorTextProperty, new Binding("OperatorErrorMessage"));
            txtOperatorName.HorizontalOptions = LayoutOptions.FillAndExpand;
            txtOperatorName.Placeholder = LabelResources.OperatorName;
            TxtOperatorName = txtOperatorName;
            nameScope.RegisterName("TxtOperatorName", txtOperatorName);
            operatorGrid.Children.Add(txtOperatorName);
            postpaidFields.Children.Add(operatorGrid);

            var circleGrid = new Grid();
            var circleTap = new TapGestureRecognizer();
            circleTap.Tapped += this.TxtCircle_Tapped;
            circleGrid.GestureRecognizers.Add(circleTap);
            var pckrCircle = new Picker();
            pckrCircle.IsVisible = false;
            pckrCircle.ItemDisplayBinding = new Binding("CircleName");
            pckrCircle.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedCircle"));
            pckrCircle.SetBinding(Picker.TitleProperty, new Binding("CircleName"));
            pckrCircle.SelectedIndexChanged += this.PckrCircle_SelectedIndexChanged;
            pckrCircle.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsCirclePickerEnabled"));
            pckrCircle.SetBinding(Picker.ItemsSourceProperty, new Binding("LstCircle"));
            pckrCircle.HorizontalOptions = LayoutOptions.FillAndExpand;
            PckrCircle = pckrCircle;
            nameScope.RegisterName("PckrCircle", pckrCircle);
            circleGrid.Children.Add(pckrCircle);
            var txtCircle = new XfxEntry();
            txtCircle.Style = (Style)GetStaticResource("FieldsEntry");
            txtCircle.IsEnabled = false;
            txtCircle.SetBinding(Entry.TextProperty, new Binding("SelectedCircle.CircleName"));
            txtCircle.SetBinding(XfxEntry.ErrorTextProperty, new Binding("CircleErrorMessage"));
            txtCircle.HorizontalOptions = LayoutOptions.FillAndExpand;
            txtCircle.Placeholder = LabelResources.Circle;
            TxtCircle = txtCircle;
            nameScope.RegisterName("TxtCircle", txtCircle);
            circleGrid.Children.Add(txtCircle);
            postpaidFields.Children.Add(circleGrid);

            var txtBcoaNumber = new XfxEntry();
            txtBcoaNumber.SetBinding(VisualElement.IsVisibleProperty, new Binding("BCOAVisibile"));
            txtBcoaNumber.Style = (Style)GetStaticResource("FieldsEntry");
            txtBcoaNumber.HorizontalOptions = LayoutOptions.Fill;
            txtBcoaNumber.Keyboard = Keyboard.Telephone;
            txtBcoaNumber.Placeholder = LabelResources.BCOA;
            txtBcoaNumber.SetBinding(XfxEntry.ErrorTextProperty, new Binding("BCOAError"));
            txtBcoaNumber.SetBinding(Entry.TextProperty, new Binding("SelectedEntity.BcoaNo", BindingMode.TwoWay));
            TxtBcoaNumber = txtBcoaNumber;
            nameScope.RegisterName("TxtBcoaNumber", txtBcoaNumber);
            postpaidFields.Children.Add(txtBcoaNumber);

            var txtAmount = new XfxEntry();
            txtAmount.Style = (Style)GetStaticResource("NumericEntry");
            txtAmount.SetBinding(Entry.TextProperty, new Binding("SelectedEntity.TransactionAmount", BindingMode.TwoWay));
            txtAmount.SetBinding(XfxEntry.ErrorTextProperty, new Binding("SelectedEntity.Errors[TransactionAmount]", converter: errorConverter));
            txtAmount.HorizontalOptions = LayoutOptions.FillAndExpand;
            txtAmount.Placeholder = LabelResources.Amount;
            var amountMaxLength = new MaxLengthNumericBehaviour();
            amountMaxLength.SetValue(MaxLengthNumericBehaviour.MaxLengthProperty, 5);
            txtAmount.Behaviors.Add(amountMaxLength);
            TxtAmount = txtAmount;
            nameScope.RegisterName("TxtAmount", txtAmount);
            postpaidFields.Children.Add(txtAmount);

            scrllPostpaid.Content = postpaidFields;
            postpaidFrameStack.Children.Add(scrllPostpaid);
            postpaidFrame.Content = postpaidFrameStack;
            postpaidLayout.Children.Add(postpaidFrame);

            var postpaidActions = new StackLayout();
            postpaidActions.HorizontalOptions = LayoutOptions.Center;
            postpaidActions.SetBinding(VisualElement.IsVisibleProperty, new Binding("SelectedEntity.IsSubmitVisible"));
            postpaidActions.Orientation = StackOrientation.Horizontal;
            postpaidActions.Margin = new Thickness(15, 12, 15, 12);
            postpaidActions.VerticalOptions = LayoutOptions.CenterAndExpand;

            var moveNextImage = new Image();
            moveNextImage.Source = (ImageSource)GetStaticResource("MoveNext");
            moveNextImage.HorizontalOptions = LayoutOptions.CenterAndExpand;
            moveNextImage.VerticalOptions = LayoutOptions.End;
            var rechargeTap = new TapGestureRecognizer();
            rechargeTap.NumberOfTapsRequired = 1;
            rechargeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CmdRecharge"));
            moveNextImage.GestureRecognizers.Add(rechargeTap);
            postpaidActions.Children.Add(moveNextImage);

            var postpaidCallButton = new ImageButton();
            postpaidCallButton.WidthRequest = 50.0;
            postpaidCallButton.HeightRequest = 50.0;
            postpaidCallButton.Source = (ImageSource)GetStaticResource("CallIcon");
            postpaidCallButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCallBtnVisible"));
            postpaidCallButton.SetBinding(ImageButton.CommandProperty, new Binding("CmdMakeACall"));
            postpaidActions.Children.Add(postpaidCallButton);

            postpaidLayout.Children.Add(postpaidActions);
            postpaidContent.Content = postpaidLayout;
            this.Children.Add(postpaidContent);

            var landlineContent = new ContentPage();
            landlineContent.Title = LabelResources.LandLine;
            landlineContent.BackgroundColor = (Color)GetStaticResource("ColorBg");
            landlineContent.Icon = (FileImageSource)GetStaticResource("Landline");

            var landlineLayout = new StackLayout();

            var landlineOuterStack = new StackLayout();
            landlineOuterStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            landlineOuterStack.VerticalOptions = LayoutOptions.Center;

            var landlineFrame = new Frame();
            landlineFrame.Margin = new Thickness(10, 10, 10, 10);
            landlineFrame.CornerRadius = 6f;
            landlineFrame.Padding = new Thickness(1);
            landlineFrame.OutlineColor = Color.Silver;
            landlineFrame.HasShadow = true;

            var landlineFrameStack = new StackLayout();
            landlineFrameStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            landlineFrameStack.VerticalOptions = LayoutOptions.Center;

            var scrllLandLine = new ScrollView();
            scrllLandLine.VerticalOptions = LayoutOptions.FillAndExpand;
            ScrllLandLine = scrllLandLine;
            nameScope.RegisterName("ScrllLandLine", scrllLandLine);

            var landlineFields = new StackLayout();
            landlineFields.Margin = new Thickness(10, 5, 10, 5);
            landlineFields.VerticalOptions = LayoutOptions.CenterAndExpand;

            var stackSwitch = new StackLayout();
            stackSwitch.Orientation = StackOrientation.Horizontal;
            stackSwitch.HorizontalOptions = LayoutOptions.EndAndExpand;
            StackSwitch = stackSwitch;
            nameScope.RegisterName("StackSwitch", stackSwitch);
            stackSwitch.Children.Add(CreatePaymentModeLabel(LabelResources.Cash, "LabelCashColor", "Cash"));
            var swtchPostpaidCashCredit = new Switch();
            swtchPostpaidCashCredit.SetBinding(Switch.IsToggledProperty, new Binding("IsCreditPayment", BindingMode.TwoWay));
            SwtchPostpaidCashCredit = swtchPostpaidCashCredit;
            nameScope.RegisterName("SwtchPostpaidCashCredit", swtchPostpaidCashCredit);
            stackSwitch.Children.Add(swtchPostpaidCashCredit);
            stackSwitch.Children.Add(CreatePaymentModeLabel(LabelResources.Credit, "LabelCreditColor", "Credit"));
            landlineFields.Children.Add(stackSwitch);

            var landlineNumberGrid = new Grid();
            landlineNumberGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            landlineNumberGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            landlineNumberGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            landlineNumberGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4.5, GridUnitType.Star) });

            var txtStdCode = new XfxEntry();
            Grid.SetColumn(txtStdCode, 0);
            txtStdCode.Style = (Style)GetStaticResource("NumericEntry");
            txtStdCode.SetBinding(XfxEntry.ErrorTextProperty, new Binding("SelectedEntity.Errors[StdCode]", converter: errorConverter));
            txtStdCode.SetBinding(Entry.TextProperty, new Binding("SelectedEntity.StdCode"));
            txtStdCode.Placeholder = LabelResources.StdCode;
            var stdCodeBehaviour = new STDCodeBehaviour();
            stdCodeBehaviour.SetValue(STDCodeBehaviour.MaxLengthProperty, 5);
            txtStdCode.Behaviors.Add(stdCodeBehaviour);
            TxtStdCode = txtStdCode;
            nameScope.RegisterName("TxtStdCode", txtStdCode);
            landlineNumberGrid.Children.Add(txtStdCode);

            var separator = new Label();
            Grid.SetColumn(separator, 1);
            separator.VerticalOptions = LayoutOptions.Center;
            separator.FontAttributes = FontAttributes.Bold;
            separator.Text = "-";
            landlineNumberGrid.Children.Add(separator);

            var txtLandlineNo = new XfxEntry();
            Grid.SetColumn(txtLandlineNo, 2);
            txtLandlineNo.Style = (Style)GetStaticResource("NumericEntry");
            txtLandlineNo.HorizontalOptions = LayoutOptions.FillAndExpand;
            txtLandlineNo.SetBinding(Entry.TextProperty, new Binding("SelectedEntity.CustomerMobileNo", BindingMode.TwoWay));
            txtLandlineNo.SetBinding(XfxEntry.ErrorTextProperty, new Binding("SelectedEntity.Errors[CustomerMobileNo]", converter: errorConverter));
            txtLandlineNo.VerticalOptions = LayoutOptions.End;
            txtLandlineNo.Placeholder = LabelResources.LandlineNumber;
            var landlineNoMaxLength = new MaxLengthNumericBehaviour();
            landlineNoMaxLength.SetValue(MaxLengthNumericBehaviour.MaxLengthProperty, 8);
            txtLandlineNo.Behaviors.Add(landlineNoMaxLength);
            TxtLandlineNo = txtLandlineNo;
            nameScope.RegisterName("TxtLandlineNo", txtLandlineNo);
            landlineNumberGrid.Children.Add(txtLandlineNo);
            landlineFields.Children.Add(landlineNumberGrid);

            var txtLandlineCustomerName = new XfxEntry();
            txtLandlineCustomerName.SetBinding(VisualElement.IsEnabledProperty, new Binding("SelectedEntity.IsEnabledCustomerNameEntry"));
            txtLandlineCustomerName.Style = (Style)GetStaticResource("FieldsEntry");
            txtLandlineCustomerName.HorizontalOptions = LayoutOptions.Fill;
            txtLandlineCustomerName.Placeholder = LabelResources.Customer_Name;
            txtLandlineCustomerName.SetBinding(Entry.TextProperty, new Binding("SelectedEntity.CustomerName", BindingMode.TwoWay));
            txtLandlineCustomerName.SetBinding(XfxEntry.ErrorTextProperty, new Binding("SelectedEntity.Errors[CustomerName]", converter: errorConverter));
            var landlineCustomerNameMaxLength = new MaxLengthAlphabeticBehaviour();
            landlineCustomerNameMaxLength.SetValue(MaxLengthAlphabeticBehaviour.MaxLengthProperty, 30);
            txtLandlineCustomerName.Behaviors.Add(landlineCustomerNameMaxLength);
            TxtLandlineCustomerName = txtLandlineCustomerName;
            nameScope.RegisterName("TxtLandlineCustomerName", txtLandlineCustomerName);
            landlineFields.Children.Add(txtLandlineCustomerName);

            var landlineOperatorGrid = new Grid();
            var landlineOperatorTap = new TapGestureRecognizer();
            landlineOperatorTap.Tapped += this.TxtLandlineOperatorName_Tapped;
            landlineOperatorGrid.GestureRecognizers.Add(landlineOperatorTap);
            var txtLandlineOperatorName = new XfxEntry();
            txtLandlineOperatorName.Style = (Style)GetStaticResource("FieldsEntry");
            txtLandlineOperatorName.IsEnabled = false;
            txtLandlineOperatorName.SetBinding(Entry.TextProperty, new Binding("SelectedOperator.OperatorName"));
            txtLandlineOperatorName.SetBinding(XfxEntry.ErrorTextProperty, new Binding("OperatorErrorMessage"));
            txtLandlineOperatorName.HorizontalOptions = LayoutOptions.FillAndExpand;
            txtLandlineOperatorName.Placeholder = LabelResources.OperatorName;
            TxtLandlineOperatorName = txtLandlineOperatorName;
            nameScope.RegisterName("TxtLandlineOperatorName", txtLandlineOperatorName);
            landlineOperatorGrid.Children.Add(txtLandlineOperatorName);
            landlineFields.Children.Add(landlineOperatorGrid);

            var txtLanlineAmount = new XfxEntry();
            txtLanlineAmount.Style = (Style)GetStaticResource("NumericEntry");
            txtLanlineAmount.SetBinding(Entry.TextProperty, new Binding("SelectedEntity.TransactionAmount"));
            txtLanlineAmount.SetBinding(XfxEntry.ErrorTextProperty, new Binding("SelectedEntity.Errors[TransactionAmount]", converter: errorConverter));
            txtLanlineAmount.HorizontalOptions = LayoutOptions.FillAndExpand;
            txtLanlineAmount.Keyboard = Keyboard.Numeric;
            txtLanlineAmount.Placeholder = LabelResources.Amount;
            var landlineAmountMaxLength = new MaxLengthNumericBehaviour();
            landlineAmountMaxLength.SetValue(MaxLengthNumericBehaviour.MaxLengthProperty, 6);
            txtLanlineAmount.Behaviors.Add(landlineAmountMaxLength);
            TxtLanlineAmount = txtLanlineAmount;
            nameScope.RegisterName("TxtLanlineAmount", txtLanlineAmount);
            landlineFields.Children.Add(txtLanlineAmount);

            scrllLandLine.Content = landlineFields;
            landlineFrameStack.Children.Add(scrllLandLine);
            landlineFrame.Content = landlineFrameStack;
            landlineOuterStack.Children.Add(landlineFrame);

            var landlineActions = new StackLayout();
            landlineActions.HorizontalOptions = LayoutOptions.Center;
            landlineActions.Orientation = StackOrientation.Horizontal;

            var landlineMoveNextButton = new ImageButton();
            landlineMoveNextButton.WidthRequest = 50.0;
            landlineMoveNextButton.HeightRequest = 50.0;
            landlineMoveNextButton.Source = (ImageSource)GetStaticResource("MoveNext");
            landlineMoveNextButton.SetBinding(ImageButton.CommandProperty, new Binding("CmdRecharge"));
            landlineActions.Children.Add(landlineMoveNextButton);

            var landlineCallButton = new ImageButton();
            landlineCallButton.WidthRequest = 50.0;
            landlineCallButton.HeightRequest = 50.0;
            landlineCallButton.Source = (ImageSource)GetStaticResource("CallIcon");
            landlineCallButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCallBtnVisible"));
            landlineCallButton.SetBinding(ImageButton.CommandProperty, new Binding("CmdMakeACall"));
            landlineActions.Children.Add(landlineCallButton);

            landlineOuterStack.Children.Add(landlineActions);
            landlineLayout.Children.Add(landlineOuterStack);
            landlineContent.Content = landlineLayout;
            this.Children.Add(landlineContent);

            var history = new History();
            history.Icon = (FileImageSource)GetStaticResource("HistoryImage");
            history.Title = LabelResources.Transactions;
            this.Children.Add(history);
        }

        /// <summary>
        /// Tapping sends commandParameter to the bound CmdCashOrCredit command. The label's color
        /// follows the colorPath binding.
        /// </summary>
        private Label CreatePaymentModeLabel(string text, string colorPath, string commandParameter)
        {
            var label = new Label();
            label.Style = (Style)GetStaticResource("EntryLabel");
            label.SetBinding(Label.TextColorProperty, new Binding(colorPath));
            label.Text = text;
            label.HorizontalOptions = LayoutOptions.Start;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.NumberOfTapsRequired = 1;
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CmdCashOrCredit"));
            tapGestureRecognizer.CommandParameter = commandParameter;
            label.GestureRecognizers.Add(tapGestureRecognizer);
            return label;
        }

        /// <summary>
        /// Checks page resources, then application resources. A missing key throws rather than
        /// returning null.
        /// </summary>
        private object GetStaticResource(string key)
        {
            object value;
            if (this.Resources != null && this.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }
    }
}
