/*
 * Request and payment status values, backed by long and numbered implicitly from 0 in declaration
 * order, so NewRequest is 0 and the last member is 14.
 */
using System;
using System.ComponentModel;

namespace jalleLio.Domain.Enum
{
    public enum RequestPaymentType : long
    {
        [Description("New Request")]
        NewRequest,

        [Description("Request Accepted")]
        RequestAccepted,

        [Description("Payment Initiated")]
        PaymentInitiated,
        
        [Description("Payment Pending")]
        PaymentPending,
        
        [Description("Request Completed")]
        RequestCompleted,  
        
        /// <summary>
        /// ProofPending is 5, RequestCancelledByCustomer 6 and RequestRejectedByAgent 7; inserting
        /// a member anywhere but the end shifts every later number.
        /// </summary>
        [Description("Proof Pending")]
        ProofPending,

        [Description("Request Cancelled (By Customer)")]
        RequestCancelledByCustomer,  
        
        [Description("Request Rejected (By Agent)")]
        RequestRejectedByAgent,

        [Description("Payment Completed")]
        PaymentCompleted,

        [Description("Payment Failed")]
        PaymentFailed,

        [Description("Payment Declined")]
        PaymentDeclined,

        /// <summary>
        /// Values 11 to 14 split cancellations by who cancelled and at which stage, while the plain
        /// customer cancellation stays at 6.
        /// </summary>
        [Description("Request Cancelled (By Customer after Request Accepted)")]
        RequestCancelledByCustomerAfterRequestAccepted,

        [Description("Request Cancelled (By Customer after Payment Initiated)")]
        RequestCancelledByCustomerAfterPaymentInitiated,

        [Description("Request Cancelled (By Agent After Request Accepted)")]
        RequestCancelledByAgentAfterRequestAccepted,

        [Description("Request Cancelled (By Agent after Payment Initiated)")]
        RequestCancelledByAgentAfterPaymentInitiated,
    }
}
