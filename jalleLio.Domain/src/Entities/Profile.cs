/*
 * Holds a user's profile: a full name alongside first and last names, a mobile number and an email
 * ID, all as text through the base Get and Set accessors.
 */
using Newtonsoft.Json;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class Profile : BaseEfEntity
    {
        public string Name { get => Get<string>(); set => Set(value); }
        public string FirstName { get => Get<string>(); set => Set(value); }
        public string LastName { get => Get<string>(); set => Set(value); }
        public string MobileNumber { get => Get<string>(); set => Set(value); }
        public string EmailID { get => Get<string>(); set => Set(value); }
    }
}
