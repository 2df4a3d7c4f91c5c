// Stand-in for the app's backend API server (not available here): bus search, seats, booking and cancellation;
// astrology reports; classified ads.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

namespace ApiServer
{
    public static partial class Handlers
    {
        #region Bus

        private static string PlaceName(ApiState s, string id) =>
            (string)Items(s.Seed["Bus"]["Cities"]).FirstOrDefault(c => Same(c["PlaceId"], id))?["PlaceName"] ?? throw new Refuse("Please select a valid place");

        private static JsonObject Bus(ApiState s, string scheduleCode) =>
            Items(s.Seed["Bus"]["Buses"]).FirstOrDefault(b => Same(b["scheduleCode"], scheduleCode)) ?? throw new Refuse("Bus service not found");

        private static DateTime Departure(JsonObject bus, DateTime date) => date.Date + TimeSpan.Parse((string)bus["Departure"], CultureInfo.InvariantCulture);

        /// <summary>Every seat of the bus: (number, fare, layer 1 lower / 2 upper, row, column).</summary>
        private static IEnumerable<(string No, double Fare, int Layer, int Row, int Col)> Seats(JsonObject bus)
        {
            int rows = (int)bus["Rows"], cols = (int)bus["Columns"];
            for (int layer = 1; layer <= ((bool)bus["Upper"] ? 2 : 1); layer++)
                for (int row = 0; row < rows; row++)
                    for (int col = 0; col < cols; col++)
                        yield return ((layer == 1 ? "L" : "U") + (row * cols + col + 1), (double)bus[layer == 1 ? "Fare" : "UpperFare"], layer, row, col);
        }

        private static HashSet<string> Taken(ApiState s, JsonObject bus, DateTime date) =>
            s.Bookings.Where(b => b.Bus == bus && b.TravelDate.Date == date.Date)
                .SelectMany(b => b.SeatFares.Keys.Where(b.Holds)).ToHashSet();

        private static object GetBus(ApiState s, Req r)
        {
            var from = Need(r.Str("Source", "sourceCode"), "From place");
            var to = Need(r.Str("Destination", "destinationCode"), "To place");
            if (from == to)
            {
                throw new Refuse("From and To places must differ");
            }
            var date = ParseDate(Need(r.Str("TravelDate"), "Travel date"));
            if (date.Date < DateTime.Today)
            {
                throw new Refuse("The travel date can't be in the past");
            }
            var type = (int)r.Num("ServiceType");
            var buses = Items(s.Seed["Bus"]["Buses"])
                .Where(b => Same(b["Source"], from) && Same(b["Destination"], to))
                .Where(b => type != 10 && type != 23 || (bool)b["Govt"] == (type == 23))
                .Where(b => Departure(b, date) > DateTime.Now)
                .Select(b =>
                {
                    var dep = Departure(b, date);
                    var journey = TimeSpan.FromMinutes((int)b["JourneyMinutes"]);
                    var fares = new[] { (double)b["Fare"], (double)b["UpperFare"] }.Take((bool)b["Upper"] ? 2 : 1).Distinct().ToList();
                    return new JsonObject
                    {
                        ["operatorCode"] = (int)b["operatorCode"], ["operatorName"] = (string)b["operatorName"],
                        ["scheduleCode"] = (string)b["scheduleCode"], ["serviceNumber"] = (string)b["serviceNumber"],
                        ["busType"] = (string)b["busType"], ["acBus"] = (string)b["acBus"],
                        ["departureTime"] = dep, ["arrivalTime"] = dep + journey, ["journeyTime"] = DateTime.MinValue + journey,
                        ["availableSeats"] = Seats(b).Count() - Taken(s, b, date).Count,
                        ["ticketFare"] = fares.Count == 1 ? JsonValue.Create(fares[0].ToString("0", CultureInfo.InvariantCulture))
                            : new JsonArray(fares.Select(f => (JsonNode)f.ToString("0", CultureInfo.InvariantCulture)).ToArray()),
                        ["cancellationTerms"] = b["cancellationTerms"].DeepClone(),
                        ["boardingPointDetails"] = new JsonArray(Items(b["BoardingPoints"]).Select(p => (JsonNode)new JsonObject
                        {
                            ["code"] = (int)p["code"], ["name"] = (string)p["name"], ["time"] = dep.AddMinutes((int)p["Minutes"])
                        }).ToArray()),
                        ["operatorServiceTax"] = (string)b["operatorServiceTax"],
                        ["operatorDetails"] = b["operatorDetails"].DeepClone(), ["ratings"] = b["ratings"].DeepClone()
                    };
                }).ToList();
            if (buses.Count == 0)
            {
                throw new Refuse("No buses found from " + PlaceName(s, from) + " to " + PlaceName(s, to) + " on " + date.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture));
            }
            return new { Source = long.Parse(from), Destination = long.Parse(to), TravelDate = r.Str("TravelDate"), AvailBus = buses };
        }

