/*
 * Records one payment transaction: customer and transaction identifiers, reference number, status,
 * info text, timestamp and amount. The amount is a double here, whereas Payment holds an int and
 * Recharge a string, so moving amounts between them needs conversion.
 */
using System;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class Pay : BaseEfEntity
    {
        public string CustomerId { get => Get<string>(); set => Set(value); }
        public string TransactionId { get => Get<string>(); set => Set(value); }
        public string TransactionRefNo { get => Get<string>(); set => Set(value); }
        public string TransactionStatus { get => Get<string>(); set => Set(value); }
        public string TransactionInfo { get => Get<string>(); set => Set(value); }
        public DateTime TransactionTs { get => Get<DateTime>(); set => Set(value); }
        public double TransactionAmount { get => Get<double>(); set => Set(value); }
    }
}
