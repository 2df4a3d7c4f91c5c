/*
 * Carries a numeric result status and a message text, both stored by name through the base class's
 * Get and Set, and nothing here interprets the status code.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class EmailVerify : BaseEfEntity
    {
        public int ResultStatus
        {
            get
            {

                return Get<int>(nameof(ResultStatus));
            }

            set
            {

                Set(value, nameof(ResultStatus));
            }
        }

        public string ResultMsg
        {
            get
            {

                return Get<string>(nameof(ResultMsg));
            }

            set
            {

                Set(value, nameof(ResultMsg));
            }
        }


    }
}
