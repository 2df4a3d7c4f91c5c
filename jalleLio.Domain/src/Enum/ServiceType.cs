/*
 * Byte-backed service kinds: All to SupportTicket take 0 to 11 in order, EBInstantPay is set to 18
 * so the five members after it take 19 to 23, and None sits at 255. Every later member is an alias
 * reusing one of those numbers, so comparisons, switches and stored bytes can't tell an alias from
 * its target, and Enum.ToString may return any name that shares a value.
 */
using System;
using System.ComponentModel;

namespace jalleLio.Domain.Enum
{
    public enum ServiceType : byte
    {
        [Description("All")]
        All,

        [Description("BillPayment")]
        BillPayment,
        [Description("All Recharge")]
        AllRecharge,
        [Description("EB Bill Payment")]
        EBBillPayment,
        [Description("Antivirus")]
        Antivirus,
        [Description("Govt Job Exam")]
        GovtJobExam,
        [Description("UPI Payment")]
        UPIPayment,
        [Description("Classifieds")]
        Classifieds,
        [Description("ImSecure")]
        ImSecure,
        [Description("Astrology")]
        Astrology,
        [Description("Bus Booking")]
        BusBooking,
        [Description("Support Ticket")]
        SupportTicket,
        /// <summary>
        /// The explicit 18 leaves 12 to 17 unused and restarts implicit numbering, so Postpaid is
        /// 19.
        /// </summary>
        [Description("EB Instant Pay")]
        EBInstantPay = 18,
        [Description("Postpaid Bills")]
        Postpaid,
        [Description("Broadband Bills")]
        Broadband,
        [Description("Landline Bills")]
        Landline,
        [Description("Water Tax")]
        WaterTax,
        [Description("Govt Bus Booking")]
        GovtBusBooking,

        /// <summary>
        /// Not a service: no service chosen yet.
        /// </summary>
        None = 255,

        // Other spellings that pages and view models use; each is the number of the member it
        // names, so every spelling means the same service.
        Q = All,
        BillPayments = BillPayment,
        /// <summary>
        /// MobilePostpaid equals BillPayment, 1, not Postpaid, 19.
        /// </summary>
        MobilePostpaid = BillPayment,
        Recharge = AllRecharge,
        GARVANEX = AllRecharge,
        DTH = AllRecharge,
        EbBillPayment = EBBillPayment,
        GovtJob = GovtJobExam,
        Govt_Job_Exam_Apply = GovtJobExam,
        ClassifiedAds = Classifieds,
        Imsecure = ImSecure,
        IMSecure = ImSecure,
        NormalBus = BusBooking,
        Support = SupportTicket,
        Ticket = SupportTicket,
        SolrivikFinalize = SupportTicket,
        /// <summary>
        /// Four spellings map to 18; eBInstantPay and EbInstantPay differ only by letter case.
        /// </summary>
        EBBill = EBInstantPay,
        EBInstant = EBInstantPay,
        eBInstantPay = EBInstantPay,
        EbInstantPay = EBInstantPay,
        PostPaid = Postpaid,
        BroadBand = Broadband,
        LandLine = Landline,
        GovtBus = GovtBusBooking,
    }
}
