/*
 * Signs in and taps the tiles that leave the app, then checks where each one goes. Expected
 * addresses are built from the server's seeded ServiceUrls and the agent's SolrivikId, so the
 * tests follow the seed data. RunUntil waits because the hand-off happens after the tap returns.
 */
using PhoneHost;
using Xunit;

namespace jalleLio.Tests
{
    /// <summary>From the start: the tiles that hand the agent to a web page or another app.</summary>
    [Collection("Phone")]
    public class LaunchServicesTests
    {
        [Fact]
        public void MoneyTransferShowsTheAddressFromTheReply()
        {
            var phone = Phone.SignedIn();
            phone.Tap("tap: Money Transfer");
            // The reply address is the base followed directly by the id, with no separator, unlike
            // iMeds below.
            string address = (string)phone.Server.Seed["ServiceUrls"]["pay_money"] + phone.Server.Agent["SolrivikId"];
            Assert.True(Platform.RunUntil(() => phone.Shows("web " + address)), phone.Show());
        }

        [Fact]
        public void IMedsOpensTheServiceAddressWithTheAgentsId()
        {
            var phone = Phone.SignedIn();
            phone.Tap("tap: iMeds");
            string address = (string)phone.Server.Seed["ServiceUrls"]["imeds"] + "/" + phone.Server.Agent["SolrivikId"];
            // OpenedUri records the last address handed to the platform to open.
            Assert.True(Platform.RunUntil(() => Platform.OpenedUri?.ToString() == address), Platform.OpenedUri?.ToString());
        }

        [Fact]
        public void AepsWithoutTheDeviceAppsOffersTheStorePage()
        {
            var phone = Phone.SignedIn();
            phone.Tap("tap: AEPS");
            // With the device apps missing, a popup offers the store page instead.
            Assert.True(Platform.RunUntil(() => phone.Shows("AEPSCheckAppInstalledPopUp")), phone.Show());
            phone.Tap("googleplaystore.png");
            Assert.Equal("https://play.google.com/store/apps/details?id=com.mantra.clientmanagement", Platform.OpenedUri?.ToString());
            // Once the store page has opened, the app must be back on the menu.
            Assert.True(Platform.RunUntil(() => phone.Shows("(Menu)")), phone.Show());
        }
    }
}
