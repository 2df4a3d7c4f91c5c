/*
 * Holds one banner record: several string identifiers and texts, an image reference, a posting
 * date and a display flag. Each value is read and written through the base entity's Get and Set,
 * keyed by its property name.
 */
namespace jalleLio.Domain.Entities
{
    using jalleLio.Common;
    using Zendabex.Entity;

    /// <summary>
    /// Banners
    /// </summary>
    public class Banners : BaseEfEntity
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the offer id.
        /// </summary>
        /// <value>
        /// The offer id.
        /// </value>
        public string OfferId
        {
            // Like the other identifiers in this class, OfferId is stored as a string, so no
            // numeric format is enforced.
            get
            {
                return Get<string>(nameof(OfferId));
            }

            set
            {
                Set(value, nameof(OfferId));
            }
        }
        public string BannerId
        {
            get
            {
                return Get<string>(nameof(BannerId));
            }

            set
            {
                Set(value, nameof(BannerId));
            }
        }
        public string PromotionId
        {
            get
            {
                return Get<string>(nameof(PromotionId));
            }

            set
            {
                Set(value, nameof(PromotionId));
            }
        }
        public string Title
        {
            get
            {
                return Get<string>(nameof(Title));
            }

            set
            {
                Set(value, nameof(Title));
            }
        }
        public string Desc
        {
            get
            {
                return Get<string>(nameof(Desc));
            }

            set
            {
                Set(value, nameof(Desc));
            }
        }
        public string LongDesc
        {
            get
            {
                return Get<string>(nameof(LongDesc));
            }

            set
            {
                Set(value, nameof(LongDesc));
            }
        }

        public string BannerURL
        {
            get
            {
                if(!string.IsNullOrEmpty(Banner) && Banner.Contains("https"))
                {
                    return Banner.Replace("https", "http");
                }
                return Get<string>(nameof(BannerURL));
            }
            set
            {
                Set(value, nameof(BannerURL));
            }
        }
        public string Banner
        {
            get
            {
                return Get<string>(nameof(Banner));
            }

            set
            {
                Set(value, nameof(Banner));
            }
        }
        /// <summary>
        /// PostDate is kept as text rather than a DateTime, so nothing here parses it or checks its
        /// format.
        /// </summary>
        public string PostDate
        {
            get
            {
                return Get<string>(nameof(PostDate));
            }

            set
            {
                Set(value, nameof(PostDate));
            }
        }
        /// <summary>
        /// CanShowFullDetails is stored through Get and Set like the strings, so setting it goes
        /// through the same base Set call.
        /// </summary>
        public bool CanShowFullDetails
        {
            get
            {
                return Get<bool>(nameof(CanShowFullDetails));
            }

            set
            {
                Set(value, nameof(CanShowFullDetails));
            }
        }
        #endregion
    }
}
