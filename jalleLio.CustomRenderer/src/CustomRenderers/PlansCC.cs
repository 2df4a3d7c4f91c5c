using Xamarin.Forms;

namespace jalleLio.CustomRenderer.CustomRenderers
{
    /// <summary>
    /// One tab of recharge plans: its Content is a ListView (the caller sets its ItemsSource to
    /// plans) whose rows show a plan's Amount, Validity, Talktime, DataSize and ShortDesc. Picking
    /// a row sets SelectedPlan on the page's binding context (the recharge view model).
    /// </summary>
    public class PlansCC : ContentPage
    {
        #region Constructor

        public PlansCC()
        {
            var plansList = new ListView
            {
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(() =>
                {
                    var amount = new Label { FontAttributes = FontAttributes.Bold };
                    amount.SetBinding(Label.TextProperty, "Amount");
                    var validity = new Label();
                    validity.SetBinding(Label.TextProperty, "Validity");
                    var talktime = new Label();
                    talktime.SetBinding(Label.TextProperty, "Talktime");
                    var dataSize = new Label();
                    dataSize.SetBinding(Label.TextProperty, "DataSize");
                    var description = new Label();
                    description.SetBinding(Label.TextProperty, "ShortDesc");
                    return new ViewCell
                    {
                        View = new StackLayout
                        {
                            Padding = new Thickness(10, 5),
                            Children = { amount, validity, talktime, dataSize, description }
                        }
                    };
                })
            };
            plansList.SetBinding(ListView.SelectedItemProperty, new Binding("SelectedPlan", BindingMode.OneWayToSource));
            Content = plansList;
        }

        #endregion
    }
}
