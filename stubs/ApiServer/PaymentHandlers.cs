// Stand-in for the app's backend API server (not available here): catalogues and payments of recharge, bill
// payment, electricity, BBPS, antivirus, government exams, IMSecure and support tickets.
using System.Globalization;
using System.Text.Json.Nodes;

namespace ApiServer
{
    public static partial class Handlers
    {
        #region Recharge and bill payment

        private static object Plans(ApiState s, Req r)
        {
            var op = r.Str("OperatorName") ?? "";
            var circle = r.Str("CircleName") ?? "";
            return Items(s.Seed["Plans"])
                .Where(x => Same(x["OperatorName"], op) && (circle.Length == 0 || Same(x["CircleName"], circle) || Same(x["CircleName"], "All")))
                .ToList();
        }

        private static JsonObject Operator(ApiState s, string kind, string code) =>
            Items(s.Seed["Operators"][kind]).FirstOrDefault(o => Same(o["OperatorCode"], code))
            ?? throw new Refuse("Please select a valid operator");

        private static object PayRecharge(ApiState s, Req r)
        {
            var sub = (int)r.Num("ServiceSubType");
            sub = sub == 2 ? 2 : 1;
            var mobile = Mobile(r.Str("CustomerMobileNo"));
            var name = NameOf(s, mobile, r.Str("CustomerName"));
            var op = Operator(s, sub == 2 ? "dth" : "prepaid", Need(r.Str("OperatorCode"), "Operator"));
            var subscriber = r.Str("RCusId");
            if (sub == 2)
            {
                subscriber = Need(subscriber == "0" ? null : subscriber, "DTH subscriber id");
            }
            var amount = r.Num("TransactionAmount");
            s.Charge(amount, r.Credit());
            s.EnsureCustomer(mobile, name);
            return s.Record(2, sub, mobile, name, amount, r.Credit(), (string)op["OperatorName"], ApiState.Success,
                (sub == 2 ? "DTH" : "Mobile") + " recharge successful",
                ("RCusId", sub == 2 ? subscriber : null), ("OpTransNo", "OP" + s.NewId()));
        }

        private static object PayBill(ApiState s, Req r)
        {
            var sub = (int)r.Num("SubService", "ServiceSubType") == 2 ? 2 : 1;
            // A landline bill carries the landline number (8 to 10 digits, the STD code apart).
            var mobile = sub == 1 ? Mobile(r.Str("CustomerNumber", "CustomerMobileNo")) : Need(r.Str("CustomerNumber", "CustomerMobileNo"), "Landline number");
            if (sub == 2 && (mobile.Length < 8 || mobile.Length > 10 || !mobile.All(char.IsDigit)))
            {
                throw new Refuse("Please enter a valid landline number");
            }
            var name = NameOf(s, mobile, r.Str("CustomerName"));
            var op = Operator(s, sub == 2 ? "landline" : "postpaid", Need(r.Str("OperatorCode"), "Operator"));
            var std = r.Str("StdCode");
            if (sub == 2 && (string.IsNullOrEmpty(std) || std == "0000"))
            {
                throw new Refuse("STD code is required for a landline bill");
            }
            var amount = r.Num("RechargeAmount", "TransactionAmount");
            var credit = r.Credit();
            s.Charge(amount, credit);
            if (sub == 1) s.EnsureCustomer(mobile, name);
            return s.Record(1, sub, mobile, name, amount, credit, (string)op["OperatorName"], ApiState.Success,
                (sub == 2 ? "Landline" : "Postpaid") + " bill paid",
                ("BcoaNo", r.Str("BillerId")), ("STD Code", sub == 2 ? std : null), ("OpTransNo", "OP" + s.NewId()));
        }

        private static object PayEb(ApiState s, Req r)
        {
            var mobile = Mobile(r.Str("CustomerMobileNo"));
            var name = NameOf(s, mobile, r.Str("CustomerName"));
            var serviceNo = Need(r.Str("EbServiceNo"), "EB service number");
            var regionId = Need(r.Str("RegionId"), "Region");
            var region = Items(s.Seed["Regions"]).FirstOrDefault(x => Same(x["RegionId"], regionId)) ?? throw new Refuse("Please select a valid region");
            var amount = r.Num("Amount", "TransactionAmount");
            var credit = r.Credit();
            s.Charge(amount, credit);
            s.EnsureCustomer(mobile, name);
            return s.Record(3, (int)r.Num("SubType", "ServiceSubType"), mobile, name, amount, credit, "Electricity Board", ApiState.Success,
                "EB bill paid", ("EbServiceNo", serviceNo), ("RegionName", (string)region["RegionName"]), ("DueDate", r.Str("DueDate")),
                ("OpTransNo", "EB" + s.NewId()));
        }

