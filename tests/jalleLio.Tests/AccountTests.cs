/*
 * Drives the app through the PhoneHost phone from sign-in to the menu, the flyout, the profile and
 * Help, and checks what it shows and tells. Each test gets its phone from Phone.Start (the login
 * page) or Phone.SignedIn (the menu). Favourites and language persist between tests, so the tests
 * that change them set them back before they end. The "Phone" collection keeps these tests from
 * running in parallel with the other classes that share the phone and its server.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using jalleLio.Common;
using jalleLio.Helpers;
using PhoneHost;
using Xamarin.Forms;
using Xunit;
using Label = jalleLio.Resources.LabelResources.Label;

namespace jalleLio.Tests
{
    /// <summary>From the start: sign in and out, favourites, profile and language, help.</summary>
    [Collection("Phone")]
    public class AccountTests
    {
        [Fact]
        public void WrongPasswordShowsTheServersMessageAndStaysOnLoginTheRightOneShowsTheServices()
        {
            var phone = Phone.Start();
            // Phone.Told returns what the app told while the actions ran, so the server's refusal
            // is read from there, and the page must still be Login afterwards.
            string told = Phone.Told(() =>
            {
                phone.Type("User ID", "agent01");
                phone.Type("Password", "agent@12");
            });
            Assert.Contains("Invalid user id or password", told);
            Assert.IsType<Views.Login>(Platform.ShownPage());

            // Once the sign-in guard is released (a second later), the right one reaches the menu: the services the
            // server lists as on, in its OrderNo order (favourites starred elsewhere move to the end).
            Assert.True(Platform.RunUntil(() => ((ViewModel.LoginViewModel)Platform.ShownPage().BindingContext).IsBusy));
            phone.Type("Password", "agent@123");
            Assert.True(Platform.RunUntil(() => phone.Shows("Menu")), phone.Show());
            // The first menu row lists its tiles in order, separated by bars.
            Assert.Contains("1: Recharge | Bill Payments | Electricity Bill", phone.Show());
        }

        [Fact]
        public void SignOutFromTheFlyoutFromTheMenuAndWhenAnotherDeviceSignsIn()
        {
            var phone = Phone.SignedIn();
            phone.Do("menu");
            // The sixth flyout entry signs out once Yes confirms it.
            phone.Pick("list", 6);
            phone.Tap("Yes");
            Assert.IsType<Views.Login>(Platform.ShownPage());

            phone.Type("Password", "agent@123");
            Assert.True(Platform.RunUntil(() => phone.Shows("Menu")), phone.Show());
            // Back from the menu asks the same question, so Yes also signs out there.
            phone.Do("back");
            phone.Tap("Yes");
            Assert.IsType<Views.Login>(Platform.ShownPage());

            // after Help, whose back puts the Master alone in place of the sign-in page
            phone = Phone.SignedIn();
            phone.Do("menu");
            phone.Pick("list", 5);
            phone.Do("back");
            phone.Do("back");
            phone.Tap("Yes");
            Assert.IsType<Views.Login>(Platform.ShownPage());

            phone = Phone.SignedIn();
            // A second client signs in as the same agent, which ends the phone's session on the
            // server. EnsureSuccessStatusCode makes the test fail here if that sign-in itself
            // fails.
            using (var otherDevice = new HttpClient())
            {
                var login = new StringContent("{\"User\":{\"UserId\":\"agent01\",\"Password\":\"agent@123\"}}", Encoding.UTF8, "application/json");
                otherDevice.Send(new HttpRequestMessage(HttpMethod.Post, string.Format(Constant.ApiServerUrl, "app_server/Login")) { Content = login }).EnsureSuccessStatusCode();
            }
            // Any call the next tap makes now gets the other-device message, and the app returns
            // to Login.
            string told = Phone.Told(() => phone.Tap("rupeesign.png"));
            Assert.Contains("Your account is logged into some other device, please login again", told);
            Assert.True(Platform.RunUntil(() => Platform.ShownPage() is Views.Login), phone.Show());
        }

        [Fact]
        public void UpToFiveFavouritesAreKeptAcrossARestartAndOpenTheirService()
        {
            string[] services = { "Recharge", "Antivirus", "Astrology", "Classifieds", "Support Ticket" };
            var phone = Phone.SignedIn();
            foreach (string service in services)
                phone.Tap("image star.png (" + service + ")");
            // After five stars, a sixth is refused with a message.
            Assert.Contains("You can add only 5 favourites", Phone.Told(() => phone.Tap("image star.png (IMSecure)")));
            // The favourites are written to the preferences file that JALLELIO_PREFS names, which
            // is what lets them outlast the restart below.
            Assert.Contains("astrology.png", File.ReadAllText(Environment.GetEnvironmentVariable("JALLELIO_PREFS")));

            // A fresh start keeps the agent's User ID filled in and asks only for the password.
            phone = Phone.Start();
            Assert.Contains("\"User ID\": agent01", phone.Show());
            phone.Type("Password", "agent@123");
            Assert.True(Platform.RunUntil(() => phone.Shows("Menu")), phone.Show());
            // IMSecure was refused, so it has no favourite tile.
            Assert.DoesNotContain("image imsecure.png", phone.Show());
            phone.Tap("image astrology.png");
            // The shown page is a child of the Astrology page, so the check is made on its Parent.
            Assert.True(Platform.RunUntil(() => Platform.ShownPage()?.Parent is GARVANEX.Views.Astrology), phone.Show());

            // All five stars are cleared again, so later tests start with no favourites.
            phone = Phone.SignedIn();
            foreach (string service in services)
                phone.Tap("yellow_star.png (" + service + ")");
            Assert.DoesNotContain("yellow_star.png", phone.Show());
        }

        [Fact]
        public void BusBookingAsAFavouriteLeavesGovtBusBookingInTheMenu()
        {
            var phone = Phone.SignedIn();
            phone.Tap("image star.png (Bus Booking)");
            phone = Phone.SignedIn();
            // The menu is captured before the star is cleared, so the assertion sees the state
            // with Bus Booking starred.
            var menu = phone.Show();
            phone.Tap("yellow_star.png (Bus Booking)");
            Assert.Contains("image star.png (Govt Bus Booking)", menu);
        }

        [Fact]
        public void ProfileShowsTheAgentAndSwitchesTheLanguage()
        {
            var phone = Phone.SignedIn();
            phone.Do("menu");
            phone.Pick("list", 2);
            var agent = phone.Server.Agent;
            // Each of these fields from the server's agent record must appear on the profile.
            foreach (string field in new[] { "Name", "MobileNo", "SolrivikId", "ShopName", "UpiId" })
                Assert.Contains((string)agent[field], phone.Show());
            // The language is kept across tests, so the finally block switches back to English
            // even if an assertion here fails.
            try
            {
                phone.Tap("English");
                phone.Tap("தமிழ்");
                Assert.Equal("ta-IN", Label.Culture.Name);
                Assert.Equal(1, (int)Constant.LanguageType);
                // back builds the menu anew, in Tamil
                phone.Do("back");
                Assert.Contains("ரீசார்ஜ்", phone.Show());
                phone.Do("menu");
                // The profile is reopened at the end of the try block, so the finally block's taps
                // find the language choice.
                phone.Pick("list", 2);
            }
            finally
            {
                phone.Tap("தமிழ்");
                phone.Tap("English");
            }
            Assert.Equal("en-US", Label.Culture.Name);
            phone.Do("back");
            Assert.Contains("1: Recharge |", phone.Show());
        }

        [Fact]
        public void HelpShowsTheAppVersion()
        {
            var phone = Phone.SignedIn();
            phone.Do("menu");
            phone.Pick("list", 5);
            Assert.IsType<Views.AboutUs>(Platform.ShownPage());
            // The version text must match what the FileHelpers service reports.
            Assert.Contains("Version " + DependencyService.Get<FileHelpers>().GetAppVersionCodeName(), phone.Show());
        }
    }
}
