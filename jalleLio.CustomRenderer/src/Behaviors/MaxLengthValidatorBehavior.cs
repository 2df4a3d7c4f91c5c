using jalleLio.CustomRenderer.PCLHelpers;

namespace jalleLio.CustomRenderer.Behaviors
{
    /// <summary>
    /// Limits an entry to MaxLength characters of any kind.
    /// </summary>
    public class MaxLengthValidatorBehavior : EntryTextFilter
    {
        #region Methods

        protected override bool KeepChar(char c)
        {
            return true;
        }

        #endregion
    }
}