        #endregion

        #region BBPS

        private static object Billers(ApiState s, Req r)
        {
            var type = (int)r.Num("ServiceType");
            var list = Items(s.Seed["Billers"]).Where(b => (int)b["ServiceType"] == type).ToList();
            return list.Count > 0 ? list : Items(s.Seed["Billers"]).ToList();
        }

        private static JsonObject Biller(ApiState s, string id) =>
            Items(s.Seed["Billers"]).FirstOrDefault(b => Same(b["BillerId"], id)) ?? throw new Refuse("Please select a valid biller");

        private static object FetchBill(ApiState s, Req r)
        {
            var biller = Biller(s, Need(r.Str("BillerId"), "Biller"));
            var value = Need(r.Str("ParamValue"), (string)biller["ParamName"] ?? "Consumer number");
            var bill = Items(s.Seed["Bills"]).FirstOrDefault(b => Same(b["BillerId"], (string)biller["BillerId"]) && Same(b["ParamValue"], value)
                                                                 && !s.PaidBills.Contains((string)b["BillerId"] + "|" + value))
                       ?? throw new Refuse("No pending bill found for " + (string)biller["ParamName"] + " " + value);
            var fetchId = s.NewId();
            s.FetchedBills[fetchId] = bill;
            return new
            {
                ConsumerName = (string)bill["ConsumerName"], DueDate = (string)bill["DueDate"], TransactionId = fetchId,
                TransactionRefId = "BR" + fetchId, TransactionAmount = (double)bill["Amount"]
            };
        }

        /// <summary>TransactionType 1: the agent typed the amount; 0: pays the bill FetchBill returned.</summary>
        private static object PayBbps(ApiState s, Req r, string prefix)
        {
            var type = BbpsTypes.TryGetValue(prefix, out var t) ? t : (int)r.Num("ServiceType");
            var mobile = Mobile(r.Str("CustomerMobileNo"));
            var name = NameOf(s, mobile, r.Str("CustomerName"));
            var biller = Biller(s, Need(r.Str("BillerId"), "Biller"));
            var value = Need(r.Str("ParamValue"), (string)biller["ParamName"] ?? "Consumer number");
            var amount = r.Num("TransactionAmount");
            string dueDate = r.Str("DueDate");
            string billKey = null;
            if (r.Num("TransactionType") != 1)
            {
                var fetchId = Need(r.Str("TransactionId"), "Fetched bill (fetch the bill first)");
                if (!s.FetchedBills.TryGetValue(fetchId, out var bill) || !Same(bill["BillerId"], (string)biller["BillerId"]))
                {
                    throw new Refuse("Please fetch the bill before paying");
                }
                billKey = (string)bill["BillerId"] + "|" + (string)bill["ParamValue"];
                if (s.PaidBills.Contains(billKey))
                {
                    throw new Refuse("This bill is already paid");
                }
                amount = (double)bill["Amount"];
                dueDate = (string)bill["DueDate"];
            }
            var credit = r.Credit();
            s.Charge(amount, credit);
            if (billKey != null)
            {
                s.PaidBills.Add(billKey);
            }
            s.EnsureCustomer(mobile, name);
            return s.Record(type, (int)r.Num("ServiceSubType"), mobile, name, amount, credit, (string)biller["BillerName"], ApiState.Success,
                "Bill paid to " + (string)biller["BillerName"], ((string)biller["ParamName"] ?? "Consumer No", value),
                ((string)biller["ParamName1"], r.Str("ParamValue1")), ("DueDate", dueDate), ("OpTransNo", "BB" + s.NewId()));
        }

        #endregion

        #region Antivirus, IMSecure, support ticket

        private static object Products(ApiState s, string prefix)
        {
            var key = prefix == "" ? "antivirus" : prefix;
            return s.Seed["Products"][key] ?? throw new Refuse("No products for " + prefix);
        }

        private static JsonObject Product(ApiState s, string kind, string id) =>
            Items(s.Seed["Products"][kind]).FirstOrDefault(x => Same(x["ProdId"], id)) ?? throw new Refuse("Please select a product");

