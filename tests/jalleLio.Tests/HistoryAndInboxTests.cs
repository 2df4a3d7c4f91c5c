/*
 * Drives the signed-in app through its text screen to check the transaction history, the
 * payment-status recheck and the agent inbox. Record writes transactions straight into the
 * server's shared state. The tests then move through the menus with Do, Pick and Tap and compare
 * the rendered screen with that state. Some steps change the state in between, for example marking
 * a top-up paid. Every read or write of the server state holds a lock on the server object.
 * Phone.Told captures what sharing, toasts and opened links print.
 */
using System;
using System.IO;
using System.Linq;
using ApiServer;
using Xunit;

namespace jalleLio.Tests
{
    /// <summary>From the start: transaction history, payment status re-check, the agent inbox.</summary>
    [Collection("Phone")]
    public class HistoryAndInboxTests
    {

        /// <summary>
        /// Records each transaction as Pending with the shown fixed arguments. It holds the same
        /// lock on the server that Phone's slow-server helper holds to keep the server from
        /// answering, so the insert does not interleave with a request.
        /// </summary>
        private static Txn Record(Phone phone, int serviceType, string mobile, string name, double amount, string operatorName, params (string, string)[] info)
        {
            lock (phone.Server)
                return phone.Server.Record(serviceType, 0, mobile, name, amount, false, operatorName, ApiState.Pending, "", info);
        }

        [Fact]
        public void AllTransactionsListsTheRunNewestFirstFiltersExpandsAndSharesTheServiceTabOnlyItsOwn()
        {
            var phone = Phone.SignedIn();
            var ticket = Record(phone, 11, "9840011111", "Meena Sundaram", 0, "Support Ticket", ("Ticket No", "TK-5501"));
            // The ticket is recorded first and the top-up second, so a newest-first list must show
            // the top-up above the ticket.
            var topUp = Record(phone, 6, "9876500001", "Ravi Kumar", 400, "UPI");

            phone.Do("menu");
            // The third item of the six-item menu is the history list; the back step in the next
            // test lands on "All Transactions (History)".
            phone.Pick("6 items", 3);
            var screen = phone.Show();
            Assert.True(screen.IndexOf(topUp.TransactionId) < screen.IndexOf(ticket.TransactionId), screen);
            // A row's extra info, here the ticket number, stays hidden until the row is expanded.
            Assert.DoesNotContain("TK-5501", screen);
            phone.Tap("find.png");
            // The search is typed in lower case and still keeps the ticket row while dropping the
            // top-up.
            phone.Type("Search", "meena");
            Assert.DoesNotContain(topUp.TransactionId, phone.Show());
            // This expands the one row left after filtering, which reveals the ticket number.
            phone.Pick("items", 1);
            Assert.Contains("TK-5501", phone.Show());
            // The share is tapped after the ticket's id, because Find starts its search at that
            // line and so picks that row's button.
            Assert.Contains("Customer Name: Meena Sundaram", Phone.Told(() => phone.Tap("share.png", ticket.TransactionId)));

            phone.Do("menu");
            // Menu item 1 leads to the service tiles. The Transactions tab there must list only
            // the Support Ticket's own row.
            phone.Pick("6 items", 1);
            phone.Tap("Support Ticket");
            phone.Tap("tab Transactions");
            screen = phone.Show();
            Assert.Contains(ticket.TransactionId, screen);
            Assert.DoesNotContain(topUp.TransactionId, screen);
        }

        [Fact]
        public void PendingRowOpensPaymentStatusWhoseRefreshShowsTheNewStatusAndBackReturns()
        {
            var phone = Phone.SignedIn();
            // The receipt info entry points at the server's files, and its link is checked once
            // the status is refreshed.
            var topUp = Record(phone, 6, "9876500001", "Ravi Kumar", 300, "UPI", ("Receipt", ApiServerHost.BaseAddress + "/files/receipt.html"));
            var ticket = Record(phone, 11, "9840011111", "Meena Sundaram", 0, "Support Ticket");

            phone.Do("menu");
            phone.Pick("6 items", 3);
            // Searching after the top-up's id picks that row's Check Status button, not one on an
            // earlier row.
            phone.Tap("Check Status", topUp.TransactionId);
            Assert.Contains("pending", phone.Show());
            lock (phone.Server)
                Assert.True(phone.Server.MarkTopUpPaid(topUp.TransactionId));
            phone.Tap("refresh.png");
            Assert.Contains("success", phone.Show());
            // Opening a link prints "[Open] " followed by the address.
            Assert.Contains("[Open] " + ApiServerHost.BaseAddress + "/files/receipt.html", Phone.Told(() => phone.Tap("receipt.html")));

            phone.Do("back");
            Assert.Contains("All Transactions (History)", phone.Show());
            string told = Phone.Told(() => phone.Tap("share.png", ticket.TransactionId));
            Assert.Contains("Customer Name: Meena Sundaram", told);
            // The shared text must be the ticket's own, not the top-up's.
            Assert.DoesNotContain(topUp.TransactionId, told);
        }

