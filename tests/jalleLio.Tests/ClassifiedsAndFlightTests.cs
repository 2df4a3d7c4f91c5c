/*
 * Drives the classifieds screens and the flight booking screens through Phone inputs, then checks
 * the rendered screen, what the phone printed, and what the server recorded. PickPhoto writes a
 * small file and answers the gallery's console prompt with its path. Free waits for the
 * classifieds view model to clear its busy flag after any action that sets it, because taps made
 * meanwhile are ignored. PostAdForm is the shared start of both posting tests. The posting test
 * briefly points the static API address at a closed port and restores it in a finally block, so
 * later tests still reach the server.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using PhoneHost;
using Xunit;

namespace jalleLio.Tests
{
    /// <summary>
    /// Classifieds (browse, filter, sort, an ad's details; post an ad with photos) and the flight
    /// booking mock, from the menu tiles.
    /// </summary>
    [Collection("Phone")]
    public class ClassifiedsAndFlightTests
    {

        /// <summary>A photo file the gallery (the Plugin.Media stand-in) is given as the user's pick.</summary>
        private static void PickPhoto(Phone phone, string name)
        {
            // Uses the same per-process temp folder as the prefs file that the Phone constructor
            // sets, so photos stay with this run's other files.
            var path = Path.Combine(Path.GetTempPath(), "jalleLio-tests-" + Environment.ProcessId, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The last byte is the name's length, so the content depends on the name; for example,
            // galaxy.jpg gives 10, which the share check at the end of the posting test compares
            // the saved file against.
            File.WriteAllBytes(path, new byte[] { 0xFF, 0xD8, 0xFF, (byte)name.Length });
            // The gallery tap reads the picked path from console input, so the input has to be set
            // before the tap.
            Console.SetIn(new StringReader(path + "\n"));
            phone.Tap("Gallery");
            Free();
        }

        /// <summary>Waits out the view model's one-second hold on its busy flag (taps meanwhile are ignored).</summary>
        private static void Free() =>
            Assert.True(Platform.RunUntil(() => !(Platform.ShownPage()?.BindingContext is GARVANEX.ViewModel.ClassifiedsViewModel vm) || !vm.IsBusyIndicatorLoading));

        /// <summary>
        /// Signs in, opens the post-ad form, and chooses the Chennai city, the Mobiles / Smart
        /// Phones category and Sell, leaving the form ready for fields or photos; Free follows
        /// postad.png because that tap makes the view model busy.
        /// </summary>
        private static Phone PostAdForm()
        {
            var phone = Phone.SignedIn();
            phone.Tap("Classifieds");
            phone.Tap("postad.png");
            Free();
            phone.Tap("City");
            phone.Tap("Chennai");
            phone.Tap("Mobiles");
            phone.Tap("Smart Phones");
            phone.Tap("Sell");
            return phone;
        }

        [Fact]
        public void BrowseSortFilterAndOpenAnAd()
        {
            var phone = Phone.SignedIn();
            phone.Tap("Classifieds");
            phone.Tap("Sort By");
            Free();
            phone.Tap("Price High to Low");
            phone.Tap("OK");
            var list = phone.Show();
            // Compares the first screen position of each title, so Price High to Low must list
            // Honda Activa 2019 above Redmi Note 12 above Organic tomatoes.
            Assert.True(list.IndexOf("Honda Activa 2019") < list.IndexOf("Redmi Note 12") && list.IndexOf("Redmi Note 12") < list.IndexOf("Organic tomatoes"), list);

            phone.Tap("Filter By");
            Free();
            phone.Tap("City");
            phone.Tap("Chennai");
            // With Chennai and a slider value of 0.5, applying the filter must print no toast and
            // leave only Redmi Note 12 listed.
            phone.Type("slider 1", "0.5");
            Assert.DoesNotContain("[Toast]", Phone.Told(() => phone.Tap("Apply Filter")));
            Assert.True(phone.Shows("Redmi Note 12") && !phone.Shows("Honda Activa") && !phone.Shows("Organic tomatoes"), phone.Show());

            phone.Tap("Redmi Note 12");
            Assert.Contains("One year old, with bill and box", phone.Show());
            // The call icon prints an [Open] line with a tel: address holding the ad's mobile
            // number.
            Assert.Contains("[Open] tel:9940054321", Phone.Told(() => phone.Tap("call.png")));
        }

        [Fact]
        public void PostAnAdThenSeeItListedAndShareItsPhoto()
        {
            var phone = PostAdForm();
            phone.Type("\"Product Name\"", "Galaxy M14");
            phone.Tap("Brand");
            phone.Tap("Samsung");
            phone.Type("\"Price\"", "12000");
            phone.Type("\"Quantity\"", "1");
            phone.Type("entry", "Good condition phone", after: "Description");
            phone.Type("Mobile Number", "9840012345");
            Assert.Contains("Lakshmi Narayanan", phone.Show());
            phone.Type("Email", "lakshmi@mail.example");
            phone.Do("back");
            PickPhoto(phone, "galaxy.jpg");
            phone.Tap("StreamImageSource");
            phone.Tap("tap: x");
            Assert.Contains("\"City\": Chennai", phone.Show());
            // The network is down for the first post (nothing listens on the port): the photo stays for the retry.
            var serverUrl = jalleLio.Common.Constant.ApiServerUrl;
            // Binding to port 0 lets the system choose a free port; stopping the listener right
            // away leaves an address on which nothing accepts connections.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            // Keeps the {0} placeholder so request paths are still formatted into the address in
            // the same way.
            jalleLio.Common.Constant.ApiServerUrl = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port + "/api/{0}";
            closed.Stop();
            try
            {
                // The failed post must print the unreachable-service message instead of leaving
                // the form.
                Assert.Contains(jalleLio.Resources.ErrorMessageResources.ErrorMessage.UnreachableService, Phone.Told(() => phone.Tap("movenext.png")));
            }
            finally
            {
                // The address is static and shared by every later test, so it is restored even
                // when the assertion above throws.
                jalleLio.Common.Constant.ApiServerUrl = serverUrl;
            }
            // The photo is still on the form after the failed post, so the retry below sends it.
            Assert.Contains("StreamImageSource", phone.Show());
            phone.Tap("movenext.png");

            Assert.True(Platform.RunUntil(() => Platform.ShownPage() is GARVANEX.Views.PaymentStatus), phone.Show());
            // The newest JsonObject in the server's ads is the one just posted, and its Img array
            // must hold exactly the one photo.
            var ad = phone.Server.Ads.OfType<JsonObject>().Last();
            Assert.Equal("Galaxy M14", (string)ad["ProductName"]);
            Assert.Equal("9840012345", (string)ad["CustomerMobileNo"]);
            Assert.Single((JsonArray)ad["Img"]);

            phone.Do("back");
            phone.Tap("pull to refresh");
            Assert.Contains("Galaxy M14", phone.Show());
            phone.Tap("Filter By");
            Free();
            phone.Tap("My Ads");
            phone.Tap("Apply Filter");
            Assert.True(phone.Shows("Galaxy M14") && !phone.Shows("Honda Activa"), phone.Show());

            phone.Tap("Galaxy M14");
            phone.Tap("BoxView");
            phone.Tap("photo 1 / 1");
            Assert.Contains("chooser \"Share Image\"", Phone.Told(() => phone.Tap("Yes")));
            phone.Tap("Close");
            // The shared image is saved under storage/Download beside the prefs file and named
            // after the product with a .png ending.
            var shared = Path.Combine(Path.GetDirectoryName(Environment.GetEnvironmentVariable("JALLELIO_PREFS")), "storage", "Download", "Galaxy M14.png");
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF, (byte)"galaxy.jpg".Length }, File.ReadAllBytes(shared));
        }

        [Fact]
        public void FlightSearchBookAndConfirm()
        {
            var phone = Phone.SignedIn();
            phone.Tap("Air Booking");
            phone.Type("Start Location", "Ch");
            phone.Pick("Start Location", 1);
            phone.Type("End Location", "Pun");
            phone.Pick("End Location", 2);
            phone.Tap("Depart Date");
            phone.Type("date", DateTime.Today.AddDays(3).ToString("yyyy-MM-dd"));
            phone.Tap("submit.png");
            Assert.Contains("KingFisher", phone.Show());
            phone.Tap("ViewDetails", "KingFisher");
            // After ViewDetails, exactly one flight has its full details shown, and it is
            // KingFisher.
            Assert.Equal("KingFisher", ((GARVANEX.ViewModel.AirBookingViewModel)Platform.ShownPage().BindingContext).LstFlight.Single(f => f.CanShowFullDetails).FlightName);

            phone.Tap("Book", "KingFisher");
            Assert.Contains("Mr John Doe", phone.Show());
            Assert.Contains("₹1599", phone.Show());
            phone.Type("Mobile Number", "9840012345");
            phone.Tap("Book");
            Assert.IsType<GARVANEX.Views.AirBookingConfirmation>(Platform.ShownPage());
            Assert.Contains("KingFisher", phone.Show());
            Assert.Contains("₹1599", phone.Show());
            Assert.Contains("9840012345", phone.Show());
            // The confirmation shows the departure date formatted with the app's own
            // Constant.DateFormat.
            Assert.Contains(DateTime.Today.AddDays(3).ToString(jalleLio.Common.Constant.DateFormat), phone.Show());
            phone.Tap("Confirm");
            Assert.IsType<GARVANEX.Views.AirTravellerDetails>(Platform.ShownPage());
        }

        [Fact]
        public void PhotoRules_FourthRefusedOneRemovable()
        {
            var phone = PostAdForm();
            PickPhoto(phone, "one.jpg");
            PickPhoto(phone, "two.jpg");
            PickPhoto(phone, "three.jpg");
            Assert.Contains("Only 3 images are allowed", Phone.Told(() => PickPhoto(phone, "four.jpg")));
            // Splitting on the delete icon's name gives one more piece than there are icons, so
            // Length - 1 counts the photos; the refused fourth photo leaves three.
            Assert.Equal(3, phone.Show().Split("deletered.png").Length - 1);

            // The answer y confirms the delete dialog; without it, the console input set in the
            // Phone constructor is empty and the dialog is cancelled.
            Console.SetIn(new StringReader("y\n"));
            phone.Tap("deletered.png");
            Assert.Equal(2, phone.Show().Split("deletered.png").Length - 1);
            // Removing a photo frees a slot, so a fifth pick is accepted and the count goes back
            // to three.
            PickPhoto(phone, "five.jpg");
            Assert.Equal(3, phone.Show().Split("deletered.png").Length - 1);
        }
    }
}
