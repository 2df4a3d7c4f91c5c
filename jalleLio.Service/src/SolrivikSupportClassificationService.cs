using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    /// <summary>
    /// Binds the generic post and list helpers to SolrivikSupportClassification; adds no members.
    /// </summary>
    public class SolrivikSupportClassificationService:GenericService<SolrivikSupportClassification>
    {
        public SolrivikSupportClassificationService()
        {
        }
    }
}
