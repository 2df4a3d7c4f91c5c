using jalleLio.CustomRenderer.PCLHelpers;

namespace jalleLio.CustomRenderer.Behaviors
{
    /// <summary>
    /// Lets an entry hold letters and spaces only (names, places), at most MaxLength of them.
    /// </summary>
    public class MaxLengthAlphabeticBehaviour : EntryTextFilter
    {
        #region Methods

        protected override bool KeepChar(char c)
        {
            return char.IsLetter(c) || c == ' ';
        }

        #endregion
    }
}
