using System.Linq;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.PCLHelpers
{
    /// <summary>
    /// Shared text rule of the entry behaviours: the text must pass IsValid and hold at most
    /// MaxLength characters; a change that breaks the rule is refused and the entry goes back to
    /// its previous text (or, when that text breaks the rule too, to the part of the new text that
    /// keeps it).
    /// </summary>
    public abstract class EntryTextFilter : Behavior<Entry>
    {
        #region Properties

        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(EntryTextFilter), int.MaxValue);

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        #endregion

        #region Methods

        protected abstract bool KeepChar(char c);

        private bool IsValid(string text)
        {
            return text.All(KeepChar);
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            int maxLength = MaxLength;
            string newText = e.NewTextValue ?? string.Empty;
            // Only typing is refused: a value that a binding puts into an unfocused entry on a page
            // (BillPayment's landline number shares the postpaid number's field) is kept.
            if (entry.Parent != null && !entry.IsFocused)
            {
                return;
            }
            if (newText.Length <= maxLength && IsValid(newText))
            {
                return;
            }
            string oldText = e.OldTextValue ?? string.Empty;
            if (oldText.Length <= maxLength && IsValid(oldText))
            {
                entry.Text = oldText;
                return;
            }
            string kept = new string(newText.Where(KeepChar).ToArray());
            entry.Text = kept.Length > maxLength ? kept.Substring(0, maxLength) : kept;
        }

        #endregion
    }
}
