// Stand-in for the app's backend API server (not available here): the in-memory state, seeded from seed.json
// (agent, services, catalogues, customers, requests), plus the transactions, bookings and files the calls create.
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace ApiServer
{
    /// <summary>
    /// Holds the server's in-memory state, read from the seed file with every "{base}" replaced by
    /// the server address; seeded requests and ads get timestamps counted back from now by their
    /// DaysAgo, which is then removed. Transaction ids come from one counter that starts at today's
    /// yyMMdd date times 10000 and counts up. Handlers change the state through these helpers while
    /// ApiServerHost holds a lock on this object, and MarkTopUpPaid takes the same lock. Charge
    /// rejects an amount of zero or less, and a cash charge above the balance, with Refuse. A
    /// top-up adds to Balance only once it has a positive amount and is marked paid, and only while
    /// it is not yet Success.
    /// </summary>
    public class ApiState
    {
        #region Status strings (the client lower-cases TransactionStatus and compares with Constant.*Status)

        public const string Success = "success";
        public const string Pending = "pending";
        public const string Failed = "failed";

        #endregion

        #region Fields

        private long nextId;

        public JsonObject Seed { get; private set; }
        public string BaseAddress { get; private set; }
        public JsonObject Agent { get; private set; }
        public decimal Balance { get; set; }
        public string CurrentSession { get; set; }
        public HashSet<string> ReplacedSessions { get; } = new HashSet<string>();
        public List<Txn> Transactions { get; } = new List<Txn>();
        public List<BusBookingRecord> Bookings { get; } = new List<BusBookingRecord>();
        public Dictionary<string, JsonObject> FetchedBills { get; } = new Dictionary<string, JsonObject>();
        public HashSet<string> PaidBills { get; } = new HashSet<string>();
        public Dictionary<string, (byte[] Data, string ContentType)> Files { get; } = new Dictionary<string, (byte[], string)>();
        public JsonArray Customers => (JsonArray)Seed["Customers"];
        public JsonArray Requests => (JsonArray)Seed["Requests"];
        public JsonArray Ads => (JsonArray)Seed["Classifieds"]["Ads"];
        public JsonArray Students => (JsonArray)Seed["Exam"]["Students"];

        #endregion

        public static ApiState Load(string seedPath, string baseAddress)
        {
            var text = File.ReadAllText(seedPath).Replace("{base}", baseAddress);
            var state = new ApiState { Seed = (JsonObject)JsonNode.Parse(text, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }), BaseAddress = baseAddress };
            state.Agent = (JsonObject)state.Seed["Agent"];
            state.Balance = (decimal)state.Agent["Balance"].GetValue<double>();
            state.nextId = long.Parse(DateTime.Now.ToString("yyMMdd", CultureInfo.InvariantCulture)) * 10000;
            // Seeded requests and ads are dated relative to now, so the app's date windows find them.
            foreach (var request in state.Requests.OfType<JsonObject>())
            {
                request["TransactionTs"] = DateTime.Now.AddDays(-(int)request["DaysAgo"]).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                state.SetRequestStage(request, (int)request["TransactionInfoId"]);
                request.Remove("DaysAgo");
            }
            foreach (var ad in state.Ads.OfType<JsonObject>())
            {
                ad["TransactionDate"] = DateTime.Now.AddDays(-(int)ad["DaysAgo"]).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                ad.Remove("DaysAgo");
            }
            return state;
        }

        #region Test hook (the payment networks' part)

        /// <summary>
        /// Marks a UPI or card top-up (or an agent-inbox UPI payment request) as paid by the outside payment
        /// network: the only way UPI money comes in (a card top-up is also settled by the terminal's approval, which
        /// only a test can arrange). Only an in-process caller (a test) can do this.
        /// </summary>
        public bool MarkTopUpPaid(string transactionId)
        {
            lock (this)
            {
                var txn = Transactions.FirstOrDefault(t => t.TransactionId == transactionId && (t.ServiceType == 6 || t.ServiceType == 17));
                if (txn != null)
                {
                    txn.PaidByNetwork = true;
                    SettleTopUp(txn);
                    return true;
                }
                var request = Requests.OfType<JsonObject>().FirstOrDefault(r => (string)r["TransactionId"] == transactionId);
                if (request != null && (int)request["TransactionInfoId"] == 3)
                {
                    SetRequestStage(request, 8);
                    return true;
                }
                return false;
            }
        }

        /// <summary>Credits a top-up once it is both known (amount) and paid.</summary>
        internal void SettleTopUp(Txn txn)
        {
            if (txn.PaidByNetwork && txn.TransactionAmount > 0 && txn.TransactionStatus != Success)
            {
                txn.TransactionStatus = Success;
                txn.TransactionInfo = "Payment received, trade balance credited";
                Balance += (decimal)txn.TransactionAmount;
            }
        }

        #endregion

        #region Helpers used by the handlers

        public string NewId() => (++nextId).ToString(CultureInfo.InvariantCulture);

        public static string Code(int groups)
        {
            var chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            var sb = new StringBuilder();
            for (int g = 0; g < groups; g++)
            {
                if (g > 0) sb.Append('-');
                for (int i = 0; i < 4; i++) sb.Append(chars[Random.Shared.Next(chars.Length)]);
            }
            return sb.ToString();
        }

        /// <summary>Takes a cash amount off the trade balance; credit payments leave it alone.</summary>
        public void Charge(double amount, bool credit)
        {
            if (amount <= 0)
            {
                throw new Refuse("Please enter a valid amount");
            }
            if (!credit)
            {
                if ((decimal)amount > Balance)
                {
                    throw new Refuse(string.Format(CultureInfo.InvariantCulture,
                        "Insufficient trade balance: Rs. {0:0.00} needed, Rs. {1:0.00} available. Please top up your trade balance.", amount, Balance));
                }
                Balance -= (decimal)amount;
            }
        }

        public JsonObject FindCustomer(string mobile) =>
            Customers.OfType<JsonObject>().FirstOrDefault(c => (string)c["MobileNo"] == mobile);

        /// <summary>Finds the customer or enrols a new one under this name; returns the customer id.</summary>
        public string EnsureCustomer(string mobile, string name, string email = null)
        {
            var customer = FindCustomer(mobile);
            if (customer == null)
            {
                customer = new JsonObject
                {
                    ["MobileNo"] = mobile,
                    ["CustomerName"] = name,
                    ["CustomerId"] = (1000 + Customers.Count + 1).ToString(CultureInfo.InvariantCulture),
                    ["EmailId"] = email ?? ""
                };
                Customers.Add(customer);
            }
            else if (!string.IsNullOrEmpty(email) && string.IsNullOrEmpty((string)customer["EmailId"]))
            {
                customer["EmailId"] = email;
            }
            return (string)customer["CustomerId"];
        }

        /// <summary>Records a History row (the reply of every /Pay).</summary>
        public Txn Record(int serviceType, int subType, string mobile, string name, double amount, bool credit,
            string operatorName, string status, string info, params (string Name, string Value)[] additional)
        {
            var txn = new Txn
            {
                TransactionId = NewId(),
                TransactionTs = DateTime.Now,
                CustomerMobileNo = mobile,
                CustomerName = name,
                CustomerRefId = string.IsNullOrEmpty(mobile) ? "" : (string)FindCustomer(mobile)?["CustomerId"] ?? "",
                TransactionAmount = amount,
                ServiceType = serviceType,
                ServiceSubType = subType,
                PaymentType = credit ? 1 : 0,
                OperatorName = operatorName,
                TransactionStatus = status,
                TransactionInfo = info,
                AdditionalInfo = additional.Where(a => !string.IsNullOrEmpty(a.Value))
                    .Select(a => new Info { FieldName = a.Name, FieldValue = a.Value }).ToList()
            };
            Transactions.Add(txn);
            return txn;
        }

        public Txn FindTxn(string transactionId) =>
            Transactions.FirstOrDefault(t => t.TransactionId == transactionId)
            ?? throw new Refuse("Transaction " + transactionId + " not found");

        /// <summary>A request's stage texts, by TransactionInfoId: the app's RequestPaymentType descriptions.</summary>
        public static readonly string[] StageTexts =
        {
            "New Request", "Request Accepted", "Payment Initiated", "Payment Pending", "Request Completed",
            "Proof Pending", "Request Cancelled (By Customer)", "Request Rejected (By Agent)", "Payment Completed", "Payment Failed",
            "Payment Declined", "Request Cancelled (By Customer after Request Accepted)", "Request Cancelled (By Customer after Payment Initiated)",
            "Request Cancelled (By Agent After Request Accepted)", "Request Cancelled (By Agent after Payment Initiated)"
        };

        public void SetRequestStage(JsonObject request, int stage)
        {
            request["TransactionInfoId"] = stage;
            request["TransactionInfo"] = StageTexts[stage];
            request["TransactionStatus"] = stage == 4 || stage == 8 ? Success : stage >= 6 && stage != 8 ? Failed : Pending;
            request["UpdatedTs"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>A file handed out as a URL (report download, ad image).</summary>
        public string AddFile(string name, byte[] data, string contentType)
        {
            Files[name] = (data, contentType);
            return BaseAddress + "/files/" + name;
        }

        #endregion
    }

    /// <summary>A History row as the client reads it (History / Payment / UpiTransaction / BBPSBiller).</summary>
    public class Txn
    {
        public string TransactionId { get; set; }
        public DateTime TransactionTs { get; set; }
        public string CustomerMobileNo { get; set; }
        public string CustomerName { get; set; }
        public string CustomerRefId { get; set; }
        public string CustomerEmail { get; set; }
        public double TransactionAmount { get; set; }
        public int ServiceType { get; set; }
        public int ServiceSubType { get; set; }
        public int PaymentType { get; set; }
        public string OperatorName { get; set; }
        public string LicenseKey { get; set; }
        public string TransactionStatus { get; set; }
        public string TransactionInfo { get; set; }
        public List<Info> AdditionalInfo { get; set; } = new List<Info>();

        /// <summary>UPI top-up: the UPI id paid from (UpiTransaction.CustomerId) and its note.</summary>
        public string CustomerId { get; set; }
        public string Description { get; set; }

        [JsonIgnore] public bool PaidByNetwork { get; set; }

        public string Extra(string name) => AdditionalInfo.FirstOrDefault(a => a.FieldName == name)?.FieldValue;
    }

    public class Info
    {
        public string FieldName { get; set; }
        public string FieldValue { get; set; }
    }

    /// <summary>A bus seat hold (TentBooking) that ConfirmBooking turns into a booking.</summary>
    public class BusBookingRecord
    {
        public string TransactionId { get; set; }
        public string BlockingCode { get; set; }
        public string PnrNo { get; set; }
        public string TicketNo { get; set; }
        public JsonObject Bus { get; set; }
        public DateTime TravelDate { get; set; }
        public string ClientTravelDate { get; set; }
        public string Mobile { get; set; }
        public string CustomerName { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string Pincode { get; set; }
        public string BoardingPoint { get; set; }
        public List<JsonObject> Passengers { get; set; } = new List<JsonObject>();
        public Dictionary<string, double> SeatFares { get; set; } = new Dictionary<string, double>();
        public HashSet<string> Cancelled { get; } = new HashSet<string>();
        public Dictionary<string, double> QuotedCharges { get; } = new Dictionary<string, double>();
        public bool Confirmed { get; set; }
        public bool Credit { get; set; }
        public DateTime HeldUntil { get; set; }

        public bool Holds(string seat) => !Cancelled.Contains(seat) && (Confirmed || HeldUntil > DateTime.Now) && SeatFares.ContainsKey(seat);
    }
}
