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
        /// Set to 18, leaving a gap after SupportTicket; the following members count on from 19.
        /// </summary>
        [Description("EB Instant Pay")]
        EBInstantPay = 18,
        /// <summary>
        /// Postpaid is 19, Broadband 20, Landline 21, WaterTax 22, GovtBusBooking 23.
        /// </summary>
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
    }
}
