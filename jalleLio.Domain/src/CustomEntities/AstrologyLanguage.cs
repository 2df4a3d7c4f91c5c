/*
 * Plain pair of a language id and its display name; both properties only wrap private fields and
 * raise no change notifications.
 */
namespace jalleLio.Domain.CustomEntities
{
    public class AstrologyLanguage
    {
        private string langId;
        private string langName;

        public string LangId
        {
            get { return langId; }
            set { langId = value; }
        }

        public string LangName
        {
            get { return langName; }
            set { langName = value; }
        }
    }
}
