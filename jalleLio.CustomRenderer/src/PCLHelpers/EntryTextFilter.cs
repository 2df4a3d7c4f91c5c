using System;
using System.Linq;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.PCLHelpers
{
    /// <summary>
    /// Shared text rules of the entry behaviours: a change that breaks the rule is refused and the
    /// entry goes back to its previous text (or, when that text breaks the rule too, to the part of
    /// the new text that keeps it).
    /// </summary>
    public static class EntryTextFilter
    {
        #region Methods

        public static bool IsDigits(string text)
        {
            return text.All(char.IsDigit);
        }

        public static bool IsLetters(string text)
        {
            return text.All(c => char.IsLetter(c) || c == ' ');
        }

        public static void Apply(Entry entry, TextChangedEventArgs e, Func<string, bool> isValid, Func<char, bool> keepChar, int maxLength)
        {
            string newText = e.NewTextValue ?? string.Empty;
            // Only typing is refused: a value that a binding puts into an unfocused entry on a page
            // (BillPayment's landline number shares the postpaid number's field) is kept.
            if (entry.Parent != null && !entry.IsFocused)
            {
                return;
            }
            if (newText.Length <= maxLength && isValid(newText))
            {
                return;
            }
            string oldText = e.OldTextValue ?? string.Empty;
            if (oldText.Length <= maxLength && isValid(oldText))
            {
                entry.Text = oldText;
                return;
            }
            string kept = new string(newText.Where(keepChar).ToArray());
            entry.Text = kept.Length > maxLength ? kept.Substring(0, maxLength) : kept;
        }

        #endregion
    }
}
