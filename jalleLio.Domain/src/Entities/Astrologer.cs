/*
 * Entity for one astrology product: id, name, title, price, offer, amount, language, page, input
 * type, image and description. StrDescription turns the stored description into bullet-style text.
 * IsDescriptionVisible and MoreLess keep their own fields and raise change notices, outside the
 * base Get and Set.
 */
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class Astrologer : BaseEfEntity
    {
        public string ProdId { get { return Get<string>(); } set { Set(value); } }
        public string ProdName { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// CustomerPrice and ProdOffer are longs, while ProdAmount is kept as text.
        /// </summary>
        public long CustomerPrice { get { return Get<long>(); } set { Set(value); } }
        public string ProdTitle { get { return Get<string>(); } set { Set(value); } }
        public string Description { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// Caches the last formatted description so StrDescription still has text to return when
        /// Description is empty. The StrDescription setter writes here directly, bypassing Get and
        /// Set.
        /// </summary>
        string strDescription;
        /// <summary>
        /// Each "@" becomes a new line starting with "*", and "* " is put in front. For example
        /// "a@b" gives "* a\n*b". An empty Description reuses the last cached text, with a single
        /// "* " in front.
        /// </summary>
        public string StrDescription { get { if (!string.IsNullOrEmpty(Description)) { strDescription = Description.Replace("@", System.Environment.NewLine + "*"); } return "* " + strDescription; } set { strDescription = value; } }
        public string ProdAmount { get { return Get<string>(); } set { Set(value); } }
        public string Language { get { return Get<string>(); } set { Set(value); } }
        public string ProdPage { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// Plain fields, not Get and Set, back the two properties below. Each of their setters
        /// raises the change notice even when the new value equals the old one.
        /// </summary>
        bool isDescriptionVisible;
        public bool IsDescriptionVisible { get { return this.isDescriptionVisible; } set { this.isDescriptionVisible = value; this.RaisePropertyChanged(nameof(this.IsDescriptionVisible)); } }

        string moreLess;
        public string MoreLess { get { return this.moreLess; } set { this.moreLess = value; this.RaisePropertyChanged(nameof(this.MoreLess)); } }

        public long ProdOffer { get { return Get<long>(); } set { Set(value); } }
        public string InputType { get { return Get<string>(); } set { Set(value); } }

        public string ImgUrl { get { return Get<string>(); } set { Set(value); } }
    }
}
