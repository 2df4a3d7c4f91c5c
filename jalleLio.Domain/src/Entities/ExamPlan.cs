/*
 * Describes a plan by id, name, cost and description, each stored by name through the base class's
 * Get and Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class ExamPlan : BaseEfEntity
    {
        public long PlanId
        {
            get { return Get<long>(nameof(PlanId)); }
            set { Set(value, nameof(PlanId)); }
        }

        public string PlanName
        {
            get { return Get<string>(nameof(PlanName)); }
            set { Set(value, nameof(PlanName)); }
        }

        /// <summary>
        /// A plain double with no range rule, so zero or negative costs are accepted here.
        /// </summary>
        public double PlanCost
        {
            get { return Get<double>(nameof(PlanCost)); }
            set { Set(value, nameof(PlanCost)); }
        }

        public string Description
        {
            get { return Get<string>(nameof(Description)); }
            set { Set(value, nameof(Description)); }
        }

    }
}