        private static object GetSeat(ApiState s, Req r)
        {
            var bus = Bus(s, Need(r.Str("ScheduleCode", "scheduleCode"), "Bus"));
            var date = ParseDate(Need(r.Str("TravelDate"), "Travel date"));
            var taken = Taken(s, bus, date);
            var dep = Departure(bus, date);
            var taxFactor = 1 + Req.ToDouble((string)bus["operatorServiceTax"]) / 100;
            JsonArray Layer(int layer) => new JsonArray(Seats(bus).Where(x => x.Layer == layer).Select(x => (JsonNode)new JsonObject
            {
                ["seatNumber"] = x.No, ["seatIndex"] = x.No, ["seatFare"] = x.Fare, ["baseFare"] = Math.Round(x.Fare / taxFactor, 2),
                ["operatorServiceCharge"] = 0, ["operatorServiceTax"] = Math.Round(x.Fare - x.Fare / taxFactor, 2),
                ["seatStatus"] = taken.Contains(x.No) ? "B" : "A", ["seatType"] = (string)bus["SeatType"],
                ["row"] = x.Row, ["column"] = x.Col, ["layer"] = x.Layer
            }).ToArray());
            return new
            {
                Source = r.Long("Source", "sourceCode"), Destination = r.Long("Destination", "destinationCode"), TravelDate = date,
                SeatStructure = new JsonObject
                {
                    ["code"] = "200", ["message"] = (Seats(bus).Count() - taken.Count) + " seats available",
                    ["layerCount"] = (bool)bus["Upper"] ? "2" : "1",
                    // one entry per deck: the seat map's size the app draws from
                    ["columnsList"] = new JsonArray(Seats(bus).Select(x => x.Layer).Distinct().Select(_ => (JsonNode)(int)bus["Columns"]).ToArray()),
                    ["rowsList"] = new JsonArray(Seats(bus).Select(x => x.Layer).Distinct().Select(_ => (JsonNode)(int)bus["Rows"]).ToArray()),
                    ["boardingPoints"] = new JsonArray(Items(bus["BoardingPoints"]).Select(p => (JsonNode)new JsonObject
                    {
                        ["code"] = p["code"].ToString(), ["name"] = (string)p["name"], ["time"] = dep.AddMinutes((int)p["Minutes"]),
                        ["address"] = (string)p["address"], ["landMark"] = (string)p["landMark"], ["contactNumber"] = (string)p["contactNumber"]
                    }).ToArray()),
                    ["busMapStructure"] = new JsonObject { ["lower"] = Layer(1), ["upper"] = Layer(2) }
                }
            };
        }

