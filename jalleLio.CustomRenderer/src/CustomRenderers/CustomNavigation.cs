using System;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.CustomRenderers
{
    /// <summary>
    /// A page whose navigation-bar back arrow can be taken over: when EnableBackButtonOverride is
    /// set, the platform renderer runs CustomBackButtonAction instead of popping the page.
    /// </summary>
    public class CustomNavigation : ContentPage
    {
        #region Properties

        public static readonly BindableProperty EnableBackButtonOverrideProperty =
            BindableProperty.Create(nameof(EnableBackButtonOverride), typeof(bool), typeof(CustomNavigation), false);

        public bool EnableBackButtonOverride
        {
            get => (bool)GetValue(EnableBackButtonOverrideProperty);
            set => SetValue(EnableBackButtonOverrideProperty, value);
        }

        public Action CustomBackButtonAction { get; set; }

        #endregion
    }
}
