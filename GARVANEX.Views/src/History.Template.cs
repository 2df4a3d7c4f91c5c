/*
 * Builds, in code, the card-shaped cell that shows one transaction history entry, and handles the
 * events that page the history list and size a cell's extra details. Each cell has a header that
 * is always shown and a details section, with action buttons, that is shown only when the entry's
 * CanShowFullDetails is true. Text, images and visibility are bound to the row's item. Button
 * commands are bound to the history list's own binding context, with the entry's TransactionId as
 * parameter. OnCellBindingContextChanged adds the view model's current page to PortionList and
 * makes PortionList the list's ItemsSource when the last entry of that page is bound, and
 * Grid_BindingContextChanged clears ItemsSource so this can happen again.
 */
using GARVANEX.CustomCell;
using GARVANEX.Interfaces;
using GARVANEX.TagHandler;
using GARVANEX.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalleLio.Common;
using jalleLio.CustomRenderer;
using jalleLio.Domain.Entity;
using GARVANEX.TagHandler.TagEntity;
using Zendabex.Logger;
using jalleLio.Helpers;
using CustomImageButton = jalleLio.CustomRenderer.CustomControls.ImageButton;

namespace GARVANEX.Views
{
    /// <summary>
    /// The history page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class History : ContentPage
    {
        /// <summary>
        /// Handles Cell Binding Context Changed
        /// </summary>
        /// <param name="sender">object transaction Id bind</param>
        /// <param name="e">Event</param>
        public void OnCellBindingContextChanged(object sender, EventArgs e)
        {
            // The paging work below runs only while the list has no ItemsSource. Once it is set,
            // every later binding change of every cell returns here, until
            // Grid_BindingContextChanged sets it back to null.
            if (historyList.ItemsSource != null)
            {
                return;
            }
            else
            {
                transaction.BackgroundColor = App.TabColor;
            }

            // The sender is the cell whose BindingContextChanged fired, and a non-Cell sender
            // throws InvalidCastException on this cast. A context that is not a HistoryEntity
            // leaves data null and skips the paging step.
            Cell c = (Cell)sender;
            var data = c.BindingContext as HistoryEntity;
            var count = ServiceLocator.Current.GetInstance<IHistoryGroupedViewModel>().TotalCount;

            //Get the current transaction page for binding to listView
            var currentPage = ServiceLocator.Current.GetInstance<IHistoryGroupedViewModel>().CurrentPage;

            //For binding the portion list to listView
            if (data != null
                && (data.TransactionId == currentPage.LastOrDefault()?.TransactionId)
                && data.TransactionId != null
                && data.TransactionId != ZenritroApp.NoRecordsFound)
            {
                // Only the cell bound to the last entry of the current page gets here, so the
                // whole page is added as one portion. An empty page makes LastOrDefault yield
                // null, and the TransactionId != null check then stops an entry with no id from
                // matching it. The NoRecordsFound placeholder entry is excluded too.
                ServiceLocator.Current.GetInstance<IHistoryGroupedViewModel>().PortionList.Add(currentPage);

                // Assigning the list makes ItemsSource non-null, which turns the check at the top
                // of this handler back into an early return.
                historyList.ItemsSource = ServiceLocator.Current.GetInstance<IHistoryGroupedViewModel>().PortionList;
            }
        }

        /// <summary>
        /// Sizes the detail area for a cell's additional info list each time that list's
        /// ItemsSource changes, and hides the list when it is empty. Any other property change
        /// returns at once.
        /// </summary>
        private void AdditionalInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            double height = 0.0;
            if (e.PropertyName != "ItemsSource")
            {
                return;
            }

            // The list is found by name through the page. An ItemsSource that is null or not an
            // IList<TransactionType> leaves listItemsSource null, so neither branch runs, the
            // height stays 0 and visibility is left as it was.
            var listItemsSource = this.FindByName<ListView>("additionalInfoLists").ItemsSource as IList<TransactionType>;
            if (e.PropertyName == "ItemsSource" && additionalInfoLists != null && listItemsSource != null && listItemsSource.Count > 0)
            {
                // Each entry gets a fixed 20 units. For example, 3 entries give a HeightRequest of
                // 60.
                height = 20 * listItemsSource.Count;
                additionalInfoLists.IsVisible = true;
            }
            else if (e.PropertyName == "ItemsSource" && additionalInfoLists != null && listItemsSource != null && listItemsSource.Count == 0)
            {
                // An empty list is hidden, and since height stays 0 it also takes no space.
                additionalInfoLists.IsVisible = false;
            }

            // Height resets to 0 on an ItemsSource change that is not a non-empty list,
            // including when the list is emptied.
            NumberTransactionDetail.HeightRequest = height;
            NumberTransactionDetail.MinimumHeightRequest = height;
        }

