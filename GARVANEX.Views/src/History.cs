/*
 * Builds the transaction history page in code. A toolbar button shows or hides a search bar, while
 * a no-data panel and a pull-to-refresh list bind to the shared history view model. Row cells come
 * from a template loader that is given the list, the layouts and the page. Typing selects the
 * first entry whose transaction number contains the text.
 */
using System;
using System.Linq;
using FlowListViewNew = DLToolkit.Forms.Controls;

using Xamarin.Forms;
using jalleLio.ViewModel;
using jalleLio.Resources.LabelResources;
using jalleLio.CustomRenderer.CustomRenderers;
using jalleLio.CustomRenderer.Converter;
using jalleLio.Helpers.Helpers;
using jalleLio.Common.Common;

namespace GARVANEX.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class History : ContentPage
    {
        public History()
        {
            // Controls and their bindings are created first, so assigning BindingContext
            // afterwards resolves every binding at once.
            InitializeComponent();

            // The page shares the locator's view model, so search and selection state outlive this
            // page.
            BindingContext = ViewModelLocator.HistoryVM;
        }

        private void InitializeComponent()
        {
            var colorBg = (Color)Application.Current.Resources["ColorBg"];
            var findIcon = (FileImageSource)Application.Current.Resources["Find"];
            bool isMobilePlatform = Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android;

            Resources = new ResourceDictionary();
            Resources.Add("StringVisibilityConvertor", new StringVisibilityConvertor());

            SetBinding(Page.TitleProperty, "TitleTransactions");
            BackgroundColor = colorBg;

            var searchItem = new ToolbarItem();
            searchItem.Clicked += SearchClicked;
            searchItem.Icon = isMobilePlatform ? findIcon : null;
            ToolbarItems.Add(searchItem);

            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = colorBg
            };

            container = new StackLayout
            {
                BackgroundColor = colorBg,
                Orientation = StackOrientation.Vertical
            };

            searchLayout = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = colorBg
            };

            HistorySearchBar = new SearchBar
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(SearchBar)),
                PlaceholderColor = Color.LightGray,
                HeightRequest = isMobilePlatform ? 40 : -1
            };
            HistorySearchBar.SetBinding(SearchBar.TextProperty, "SearchText");
            HistorySearchBar.SetBinding(SearchBar.PlaceholderProperty, "SearchPlaceHolder");
            HistorySearchBar.TextChanged += SearchBar_TextChanged;
            searchLayout.Children.Add(HistorySearchBar);
            container.Children.Add(searchLayout);

            NoData = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            NoData.SetBinding(VisualElement.IsVisibleProperty, "IsNoRecordFoundVisible");

            var noDataImage = new Image
            {
                Source = (ImageSource)Application.Current.Resources["NoData"],
                Aspect = Aspect.AspectFit
            };
            NoData.Children.Add(noDataImage);

            var noDataLabel = new Xamarin.Forms.Label
            {
                Opacity = 0.5,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Xamarin.Forms.Label)),
                FontAttributes = FontAttributes.Bold,
                Text = jalleLio.Resources.LabelResources.Label.NoTransFound
            };
            NoData.Children.Add(noDataLabel);
            container.Children.Add(NoData);

            historyList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = colorBg,
                Margin = new Thickness(0, 5, 0, 0),
                IsPullToRefreshEnabled = true,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true
            };
            historyList.SetBinding(ListView.RefreshCommandProperty, "CmdRefreshList");
            historyList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshingList");
            historyList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "PrimaryEntityCollection", BindingMode.TwoWay);
            historyList.SetBinding(ListView.SelectedItemProperty, "SelectedHistory");

            var itemTemplate = new DataTemplate();
            var templateLoader = new HistoryItemTemplate
            {
                parentValues = new object[] { itemTemplate, historyList, container, grid, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            historyList.ItemTemplate = itemTemplate;
            container.Children.Add(historyList);

            grid.Children.Add(container);
            Content = grid;
        }

        public void SearchClicked(object sender, EventArgs e)
        {
            if (HistorySearchBar.IsVisible)
            {
                HistorySearchBar.IsVisible = false;
                // Clearing the bound search text when hiding the box leaves no stale filter
                // behind.
                ViewModelLocator.HistoryVM.SearchText = "";
            }
            else
            {
                HistorySearchBar.IsVisible = true;
            }
        }

        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchBar search = sender as SearchBar;

            // Matching ignores case and selects the first entry whose transaction number contains
            // the typed text; an empty search string matches every entry, so the first record gets
            // selected.
            var target = ViewModelLocator.HistoryVM.PrimaryEntityCollection.FindAll(x => (x.TransNumber ?? "").ToLower().Contains((search.Text ?? "").ToLower()));

            // When nothing matches, FirstOrDefault gives null, which clears the current selection.
            if (target != null)
                historyList.SelectedItem = target.FirstOrDefault();
        }
    }
}
