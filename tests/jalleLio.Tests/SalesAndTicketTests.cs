/*
 * Drives a signed-in phone through four menu flows (antivirus, government exam plan, IMSecure and
 * support ticket), then checks the page text from Show against what the phone's Server recorded in
 * Transactions, Students and Files. Each test follows the same pattern: Phone.SignedIn, then Tap,
 * Type and Do steps in the order the page opens each field or list, then assertions. Joining the
 * Phone collection keeps these tests from running in parallel with other tests in that collection.
 * Attach and Answer put lines on standard input before the step that reads them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace jalleLio.Tests
{
    /// <summary>
    /// From the menu: an antivirus licence, a government exam plan, IMSecure and a support
    /// ticket, each ending on the Payment Status page of what the server recorded; then the rules they rest on.
    /// </summary>
    [Collection("Phone")]
    public class SalesAndTicketTests
    {
        [Fact]
        public void AntivirusSaleShowsTheLicenceKey()
        {
            var phone = Phone.SignedIn();
            phone.Tap("Antivirus");
            phone.Tap("Product Name");
            phone.Do("1");
            phone.Type("Mobile Number", "9840012345");
            Assert.Contains("Lakshmi Narayanan", phone.Show());
            phone.Type("Email", "lakshmi@mail.example");
            // The count is taken just before submitting so that the next assertion can show that
            // three taps against a slow server still record only one sale.
            var count = phone.Server.Transactions.Count;
            phone.TapThriceWhileTheServerIsSlow("movenext");

            Assert.Equal(count + 1, phone.Server.Transactions.Count);
            // Because the count grew by exactly one, the last transaction is the sale made here.
            var sale = phone.Server.Transactions.Last();
            Assert.Equal(4, sale.ServiceType);
            Assert.Contains("Payment Status", phone.Show());
            // The licence key comes from the server's record, so the status page must show the
            // value the server generated.
            Assert.Contains(sale.LicenseKey, phone.Show());
        }

        [Fact]
        public void NewStudentBuysAnExamPlanAfterReadingItsDescription()
        {
            var phone = Phone.SignedIn();
            phone.Tap("Govt Job Exam");
            phone.Type("Email", "new.student@mail.example");
            // An address with no student on record leads to the New Plan form, which then asks for
            // the mobile number and a password.
            Assert.Contains("New Plan", phone.Show());
            phone.Type("Mobile Number", "9840012345");
            phone.Type("Password (8", "Student123");
            phone.Type("Re-enter Password", "Student123");
            phone.Do("2");   // medium, then plan, category, exam and subject as each list opens
            phone.Do("1");
            phone.Do("1");
            phone.Do("1");
            phone.Do("1");
            // Opening the details and going back must return to the filled form with the
            // description closed, so the submit still applies to the chosen plan.
            phone.Tap("View Details");
            Assert.Contains("Videos and notes", phone.Show());
            phone.Do("back");
            Assert.DoesNotContain("Videos and notes", phone.Show());
            phone.Tap("submit.png");

            var plan = phone.Server.Transactions.Last();
            Assert.Equal((5, 1, 199.0), (plan.ServiceType, plan.ServiceSubType, plan.TransactionAmount));
            Assert.Contains("General Tamil", phone.Show());
            // Each student record is cast to string for this membership check, so buying the plan
            // must also register the new address.
            Assert.Contains("new.student@mail.example", phone.Server.Students.Select(x => (string)x));
        }

        [Fact]
        public void AnEmailWithCapitalsIsLookedUp()
        {
            var phone = Phone.SignedIn();
            phone.Tap("Govt Job Exam");
            phone.Type("Email", "New.Student@Mail.example");
            // The address here is in mixed case, and the lookup must still reach the plan page
            // instead of stopping on a validation error.
            Assert.Contains("New Plan", phone.Show());
        }

        [Fact]
        public void KnownStudentUpgradesWithTheEmailOnly()
        {
            var phone = Phone.SignedIn();
            phone.Tap("Govt Job Exam");
            phone.Type("Email", "fathima@mail.example");
            // A known address switches the page to Upgrade Plan and hides the mobile field, so the
            // email alone identifies the student.
            Assert.Contains("Upgrade Plan", phone.Show());
            Assert.DoesNotContain("Mobile Number", phone.Show());
            phone.Tap("Medium of Exam");
            phone.Do("1");
            phone.Do("2");
            phone.Do("1");
            phone.Do("1");
            phone.Tap("submit.png");

            var plan = phone.Server.Transactions.Last();
            // No name was typed in this flow, so the customer name on the record must come from
            // the student already on file.
            Assert.Equal((5, 2, "Fathima Begum"), (plan.ServiceType, plan.ServiceSubType, plan.CustomerName));
            Assert.Contains("Payment Status", phone.Show());
        }

        [Fact]
        public void ImSecureSaleShowsTheLicenceKey()
        {
            var phone = Phone.SignedIn();
            phone.Tap("IMSecure");
            phone.Type("Mobile Number", "9940054321");
            phone.Do("1");   // the product list opens once the customer is found
            phone.Type("Email", "arun@mail.example");
            phone.Tap("movenext");

            var sale = phone.Server.Transactions.Last();
            Assert.Equal((8, "Arun Prakash"), (sale.ServiceType, sale.CustomerName));
            Assert.Contains(sale.LicenseKey, phone.Show());
        }

        [Fact]
        public void SupportTicketCarriesTheAttachedImage()
        {
            var phone = Phone.SignedIn();
            phone.Tap("Support Ticket");
            phone.Tap("Ticket Type");
            phone.Do("1");
            phone.Do("2");   // the classification list opens after the type
            phone.Type("TxtDescriptionOfProblem", "Bill paid twice");
            phone.Type("Mobile Number", "9840012345");
            // The process id in the file name keeps test runs in separate processes from writing
            // to the same temporary file.
            var photo = Path.Combine(Path.GetTempPath(), "jalleLio-ticket-" + Environment.ProcessId + ".jpg");
            // These four bytes are compared byte for byte against the server's stored file at the
            // end of the test.
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            Attach(phone, photo);
            // The "y" is queued before the delete tap, so the prompt raised by removing the image
            // is answered.
            Answer("y");
            phone.Tap("deletered.png");
            Assert.DoesNotContain("deletered.png", phone.Show());
            // The photo is attached a second time after the removal, so the ticket is sent with
            // one image after a remove-and-attach cycle.
            Attach(phone, photo);
            var count = phone.Server.Transactions.Count;
            phone.TapThriceWhileTheServerIsSlow("movenext");

            Assert.Equal(count + 1, phone.Server.Transactions.Count);
            var ticket = phone.Server.Transactions.Last();
            Assert.Equal((11, "pending"), (ticket.ServiceType, ticket.TransactionStatus));
            Assert.Contains("Bill paid twice", phone.Show());
            // This relies on the ticket's upload being the most recent file the server stored.
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }, phone.Server.Files.Values.Last().Data);
        }

        [Fact]
        public void MalformedEmailMismatchedPasswordAndEmptyDescriptionAreRefused()
        {
            var phone = Phone.SignedIn();
            // All three refusals below must leave the transaction count where it is now.
            int before = phone.Server.Transactions.Count;

            phone.Tap("Antivirus");
            phone.Tap("Product Name");
            phone.Do("1");
            phone.Type("Mobile Number", "9840012345");
            // This address has no dot after the @, so the email check refuses it before any sale
            // is sent.
            phone.Type("Email", "lakshmi@mail");
            phone.Tap("movenext");
            Assert.Contains("Enter a valid email address", phone.Show());

            phone.Do("back");
            phone.Tap("Govt Job Exam");
            phone.Type("Email", "new@mail");
            Assert.Contains("Enter a valid email address", phone.Show());
            Assert.DoesNotContain("New Plan", phone.Show());
            phone.Type("Email", "other.student@mail.example");
            phone.Type("Mobile Number", "9840012345");
            phone.Type("Password (8", "Student123");
            // The two passwords differ only in their last character.
            phone.Type("Re-enter Password", "Student124");
            phone.Do("2");
            phone.Do("2");
            phone.Do("1");
            phone.Do("1");
            phone.Tap("submit.png");
            Assert.Contains("Passwords do not match", phone.Show());

            phone.Do("back");
            phone.Do("back");
            phone.Tap("Support Ticket");
            phone.Tap("Ticket Type");
            phone.Do("1");
            phone.Do("2");
            // No description was typed, so the ticket is refused.
            phone.Tap("movenext");
            Assert.Contains("Description of the problem is required", phone.Show());

            Assert.Equal(before, phone.Server.Transactions.Count);
        }

        /// <summary>Picks the photo from the gallery (the stand-in reads its path) and waits out the second the
        /// page holds its buttons after a pick.</summary>
        private static void Attach(Phone phone, string photo)
        {
            // The path goes on standard input before the Gallery tap, because the pick reads it at
            // that moment.
            Answer(photo);
            phone.Tap("Gallery");
            Assert.Contains("deletered.png", phone.Show());
            // Waiting 1100 ms gives a 100 ms margin beyond the one-second hold.
            Thread.Sleep(1100);
        }

        /// <summary>
        /// Console.In is replaced outright, so any unread earlier answer is dropped. The trailing
        /// newline lets a single ReadLine return the line.
        /// </summary>
        private static void Answer(string line) => Console.SetIn(new StringReader(line + "\n"));
    }
}
