using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace jalleLio.Tests
{
    /// <summary>
    /// From the start: booking bus seats (search, seat layout, travellers, confirm) and
    /// cancelling booked seats from the History row, against the server stand-in.
    /// </summary>
    [Collection("Phone")]
    public class BusTests
    {
        private static readonly string Tomorrow = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");

        /// <summary>A person's pace: the app's commands stay guarded for a second after each use.</summary>
        private static void Pause() => Thread.Sleep(1100);

        /// <summary>On the search tab: the two cities picked from their suggestions, tomorrow, Search.</summary>
        private static void Search(Phone phone, string from, string to)
        {
            foreach (var (field, text) in new[] { ("From", from), ("To", to) })
            {
                if (text == "") continue;
                phone.Type(field, text);
                if (phone.Show().Split('\n').Any(l => l.Contains("\"" + field + "\"") && l.Contains("| 1 ")))
                    phone.Pick(field, 1); // the first suggestion, as a person picks it
            }
            if (phone.Shows("==== Date")) phone.Type("date", Tomorrow);
            phone.Tap("movenext");
            Pause();
        }

        /// <summary>Books the seats on the first bus from Chennai to Madurai tomorrow and reaches Payment Status.</summary>
        private static void Book(Phone phone, string mobile, params string[] seats)
        {
            Search(phone, "che", "mad");
            phone.Pick("list", 1);
            Pause();
            foreach (var seat in seats) phone.Tap("button " + seat + " ");
            phone.Tap("Book");
            Pause();
            phone.Tap("Boarding Point");
            phone.Tap("Koyambedu");
            phone.Type("Mobile Number", mobile);
            if (!phone.Shows("Passenger 1 ")) // a new customer: the contact details and the passengers are typed
            {
                phone.Type("Email", "ravi@mail.example");
                phone.Type("City", "Chennai");
                phone.Type("Pincode", "600001");
                for (var i = 1; i <= seats.Length; i++)
                {
                    phone.Tap("Mr", "Passenger " + i);
                    phone.Type("Full Name", "Ravi Kumar " + i, "Passenger " + i);
                    phone.Type("Age", (30 + i).ToString(), "Passenger " + i);
                }
            }
            phone.Tap("Confirm");
            Pause();
            phone.Tap("Confirm");
            Pause();
        }

        [Fact]
        public void BookingShowsThePnrTakesTheFareAndHoldsTheSeats()
        {
            var phone = Phone.SignedIn();
            phone.Server.Balance += 1500; // the fare, so that the tests after this one keep their balance
            var balance = phone.Server.Balance;
            phone.Tap("Bus Booking");

            Book(phone, "9876500011", "L2", "L3");

            var screen = phone.Show();
            Assert.Contains("Payment Status", screen);
            var booking = phone.Server.Bookings.Last();
            Assert.Contains(booking.PnrNo, screen);
            Assert.Equal(balance - 1500, phone.Server.Balance);
            // the same bus again: the booked seats are taken, and the known mobile offers the passengers
            phone.Do("back");
            Search(phone, "che", "mad");
            phone.Pick("list", 1);
            Pause();
            Assert.Contains("L2 (on image sleeper3.png)", phone.Show());
            phone.Tap("button L4 ");
            phone.Tap("Book");
            Pause();
            phone.Type("Mobile Number", "9876500011");
            phone.Type("Full Name", "Ravi");
            phone.Pick("Full Name", 2);
            Assert.Contains("ravi@mail.example", phone.Show());
            Assert.Contains("Ravi Kumar 2", phone.Show());
            Assert.Contains("\"Age\": 32", phone.Show());
        }

        [Fact]
        public void CancellingASeatRefundsTheFareLessTheChargeAndFreesTheSeat()
        {
            var phone = Phone.SignedIn();
            phone.Server.Balance += 1500; // the fare, so that the tests after this one keep their balance
            phone.Tap("Bus Booking");
            Book(phone, "9876500022", "L8", "L9");
            var booking = phone.Server.Bookings.Last();
            var balance = phone.Server.Balance;
            ApiServer.Txn govtBooking;
            lock (phone.Server)
                govtBooking = phone.Server.Record(10, 23, "9876500022", "Ravi Kumar", 300, false, "SETC", ApiServer.ApiState.Success, "");
            phone.Do("back");
            phone.Tap("tab Transactions");
            Pause();
            Assert.DoesNotContain(govtBooking.TransactionId, phone.Show());

            phone.Tap("button Cancel", booking.TransactionId);
            Pause();
            phone.Tap("CheckBox", "L8");
            Console.SetIn(new StringReader("y\n"));
            phone.Tap("Cancel Booking");

            Assert.True(PhoneHost.Platform.RunUntil(() => phone.Shows("Payment Status")), phone.Show());
            Pause();
            Assert.True(phone.Shows("L8"), phone.Show());
            Assert.Equal(balance + 750 - (decimal)booking.QuotedCharges["L8"], phone.Server.Balance);
            Assert.Equal(new[] { "L8" }, booking.Cancelled);
            Pause();
            phone.Do("back");
            phone.Tap("tab Bus Booking");
            Search(phone, "che", "mad");
            phone.Pick("list", 1);
            Pause();
            Assert.Contains("L8 (on image sleeper1.png)", phone.Show());
            Assert.Contains("L9 (on image sleeper3.png)", phone.Show());
        }

        /// <summary>
        /// The search is refused on the phone: the To list leaves out the From city, so the same city
        /// twice is not a valid destination; an empty city is asked for.
        /// </summary>
        [Theory]
        [InlineData("che", "chennai", "To", "Destination is not valid")]
        [InlineData("", "mad", "From", "Select the From place")]
        [InlineData("che", "", "To", "Select the To place")]
        public void SearchIsRefusedForTheSameOrAnEmptyCity(string from, string to, string field, string error)
        {
            var phone = Phone.SignedIn();
            phone.Tap("Govt Bus Booking");

            Search(phone, from, to);

            var line = phone.Show().Split('\n').Single(l => l.Contains("\"" + field + "\""));
            Assert.Contains("! " + error, line);
            Assert.DoesNotContain("(BusList)", phone.Show());
        }
    }
}