        // For refresh BindingContetchange
        public void Grid_BindingContextChanged(object sender, EventArgs e)
        {
            // Clearing ItemsSource re-arms OnCellBindingContextChanged, which only builds a
            // portion while ItemsSource is null. LoadDataTemplate attaches this handler to each
            // cell's details grid, so any rebinding of a row resets the list.
            historyList.ItemsSource = null;
        }

        /// <summary>
        /// Builds the cell that shows one history entry.
        /// </summary>
        /// <returns>The cell bound to the history entry.</returns>
        private object LoadDataTemplate()
        {
            // Returns a new cell on each call, so every row gets its own controls and its own name
            // scope.
            var cell = new ViewCell();
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            // A separate name scope per cell lets each cell register the same names, transaction
            // and additionalInfoLists, without clashing with other cells. Registering one name
            // twice in a single scope throws.
            Xamarin.Forms.Internals.NameScope.SetNameScope(cell, nameScope);
            // Every cell gets the paging handler, so whichever cell receives the last entry of the
            // current page can load the portion.
            cell.BindingContextChanged += OnCellBindingContextChanged;

            // Service image and summary
            var serviceImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 25,
                WidthRequest = 25,
            };
            serviceImage.SetBinding(Image.SourceProperty, "ServiceImage");

            // Summary texts fill rows 1 to 3 of column 1 in the summary grid. Row 0 and row 4 are
            // spacers of 6 and 1 units.
            var customerName = CreateSummaryLabel("CustomerName", 1);
            var customerMobileNo = CreateSummaryLabel("CustomerMobileNo", 2);
            var operatorName = CreateSummaryLabel("OperatorName", 3);
            operatorName.FontAttributes = FontAttributes.Bold;

