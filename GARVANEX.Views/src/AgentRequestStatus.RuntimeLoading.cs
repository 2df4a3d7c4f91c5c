/*
 * Loads this page's XAML at runtime, then looks up the named controls and stores them in fields,
 * so the lookups depend on the load running first. It also builds a list-cell template that shows
 * a field name beside its value, styled by a helper that searches page resources before
 * application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARVANEX.Views
{
    public partial class AgentRequestStatus : ContentPage
    {
        private void __InitComponentRuntime()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(AgentRequestStatus));
            // Each string must match an x:Name in the loaded XAML for the lookup to find the
            // control.
            additionalInfoLists = NameScopeExtensions.FindByName<Xamarin.Forms.ListView>(this, "additionalInfoLists");
            ChkBxUpiPayment = NameScopeExtensions.FindByName<Plugin.InputKit.Shared.Controls.RadioButton>(this, "ChkBxUpiPayment");
            ChkBxCreditPayment = NameScopeExtensions.FindByName<Plugin.InputKit.Shared.Controls.RadioButton>(this, "ChkBxCreditPayment");
            Amount = NameScopeExtensions.FindByName<Xfx.XfxEntry>(this, "Amount");
        }

        private DataTemplate CreateAdditionalInfoTemplate()
        {
            // The factory runs once for every cell created, so each row gets its own grid and
            // labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // Two 5-unit gutters flank and split two star columns, which share the rest
                // equally. For example, a width of 315 leaves 300, so each label column gets 150.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });

                var fieldLabel = new Label
                {
                    Style = FindStyle("FieldLabel"),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetColumn(fieldLabel, 1);
                // The path is resolved against each item's binding context, so items need
                // FieldName and FieldValue properties.
                fieldLabel.SetBinding(Label.TextProperty, "FieldName");
                grid.Children.Add(fieldLabel);

                var valueLabel = new Label
                {
                    Style = FindStyle("ValueLabel"),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetColumn(valueLabel, 3);
                valueLabel.SetBinding(Label.TextProperty, "FieldValue");
                grid.Children.Add(valueLabel);

                return new ViewCell { View = grid };
            });
        }

        private Style FindStyle(string key)
        {
            object value;
            // The page is checked first, so a page style overrides an application style with the
            // same key.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                // If the key holds something other than a Style, this returns null without trying
                // the application resources.
                return value as Style;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }
            return null;
        }
    }
}
