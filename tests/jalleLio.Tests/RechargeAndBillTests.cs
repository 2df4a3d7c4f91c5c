/*
 * Each test signs in, fills one recharge or bill form from its menu tile, and checks the Payment
 * Status page, the agent's balance and the server's transaction list. Reads of server state are
 * taken under a lock on phone.Server, the same object that TapThriceWhileTheServerIsSlow holds to
 * keep the server from answering. The refusal tests count transactions before and after their
 * attempt, so an unchanged count shows that nothing was charged.
 */
using System;
using System.IO;
using jalleLio.Common;
using jalleLio.Resources.ErrorMessageResources;
using PhoneHost;
using Xunit;

namespace jalleLio.Tests
{
    /// <summary>Mobile/DTH recharge, postpaid and landline bills, electricity and BBPS bills, from the menu to Payment Status.</summary>
    [Collection("Phone")]
    public class RechargeAndBillTests
    {

        /// <summary>
        /// The number of transactions the server has recorded so far; tests compare this number
        /// before and after an action.
        /// </summary>
        private static int Payments(Phone phone)
        {
            lock (phone.Server)
                return phone.Server.Transactions.Count;
        }

        /// <summary>
        /// Waits until Payment Status appears, then checks every expected text against a single
        /// render, so all of them show at the same time.
        /// </summary>
        private static void ShowsStatus(Phone phone, params string[] texts)
        {
            Assert.True(Platform.RunUntil(() => phone.Shows("Payment Status")), phone.Show());
            var screen = phone.Show();
            foreach (var text in texts)
                Assert.Contains(text, screen);
        }

        [Fact]
        public void MobileRechargeByCashShowsTheStatusTakesTheBalanceAndIsListed()
        {
            var phone = Phone.SignedIn();
            decimal before;
            lock (phone.Server)
                before = phone.Server.Balance;
            phone.Tap("tap: Recharge");
            phone.Type("Mobile Number", "9840012345");
            phone.Tap("airtel.png");
            phone.Tap("tap: Circle");
            phone.Tap("Tamil Nadu");
            phone.Tap("tap: Plans");
            // Picks the first plan in the list; its amount of 100 is what the balance check below
            // takes from the starting balance.
            phone.Pick("list (", 1);
            Assert.Contains("\"Amount\": 100", phone.Show());
            phone.Tap("movenext.png");

            ShowsStatus(phone, "Lakshmi Narayanan", "9840012345", "Airtel", "₹100.00", "Mobile Recharge");
            lock (phone.Server)
                Assert.Equal(before - 100, phone.Server.Balance);
            phone.Do("back");
            phone.Tap("tab Transactions");
            // Waits for the history row, whose fields are joined by " | " in this order: service,
            // customer, status, number, operator.
            Assert.True(Platform.RunUntil(() => phone.Shows("Mobile Recharge | Lakshmi Narayanan | success | 9840012345 | Airtel")), phone.Show());
        }

        [Fact]
        public void PostpaidAndLandlineBillsArePaid()
        {
            var phone = Phone.SignedIn();
            phone.Tap("tap: Bill Payments");
            phone.Type("Mobile Number", "9940054321");
            phone.Tap("bsnlpostpaid.png");
            // The circle picker appears only after the operator is tapped, so the test waits for
            // it.
            Assert.True(Platform.RunUntil(() => phone.Shows("Select Circle")), phone.Show());
            phone.Tap("Tamil Nadu");
            phone.Type("BCOA Number", "BC123456");
            phone.Type("\"Amount\"", "499");
            phone.Tap("movenext.png");
            ShowsStatus(phone, "Arun Prakash", "BSNL POSTPAID", "₹499.00", "BC123456");

            phone.Do("back");
            phone.Tap("tab Landline");
            phone.Type("STD Code", "044");
            phone.Type("Landline Number", "24567890");
            phone.Type("Customer Name", "Arun Prakash");
            phone.Tap("bsnllandline.png");
            // Showing the operator also focuses the postpaid tab's circle picker: the agent closes it.
            if (Platform.RunUntil(() => phone.Shows("Select Circle")))
                phone.Do("back");
            phone.Type("\"Amount\"", "612");
            phone.Tap("movenext.png");
            ShowsStatus(phone, "24567890", "BSNL Landline", "₹612.00", "044");
        }

