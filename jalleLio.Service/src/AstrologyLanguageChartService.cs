/*
 * Specializes the shared API helpers for AstrologyLanguageChart entity replies.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class AstrologyLanguageChartService : GenericService<AstrologyLanguageChart>
    {
        public AstrologyLanguageChartService() { }
    }
}
