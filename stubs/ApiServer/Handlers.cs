// Stand-in for the app's backend API server (not available here): dispatch by prefix/method, the session check,
// and the app_server, tb_request (trade-balance top-ups), pay_money and agent-inbox calls.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ApiServer
{
    public static partial class Handlers
    {
        public const string OtherDevice = "Your account is logged into some other device, please login again";

        /// <summary>Prefixes of the BBPS services and the History.ServiceType each records.</summary>
        private static readonly Dictionary<string, int> BbpsTypes = new Dictionary<string, int>
        {
            ["ibill"] = 18, ["postpaid_bills"] = 19, ["broadband_bills"] = 20, ["landline_bills"] = 21, ["water_tax"] = 22
        };

        #region Dispatch

        public static object Dispatch(ApiState s, Req r)
        {
            var m = r.Method;
            if (r.Authorization.Length > 0 && !r.Authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                throw new Refuse("Unauthorized");
            }
            if (m == "Login") return Login(s, r);
            if (m == "PerformTxnValidation") return CardValidation(s, r);
            CheckSession(s, r);
            var p = r.Prefix.ToLowerInvariant();
            switch (m)
            {
                // app_server
                case "GetServiceList": return s.Seed["Services"];
                case "TbBalance": return new { UserId = (string)s.Agent["UserId"], Balance = s.Balance.ToString("0.00", CultureInfo.InvariantCulture) };
                case "GetCustomer": return GetCustomer(s, r);
                case "Operators": return Operators(s, r);
                case "GetCircle": return s.Seed["Circles"];
                case "HistoryList": return HistoryList(s, r);
                case "GetServiceUrl": return ServiceUrl(s, r);
                case "PaymoneyApp": return MoneyTransfer(s, r);
                // trade-balance top-ups
                case "CheckLimit": return new[] { new { TransactionAmount = UpiRemaining(s).ToString("0", CultureInfo.InvariantCulture) } };
                case "GetRefNo": return CardRefNo(s, r);
                case "Payment": return CardPayment(s, r);
                case "CheckStatus" when p == "agent_request":
                case "PayCheckStatus": return CustomerHistory(s, FindRequest(s, r.Str("TransactionId")));
                case "CheckStatus": return s.FindTxn(Need(r.Str("TransactionId"), "Transaction id"));
                // agent inbox and the customer-side requests
                case "AgentHistory": return AgentHistory(s, r);
                case "RequestStatus": return RequestStatus(s, r);
                case "CancelReason": return ((JsonArray)s.Seed["CancelReasons"]).Select(x => new { Reason = (string)x }).ToList();
                case "PaymentRequest": return PaymentRequest(s, r);
                case "RequestHistory": return s.Requests.OfType<JsonObject>().Where(q => Same(q["CustomerId"], Req.Scalar(Req.Get(r.Credential, "CustomerId"))))
                    .Select(q => CustomerHistory(s, q)).ToList();
                case "ServiceRequest": return ServiceRequest(s, r);
                case "GetAgentList": return AgentList(s, r);
                // catalogues
                case "GetPlan": return p == "recharge" ? Plans(s, r) : s.Seed["Exam"]["Plans"];
                case "GetRegion": return s.Seed["Regions"];
                case "GetBiller": return Billers(s, r);
                case "FetchBill": return FetchBill(s, r);
                case "GetProduct": return Products(s, p);
                case "GetMedium": return s.Seed["Exam"]["Mediums"];
                case "EmailVerify": return EmailVerify(s, r);
                case "GetCategory": return p == "classifieds" ? s.Seed["Classifieds"]["Categories"] : ExamCategories(s, r);
                case "GetExam": return ExamList(s, r);
                case "GetSubject": return SubjectList(s, r);
                case "GetCity": return p == "astro_vision" ? s.Seed["Astrology"]["Cities"] : p == "classifieds" ? s.Seed["Classifieds"]["Cities"] : s.Seed["Bus"]["Cities"];
                case "GetLang": return AstrologyLanguages(s, r);
                case "GetSubCategory": return SubCategories(s, r);
                case "GetAd": return GetAds(s, r);
                case "GetType": return s.Seed["Support"]["Types"];
                case "GetClassification": return s.Seed["Support"]["Classifications"];
                // bus and astrology
                case "GetBus": return GetBus(s, r);
                case "GetSeat": return GetSeat(s, r);
                case "GetPassenger": return GetPassenger(s, r);
                case "TentBooking": return TentBooking(s, r);
                case "ConfirmBooking": return ConfirmBooking(s, r);
                case "GetCancellation": return GetCancellation(s, r);
                case "TentCancellation": return TentCancellation(s, r);
                case "ConfirmCancellation": return ConfirmCancellation(s, r);
                case "GetReport": return GetReport(s, r);
                case "CancelReport": return CancelReport(s, r);
                case "Pay": return Pay(s, r, p);
            }
            throw new Refuse("Unknown method: " + (r.Prefix.Length > 0 ? r.Prefix + "/" : "") + m);
        }

        /// <summary>
        /// Every /Pay by its prefix; a bare "/Pay" (the app's lookup of the prefix failed) by the shape of its body.
        /// </summary>
        private static object Pay(ApiState s, Req r, string p)
        {
            if (BbpsTypes.ContainsKey(p) || (p == "" && r.Node("BillerId") != null)) return PayBbps(s, r, p);
            switch (p)
            {
                case "recharge": return PayRecharge(s, r);
                case "bill_payment": return PayBill(s, r);
                case "eb_bill": return PayEb(s, r);
                case "antivirus": return PayAntivirus(s, r);
                case "govt_exam": return PayExam(s, r);
                case "astro_vision": return PayAstrology(s, r);
                case "classifieds": return PostAd(s, r);
                case "im_secure": return PayImSecure(s, r);
                case "support_ticket": return PayTicket(s, r);
                case "tb_request": return UpiTopUp(s, r);
                case "customer_request": return CustomerPay(s, r);
            }
            if (r.Node("SearchValues") != null) return PayBill(s, r);
            if (r.Node("EbBillPayment") != null) return PayEb(s, r);
            if (r.Node("antivirus") != null) return PayAntivirus(s, r);
            if (r.Node("Astrology") != null) return PayAstrology(s, r);
            if (r.Node("FieldValues") != null) return PostAd(s, r);
            if (r.Node("parms") != null) return PayImSecure(s, r);
            if (r.Node("getData") != null) return PayTicket(s, r);
            if (r.Node("OperatorCode") != null) return PayRecharge(s, r);
            if (r.Node("Pay") != null) return UpiTopUp(s, r);
            if (r.Positional().Count >= 15) return PayExam(s, r);
            throw new Refuse("Service not available, please try again later");
        }

        /// <summary>
        /// An agent call must carry the live SessionId; one that a later Login replaced gets the message the app
        /// checks for. The customer-side calls (CustomerId instead of UserId) are not checked.
        /// </summary>
        private static void CheckSession(ApiState s, Req r)
        {
            if (r.Credential == null)
            {
                throw new Refuse("Session expired, please login again");
            }
            if (r.UserId == null && Req.Get(r.Credential, "CustomerId") != null)
            {
                return;
            }
            if (!string.Equals(r.UserId, (string)s.Agent["UserId"], StringComparison.OrdinalIgnoreCase))
            {
                throw new Refuse("Invalid user, please login again");
            }
            if (r.SessionId != s.CurrentSession)
            {
                throw new Refuse(s.ReplacedSessions.Contains(r.SessionId ?? "") ? OtherDevice : "Session expired, please login again");
            }
        }

        #endregion

        #region Shared checks

        internal static string Need(string value, string label)
        {
            if (string.IsNullOrWhiteSpace(value) || value == "0" && label.EndsWith("id", StringComparison.OrdinalIgnoreCase))
            {
                throw new Refuse(label + " is required");
            }
            return value.Trim();
        }

        internal static string Mobile(string value)
        {
            value = Need(value, "Customer mobile number");
            if (value.Length != 10 || !value.All(char.IsDigit))
            {
                throw new Refuse("Please enter a valid 10 digit mobile number");
            }
            return value;
        }

        internal static string NameOf(ApiState s, string mobile, string name)
        {
            name = string.IsNullOrWhiteSpace(name) ? (string)s.FindCustomer(mobile)?["CustomerName"] : name.Trim();
            return Need(name, "Customer name");
        }

        internal static DateTime ParseDate(string value)
        {
            string[] formats = { "dd-MM-yyyy", "dd/MM/yyyy", "yyyy-MM-dd", "dd-MMM-yyyy", "yyyy-MM-ddTHH:mm:ss", "o" };
            if (DateTime.TryParseExact(value, formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var d)
                || DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d))
            {
                return d;
            }
            throw new Refuse("Invalid date: " + value);
        }

        private static IEnumerable<JsonObject> Items(JsonNode list) => ((JsonArray)list).OfType<JsonObject>();

        private static bool Same(JsonNode node, string value) => string.Equals(Req.Scalar(node), value, StringComparison.OrdinalIgnoreCase);

        #endregion

        #region app_server

        private static object Login(ApiState s, Req r)
        {
            var user = r.Node("User") ?? r.Body;
            var userId = Req.Scalar(Req.Find(user, "UserId"));
            var password = Req.Scalar(Req.Find(user, "Password"));
            if (string.IsNullOrWhiteSpace(userId) || string.IsNullOrEmpty(password))
            {
                throw new Refuse("Please enter the user id and password");
            }
            if (!string.Equals(userId.Trim(), (string)s.Agent["UserId"], StringComparison.OrdinalIgnoreCase) || password != (string)s.Agent["Password"])
            {
                throw new Refuse("Invalid user id or password");
            }
            if (s.CurrentSession != null)
            {
                s.ReplacedSessions.Add(s.CurrentSession);
            }
            s.CurrentSession = Guid.NewGuid().ToString("N");
            var reply = (JsonObject)s.Agent.DeepClone();
            reply.Remove("Password");
            reply.Remove("Balance");
            reply["SessionID"] = s.CurrentSession;
            r.OkMessage = "Welcome " + (string)s.Agent["Name"];
            return reply;
        }

        private static object GetCustomer(ApiState s, Req r)
        {
            var mobile = r.Str("CustomerMobileNo", "MobileNo", "MobileNumber", "Mobile", "CustomerMobile", "customerMobileNum", "UserName")
                         ?? r.Positional().FirstOrDefault();
            mobile = Mobile(mobile);
            var customer = s.FindCustomer(mobile);
            if (customer == null)
            {
                // The app enables the name entry only when Result is null.
                throw new Refuse("New customer, please enter the name");
            }
            r.OkMessage = "Customer found";
            return new
            {
                CustomerId = (string)customer["CustomerId"], CustomerName = (string)customer["CustomerName"], MobileNo = mobile,
                Name = (string)customer["CustomerName"], EmailId = (string)customer["EmailId"], CustomerRefId = (string)customer["CustomerId"],
                Message = r.OkMessage
            };
        }

        private static object Operators(ApiState s, Req r)
        {
            var bill = r.Node("SubService") != null;
            var sub = (int)r.Num("SubService", "ServiceSubType");
            var kind = bill ? (sub == 2 ? "landline" : "postpaid") : (sub == 2 ? "dth" : "prepaid");
            return s.Seed["Operators"][kind];
        }

        private static object HistoryList(ApiState s, Req r)
        {
            var type = (int)r.Num("ServiceType");
            var from = r.Str("FromDate");
            var to = r.Str("ToDate");
            var mobile = r.Str("CustomerMobileNo", "MobileNo") ?? "";
            var fromDate = string.IsNullOrEmpty(from) ? DateTime.MinValue : ParseDate(from).AddMinutes(-1);
            var toDate = string.IsNullOrEmpty(to) ? DateTime.MaxValue : ParseDate(to);
            if (toDate.TimeOfDay == TimeSpan.Zero) toDate = toDate.AddDays(1);
            toDate = toDate == DateTime.MaxValue ? toDate : toDate.AddMinutes(1);
            return s.Transactions
                .Where(t => type == 0 || (t.ServiceType == 10 && t.ServiceSubType == 23 ? 23 : t.ServiceType) == type)
                .Where(t => t.TransactionTs >= fromDate && t.TransactionTs <= toDate)
                .Where(t => mobile.Length == 0 || t.CustomerMobileNo == mobile)
                .OrderByDescending(t => t.TransactionTs).ToList();
        }

        private static object ServiceUrl(ApiState s, Req r)
        {
            var endPoint = Need(r.Str("EndPoint"), "Service end point").ToLowerInvariant();
            var url = (string)s.Seed["ServiceUrls"][endPoint] ?? throw new Refuse("Service not available for " + endPoint);
            return new { URL = url };
        }

        private static object MoneyTransfer(ApiState s, Req r)
        {
            var id = Need(r.Str("SolrivikID"), "Agent id");
            if (id != (string)s.Agent["SolrivikId"])
            {
                throw new Refuse("Agent id does not match the signed-in agent");
            }
            r.OkMessage = (string)s.Seed["ServiceUrls"]["pay_money"] + Uri.EscapeDataString(id);
            return new { CustomerId = id, CustomerName = (string)s.Agent["Name"], Message = r.OkMessage };
        }

        #endregion

        #region Trade-balance top-ups (UPI and card terminal): money from outside payment networks

        private static double UpiRemaining(ApiState s)
        {
            var used = s.Transactions.Where(t => t.ServiceType == 6 && t.TransactionStatus == ApiState.Success && t.TransactionTs.Date == DateTime.Today)
                .Sum(t => t.TransactionAmount);
            return Math.Max(0, (double)s.Seed["UpiDailyLimit"] - used);
        }

        private static object UpiTopUp(ApiState s, Req r)
        {
            var name = Need(r.Str("CustomerName"), "Payer name");
            var upiId = Need(r.Str("CustomerId", "UpiId"), "UPI id");
            if (!upiId.Contains('@'))
            {
                throw new Refuse("Please enter a valid UPI id");
            }
            var amount = r.Num("TransactionAmount", "Amount");
            if (amount <= 0)
            {
                throw new Refuse("Please enter a valid amount");
            }
            if (amount > UpiRemaining(s))
            {
                throw new Refuse("Amount exceeds your UPI limit of Rs. " + UpiRemaining(s).ToString("0", CultureInfo.InvariantCulture) + " for today");
            }
            var txn = s.Record(6, 0, (string)s.Agent["MobileNo"], name, amount, false, "UPI", ApiState.Pending,
                "Collect request sent to " + upiId + ", awaiting payment");
            txn.CustomerId = upiId;
            txn.Description = r.Str("Description") ?? "";
            return txn;
        }

        private static object CardRefNo(ApiState s, Req r)
        {
            var txn = s.Record(17, 0, (string)s.Agent["MobileNo"], (string)s.Agent["Name"], 0, false, "Card Swiping", ApiState.Pending,
                "Waiting for the card terminal");
            return new { TransactionRefNo = txn.TransactionId };
        }

        /// <summary>
        /// The card terminal's report, (BillingRefNum, RequestData, terminal response): the terminal is the payment
        /// device, so its reply for this reference settles the top-up (Response.ResponseCode 0 approved) or declines it.
        /// Answered in the app's Payment shape (AdditionalInfo is a text there).
        /// </summary>
        private static object CardPayment(ApiState s, Req r)
        {
            var values = r.Positional();
            var refNo = Need(r.Str("BillingRefNum") ?? values.FirstOrDefault(), "Billing reference number");
            var txn = s.Transactions.FirstOrDefault(t => t.TransactionId == refNo && t.ServiceType == 17)
                      ?? throw new Refuse("Unknown billing reference " + refNo);
            JsonNode reply = null;
            try { reply = JsonNode.Parse(r.Str("ResponseData") ?? values.ElementAtOrDefault(2) ?? ""); } catch (JsonException) { }
            if (txn.TransactionStatus == ApiState.Pending)
            {
                var amount = Req.ToDouble(Req.Scalar(Req.Find(reply, "PaymentAmount")));
                if (amount > 0) txn.TransactionAmount = amount;
                if (Req.Scalar(Req.Find(reply, "ResponseCode")) == "0" && Req.Scalar(Req.Find(reply, "BillingRefNo")) == refNo)
                {
                    txn.PaidByNetwork = true;
                }
                s.SettleTopUp(txn);
            }
            if (txn.TransactionStatus != ApiState.Success)
            {
                txn.TransactionStatus = ApiState.Failed;
                txn.TransactionInfo = "Card payment declined (terminal: " + (Req.Scalar(Req.Find(reply, "ResponseMsg")) ?? "no reply") + ")";
            }
            return new { txn.TransactionId, txn.TransactionTs, txn.CustomerMobileNo, txn.CustomerName, txn.CustomerRefId, txn.TransactionAmount,
                txn.ServiceType, txn.ServiceSubType, txn.PaymentType, txn.OperatorName, txn.TransactionStatus, txn.TransactionInfo };
        }

        /// <summary>The card network's validation of a pending terminal transaction: declined unless paid.</summary>
        private static object CardValidation(ApiState s, Req r)
        {
            var refNo = Need(r.Str("TxnRef"), "Transaction reference");
            var txn = s.Transactions.FirstOrDefault(t => t.TransactionId == refNo && t.ServiceType == 17);
            if (txn == null || !txn.PaidByNetwork)
            {
                throw new Refuse("Transaction " + refNo + " declined");
            }
            if (txn.TransactionAmount <= 0)
            {
                txn.TransactionAmount = r.Num("Amount") / 100;
            }
            s.SettleTopUp(txn);
            return new { TxnId = refNo, TxnAmtPaise = ((long)(txn.TransactionAmount * 100)).ToString(CultureInfo.InvariantCulture) };
        }

        #endregion

        #region Agent inbox (customer requests)

        private static JsonObject FindRequest(ApiState s, string id) =>
            s.Requests.OfType<JsonObject>().FirstOrDefault(q => (string)q["TransactionId"] == id) ?? throw new Refuse("Request " + id + " not found");

        private static object AgentHistory(ApiState s, Req r)
        {
            var from = r.Str("FromDate");
            var to = r.Str("ToDate");
            var search = r.Str("SearchText") ?? "";
            var fromDate = string.IsNullOrEmpty(from) ? DateTime.MinValue : ParseDate(from).Date;
            var toDate = string.IsNullOrEmpty(to) ? DateTime.MaxValue : ParseDate(to).Date.AddDays(1);
            r.OkMessage = "Success";
            return s.Requests.OfType<JsonObject>()
                .Where(q => { var ts = ParseDate((string)q["TransactionTs"]); return ts >= fromDate && ts < toDate; })
                .Where(q => search.Length == 0 || ((string)q["CustomerName"]).Contains(search, StringComparison.OrdinalIgnoreCase) || ((string)q["CustomerMobileNo"]).Contains(search))
                .Select(q =>
                {
                    var row = (JsonObject)q.DeepClone();
                    row["TransactionInfo"] = ApiState.StageTexts[(int)q["TransactionInfoId"]];
                    var amount = Req.ToDouble(Req.Scalar(q["TransactionAmount"]));
                    row["AdditionalInfo"] = amount > 0
                        ? new JsonArray(new JsonObject { ["FieldName"] = "Amount in Rs.", ["FieldValue"] = amount.ToString("0.00", CultureInfo.InvariantCulture) })
                        : new JsonArray();
                    return row;
                }).ToList();
        }

        /// <summary>Agent: 1 accept, 2 initiate, 4 complete, 7/13/14 reject; customer: cancel (Nature 6).</summary>
        private static object RequestStatus(ApiState s, Req r)
        {
            var request = FindRequest(s, r.Str("TransactionId", "RequestId"));
            var stage = (int)request["TransactionInfoId"];
            var status = r.Node("stausObj") != null ? (int)r.Num("Status") : (int)r.Num("Nature");
            var open = stage < 4 || stage == 8 || stage == 9 || stage == 10;
            if (!open)
            {
                throw new Refuse("This request is closed: " + ApiState.StageTexts[stage]);
            }
            switch (status)
            {
                case 1 when stage == 0:
                case 2 when stage == 1 || stage == 9 || stage == 10:
                case 6:
                case 7 when stage == 0:
                case 13:
                case 14:
                    break;
                case 4 when stage == 8:
                    break;
                case 4:
                    throw new Refuse("Payment has not been received for this request yet");
                default:
                    throw new Refuse("This action is not allowed while the request is '" + ApiState.StageTexts[stage] + "'");
            }
            s.SetRequestStage(request, status);
            var description = r.Str("Description");
            if (!string.IsNullOrEmpty(description)) request["Description"] = description;
            r.OkMessage = "Request " + request["TransactionId"] + ": " + ApiState.StageTexts[status];
            return new[] { CustomerHistory(s, request) };
        }

        /// <summary>Credit: the agent pays, the request is paid at once. UPI: a collect request that the payment network settles.</summary>
        private static object PaymentRequest(ApiState s, Req r)
        {
            var request = FindRequest(s, r.Str("TransactionId"));
            var stage = (int)request["TransactionInfoId"];
            if (stage != 1 && stage != 2 && stage != 9 && stage != 10)
            {
                throw new Refuse("Please accept the request before asking for payment");
            }
            var amount = r.Num("Amount", "TransactionAmount");
            if (amount <= 0)
            {
                throw new Refuse("Please enter the amount");
            }
            var credit = r.Num("PaymentType") == 1;
            request["TransactionAmount"] = amount;
            request["Amount"] = amount;
            request["PaymentType"] = credit ? 1 : 0;
            s.SetRequestStage(request, credit ? 8 : 3);
            r.OkMessage = credit ? "Credit payment recorded" : "Payment request sent to the customer";
            return new[] { CustomerHistory(s, request) };
        }

        private static object CustomerHistory(ApiState s, JsonObject q)
        {
            return new
            {
                CustomerId = (string)q["CustomerId"], TransactionId = (string)q["TransactionId"], ServiceName = (string)q["ServiceName"],
                OperatorName = (string)q["ServiceName"], TransactionStatus = (string)q["TransactionStatus"] ?? ApiState.Pending,
                TransactionInfo = ApiState.StageTexts[(int)q["TransactionInfoId"]], TransactionInfoId = q["TransactionInfoId"].ToString(),
                TransactionTs = (string)q["TransactionTs"], TransactionAmount = Req.ToDouble(Req.Scalar(q["TransactionAmount"])),
                PaymentType = (int?)q["PaymentType"] ?? 0, Description = (string)q["Description"],
                AgentShopName = (string)s.Agent["ShopName"], AgentMobileNo = (string)s.Agent["MobileNo"], AgentId = (string)s.Agent["SolrivikId"]
            };
        }

        private static object ServiceRequest(ApiState s, Req r)
        {
            var customerId = Req.Scalar(Req.Get(r.Credential, "CustomerId"));
            var customer = s.Customers.OfType<JsonObject>().FirstOrDefault(c => (string)c["CustomerId"] == customerId)
                           ?? throw new Refuse("Unknown customer");
            var request = new JsonObject
            {
                ["TransactionId"] = s.NewId(), ["ServiceName"] = Need(r.Str("ServiceName"), "Service"), ["CustomerId"] = customerId,
                ["CustomerName"] = (string)customer["CustomerName"], ["CustomerMobileNo"] = (string)customer["MobileNo"],
                ["TransactionAmount"] = 0, ["PaymentType"] = null, ["Description"] = "",
                ["TransactionTs"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
            };
            s.SetRequestStage(request, 0);
            s.Requests.Add(request);
            r.OkMessage = "Your request has been sent to the agent";
            return new[] { CustomerHistory(s, request) };
        }

        /// <summary>The customer pays a UPI payment request: stays awaiting the payment network.</summary>
        private static object CustomerPay(ApiState s, Req r)
        {
            var request = FindRequest(s, r.Str("TransactionId"));
            if ((int)request["TransactionInfoId"] != 3)
            {
                throw new Refuse("No payment is awaited for this request");
            }
            var upi = Need(r.Str("Description"), "UPI address");
            request["Description"] = upi;
            r.OkMessage = "Collect request sent to " + upi;
            return CustomerHistory(s, request);
        }

        private static object AgentList(ApiState s, Req r)
        {
            var lat = r.Num("Latitude");
            var lng = r.Num("Longitude");
            r.OkMessage = "Success";
            return Items(s.Seed["Agents"]).Select(a =>
            {
                var row = (JsonObject)a.DeepClone();
                var dLat = (double)a["Lat"] - lat;
                var dLng = (double)a["Long"] - lng;
                row["Distance"] = Math.Round(Math.Sqrt(dLat * dLat + dLng * dLng) * 111, 2);
                return row;
            }).OrderBy(a => (double)a["Distance"]).ToList();
        }

        #endregion
    }
}
