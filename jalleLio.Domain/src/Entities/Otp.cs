/*
 * Carries only a resend flag, as a plain auto-property.
 */
using Newtonsoft.Json;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class Otp : BaseEfEntity
    {
        public bool IsResend { get; set; }
    }
}
