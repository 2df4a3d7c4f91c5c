using jalleLio.CustomRenderer.PCLHelpers;

namespace jalleLio.CustomRenderer.Behaviors
{
    /// <summary>
    /// Lets an entry hold digits only, at most MaxLength of them: a letter, a sign or a digit past
    /// the limit is refused.
    /// </summary>
    public class MaxLengthNumericBehaviour : EntryTextFilter
    {
        #region Methods

        protected override bool KeepChar(char c)
        {
            return char.IsDigit(c);
        }

        #endregion
    }
}
