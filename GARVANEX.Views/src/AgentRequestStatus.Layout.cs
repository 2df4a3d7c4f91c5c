/*
 * Builds the request status page in code, binding labels and buttons to view-model properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using InputKit = Plugin.InputKit.Shared.Controls;
using LabelText = jalleLio.Resources.LabelResources.Label;

namespace GARVANEX.Views
{
    public partial class AgentRequestStatus : ContentPage
    {
        /// <summary>
        /// Styles and colours resolve from page resources first, then from application resources.
        /// </summary>
        private void InitializeComponent()
        {
            object FindStaticResource(string key)
            {
                if (Resources != null && Resources.TryGetValue(key, out var value))
                    return value;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }

            double labelMedium = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            double buttonMedium = Device.GetNamedSize(NamedSize.Medium, typeof(Button));

            additionalInfoLists = new ListView();
            ChkBxUpiPayment = new InputKit.RadioButton();
            ChkBxCreditPayment = new InputKit.RadioButton();
            Amount = new Xfx.XfxEntry();

            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            ((INameScope)nameScope).RegisterName("additionalInfoLists", additionalInfoLists);
            ((INameScope)nameScope).RegisterName("ChkBxUpiPayment", ChkBxUpiPayment);
            ((INameScope)nameScope).RegisterName("ChkBxCreditPayment", ChkBxCreditPayment);
            ((INameScope)nameScope).RegisterName("Amount", Amount);

            BackgroundColor = (Color)FindStaticResource("ColorBg");
            SetBinding(Page.TitleProperty, new Binding("Title"));

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            scrollView.BackgroundColor = (Color)FindStaticResource("ColorBg");

            var grdMain = new Grid();
            grdMain.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
            grdMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdMain.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
            grdMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdMain.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
            grdMain.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
            grdMain.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdMain.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });

            var frmDetails = new Frame
            {
                BackgroundColor = Color.White,
                CornerRadius = 6f,
                HasShadow = false
            };
            Grid.SetRow(frmDetails, 1);
            Grid.SetColumn(frmDetails, 1);
            frmDetails.SetValue(Frame.OutlineColorProperty, Color.Silver);

            var grdAddress = new Grid();
            grdAddress.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            grdAddress.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAddress.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAddress.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAddress.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAddress.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAddress.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAddress.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdAddress.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
            grdAddress.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdAddress.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
            grdAddress.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdAddress.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });

            var lblCustomerName = new Label();
            Grid.SetRow(lblCustomerName, 1);
            Grid.SetColumn(lblCustomerName, 1);
            lblCustomerName.Style = (Style)FindStaticResource("FieldLabel");
            lblCustomerName.FontSize = labelMedium;
            lblCustomerName.Text = LabelText.Customer_Name;
            lblCustomerName.VerticalOptions = LayoutOptions.StartAndExpand;
            lblCustomerName.HorizontalOptions = LayoutOptions.StartAndExpand;
            grdAddress.Children.Add(lblCustomerName);

            var lblCustomerNamevalue = new Label();
            Grid.SetRow(lblCustomerNamevalue, 1);
            Grid.SetColumn(lblCustomerNamevalue, 3);
            lblCustomerNamevalue.TextColor = Color.Black;
            lblCustomerNamevalue.FontSize = labelMedium;
            lblCustomerNamevalue.SetBinding(Label.TextProperty, new Binding("SelectedEntity.CustomerName"));
            lblCustomerNamevalue.VerticalOptions = LayoutOptions.StartAndExpand;
            lblCustomerNamevalue.HorizontalOptions = LayoutOptions.StartAndExpand;
            grdAddress.Children.Add(lblCustomerNamevalue);

            var lblMobileNo = new Label();
            Grid.SetRow(lblMobileNo, 2);
            Grid.SetColumn(lblMobileNo, 1);
            lblMobileNo.Style = (Style)FindStaticResource("FieldLabel");
            lblMobileNo.FontSize = labelMedium;
            lblMobileNo.Text = LabelText.Customer_Mobile_Number;
            lblMobileNo.VerticalOptions = LayoutOptions.StartAndExpand;
            lblMobileNo.HorizontalOptions = LayoutOptions.StartAndExpand;
            grdAddress.Children.Add(lblMobileNo);

            var lblMobileNoValue = new Label();
            Grid.SetRow(lblMobileNoValue, 2);
            Grid.SetColumn(lblMobileNoValue, 3);
            lblMobileNoValue.TextColor = Color.Black;
            lblMobileNoValue.FontSize = labelMedium;
            lblMobileNoValue.SetBinding(Label.TextProperty, new Binding("SelectedEntity.CustomerMobileNo"));
            lblMobileNoValue.VerticalOptions = LayoutOptions.StartAndExpand;
            lblMobileNoValue.HorizontalOptions = LayoutOptions.StartAndExpand;
            grdAddress.Children.Add(lblMobileNoValue);

            var lblServiceTypeValue = new Label();
            Grid.SetRow(lblServiceTypeValue, 3);
            Grid.SetColumn(lblServiceTypeValue, 1);
            lblServiceTypeValue.Style = (Style)FindStaticResource("FieldLabel");
            lblServiceTypeValue.FontSize = labelMedium;
            lblServiceTypeValue.Text = LabelText.ServiceType;
            lblServiceTypeValue.VerticalOptions = LayoutOptions.StartAndExpand;
            lblServiceTypeValue.HorizontalOptions = LayoutOptions.StartAndExpand;
            grdAddress.Children.Add(lblServiceTypeValue);

            var lblServiceType = new Label();
            Grid.SetRow(lblServiceType, 3);
            Grid.SetColumn(lblServiceType, 3);
            lblServiceType.TextColor = Color.Black;
            lblServiceType.FontSize = labelMedium;
            lblServiceType.SetBinding(Label.TextProperty, new Binding("SelectedEntity.ServiceName"));
            lblServiceType.VerticalOptions = LayoutOptions.StartAndExpand;
            lblServiceType.HorizontalOptions = LayoutOptions.StartAndExpand;
            grdAddress.Children.Add(lblServiceType);

            var lblTxnInfoValue = new Label();
            Grid.SetRow(lblTxnInfoValue, 4);
            Grid.SetColumn(lblTxnInfoValue, 1);
            lblTxnInfoValue.Style = (Style)FindStaticResource("FieldLabel");
            lblTxnInfoValue.FontSize = labelMedium;
            lblTxnInfoValue.Text = LabelText.TransactionInfo;
            lblTxnInfoValue.VerticalOptions = LayoutOptions.StartAndExpand;
            lblTxnInfoValue.HorizontalOptions = LayoutOptions.StartAndExpand;
            grdAddress.Children.Add(lblTxnInfoValue);

            var lblTxnInfo = new Label();
            Grid.SetRow(lblTxnInfo, 4);
            Grid.SetColumn(lblTxnInfo, 3);
            lblTxnInfo.SetBinding(Label.TextColorProperty, new Binding("StatusColor"));
            lblTxnInfo.FontSize = labelMedium;
            lblTxnInfo.SetBinding(Label.TextProperty, new Binding("SelectedEntity.TransactionInfo"));
            lblTxnInfo.VerticalOptions = LayoutOptions.StartAndExpand;
            lblTxnInfo.HorizontalOptions = LayoutOptions.StartAndExpand;
            grdAddress.Children.Add(lblTxnInfo);

            var stkAdditionalInfo = new StackLayout();
            stkAdditionalInfo.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAdditionalInfo"));
            Grid.SetRow(stkAdditionalInfo, 5);
            Grid.SetColumn(stkAdditionalInfo, 0);
            Grid.SetColumnSpan(stkAdditionalInfo, 5);

            additionalInfoLists.HeightRequest = 100d;
            additionalInfoLists.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("SelectedEntity.AdditionalInfo"));
            additionalInfoLists.SeparatorVisibility = SeparatorVisibility.None;
            additionalInfoLists.HasUnevenRows = true;
            additionalInfoLists.ItemTemplate = CreateAdditionalInfoTemplate();
            stkAdditionalInfo.Children.Add(additionalInfoLists);
            grdAddress.Children.Add(stkAdditionalInfo);

            var stkRequestPayment = new StackLayout();
            stkRequestPayment.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowPaymentOptions"));
            stkRequestPayment.Orientation = StackOrientation.Vertical;
            Grid.SetRow(stkRequestPayment, 6);
            Grid.SetColumn(stkRequestPayment, 1);
            Grid.SetColumnSpan(stkRequestPayment, 3);

            var MyOptions = new InputKit.RadioButtonGroupView();
            MyOptions.SelectedItem = new Binding("SelectedItem");
            MyOptions.VerticalOptions = LayoutOptions.StartAndExpand;
            MyOptions.HorizontalOptions = LayoutOptions.CenterAndExpand;

            ChkBxUpiPayment.Clicked += ChkBxUpiPayment_Clicked;
            ChkBxUpiPayment.SetBinding(InputKit.RadioButton.IsCheckedProperty, new Binding("IsUpiPayment"));

            var ImgPaymentPaytm = new Image();
            ImgPaymentPaytm.Margin = new Thickness(-5d, 0d, 0d, 0d);
            ImgPaymentPaytm.Source = (ImageSource)FindStaticResource("NewUPI");
            ImgPaymentPaytm.HeightRequest = 40d;
            ImgPaymentPaytm.HorizontalOptions = LayoutOptions.Center;
            ImgPaymentPaytm.WidthRequest = 60d;
            ChkBxUpiPayment.Children.Add(ImgPaymentPaytm);
            MyOptions.Children.Add(ChkBxUpiPayment);

            ChkBxCreditPayment.Clicked += ChkBxCreditPayment_Clicked;
            ChkBxCreditPayment.SetValue(InputKit.RadioButton.TextProperty, "Credit");
            ChkBxCreditPayment.SetBinding(InputKit.RadioButton.IsCheckedProperty, new Binding("IsCreditPayment"));
            MyOptions.Children.Add(ChkBxCreditPayment);
            stkRequestPayment.Children.Add(MyOptions);

            Amount.Keyboard = Keyboard.Numeric;
            Amount.WidthRequest = 150d;
            Amount.Style = (Style)FindStaticResource("LoginEntry");
            Amount.SetBinding(Entry.TextProperty, new Binding("SelectedEntity.Amount", BindingMode.TwoWay));
            Amount.VerticalOptions = LayoutOptions.StartAndExpand;
            Amount.HorizontalOptions = LayoutOptions.CenterAndExpand;
            Amount.Placeholder = LabelText.Amount;
            var maxLengthBehaviour = new jalleLio.CustomRenderer.Behaviors.MaxLengthNumericBehaviour();
            maxLengthBehaviour.SetValue(jalleLio.CustomRenderer.Behaviors.MaxLengthNumericBehaviour.MaxLengthProperty, 5);
            Amount.Behaviors.Add(maxLengthBehaviour);
            stkRequestPayment.Children.Add(Amount);
            grdAddress.Children.Add(stkRequestPayment);

            var chkBxCompletelRequest = new InputKit.CheckBox();
            Grid.SetRow(chkBxCompletelRequest, 7);
            Grid.SetColumn(chkBxCompletelRequest, 0);
            Grid.SetColumnSpan(chkBxCompletelRequest, 5);
            chkBxCompletelRequest.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowCompletedCheckBox"));
            chkBxCompletelRequest.VerticalOptions = LayoutOptions.StartAndExpand;
            chkBxCompletelRequest.HorizontalOptions = LayoutOptions.CenterAndExpand;
            chkBxCompletelRequest.SetValue(InputKit.CheckBox.TextProperty, "Mark As Completed");
            chkBxCompletelRequest.SetBinding(InputKit.CheckBox.IsCheckedProperty, new Binding("IsMarkedCompleted"));
            chkBxCompletelRequest.HeightRequest = 40d;
            chkBxCompletelRequest.Type = InputKit.CheckBox.CheckType.Check;
            grdAddress.Children.Add(chkBxCompletelRequest);

            frmDetails.Content = grdAddress;
            grdMain.Children.Add(frmDetails);

            var grdCompletedRequest = new Grid();
            Grid.SetRow(grdCompletedRequest, 3);
            Grid.SetColumn(grdCompletedRequest, 1);
            grdCompletedRequest.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
            grdCompletedRequest.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdCompletedRequest.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
            grdCompletedRequest.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
            grdCompletedRequest.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdCompletedRequest.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });

            var btnCompleteRequest = new Button();
            btnCompleteRequest.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanCompleteRequest"));
            Grid.SetRow(btnCompleteRequest, 1);
            Grid.SetColumn(btnCompleteRequest, 1);
            btnCompleteRequest.BackgroundColor = Color.FromHex("#E44202");
            btnCompleteRequest.FontSize = buttonMedium;
            btnCompleteRequest.SetBinding(Button.CommandProperty, new Binding("CmdComplete"));
            btnCompleteRequest.Text = LabelText.CompleteRequest;
            btnCompleteRequest.HeightRequest = 70d;
            btnCompleteRequest.Style = (Style)FindStaticResource("SubmitButton");
            btnCompleteRequest.HorizontalOptions = LayoutOptions.CenterAndExpand;
            btnCompleteRequest.VerticalOptions = LayoutOptions.StartAndExpand;
            grdCompletedRequest.Children.Add(btnCompleteRequest);

            var grdAcceptedRequest = new Grid();
            grdAcceptedRequest.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNewRequest"));
            Grid.SetRow(grdAcceptedRequest, 1);
            Grid.SetColumn(grdAcceptedRequest, 1);
            grdAcceptedRequest.HorizontalOptions = LayoutOptions.CenterAndExpand;
            grdAcceptedRequest.VerticalOptions = LayoutOptions.StartAndExpand;
            grdAcceptedRequest.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
            grdAcceptedRequest.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdAcceptedRequest.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
            grdAcceptedRequest.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdAcceptedRequest.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });

            var btnAcceptRequest = new Button();
            Grid.SetColumn(btnAcceptRequest, 1);
            btnAcceptRequest.BackgroundColor = Color.FromHex("#0A374C");
            btnAcceptRequest.FontSize = buttonMedium;
            btnAcceptRequest.SetBinding(Button.CommandProperty, new Binding("CmdAccept"));
            btnAcceptRequest.Text = LabelText.AcceptRequest;
            btnAcceptRequest.Style = (Style)FindStaticResource("SubmitButton");
            btnAcceptRequest.HeightRequest = 70d;
            btnAcceptRequest.HorizontalOptions = LayoutOptions.CenterAndExpand;
            grdAcceptedRequest.Children.Add(btnAcceptRequest);

            var btnRejectRequest = new Button();
            Grid.SetColumn(btnRejectRequest, 3);
            btnRejectRequest.BackgroundColor = Color.FromHex("#E44202");
            btnRejectRequest.FontSize = buttonMedium;
            btnRejectRequest.SetBinding(Button.CommandProperty, new Binding("CmdReject"));
            btnRejectRequest.Text = LabelText.RejectRequest;
            btnRejectRequest.Style = (Style)FindStaticResource("SubmitButton");
            btnRejectRequest.HeightRequest = 70d;
            btnRejectRequest.HorizontalOptions = LayoutOptions.CenterAndExpand;
            grdAcceptedRequest.Children.Add(btnRejectRequest);
            grdCompletedRequest.Children.Add(grdAcceptedRequest);

            var grdRequestInitiated = new Grid();
            grdRequestInitiated.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRequestAccepted"));
            Grid.SetRow(grdRequestInitiated, 1);
            Grid.SetColumn(grdRequestInitiated, 1);
            grdRequestInitiated.HorizontalOptions = LayoutOptions.CenterAndExpand;
            grdRequestInitiated.VerticalOptions = LayoutOptions.StartAndExpand;
            grdRequestInitiated.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
            grdRequestInitiated.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdRequestInitiated.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
            grdRequestInitiated.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdRequestInitiated.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });

            var btnInitiatePayment = new Button();
            Grid.SetColumn(btnInitiatePayment, 1);
            btnInitiatePayment.BackgroundColor = Color.FromHex("#0A374C");
            btnInitiatePayment.FontSize = buttonMedium;
            btnInitiatePayment.SetBinding(Button.CommandProperty, new Binding("CmdPaymentRequest"));
            btnInitiatePayment.Text = LabelText.InitiatePayment;
            btnInitiatePayment.Style = (Style)FindStaticResource("SubmitButton");
            btnInitiatePayment.HeightRequest = 70d;
            btnInitiatePayment.HorizontalOptions = LayoutOptions.CenterAndExpand;
            grdRequestInitiated.Children.Add(btnInitiatePayment);

            var btnRejectRequestGrp = new Button();
            Grid.SetColumn(btnRejectRequestGrp, 3);
            btnRejectRequestGrp.BackgroundColor = Color.FromHex("#E44202");
            btnRejectRequestGrp.FontSize = buttonMedium;
            btnRejectRequestGrp.SetBinding(Button.CommandProperty, new Binding("CmdReject"));
            btnRejectRequestGrp.Text = LabelText.RejectRequest;
            btnRejectRequestGrp.Style = (Style)FindStaticResource("SubmitButton");
            btnRejectRequestGrp.HeightRequest = 70d;
            btnRejectRequestGrp.HorizontalOptions = LayoutOptions.CenterAndExpand;
            grdRequestInitiated.Children.Add(btnRejectRequestGrp);
            grdCompletedRequest.Children.Add(grdRequestInitiated);

            var btnReinitiatePayment = new Button();
            btnReinitiatePayment.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsReInitiatePayment"));
            Grid.SetRow(btnReinitiatePayment, 1);
            Grid.SetColumn(btnReinitiatePayment, 1);
            btnReinitiatePayment.BackgroundColor = Color.FromHex("#E44202");
            btnReinitiatePayment.FontSize = buttonMedium;
            btnReinitiatePayment.SetBinding(Button.CommandProperty, new Binding("CmdPaymentRequest"));
            btnReinitiatePayment.Text = LabelText.ReinitiatePayment;
            btnReinitiatePayment.HeightRequest = 70d;
            btnReinitiatePayment.Style = (Style)FindStaticResource("SubmitButton");
            btnReinitiatePayment.HorizontalOptions = LayoutOptions.CenterAndExpand;
            btnReinitiatePayment.VerticalOptions = LayoutOptions.StartAndExpand;
            grdCompletedRequest.Children.Add(btnReinitiatePayment);

            var btnRejectRequestGrp2 = new Button();
            btnRejectRequestGrp2.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsInitiatePayment"));
            Grid.SetRow(btnRejectRequestGrp2, 1);
            Grid.SetColumn(btnRejectRequestGrp2, 1);
            btnRejectRequestGrp2.BackgroundColor = Color.FromHex("#E44202");
            btnRejectRequestGrp2.FontSize = buttonMedium;
            btnRejectRequestGrp2.SetBinding(Button.CommandProperty, new Binding("CmdReject"));
            btnRejectRequestGrp2.Text = LabelText.RejectRequest;
            btnRejectRequestGrp2.HeightRequest = 70d;
            btnRejectRequestGrp2.Style = (Style)FindStaticResource("SubmitButton");
            btnRejectRequestGrp2.HorizontalOptions = LayoutOptions.CenterAndExpand;
            btnRejectRequestGrp2.VerticalOptions = LayoutOptions.StartAndExpand;
            grdCompletedRequest.Children.Add(btnRejectRequestGrp2);

            var btnCheckPaymentStatus = new Button();
            btnCheckPaymentStatus.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCheckStatus"));
            Grid.SetRow(btnCheckPaymentStatus, 1);
            Grid.SetColumn(btnCheckPaymentStatus, 1);
            btnCheckPaymentStatus.BackgroundColor = Color.FromHex("#0A374C");
            btnCheckPaymentStatus.FontSize = buttonMedium;
            btnCheckPaymentStatus.SetBinding(Button.CommandProperty, new Binding("CmdChkStatus"));
            btnCheckPaymentStatus.Text = LabelText.CheckPaymentStatus;
            btnCheckPaymentStatus.HeightRequest = 70d;
            btnCheckPaymentStatus.Style = (Style)FindStaticResource("SubmitButton");
            btnCheckPaymentStatus.HorizontalOptions = LayoutOptions.CenterAndExpand;
            btnCheckPaymentStatus.VerticalOptions = LayoutOptions.StartAndExpand;
            grdCompletedRequest.Children.Add(btnCheckPaymentStatus);

            grdMain.Children.Add(grdCompletedRequest);
            scrollView.Content = grdMain;
            Content = scrollView;
        }
    }
}