        private static object GetPassenger(ApiState s, Req r)
        {
            var mobile = Mobile(r.Str("CustomerMobileNo"));
            var last = s.Bookings.LastOrDefault(b => b.Mobile == mobile && b.Confirmed);
            var customer = s.FindCustomer(mobile);
            if (last == null && customer == null)
            {
                // nothing known: the app then keeps the agent's address as the customer's
                throw new Refuse("No saved passengers for this mobile number");
            }
            return new
            {
                CustomerId = long.Parse((string)customer?["CustomerId"] ?? "0"), CustomerEmailId = last?.Email ?? (string)customer?["EmailId"] ?? "",
                Address = last?.Address ?? "", City = last?.City ?? "", Pincode = last?.Pincode ?? "",
                PassengerDetails = last?.Passengers.Select(p => new
                {
                    PassengerName = Req.Scalar(Req.Find(p, "PassengerName")), PassengerGender = Req.Scalar(Req.Find(p, "PassengerGender")),
                    PassengerAge = Req.Scalar(Req.Find(p, "PassengerAge")), // the suggestion the app lists and matches a pick by
                    PassengerInfo = Req.Scalar(Req.Find(p, "PassengerName")) + " (" + Req.Scalar(Req.Find(p, "PassengerAge")) + ")"
                }).ToList() ?? new()
            };
        }

        /// <summary>Holds the chosen seats for 10 minutes; the fare is the server's, from the seat map.</summary>
        private static object TentBooking(ApiState s, Req r)
        {
            var bus = Bus(s, Need(r.Str("scheduleCode"), "Bus"));
            var clientDate = Need(r.Str("TravelDate"), "Travel date");
            var date = ParseDate(clientDate);
            if (Departure(bus, date) <= DateTime.Now)
            {
                throw new Refuse("This bus has already left");
            }
            var mobile = Mobile(r.Str("CustomerMobileNo"));
            var passengers = (r.Node("CustomerDetails") as JsonArray ?? r.Node("CustomerName") as JsonArray)?.OfType<JsonObject>().ToList();
            if (passengers == null || passengers.Count == 0)
            {
                throw new Refuse("Please add the passenger details");
            }
            if (r.Num("SeatCount") > 0 && (int)r.Num("SeatCount") != passengers.Count)
            {
                throw new Refuse("Passenger count does not match the selected seats");
            }
            var maxSeats = Req.ToDouble(Req.Scalar(bus["operatorDetails"]["maxSeat"]));
            if (maxSeats > 0 && passengers.Count > maxSeats)
            {
                throw new Refuse("At most " + maxSeats + " seats can be booked at a time");
            }
            var seatMap = Seats(bus).ToDictionary(x => x.No, x => x.Fare);
            var taken = Taken(s, bus, date);
            var booking = new BusBookingRecord
            {
                TransactionId = s.NewId(), BlockingCode = "BLK" + ApiState.Code(2).Replace("-", ""), Bus = bus, TravelDate = date,
                ClientTravelDate = clientDate, Mobile = mobile, Email = r.Str("CustomerEmail"), Address = r.Str("CustomerAddress"),
                City = r.Str("CustomerCity"), Pincode = r.Str("CustomerPincode"), BoardingPoint = r.Str("name", "BoardingName"),
                HeldUntil = DateTime.Now.AddMinutes(10)
            };
            foreach (var p in passengers)
            {
                var seat = Need(Req.Scalar(Req.Find(p, "SeatNo")), "Seat number");
                Need(Req.Scalar(Req.Find(p, "PassengerName")), "Passenger name");
                Need(Req.Scalar(Req.Find(p, "PassengerGender")), "Passenger gender");
                var age = Req.ToDouble(Req.Scalar(Req.Find(p, "PassengerAge")));
                if (age <= 0 || age > 120)
                {
                    throw new Refuse("Please enter a valid age for seat " + seat);
                }
                if (!seatMap.TryGetValue(seat, out var fare))
                {
                    throw new Refuse("Seat " + seat + " does not exist on this bus");
                }
                if (taken.Contains(seat) || booking.SeatFares.ContainsKey(seat))
                {
                    throw new Refuse("Seat " + seat + " is no longer available");
                }
                booking.SeatFares[seat] = fare;
                booking.Passengers.Add(p);
            }
            booking.CustomerName = (string)s.FindCustomer(mobile)?["CustomerName"] ?? Req.Scalar(Req.Find(passengers[0], "PassengerName"));
            s.Bookings.Add(booking);
            return new
            {
                Status = "1", Message = "Seats " + string.Join(", ", booking.SeatFares.Keys) + " held for 10 minutes",
                TransactionId = booking.TransactionId, BlockingCode = booking.BlockingCode, CancelPolicy = bus["cancellationTerms"].DeepClone(),
                TotalFare = booking.SeatFares.Values.Sum()
            };
        }