        [Fact]
        public void InboxAcceptThenUpiPaymentRequestThenCompleteChangesTheServersStatus()
        {
            var phone = Phone.SignedIn();
            phone.Do("menu");
            // Menu item 4 opens the inbox. Requests 7002 and 7003 come from the server's seeded
            // Requests.
            phone.Pick("6 items", 4);

            phone.Pick("3 items", 3);
            Assert.Contains("Fathima Begum", phone.Show());
            phone.Tap("Accept Request");
            Assert.Contains("7003 | Request Accepted", phone.Show());
            // Reads the accepted row's colour from the shown page's view model, because the text
            // screen does not show colours.
            Assert.Equal("#30C0FF", ((GARVANEX.ViewModel.AgentHistoryViewModel)PhoneHost.Platform.ShownPage().BindingContext).AgentHistoryList.Single(r => r.TransactionId == "7003").Color);

            phone.Pick("3 items", 3);
            phone.Tap("(RadioButton)");
            phone.Type("Amount", "250");
            phone.Tap("Initiate Payment");
            // The typed amount 250 is shown as "Rs. 250.00".
            Assert.Contains("7003 | UPI - Rs. 250.00 | Payment Pending", phone.Show());

            phone.Pick("3 items", 3);
            // Marking the request paid on the server first lets Check Payment Status see it paid,
            // which the later completion steps need.
            lock (phone.Server)
                Assert.True(phone.Server.MarkTopUpPaid("7003"));
            phone.Tap("Check Payment Status");
            phone.Tap("Mark As Completed");
            phone.Tap("Complete Request");
            Assert.Contains("7003 | UPI - Rs. 250.00 | Request Completed", phone.Show());
            lock (phone.Server)
                Assert.Equal(4, (int)FindRequest(phone, "7003")["TransactionInfoId"]);
        }

        /// <summary>
        /// Searches the server's Requests for a matching TransactionId and returns null when none
        /// matches, so a missing id makes the caller's indexer throw. Callers hold the server lock.
        /// </summary>
        private static System.Text.Json.Nodes.JsonNode FindRequest(Phone phone, string id)
        {
            foreach (var q in phone.Server.Requests)
                if ((string)q["TransactionId"] == id)
                    return q;
            return null;
        }

        [Fact]
        public void InboxRefusesAPaymentRequestWithoutTypeOrAmountAndARejectWithoutReason()
        {
            var phone = Phone.SignedIn();
            phone.Do("menu");
            phone.Pick("6 items", 4);
            phone.Pick("3 items", 2);

            // All the taps run in one capture. Each refused step leaves a toast: no payment type,
            // then a type but no amount, then a reject with no reason.
            var told = Phone.Told(() =>
            {
                phone.Tap("Initiate Payment");
                phone.Tap("(RadioButton)");
                phone.Tap("Initiate Payment");
                phone.Tap("Reject Request");
                phone.Tap("button Reject");
            });
            Assert.Contains("[Toast] " + jalleLio.Resources.MessageResources.Message.SelectPaymentType, told);
            Assert.Contains("[Toast] " + jalleLio.Resources.MessageResources.Message.EnterAmount, told);
            Assert.Contains("[Toast] " + jalleLio.Resources.MessageResources.Message.SelectCancelReason, told);
            lock (phone.Server)
                Assert.Equal(1, (int)FindRequest(phone, "7002")["TransactionInfoId"]);

            // Taps the first "tap:" element below the cancel popup's line, which opens the reason
            // list.
            phone.Tap("tap:", "CancelRequestPopup");
            phone.Tap("Service not available");
            phone.Tap("button Reject");
            Assert.Contains("7002 | Request Cancelled (By Agent After Request Accepted)", phone.Show());
            lock (phone.Server)
                Assert.Equal("Service not available", (string)FindRequest(phone, "7002")["Description"]);
        }
    }
}
