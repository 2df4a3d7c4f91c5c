/*
 * Code-behind for the registration page, which binds its XAML view to a RegisterViewModel and, on
 * the login action, replaces the app's root page with the login screen.
 */
using System;
using jalleLio.CustomRenderer.CustomControls;
using jalleLio.PageFilter;
using jalleLio.ViewModel;
using Rg.Plugins.Popup.Services;
using Xfx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zendabex.Logger;

namespace jalleLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Register : ContentPage
	{

        private string pwdvalue = string.Empty;
        public Register()
		{
			InitializeComponent ();
			BindingContext = new RegisterViewModel();
        }
        public void OnLogin(object sender, EventArgs args) {
            // Replacing MainPage, rather than pushing onto the current stack, starts a fresh
            // navigation stack rooted at Login, so back navigation cannot return to this page.
            Application.Current.MainPage = new NavigationPage(new Login());
        }
    }
}
