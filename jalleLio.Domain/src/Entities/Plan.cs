/*
 * Describes one recharge plan for an operator and circle: plan type, recharge type, amount,
 * talktime, validity, data size, and short and long descriptions. Only Amount is numeric, as a
 * double. Talktime, validity and data size stay text, so comparing or sorting by them needs
 * parsing first.
 */
using Zendabex.Entity;
using Newtonsoft.Json;

namespace jalleLio.Domain.Entities
{
    public class Plan : BaseEfEntity
    {
        public string PlanType { get => Get<string>(); set => Set(value); }
        public string OperatorName { get => Get<string>(); set => Set(value); }
        public string CircleName { get => Get<string>(); set => Set(value); }
        public string RechargeType { get => Get<string>(); set => Set(value); }
        public double Amount { get => Get<double>(); set => Set(value); }
        public string Talktime { get => Get<string>(); set => Set(value); }
        public string Validity { get => Get<string>(); set => Set(value); }
        public string DataSize { get => Get<string>(); set => Set(value); }
        public string ShortDesc { get => Get<string>(); set => Set(value); }
        public string LongDesc { get => Get<string>(); set => Set(value); }
    }
}
