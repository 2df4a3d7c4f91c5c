using System.Linq;
using GARVANEX.ViewModel;
using PhoneHost;
using Xunit;

namespace jalleLio.Tests
{
    /// <summary>From the start: buy an astrology report, then download or cancel it from History.</summary>
    [Collection("Phone")]
    public class AstrologyTests
    {
        /// <summary>Astrology tile, a one-person product, its form (the place picked, or typed where none matches).</summary>
        private static Phone Fill(string place)
        {
            var phone = Phone.SignedIn();
            phone.Tap("Astrology");
            phone.Tap("View Details");
            Assert.Contains("Detailed horoscope", phone.Show());
            phone.Pick("list", 1);
            phone.Type("Customer Mobile", "9840012345");
            phone.Type("date", "1990-05-17");
            phone.Tap("Time of Birth");
            phone.Type("time", "06:30");
            phone.Type("Place of Birth", place);
            if (phone.Shows("| 1 " + place))
                phone.Pick("Place of Birth", 1);
            return phone;
        }

        /// <summary>Fill, Submit, Pay: the pending report's status shows and the cash price leaves the balance.</summary>
        private static (Phone, ApiServer.Txn) Buy()
        {
            var phone = Fill("Chennai");
            phone.Tap("movenext");
            Assert.Contains("Lakshmi Narayanan", phone.Show());
            // the suite's tests share one backend: the agent's balance must still cover the price
            phone.Server.Balance = System.Math.Max(phone.Server.Balance, 1000);
            var before = phone.Server.Balance;
            var vm = (AstrologyViewModel)Platform.ShownPage().BindingContext;
            Assert.True(Platform.RunUntil(() => !vm.IsBusyIndicatorLoading));
            phone.Tap("movenext");
            Assert.True(Platform.RunUntil(() => phone.Shows("Payment Status")), phone.Show());
            var txn = phone.Server.Transactions.Last();
            Assert.Contains(txn.TransactionId, phone.Show());
            Assert.Contains("pending", phone.Show());
            Assert.Equal(before - (decimal)txn.TransactionAmount, phone.Server.Balance);
            return (phone, txn);
        }

        /// <summary>Back from the status lands on the astrology page; its History tab lists the order.</summary>
        private static void History(Phone phone)
        {
            phone.Do("back");
            phone.Tap("Transactions");
            Assert.Contains("Download Report", phone.Show());
        }

        [Fact]
        public void PurchaseShowsThePendingReportAndCharges()
        {
            Buy();
        }

        [Fact]
        public void DownloadFetchesThePendingReportThenOpensIt()
        {
            var (phone, txn) = Buy();
            History(phone);
            phone.Tap("Download Report");
            Assert.True(Platform.RunUntil(() => phone.Shows("Payment Status") && phone.Shows("success")), phone.Show());
            phone.Do("back");
            phone.Tap("pull to refresh");
            phone.Tap("Download Report");
            Assert.Equal(txn.AdditionalInfo.First(i => i.FieldName == "DownloadUrl").FieldValue, Platform.OpenedUri?.ToString());
            Assert.True(phone.Server.Files.ContainsKey("astro-" + txn.TransactionId + ".html"));
        }

        [Fact]
        public void CancelRefundsThePendingReport()
        {
            var (phone, txn) = Buy();
            var paid = phone.Server.Balance;
            History(phone);
            phone.Tap("Cancel");
            Assert.True(Platform.RunUntil(() => phone.Shows("Payment Status") && phone.Shows("Order Cancelled")), phone.Show());
            Assert.Equal(paid + (decimal)txn.TransactionAmount, phone.Server.Balance);
        }

        /// <summary>A place the city list lacks (typed, as keystrokes set it) is refused before anything is paid.</summary>
        [Fact]
        public void PlaceOfBirthNotInTheListIsRefused()
        {
            var phone = Fill("Mumba");
            phone.Tap("tap: Credit");
            Assert.Contains("switch on", phone.Show());
            phone.Tap("tap: Cash");
            Assert.Contains("switch off", phone.Show());
            var orders = phone.Server.Transactions.Count;
            phone.Type("Place of Birth", "Mumbai");
            phone.Tap("movenext");
            Assert.Contains("Enter a valid place of birth", phone.Show());
            Assert.IsType<GARVANEX.Views.AstrologyDetails>(Platform.ShownPage());
            Assert.Equal(orders, phone.Server.Transactions.Count);
        }
    }
}
