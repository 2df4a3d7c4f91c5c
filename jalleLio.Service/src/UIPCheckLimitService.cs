/*
 * Specializes the static posting helpers for UPILimit entity replies only.
 */
using jalleLio.Domain.Entities;

namespace jalleLio.Service
{
    public class UIPCheckLimitService:GenericService<UPILimit>
    {
        public UIPCheckLimitService()
        {
        }
    }
}