        private static BusBookingRecord Booking(ApiState s, string transactionId) =>
            s.Bookings.FirstOrDefault(b => b.TransactionId == transactionId) ?? throw new Refuse("Booking " + transactionId + " not found");

        private static object ConfirmBooking(ApiState s, Req r)
        {
            var booking = Booking(s, Need(r.Str("TransactionId"), "Transaction id"));
            if (!Same(JsonValue.Create(booking.BlockingCode), r.Str("BlockingCode")))
            {
                throw new Refuse("Invalid blocking code");
            }
            if (booking.Confirmed)
            {
                throw new Refuse("This booking is already confirmed");
            }
            if (booking.HeldUntil <= DateTime.Now)
            {
                throw new Refuse("The seat hold has expired, please select the seats again");
            }
            var credit = r.Credit();
            var fare = booking.SeatFares.Values.Sum();
            s.Charge(fare, credit);
            booking.Confirmed = true;
            booking.Credit = credit;
            booking.PnrNo = "PNR" + booking.TransactionId.Substring(booking.TransactionId.Length - 6) + Random.Shared.Next(10, 99);
            booking.TicketNo = "TKT" + booking.TransactionId;
            s.EnsureCustomer(booking.Mobile, booking.CustomerName, booking.Email);
            var bus = booking.Bus;
            var txn = s.Record(10, (bool)bus["Govt"] ? 23 : 0, booking.Mobile, booking.CustomerName, fare, credit, (string)bus["operatorName"],
                ApiState.Success, "Ticket booked: " + PlaceName(s, bus["Source"].ToString()) + " to " + PlaceName(s, bus["Destination"].ToString()),
                ("TravelDate", booking.ClientTravelDate), ("PnrNo", booking.PnrNo), ("TicketNo", booking.TicketNo),
                ("Seats", string.Join(", ", booking.SeatFares.Keys)), ("Departure", Departure(bus, booking.TravelDate).ToString("dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture)),
                ("BoardingPoint", booking.BoardingPoint));
            txn.TransactionId = booking.TransactionId;
            txn.CustomerEmail = booking.Email;
            return txn;
        }

        private static object GetCancellation(ApiState s, Req r)
        {
            var pnr = Need(r.Str("PNRNumber", "PnrNo"), "PNR number");
            var mobile = r.Str("UserName", "CustomerMobileNo");
            var booking = s.Bookings.FirstOrDefault(b => b.Confirmed && string.Equals(b.PnrNo, pnr, StringComparison.OrdinalIgnoreCase)
                                                         && (string.IsNullOrEmpty(mobile) || b.Mobile == mobile))
                          ?? throw new Refuse("No booking found for PNR " + pnr + (string.IsNullOrEmpty(mobile) ? "" : " and mobile " + mobile));
            var future = Departure(booking.Bus, booking.TravelDate) > DateTime.Now;
            return new[] { new {
                TransactionId = booking.TransactionId, TicketNo = booking.TicketNo, PnrNo = booking.PnrNo,
                TotalFare = booking.SeatFares.Where(f => !booking.Cancelled.Contains(f.Key)).Sum(f => f.Value).ToString("0.00", CultureInfo.InvariantCulture),
                Source = PlaceName(s, booking.Bus["Source"].ToString()), Destination = PlaceName(s, booking.Bus["Destination"].ToString()),
                TravelDate = booking.ClientTravelDate, OperatorName = (string)booking.Bus["operatorName"],
                TransactionStatus = ApiState.Success, TransactionInfo = future ? "Cancellable" : "Journey over",
                // the app ticks a seat for cancelling through CanApplyCancellation: every seat still booked comes unticked
                PassengerDetails = booking.Passengers.Where(p => !booking.Cancelled.Contains(Req.Scalar(Req.Find(p, "SeatNo")))).Select(p => new
                {
                    Name = Req.Scalar(Req.Find(p, "PassengerName")), CustomerName = Req.Scalar(Req.Find(p, "PassengerName")), Gender = Req.Scalar(Req.Find(p, "PassengerGender")),
                    Age = Req.Scalar(Req.Find(p, "PassengerAge")), SeatNo = Req.Scalar(Req.Find(p, "SeatNo")),
                    MobileNo = booking.Mobile, CanApplyCancellation = false
                }).ToList()
            } };
        }

        private static (BusBookingRecord Booking, List<string> Seats) CancelSeats(ApiState s, Req r)
        {
            var booking = Booking(s, Need(r.Str("TransactionId"), "Transaction id"));
            var seats = (r.Node("lstSeatNumber") as JsonArray)?.Select(Req.Scalar).Where(x => !string.IsNullOrEmpty(x)).ToList();
            if (seats == null || seats.Count == 0)
            {
                throw new Refuse("Please select the seats to cancel");
            }
            if (!booking.Confirmed || Departure(booking.Bus, booking.TravelDate) <= DateTime.Now)
            {
                throw new Refuse("This ticket can't be cancelled");
            }
            foreach (var seat in seats)
            {
                if (!booking.SeatFares.ContainsKey(seat) || booking.Cancelled.Contains(seat))
                {
                    throw new Refuse("Seat " + seat + " is not booked on this ticket");
                }
            }
            return (booking, seats);
        }

        /// <summary>The charge: 10% more than 24 hours before departure, 25% after.</summary>
        private static object TentCancellation(ApiState s, Req r)
        {
            var (booking, seats) = CancelSeats(s, r);
            var rate = Departure(booking.Bus, booking.TravelDate) - DateTime.Now > TimeSpan.FromHours(24) ? 0.10 : 0.25;
            var details = seats.Select(seat =>
            {
                var charge = Math.Round(booking.SeatFares[seat] * rate, 2);
                booking.QuotedCharges[seat] = charge;
                return new { SeatNo = seat, SeatFare = booking.SeatFares[seat], CancellationCharge = charge };
            }).ToList();
            var refund = details.Sum(d => d.SeatFare - d.CancellationCharge);
            return new
            {
                TransactionId = booking.TransactionId, TicketNo = booking.TicketNo, PnrNo = booking.PnrNo, CancelDetails = details,
                TransactionStatus = ApiState.Pending,
                TransactionInfo = string.Format(CultureInfo.InvariantCulture, "Cancellation charge Rs. {0:0.00}, refund Rs. {1:0.00}", details.Sum(d => d.CancellationCharge), refund)
            };
        }

        private static object ConfirmCancellation(ApiState s, Req r)
        {
            var (booking, seats) = CancelSeats(s, r);
            if (seats.Any(seat => !booking.QuotedCharges.ContainsKey(seat)))
            {
                throw new Refuse("Please check the cancellation charges first");
            }
            var charges = seats.Sum(seat => booking.QuotedCharges[seat]);
            var refund = seats.Sum(seat => booking.SeatFares[seat]) - charges;
            foreach (var seat in seats)
            {
                booking.Cancelled.Add(seat);
            }
            if (!booking.Credit)
            {
                s.Balance += (decimal)refund;
            }
            var original = s.Transactions.FirstOrDefault(t => t.TransactionId == booking.TransactionId);
            var all = booking.Cancelled.Count == booking.SeatFares.Count;
            if (original != null)
            {
                original.TransactionInfo = all ? "Ticket cancelled" : "Seats cancelled: " + string.Join(", ", booking.Cancelled);
                if (all) original.TransactionStatus = ApiState.Failed;
            }
            return s.Record(10, (bool)booking.Bus["Govt"] ? 23 : 0, booking.Mobile, booking.CustomerName, refund, booking.Credit, (string)booking.Bus["operatorName"], ApiState.Success,
                string.Format(CultureInfo.InvariantCulture, "Cancelled seats {0}; refund Rs. {1:0.00} after charges Rs. {2:0.00}", string.Join(", ", seats), refund, charges),
                ("PnrNo", booking.PnrNo), ("TicketNo", booking.TicketNo), ("CancelledSeats", string.Join(", ", seats)));
        }

        #endregion

        #region Astrology

        private static JsonObject AstroProduct(ApiState s, string id) =>
            Items(s.Seed["Products"]["astro_vision"]).FirstOrDefault(p => Same(p["ProdId"], id)) ?? throw new Refuse("Please select a report");

        private static object AstrologyLanguages(ApiState s, Req r)
        {
            var product = AstroProduct(s, Need(r.Str("ProdId"), "Report"));
            var offered = ((string)product["Language"]).Split(',').Select(x => x.Trim()).ToList();
            return new
            {
                Language = Items(s.Seed["Astrology"]["Languages"]).Where(l => offered.Contains((string)l["LangName"])).ToList(),
                ChartStyle = s.Seed["Astrology"]["Charts"]
            };
        }

        private static string Person(ApiState s, JsonNode p, string who)
        {
            var name = Need(Req.Scalar(Req.Find(p, "Name")), who + " name");
            Need(Req.Scalar(Req.Find(p, "Gender")), who + " gender");
            var dob = ParseDate(Need(Req.Scalar(Req.Find(p, "Dob")), who + " date of birth"));
            if (dob.Date > DateTime.Today)
            {
                throw new Refuse(who + " date of birth can't be in the future");
            }
            var tob = Need(Req.Scalar(Req.Find(p, "Tob")), who + " time of birth");
            var pob = Need(Req.Scalar(Req.Find(p, "Pob")), who + " place of birth");
            if (!Items(s.Seed["Astrology"]["Cities"]).Any(c => Same(c["PlaceName"], pob)))
            {
                throw new Refuse("Please select the place of birth from the list");
            }
            return string.Format(CultureInfo.InvariantCulture, "{0}, born {1:dd-MM-yyyy} {2} at {3}", name, dob, tob, pob);
        }

        /// <summary>The report is ordered (pending) until GetReport fetches it.</summary>
        private static object PayAstrology(ApiState s, Req r)
        {
            var first = r.Node("Astrology") ?? throw new Refuse("Please enter the birth details");
            var product = AstroProduct(s, Need(Req.Scalar(Req.Find(first, "ProdId")), "Report"));
            var mobile = Mobile(Req.Scalar(Req.Find(first, "MobileNumber")));
            var person1 = Person(s, first, "Customer");
            string person2 = null;
            if ((string)product["InputType"] == "2")
            {
                person2 = Person(s, r.Node("Astrology1") ?? throw new Refuse("Please enter the second person's birth details"), "Partner");
            }
            var lang = Items(s.Seed["Astrology"]["Languages"]).FirstOrDefault(l => Same(l["LangId"], Req.Scalar(Req.Find(first, "LngId"))))
                       ?? throw new Refuse("Please select the language");
            var chart = Items(s.Seed["Astrology"]["Charts"]).FirstOrDefault(c => Same(c["ChartId"], Req.Scalar(Req.Find(first, "ChartId"))))
                        ?? throw new Refuse("Please select the chart style");
            var name = Req.Scalar(Req.Find(first, "Name"));
            var email = Email(Req.Scalar(Req.Find(first, "Email")), false);
            var amount = (double)product["CustomerPrice"];
            var credit = r.Credit(first);
            s.Charge(amount, credit);
            s.EnsureCustomer(mobile, name, email);
            var txn = s.Record(9, (int)Req.ToDouble((string)product["InputType"]), mobile, name, amount, credit, (string)product["ProdName"],
                ApiState.Pending, "Report is being prepared", ("Person", person1), ("Partner", person2),
                ("Language", (string)lang["LangName"]), ("Chart", (string)chart["ChartName"]));
            // an .html page: the app opens only values its link pattern knows (a name.ext of 3+ letters with more after it)
            txn.AdditionalInfo.Add(new Info { FieldName = "DownloadUrl", FieldValue = s.BaseAddress + "/files/astro-" + txn.TransactionId + ".html" });
            txn.CustomerEmail = email;
            return txn;
        }

        private static Txn AstroTxn(ApiState s, Req r)
        {
            var txn = s.FindTxn(Need(r.Str("TransactionId"), "Transaction id"));
            return txn.ServiceType == 9 ? txn : throw new Refuse("Transaction " + txn.TransactionId + " is not an astrology order");
        }

        private static object GetReport(ApiState s, Req r)
        {
            var txn = AstroTxn(s, r);
            if (txn.TransactionStatus == ApiState.Failed)
            {
                throw new Refuse("This order was cancelled");
            }
            if (txn.TransactionStatus == ApiState.Pending)
            {
                var text = new StringBuilder()
                    .AppendLine(txn.OperatorName + " - order " + txn.TransactionId)
                    .AppendLine("Customer: " + txn.Extra("Person"));
                if (txn.Extra("Partner") != null) text.AppendLine("Partner: " + txn.Extra("Partner"));
                text.AppendLine("Language: " + txn.Extra("Language") + ", chart: " + txn.Extra("Chart"))
                    .AppendLine("Generated " + DateTime.Now.ToString("dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture));
                s.AddFile("astro-" + txn.TransactionId + ".html", Encoding.UTF8.GetBytes("<html><body><pre>" + System.Net.WebUtility.HtmlEncode(text.ToString()) + "</pre></body></html>"), "text/html");
                txn.TransactionStatus = ApiState.Success;
                txn.TransactionInfo = "Report ready";
            }
            return txn;
        }

        private static object CancelReport(ApiState s, Req r)
        {
            var txn = AstroTxn(s, r);
            if (txn.TransactionStatus != ApiState.Pending)
            {
                throw new Refuse(txn.TransactionStatus == ApiState.Success ? "The report is already generated and can't be cancelled" : "This order is already cancelled");
            }
            txn.TransactionStatus = ApiState.Failed;
            txn.TransactionInfo = "Order Cancelled";
            if (txn.PaymentType == 0)
            {
                s.Balance += (decimal)txn.TransactionAmount;
            }
            return txn;
        }

        #endregion

        #region Classifieds

        private static object SubCategories(ApiState s, Req r)
        {
            var id = (int)r.Num("Id", "CategoryId");
            return Items(s.Seed["Classifieds"]["SubCategories"]).Where(x => id == 0 || (int)x["CategoryId"] == id).ToList();
        }

        private static object GetAds(ApiState s, Req r)
        {
            var category = (int)r.Num("SelectedClassifiedCategory", "CategoryId");
            var sub = (int)r.Num("SelectedClassifiedSubCategory", "SubCategoryId");
            var city = (int)r.Num("SelectedClassifiedCity", "CityId");
            var low = r.Num("LowerValue");
            var high = r.Num("UpperValue");
            var mine = r.Num("IsMyAd") == 1;
            return s.Ads.OfType<JsonObject>()
                .Where(a => category == 0 || Same(a["CategoryId"], category.ToString(CultureInfo.InvariantCulture)))
                .Where(a => sub == 0 || Same(a["SubCategoryId"], sub.ToString(CultureInfo.InvariantCulture)))
                .Where(a => city == 0 || Same(a["CityId"], city.ToString(CultureInfo.InvariantCulture)))
                .Where(a => (double)a["Price"] >= low && (high <= 0 || (double)a["Price"] <= high))
                .Where(a => !mine || (bool?)a["PostedByAgent"] == true)
                .OrderByDescending(a => (string)a["TransactionDate"]).ToList();
        }

        /// <summary>FieldValues[i] answers the category's Fields[i]; the first is the product name.</summary>
        private static object PostAd(ApiState s, Req r)
        {
            var category = Items(s.Seed["Classifieds"]["Categories"]).FirstOrDefault(c => Same(c["CategoryId"], r.Str("CategoryId")))
                           ?? throw new Refuse("Please select a category");
            var sub = Items(s.Seed["Classifieds"]["SubCategories"]).FirstOrDefault(c => Same(c["SubCategoryId"], r.Str("SubCategoryId")) && Same(c["CategoryId"], r.Str("CategoryId")))
                      ?? throw new Refuse("Please select a sub category");
            var city = Items(s.Seed["Classifieds"]["Cities"]).FirstOrDefault(c => Same(c["CityId"], r.Str("CityId")))
                       ?? throw new Refuse("Please select a city");
            var fields = Items(category["Fields"]).ToList();
            var values = (r.Node("FieldValues") as JsonArray)?.Select(Req.Scalar).ToList() ?? new List<string>();
            if (values.Count < fields.Count)
            {
                throw new Refuse("Please fill all the fields");
            }
            string Field(string name) => fields.FindIndex(f => ((string)f["FieldName"]).Contains(name, StringComparison.OrdinalIgnoreCase)) is var i && i >= 0 ? values[i] : "";
            for (int i = 0; i < fields.Count; i++)
            {
                Need(values[i], (string)fields[i]["FieldName"]);
                if (Same(fields[i]["FieldType"], "Number") && !double.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                {
                    throw new Refuse((string)fields[i]["FieldName"] + " must be a number");
                }
            }
            var images = (r.Node("Images") as JsonArray)?.Select(Req.Scalar).Where(x => !string.IsNullOrEmpty(x)).ToList() ?? new List<string>();
            if (images.Count == 0)
            {
                throw new Refuse("Please add at least one photo");
            }
            var mobile = Mobile(r.Str("CustomerMobileNo"));
            var name = NameOf(s, mobile, r.Str("CustomerName"));
            var charges = r.Num("Charges");
            if (charges > 0)
            {
                s.Charge(charges, false);
            }
            var adId = s.NewId();
            var urls = new JsonArray();
            for (int i = 0; i < images.Count; i++)
            {
                try { urls.Add(s.AddFile("ad-" + adId + "-" + (i + 1) + ".jpg", Convert.FromBase64String(images[i]), "image/jpeg")); }
                catch (FormatException) { throw new Refuse("Photo " + (i + 1) + " could not be read"); }
            }
            var price = Req.ToDouble(Field("Price"));
            string[] adTypes = { "Sell", "Buy", "Rent/Lease" };
            var ad = new JsonObject
            {
                ["AdId"] = adId, ["CategoryId"] = category["CategoryId"].ToString(), ["SubCategoryId"] = sub["SubCategoryId"].ToString(),
                ["CityId"] = city["CityId"].ToString(), ["CategoryName"] = (string)category["CategoryName"],
                ["SubCategoryName"] = (string)sub["SubCategoryName"], ["CityName"] = (string)city["CityName"],
                ["ProductName"] = values[0], ["ProductDescription"] = Field("Description"), ["Quantity"] = Field("Quantity"),
                ["ProductPrice"] = ((long)price).ToString(CultureInfo.InvariantCulture), ["Price"] = price,
                ["PriceType"] = fields.Any(f => ((string)f["FieldName"]).Contains("Price Type")) ? Field("Price Type") : "Default",
                ["AdType"] = adTypes[Math.Clamp((int)r.Num("AdType"), 0, 2)], ["Img"] = urls,
                ["CustomerName"] = name, ["CustomerMobileNo"] = mobile, ["CustomerEmailId"] = r.Str("CustomerEmailId") ?? "",
                ["TransactionDate"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                ["ViewsCount"] = 0, ["AdStatus"] = "Active", ["PostedByAgent"] = true
            };
            s.Ads.Add(ad);
            s.EnsureCustomer(mobile, name, r.Str("CustomerEmailId"));
            return s.Record(7, 0, mobile, name, charges, false, (string)category["CategoryName"], ApiState.Success,
                "Ad posted: " + values[0], ("Category", (string)category["CategoryName"]), ("City", (string)city["CityName"]));
        }

        #endregion
    }
}