        [Fact]
        public void ElectricityBillOfANewCustomerIsPaid()
        {
            var phone = Phone.SignedIn();
            phone.Tap("tap: Electricity Bill");
            phone.Type("Mobile Number", "9000011111");
            phone.Type("Customer Name", "Meena Sundaram");
            phone.Type("EB Service No", "0123456789");
            phone.Tap("Chennai North");
            phone.Type("TxtAmount", "845");
            phone.Tap("button OK");
            phone.Tap("tap: Terms and Conditions");
            Assert.Contains("Maximum limit of Rs50000", phone.Show());
            phone.Tap("button OK");
            phone.Tap("checkbox");
            var payments = Payments(phone);
            // The server holds back its answers until all three taps are done, so the repeated
            // taps land while the first request is still open.
            phone.TapThriceWhileTheServerIsSlow("movenext.png");
            ShowsStatus(phone, "Meena Sundaram", "9000011111", "₹845.00", "0123456789", "EB Payment");
            // Exactly one new transaction, and a single status line with the service number, show
            // that the repeated taps paid only once.
            Assert.Equal(payments + 1, Payments(phone));
            Assert.Single(phone.Show().Split('\n'), line => line.Contains("0123456789"));
            string paid;
            lock (phone.Server)
                paid = phone.Server.Transactions[phone.Server.Transactions.Count - 1].TransactionId;
            phone.Do("back");
            phone.Tap("tab Transactions");
            Assert.Contains(paid, phone.Show());
        }

        [Fact]
        public void BroadbandBillIsFetchedFromItsOwnBillerAndPaid()
        {
            var phone = Phone.SignedIn();
            phone.Tap("tap: Broadband");
            phone.Tap("tap: Biller");
            // The biller list opened from the Broadband tile must not offer any electricity
            // biller.
            Assert.DoesNotContain("Electricity", phone.Show());
            phone.Tap("ACT Fibernet");
            phone.Type("Customer Mobile", "9003098765");
            phone.Type("Account Number", "ACT778899");
            phone.Tap("Check Bill Amount");
            Assert.Contains("\"Amount\": 1049", phone.Show());
            phone.Tap("movenext.png");
            // The status page formats the amount with a thousands separator, so 1049 shows as
            // ₹1,049.00.
            ShowsStatus(phone, "Fathima Begum", "ACT Fibernet", "₹1,049.00", "ACT778899");
            // The recorded payment must carry service type 20.
            lock (phone.Server)
                Assert.Equal(20, phone.Server.Transactions[^1].ServiceType);
        }

        [Fact]
        public void RechargeRefusesAShortNumberWithoutACallAndAShortDthCustomerId()
        {
            var phone = Phone.SignedIn();
            var payments = Payments(phone);
            phone.Tap("tap: Recharge");
            // A five-digit number must only raise the fill-all-fields toast; the printout must not
            // contain "mobile number", so no other message about the number appears.
            var told = Phone.Told(() =>
            {
                phone.Type("Mobile Number", "98400");
                phone.Tap("movenext.png");
            });
            Assert.Contains("[Toast] " + ErrorMessage.FillAllFields, told);
            Assert.DoesNotContain("mobile number", told);

            phone.Tap("tab DTH");
            phone.Type("Mobile Number", "9840012345");
            phone.Tap("tataplay.png");
            phone.Tap("tap: Circle");
            phone.Tap("Tamil Nadu");
            phone.Type("Customer ID", "123456");
            phone.Type("\"Amount\"", "350");
            phone.Tap("movenext.png");
            // The six-character Customer ID is refused with an inline error, marked by "! ", on
            // the field.
            Assert.Contains("! " + ErrorMessage.CustomerIDSevenToFifteenCharacters, phone.Show());
            Assert.Equal(payments, Payments(phone));
        }

        [Fact]
        public void ElectricityRefusesADueDateOfTodayAndUntickedTerms()
        {
            var phone = Phone.SignedIn();
            var payments = Payments(phone);
            phone.Tap("tap: Electricity Bill");
            phone.Type("Mobile Number", "9840012345");
            phone.Type("EB Service No", "0123456789");
            phone.Tap("Chennai North");
            phone.Type("TxtAmount", "845");
            // Typing today's date leaves the due date at tomorrow, shown in Constant.DateFormat,
            // so a due date of today is not accepted.
            phone.Type("date ", DateTime.Today.ToString("yyyy-MM-dd"));
            Assert.Contains("\"Due Date\": " + DateTime.Today.AddDays(1).ToString(Constant.DateFormat), phone.Show());

            // With the terms checkbox left unticked, the pay button only raises the terms toast,
            // and the transaction count stays the same.
            var told = Phone.Told(() => phone.Tap("movenext.png"));
            Assert.Contains("[Toast] " + ErrorMessage.CheckTermsAndConditions, told);
            Assert.Equal(payments, Payments(phone));
        }
    }
}
