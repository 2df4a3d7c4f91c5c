/*
 * Signed-in user record holding credentials, profile and shop details, a session id and a UPI id,
 * all kept through the base Get/Set store. UserError and PasswordError are plain strings, so error
 * texts for the two credential fields live on the same object as the values.
 */
namespace jalleLio.Domain.Entities
{
    using System.ComponentModel.DataAnnotations;
    using jalleLio.Resources.ErrorMessageResources;
    using Zendabex.Entity;

    public class User : BaseEfEntity
    {
        /// <summary>
        /// Required rejects null, empty and whitespace-only values, so an unfilled user id fails
        /// validation.
        /// </summary>
        [Required(ErrorMessageResourceName = "UserNameRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string UserId
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// Same Required rule as UserId; no length or pattern rule applies to the password.
        /// </summary>
        [Required(ErrorMessageResourceName = "PasswordRequired", ErrorMessageResourceType = typeof(ErrorMessage))]
        public string Password
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string SolrivikId
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string Name
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string MobileNo
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string ShopName
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string SessionID
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        /// <summary>
        /// The error texts are ordinary properties, not validation attributes, and nothing in this
        /// class fills them in.
        /// </summary>
        public string UserError
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string PasswordError
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string ImageURL
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string Address
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }

        public string UpiId
        {
            get { return this.Get<string>(); }
            set { this.Set(value); }
        }
    }
}