            var statusImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
            };
            statusImage.SetBinding(Image.SourceProperty, "StatusImage");

            var shareButton = new CustomImageButton
            {
                Source = (ImageSource)GetStaticResource("Share"),
                Margin = new Thickness(5),
            };
            // The Binding uses historyList as source, so the command comes from the list's binding
            // context rather than from the row item. CommandParameter is bound to the row's
            // TransactionId, which tells the command which entry was chosen.
            shareButton.SetBinding(CustomImageButton.CommandProperty, new Binding("BindingContext.CmdShareHistory", source: historyList));
            shareButton.SetBinding(CustomImageButton.CommandParameterProperty, "TransactionId");

            var statusLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Children = { statusImage, shareButton },
            };
            // Status image and share button sit in column 2 of row 1, on the same line as the
            // customer name.
            Grid.SetColumn(statusLayout, 2);
            Grid.SetRow(statusLayout, 1);

            var amountLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                FontSize = 17,
            };
            // StringFormat prefixes the rupee sign and uses the N format, which adds group
            // separators and the culture's default decimals. For example, 1234.5 shows as
            // ₹1,234.50 under an en-US culture.
            amountLabel.SetBinding(Label.TextProperty, new Binding("TransactionAmount", stringFormat: "₹{0:N}"));
            Grid.SetRow(amountLabel, 2);
            Grid.SetColumn(amountLabel, 2);

            var transactionLabel = new Label
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
            };
            transactionLabel.SetBinding(VisualElement.IsVisibleProperty, "IsTranscationvisibility");
            transactionLabel.SetBinding(Label.TextProperty, "StrTransactionTs");
            Grid.SetRow(transactionLabel, 3);
            Grid.SetColumn(transactionLabel, 2);
            // Registered as transaction in this cell's name scope, so the label can be found by
            // that name within the cell.
            nameScope.RegisterName("transaction", transactionLabel);

            // Columns 0 and 3 are fixed margins of 3 and 2 units around two equal star columns.
            // The customer details on the left and the status, amount and time on the right
            // therefore share the remaining width evenly.
            var summaryGrid = new Grid
            {
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(6) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2) },
                },
                Children = { customerName, customerMobileNo, operatorName, statusLayout, amountLabel, transactionLabel },
            };

            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(2, 0, 0, 12),
                Children = { serviceImage, summaryGrid },
            };

            var separator = new BoxView
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.FromRgb(205, 215, 219),
                HeightRequest = 1,
                Margin = new Thickness(0, 5, 0, 0),
            };
            // The separator and the full details grid share the CanShowFullDetails binding, so the
            // line appears only together with the details below it.
            separator.SetBinding(VisualElement.IsVisibleProperty, "CanShowFullDetails");
            Grid.SetRow(separator, 1);

            // Transaction status
            var statusIcon = new Image { VerticalOptions = LayoutOptions.Center };
            statusIcon.SetBinding(Image.SourceProperty, "StatusImage");

            var statusLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
            };
            statusLabel.SetBinding(Label.TextColorProperty, "StatusTextColor");
            statusLabel.SetBinding(Label.TextProperty, "TransactionStatus");

            var transactionStatusLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = { statusIcon, statusLabel },
            };
            // Row 0 of the details grid is the status line, centred across columns 1 to 3, with
            // the refresh button at its right in column 3.
            Grid.SetColumn(transactionStatusLayout, 1);
            Grid.SetColumnSpan(transactionStatusLayout, 3);

            var refreshButton = new CustomImageButton
            {
                Source = (ImageSource)GetStaticResource("RefreshBlack"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
            };
            // The refresh button shows only when the entry's CanCheckStatus is true. It sends the
            // entry's TransactionId to CmdHistorydetailsRefresh on the list's binding context.
            refreshButton.SetBinding(VisualElement.IsVisibleProperty, "CanCheckStatus");
            refreshButton.SetBinding(CustomImageButton.CommandProperty, new Binding("BindingContext.CmdHistorydetailsRefresh", source: historyList));
            refreshButton.SetBinding(CustomImageButton.CommandParameterProperty, "TransactionId");
            Grid.SetColumn(refreshButton, 3);

            var transactionInfo = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)GetStaticResource("ValueLabel"),
            };
            transactionInfo.SetBinding(Label.TextProperty, "TransactionInfo");
            transactionInfo.SetBinding(VisualElement.IsVisibleProperty, "IsTransactionInfoVisible");
            // Placed in row 1, spanning columns 1 to 3 beneath the status line, and shown only
            // when IsTransactionInfoVisible is true.
            Grid.SetRow(transactionInfo, 1);
            Grid.SetColumn(transactionInfo, 1);
            Grid.SetColumnSpan(transactionInfo, 3);

            // Details
            var additionalInfoList = new ListView
            {
                IsEnabled = false,
                IsVisible = false,
                BackgroundColor = Color.Transparent,
            };
            additionalInfoList.SetBinding(ListView.ItemsSourceProperty, "AdditionalInfo");
            additionalInfoList.SeparatorVisibility = SeparatorVisibility.None;
            // AdditionalInfo_PropertyChanged reacts each time the AdditionalInfo binding replaces
            // ItemsSource. The list starts hidden and disabled, so it takes no space and receives
            // no taps until that handler shows it.
            additionalInfoList.PropertyChanged += AdditionalInfo_PropertyChanged;
            additionalInfoList.HasUnevenRows = true;
            // AdditionalInfo_PropertyChanged looks the list up by this name.
            nameScope.RegisterName("additionalInfoLists", additionalInfoList);

            var additionalInfoGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                },
            };

            var additionalInfoLayout = new StackLayout
            {
                Children = { additionalInfoList, additionalInfoGrid },
            };
            // Placed in row 9, the last of the ten rows added below, spanning columns 0 to 3 under
            // the field and value pairs.
            Grid.SetRow(additionalInfoLayout, 9);
            Grid.SetColumn(additionalInfoLayout, 0);
            Grid.SetColumnSpan(additionalInfoLayout, 4);

            var detailsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                },
            };
            // Every rebinding of this grid clears the history list's ItemsSource through
            // Grid_BindingContextChanged.
            detailsGrid.BindingContextChanged += Grid_BindingContextChanged;
            // There are ten auto-height rows, 0 to 9. Status and refresh use row 0, transaction
            // info row 1, field and value pairs rows 2 to 7 and additional info row 9. Row 8 has
            // no child.
            for (int row = 0; row < 10; row++)
            {
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            detailsGrid.Children.Add(transactionStatusLayout);
            detailsGrid.Children.Add(refreshButton);
            detailsGrid.Children.Add(transactionInfo);
            // Each pair puts a localized caption in column 1 and the bound value in column 3 of
            // the same row. These are the two equal star columns.
            detailsGrid.Children.Add(CreateFieldLabel(jalleLio.Resources.LabelResources.Label.SolrivikCustomerId, 2));
            detailsGrid.Children.Add(CreateValueLabel("CustomerRefId", 2));
            detailsGrid.Children.Add(CreateFieldLabel(jalleLio.Resources.LabelResources.Label.ServiceType, 3));
            detailsGrid.Children.Add(CreateValueLabel("ServiceName", 3));
            detailsGrid.Children.Add(CreateFieldLabel(jalleLio.Resources.LabelResources.Label.TransactionId, 4));
            detailsGrid.Children.Add(CreateValueLabel("TransactionId", 4));
            detailsGrid.Children.Add(CreateFieldLabel(jalleLio.Resources.LabelResources.Label.TransactionTs, 5));
            detailsGrid.Children.Add(CreateValueLabel("StrFrmtTransactionTime", 5));
            detailsGrid.Children.Add(CreateFieldLabel(jalleLio.Resources.LabelResources.Label.Payment_Type, 6));
            detailsGrid.Children.Add(CreateValueLabel("PaymentTypeName", 6));
            detailsGrid.Children.Add(CreateFieldLabel(jalleLio.Resources.LabelResources.Label.OperatorName, 7));
            detailsGrid.Children.Add(CreateValueLabel("OperatorName", 7));
            detailsGrid.Children.Add(additionalInfoLayout);

            // Report and cancellation
            var downloadReportButton = CreateActionButton("IsDownloadReportAvailable", "BindingContext.CmdDownloadReport");
            downloadReportButton.Text = jalleLio.Resources.LabelResources.Label.DownloadReport;

            var cancelButton = CreateActionButton("IsCancellationAvailable", "BindingContext.CmdCancelBooking");
            // The download caption is a fixed resource string, while the cancel caption comes from
            // the entry's Cancellation value.
            cancelButton.SetBinding(Button.TextProperty, "Cancellation");

            var actionsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0, 0, 0, 3),
                Children = { downloadReportButton, cancelButton },
            };
            Grid.SetRow(actionsLayout, 1);

            // The rows hold the details grid, the action buttons and a 5-unit bottom spacer.
            var fullDetailsGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(5) },
                },
                Children = { detailsGrid, actionsLayout },
            };
            // The whole details section, buttons included, is shown only when CanShowFullDetails
            // is true. Otherwise the card shows just the header.
            fullDetailsGrid.SetBinding(VisualElement.IsVisibleProperty, "CanShowFullDetails");
            Grid.SetRow(fullDetailsGrid, 2);

            // The card frame stacks header, separator and details in three auto rows, so a hidden
            // part takes no height in the frame's grid.
            cell.View = new Frame
            {
                Margin = new Thickness(5, 5, 5, 5),
                CornerRadius = 6,
                Padding = new Thickness(1),
                OutlineColor = Color.Silver,
                HasShadow = false,
                Content = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                    },
                    Children = { headerLayout, separator, fullDetailsGrid },
                },
            };

            return cell;
        }

        /// <summary>
        /// Builds a word-wrapping summary text bound to path and places it in column 1 of the given
        /// row of the summary grid. Its color comes from the DarkText resource.
        /// </summary>
        private Label CreateSummaryLabel(string path, int row)
        {
            var label = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = (Color)GetStaticResource("DarkText"),
            };
            label.SetBinding(Label.TextProperty, path);
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 1);
            return label;
        }

        /// <summary>
        /// Builds a caption with fixed text in column 1 of the given details row.
        /// </summary>
        private Label CreateFieldLabel(string text, int row)
        {
            var label = new Label
            {
                Style = (Style)GetStaticResource("FieldLabel"),
                Text = text,
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 1);
            return label;
        }

        /// <summary>
        /// Builds a text bound to path in column 3, beside the caption that CreateFieldLabel puts
        /// in the same row.
        /// </summary>
        private Label CreateValueLabel(string path, int row)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = (Style)GetStaticResource("ValueLabel"),
            };
            label.SetBinding(Label.TextProperty, path);
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 3);
            return label;
        }

        /// <summary>
        /// Builds an action button whose visibility is bound to visibilityPath on the row's item.
        /// Its command is read from commandPath on historyList, with the row's TransactionId as
        /// parameter.
        /// </summary>
        private Button CreateActionButton(string visibilityPath, string commandPath)
        {
            var button = new Button
            {
                BackgroundColor = (Color)GetStaticResource("TabColor"),
                TextColor = Color.White,
                WidthRequest = 140,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            button.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            button.SetBinding(Button.CommandProperty, new Binding(commandPath, BindingMode.TwoWay, source: historyList));
            button.SetBinding(Button.CommandParameterProperty, "TransactionId");
            return button;
        }

        /// <summary>
        /// Looks the key up in the page's resources first, then in the application's resources. The
        /// application indexer throws KeyNotFoundException when the key is in neither. Callers cast
        /// the result, so a value of the wrong type throws InvalidCastException.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
