/*
 * Records a service payment: customer contact and reference, transaction identifier, operator,
 * status, info, timestamp, amount, numeric service, sub-service and payment type codes, and
 * free-text additional info.
 */
using System;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class Payment : BaseEfEntity
    {
        public string CustomerMobileNo { get => Get<string>(); set => Set(value); }
        public string CustomerName { get => Get<string>(); set => Set(value); }
        public string CustomerRefId { get => Get<string>(); set => Set(value); }
        public string TransactionId { get => Get<string>(); set => Set(value); }
        public string OperatorName { get => Get<string>(); set => Set(value); }
        public string TransactionStatus { get => Get<string>(); set => Set(value); }
        public string TransactionInfo { get => Get<string>(); set => Set(value); }
        public DateTime TransactionTs { get => Get<DateTime>(); set => Set(value); }
        /// <summary>
        /// The amount is a whole int, so a value such as 99.5 from Pay's double amount loses its
        /// fraction on conversion.
        /// </summary>
        public int TransactionAmount { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// These type codes are int, while Recharge holds the same-named values as long, so copying
        /// them from Recharge needs a narrowing cast.
        /// </summary>
        public int ServiceType { get => Get<int>(); set => Set(value); }
        public int ServiceSubType { get => Get<int>(); set => Set(value); }
        public int PaymentType { get => Get<int>(); set => Set(value); }
        public string AdditionalInfo { get => Get<string>(); set => Set(value); }
    }
}