        private static string Email(string email, bool required)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return required ? throw new Refuse("Customer email is required") : null;
            }
            email = email.Trim();
            var at = email.IndexOf('@');
            if (at < 1 || email.LastIndexOf('.') < at)
            {
                throw new Refuse("Please enter a valid email id");
            }
            return email;
        }

        private static object PayAntivirus(ApiState s, Req r)
        {
            var mobile = Mobile(r.Str("customerMobileNum", "CustomerMobileNo"));
            var name = NameOf(s, mobile, r.Str("customerName"));
            var email = Email(r.Str("customerEmail"), true);
            var product = Product(s, "antivirus", Need(r.Str("productId", "ProdId"), "Product"));
            var amount = (double)product["CustomerPrice"];
            var credit = r.Credit();
            s.Charge(amount, credit);
            s.EnsureCustomer(mobile, name, email);
            var key = ApiState.Code(4);
            var txn = s.Record(4, 0, mobile, name, amount, credit, (string)product["ProdName"], ApiState.Success,
                "Licence key sent to " + email, ("LicenseKey", key), ("CustomerEmail", email));
            txn.LicenseKey = key;
            txn.CustomerEmail = email;
            return txn;
        }

        private static object PayImSecure(ApiState s, Req r)
        {
            var mobile = Mobile(r.Str("CustomerMobileNo"));
            var name = NameOf(s, mobile, r.Str("CustomerName"));
            var email = Email(r.Str("CustomerEmail"), false);
            var product = Product(s, "im_secure", Need(r.Str("ProductId", "ProdId"), "Product"));
            var amount = Req.ToDouble((string)product["CustomerPrice"]);
            var credit = r.Credit();
            s.Charge(amount, credit);
            s.EnsureCustomer(mobile, name, email);
            var key = ApiState.Code(4);
            var txn = s.Record(8, 0, mobile, name, amount, credit, (string)product["ProdName"], ApiState.Success,
                "IMSecure activated", ("LicenseKey", key), ("CustomerEmail", email));
            txn.LicenseKey = key;
            txn.CustomerEmail = email;
            return txn;
        }

        private static object PayTicket(ApiState s, Req r)
        {
            var type = Items(s.Seed["Support"]["Types"]).FirstOrDefault(x => Same(x["TicketId"], r.Str("TicketId")))
                       ?? throw new Refuse("Please select the ticket type");
            var service = Items(s.Seed["Support"]["Classifications"]).FirstOrDefault(x => Same(x["ServiceId"], r.Str("ServiceId")))
                          ?? throw new Refuse("Please select the service");
            var description = Need(r.Str("Description"), "Description");
            var mobile = r.Str("CustomerMobileNo");
            mobile = string.IsNullOrEmpty(mobile) ? (string)s.Agent["MobileNo"] : Mobile(mobile);
            var image = r.Str("Image");
            string imageUrl = null;
            if (!string.IsNullOrEmpty(image))
            {
                try { imageUrl = s.AddFile("ticket-" + s.NewId() + ".jpg", Convert.FromBase64String(image), "image/jpeg"); }
                catch (FormatException) { throw new Refuse("The attached image could not be read"); }
            }
            return s.Record(11, 0, mobile, (string)s.Agent["Name"], 0, false, (string)service["ServiceName"], ApiState.Pending,
                "Ticket raised: " + (string)type["TicketType"] + " - " + description, ("Attachment", imageUrl));
        }

        #endregion

        #region Government exams (positional ItemRequest values)

        private static JsonObject ExamPlan(ApiState s, string id) =>
            Items(s.Seed["Exam"]["Plans"]).FirstOrDefault(x => Same(x["PlanId"], id)) ?? throw new Refuse("Please select a plan");

        private static object EmailVerify(ApiState s, Req r)
        {
            var email = Email(r.Positional().FirstOrDefault(v => v != null && v.Contains('@')) ?? r.Positional().FirstOrDefault(), true);
            var known = s.Students.Any(x => Same(x, email));
            return new { ResultStatus = known ? 2 : 1, ResultMsg = known ? "Existing student: choose an upgrade plan" : "New student" };
        }

        private static object ExamCategories(ApiState s, Req r)
        {
            var plan = ExamPlan(s, r.Positional().FirstOrDefault());
            return Items(s.Seed["Exam"]["Categories"]).Where(c => c["PlanIds"] == null || ((JsonArray)c["PlanIds"]).Any(p => Same(p, (string)plan["PlanId"].ToString())))
                .Select(c => new { CategoryId = (int)c["CategoryId"], CategoryName = (string)c["CategoryName"] }).ToList();
        }

        private static object ExamList(ApiState s, Req r)
        {
            var v = r.Positional();
            var category = v.ElementAtOrDefault(1);
            return Items(s.Seed["Exam"]["Exams"]).Where(e => Same(e["CategoryId"], category))
                .Select(e => new { ExamId = (int)e["ExamId"], ExamName = (string)e["ExamName"] }).ToList();
        }

        private static object SubjectList(ApiState s, Req r)
        {
            var exam = r.Positional().ElementAtOrDefault(2);
            return Items(s.Seed["Exam"]["Subjects"]).Where(e => Same(e["ExamId"], exam))
                .Select(e => new { SubjectId = (int)e["SubjectId"], SubjectName = (string)e["SubjectName"] }).ToList();
        }

        /// <summary>
        /// 18 values: mobile, name, customerId, email, studentPassword, PlanId, PlanName, CategoryId, CategoryName,
        /// ExamId, ExamName, SubjectId, SubjectName, MediumId, PlanCost, ServiceType, sub type (1 new, 2 upgrade), credit.
        /// </summary>
        private static object PayExam(ApiState s, Req r)
        {
            var v = r.Positional();
            if (v.Count < 18)
            {
                throw new Refuse("Incomplete exam application");
            }
            var upgrade = v[16] == "2";
            var email = Email(v[3], true);
            // The upgrade form asks for the email only (mobile, name and password come empty): the customer
            // recorded under that email, if any, gives the mobile and name.
            var byEmail = upgrade && string.IsNullOrEmpty(v[0]);
            var customer = byEmail ? s.Customers.OfType<JsonObject>().FirstOrDefault(c => Same(c["EmailId"], email)) : null;
            var mobile = byEmail ? (string)customer?["MobileNo"] ?? "" : Mobile(v[0]);
            var name = byEmail ? (string)customer?["CustomerName"] ?? "" : NameOf(s, mobile, v[1]);
            if (!upgrade && Need(v[4], "Student password").Length < 6)
            {
                throw new Refuse("The student password must have at least 6 characters");
            }
            var plan = ExamPlan(s, v[5]);
            var category = Items(s.Seed["Exam"]["Categories"]).FirstOrDefault(c => Same(c["CategoryId"], v[7])) ?? throw new Refuse("Please select a category");
            var exam = Items(s.Seed["Exam"]["Exams"]).FirstOrDefault(e => Same(e["ExamId"], v[9]) && Same(e["CategoryId"], v[7]))
                       ?? throw new Refuse("Please select an exam");
            var subject = Items(s.Seed["Exam"]["Subjects"]).FirstOrDefault(x => Same(x["SubjectId"], v[11]) && Same(x["ExamId"], v[9]));
            if (((string)plan["PlanName"]).Contains("One Subject", StringComparison.OrdinalIgnoreCase) && subject == null)
            {
                throw new Refuse("Please select a subject for the One Subject plan");
            }
            var medium = Items(s.Seed["Exam"]["Mediums"]).FirstOrDefault(m => Same(m["MediumId"], v[13])) ?? throw new Refuse("Please select a medium");
            var known = s.Students.Any(x => Same(x, email));
            if (upgrade && !known)
            {
                throw new Refuse("No student is registered with " + email + "; choose a new plan");
            }
            if (!upgrade && known)
            {
                throw new Refuse("A student is already registered with " + email + "; choose an upgrade plan");
            }
            var amount = (double)plan["PlanCost"];
            var credit = v[17] == "1";
            s.Charge(amount, credit);
            if (!known)
            {
                s.Students.Add(email);
            }
            if (mobile.Length > 0) s.EnsureCustomer(mobile, name, email);
            var txn = s.Record(5, upgrade ? 2 : 1, mobile, name, amount, credit, (string)plan["PlanName"], ApiState.Success,
                (upgrade ? "Plan upgraded" : "Student registered") + ", login details sent to " + email,
                ("Plan", (string)plan["PlanName"]), ("Category", (string)category["CategoryName"]), ("Exam", (string)exam["ExamName"]),
                ("Subject", (string)subject?["SubjectName"]), ("Medium", (string)medium["MediumName"]), ("CustomerEmail", email));
            txn.CustomerEmail = email;
            return txn;
        }

        #endregion
    }
}
