/*
 * Checks the toolbar trade balance and the UPI and card top-ups against the phone's Server balance
 * and transactions. Results that arrive asynchronously are awaited with Platform.RunUntil, and
 * each such assertion carries the page text as its failure message.
 */
using System.Globalization;
using System.Linq;
using PhoneHost;
using PineLabs.MasterApp;
using Xunit;

namespace jalleLio.Tests
{
    /// <summary>The trade balance, and topping it up by UPI and by the card terminal.</summary>
    [Collection("Phone")]
    public class TradeBalanceTests
    {
        /// <summary>
        /// The format uses the invariant culture, so the expected text does not change with the
        /// machine's culture: 1234.5 gives "₹1234.50".
        /// </summary>
        private static string Rupees(decimal amount) => "₹" + amount.ToString("0.00", CultureInfo.InvariantCulture);

        [Fact]
        public void ToolbarShowsTheBalanceAndItFallsAfterACashPayment()
        {
            var phone = Phone.SignedIn();
            phone.Tap("rupeesign.png");
            Assert.True(Platform.RunUntil(() => phone.Shows(Rupees(phone.Server.Balance))), phone.Show());

            // The test charges 150 under a lock on the server object, then keeps tapping the
            // balance icon until the toolbar shows the lower amount.
            lock (phone.Server) phone.Server.Charge(150, false);
            Assert.True(Platform.RunUntil(() => { phone.Tap("rupeesign.png"); return phone.Shows(Rupees(phone.Server.Balance)); }), phone.Show());
        }

        [Fact]
        public void UpiTopUpIsPendingUntilTheNetworkMarksItPaid()
        {
            var phone = Phone.SignedIn();
            var before = phone.Server.Balance;
            phone.Tap("add.png");
            phone.Tap("UPI");
            phone.Type("Amount", "500");
            phone.Type("Description", "stock");
            var count = phone.Server.Transactions.Count;
            phone.TapThriceWhileTheServerIsSlow("movenext.png");
            Assert.True(phone.Shows("pending") && phone.Shows("₹500.00"), phone.Show());
            // A pending UPI top-up is recorded as a transaction but is not credited yet.
            Assert.Equal(before, phone.Server.Balance);
            Assert.Equal(count + 1, phone.Server.Transactions.Count);

            var txn = phone.Server.Transactions.Last();
            // The top-up is marked paid by its transaction id, and the balance must then rise by
            // exactly 500.
            Assert.True(phone.Server.MarkTopUpPaid(txn.TransactionId));
            Assert.Equal(before + 500, phone.Server.Balance);
            phone.Tap("refresh.png");
            Assert.True(phone.Shows("success"), phone.Show());
        }

        [Fact]
        public void CardTopUpIsDeclinedByDefaultAndCreditedWhenTheTerminalApproves()
        {
            var phone = Phone.SignedIn();
            var before = phone.Server.Balance;
            phone.Tap("add.png");
            phone.Tap("Card Payment");
            phone.Type("Amount", "700");
            phone.Tap("movenext.png");
            // With ApproveNext unset the terminal declines, so the page shows failed and the
            // balance stays put.
            Assert.True(Platform.RunUntil(() => phone.Shows("failed")), phone.Show());
            Assert.Equal(before, phone.Server.Balance);

            phone.Do("back");
            PineLabTerminal.ApproveNext = true;
            phone.Type("Amount", "300");
            phone.Tap("movenext.png");
            Assert.True(Platform.RunUntil(() => phone.Shows("success")), phone.Show());
            // The credit is 300, not 1000, so the declined 700 was never added.
            Assert.Equal(before + 300, phone.Server.Balance);
        }

        [Fact]
        public void UpiAmountEmptyOrOverTheLimitIsRefused()
        {
            var phone = Phone.SignedIn();
            phone.Tap("add.png");
            phone.Tap("UPI");
            var count = phone.Server.Transactions.Count;
            phone.Tap("movenext.png");
            Assert.True(phone.Shows("Amount is required"), phone.Show());
            Assert.Equal(count, phone.Server.Transactions.Count);

            var vm = (GARVANEX.ViewModel.RechargeTradeBalanceViewModel)Platform.ShownPage().BindingContext;
            // The limit is read from the page's view model and waited on until it is above zero.
            Assert.True(Platform.RunUntil(() => vm.AmountLimit > 0));
            var limit = vm.AmountLimit.ToString(CultureInfo.InvariantCulture);
            phone.Type("Amount", (vm.AmountLimit + 1).ToString(CultureInfo.InvariantCulture));
            // An over-limit amount is rejected and not bound: with a limit of 10000, typing 10001
            // must not appear as "Amount": 10001, while typing 10000 must.
            Assert.DoesNotContain("\"Amount\": " + (vm.AmountLimit + 1), phone.Show());
            phone.Type("Amount", limit);
            Assert.Contains("\"Amount\": " + limit, phone.Show());
        }
    }
}
