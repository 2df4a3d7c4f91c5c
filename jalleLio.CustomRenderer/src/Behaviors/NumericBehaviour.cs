using jalleLio.CustomRenderer.PCLHelpers;

namespace jalleLio.CustomRenderer.Behaviors
{
    /// <summary>
    /// Lets an entry hold digits only, of any length.
    /// </summary>
    public class NumericBehaviour : EntryTextFilter
    {
        #region Methods

        protected override bool KeepChar(char c)
        {
            return char.IsDigit(c);
        }

        #endregion
    }
}
