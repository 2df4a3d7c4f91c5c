// Stand-in for the card terminal's Android service (package com.pinelabs.masterapp, action
// com.pinelabs.masterapp.SERVER), which 004 binds and messages. It is a billing device: it answers every
// request DECLINED, except the next one after a test's own in-process call sets ApproveNext.
//
// Request: a message whose Obj (or Data) bundle holds "MASTERAPPREQUEST", a JSON text
//   { "Header": { "ApplicationId", "UserId", "MethodId", "VersionNo" },
//     "Detail": { "TransactionType", "BillingRefNo", "PaymentAmount" } }.
// Reply (to the request's ReplyTo, same What): a message whose Data bundle holds "MASTERAPPRESPONSE",
//   { "Header": <the request's header>,
//     "Response": { "ResponseCode": 0 approved | 1 declined | 2 invalid request, "ResponseMsg": "APPROVED" | "DECLINED" | "INVALID REQUEST: ..." },
//     "Detail": { "TransactionType", "BillingRefNo", "PaymentAmount", "ApprovalCode" (approved only) } }.
using System;
using System.Globalization;
using Android.Content;
using Android.OS;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PineLabs.MasterApp
{
    public static class PineLabTerminal
    {
        internal const string PackageName = "com.pinelabs.masterapp";
        internal const string ServiceClassName = "com.pinelabs.masterapp.MasterAppService";
        private const string ServerAction = "com.pinelabs.masterapp.SERVER";
        private const string RequestKey = "MASTERAPPREQUEST";
        private const string ResponseKey = "MASTERAPPRESPONSE";
        private const int DoTransaction = 1001;
        private const string SaleTransaction = "4001";

        private static readonly object gate = new object();
        private static readonly Random approvalCodes = new Random();
        private static bool approveNext;
        private static Messenger service;

        /// <summary>Set only by a test: the next valid sale request is approved instead of declined.</summary>
        public static bool ApproveNext
        {
            get { lock (gate) return approveNext; }
            set { lock (gate) approveNext = value; }
        }

        /// <summary>The service's binder for an intent addressed to it, else null (no such service).</summary>
        internal static IBinder OnBind(Intent intent)
        {
            if (intent.Package != PackageName || (intent.Action != null && intent.Action != ServerAction))
                return null;
            lock (gate)
                return (service ?? (service = new Messenger(new TerminalHandler()))).Binder;
        }

        private sealed class TerminalHandler : Handler
        {
            public override void HandleMessage(Message msg)
            {
                base.HandleMessage(msg);
                string request = (msg.Obj as Bundle)?.GetString(RequestKey) ?? msg.Data.GetString(RequestKey);
                string response = Answer(msg.What, request);

                if (msg.ReplyTo == null)
                    return;
                Message reply = Message.Obtain(null, msg.What, null);
                reply.Data.PutString(ResponseKey, response);
                msg.ReplyTo.Send(reply);
            }
        }

        private static string Answer(int what, string request)
        {
            JObject header = new JObject();
            JObject detail = new JObject();
            string invalid = null;
            try
            {
                JObject parsed = JObject.Parse(request ?? "");
                header = parsed["Header"] as JObject ?? header;
                detail = parsed["Detail"] as JObject ?? detail;
            }
            catch (JsonException)
            {
                invalid = "request is not JSON";
            }

            string refNo = (string)detail["BillingRefNo"];
            string amountText = (string)detail["PaymentAmount"];
            if (invalid == null && (what != DoTransaction || (string)header["MethodId"] != DoTransaction.ToString(CultureInfo.InvariantCulture)))
                invalid = "unknown method";
            else if (invalid == null && (string)detail["TransactionType"] != SaleTransaction)
                invalid = "unknown transaction type";
            else if (invalid == null && string.IsNullOrWhiteSpace(refNo))
                invalid = "no billing reference";
            else if (invalid == null && (!decimal.TryParse(amountText, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount) || amount <= 0))
                invalid = "bad amount";

            bool approved;
            lock (gate)
            {
                approved = invalid == null && approveNext;
                approveNext = false;
            }

            var outcome = new JObject
            {
                ["ResponseCode"] = invalid != null ? 2 : approved ? 0 : 1,
                ["ResponseMsg"] = invalid != null ? "INVALID REQUEST: " + invalid : approved ? "APPROVED" : "DECLINED",
            };
            var answerDetail = new JObject
            {
                ["TransactionType"] = detail["TransactionType"],
                ["BillingRefNo"] = refNo,
                ["PaymentAmount"] = amountText,
            };
            if (approved)
            {
                lock (approvalCodes)
                    answerDetail["ApprovalCode"] = approvalCodes.Next(0, 1000000).ToString("D6", CultureInfo.InvariantCulture);
            }
            Console.WriteLine("[Card terminal] sale of " + amountText + " for bill " + refNo + ": " + outcome["ResponseMsg"]);
            return new JObject { ["Header"] = header, ["Response"] = outcome, ["Detail"] = answerDetail }.ToString(Formatting.None);
        }
    }
}
