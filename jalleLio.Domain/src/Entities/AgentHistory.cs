/*
 * Entity for one entry in an agent's transaction history: customer, service, status, amounts,
 * payment details, timestamps, a list of extra field rows and display flags. Most properties read
 * and write through the base Get and Set. StrRating and StrPaymentType instead build display text
 * from other properties each time they are read.
 */
using System;
using System.Collections.Generic;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class AgentHistory :BaseEfEntity
    {
        public string NameShortCut { get { return Get<string>(); } set { Set(value); } }
        public bool CanShowFullDetails { get { return Get<bool>(); } set { Set(value); } }
        public string OperatorName { get { return Get<string>(); } set { Set(value); } }
        public string NameShortCutColor { get { return Get<string>(); } set { Set(value); } }
        public string Description { get { return Get<string>(); } set { Set(value); } }
        public bool IsFullDetail { get { return Get<bool>(); } set { Set(value); } }
        public string CustomerMobileNo { get { return Get<string>(); } set { Set(value); } }
        public string Rating { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Returns an empty string when Rating is null or empty, otherwise appends a suffix, so "4"
        /// gives "4 Star Service". The text always comes from Rating, not from a value passed to
        /// the setter.
        /// </summary>
        public string StrRating { get { if (string.IsNullOrEmpty(Rating)) { return string.Empty; } return Rating + " Star Service"; } set { Set(value); } }
        /// <summary>
        /// Empty when PaymentType is null. A value of 0 gives "UPI" and any other value gives
        /// "Credit", followed by TransactionAmount with two decimals and the current culture's
        /// group separators. For example, type 0 and 1250.5 give "UPI - Rs. 1,250.50" under an
        /// English culture.
        /// </summary>
        public string StrPaymentType { get { if (PaymentType == null) { return string.Empty; } string PayMode = PaymentType == 0 ? "UPI" : "Credit"; return PayMode + " - Rs. " + string.Format("{0:N2}", Convert.ToDecimal(TransactionAmount)); } set { Set(value); } }
        public string Color { get { return Get<string>(); } set { Set(value); } }
        public string CustomerName { get { return Get<string>(); } set { Set(value); } }
        public string NameAndMobileNo { get { return Get<string>(); } set { Set(value); } }
        public string CustomerId { get { return Get<string>(); } set { Set(value); } }
        public string TransactionId { get { return Get<string>(); } set { Set(value); } }
        public string ServiceName { get { return Get<string>(); } set { Set(value); } }
        public string TransactionStatus { get { return Get<string>(); } set { Set(value); } }
        public string TransactionInfo { get { return Get<string>(); } set { Set(value); } }
        public long TransactionInfoId { get { return Get<long>(); } set { Set(value); } }
        public string TransactionTs { get { return Get<string>(); } set { Set(value); } }
        public double TransactionAmount { get { return Get<double>(); } set { Set(value); } }
        public int? PaymentType { get { return Get<int?>(); } set { Set(value); } }
        public string ImageUrl { get { return Get<string>(); } set { Set(value); } }
        public string UpdatedTs { get { return Get<string>(); } set { Set(value); } }
        public double Amount { get { return Get<double>(); } set { Set(value); } }
        public bool IsCredit { get { return Get<bool>(); } set { Set(value); } }
        public bool IsChecked { get { return Get<bool>(); } set { Set(value); } }
        public string PaymentName { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Each AdditionalInfo row in this list decides on its own, from its FieldValue, whether it
        /// is visible.
        /// </summary>
        public List<AdditionalInfo> AdditionalInfo { get { return Get<List<AdditionalInfo>>(); } set { Set(value); } }
    }
}
