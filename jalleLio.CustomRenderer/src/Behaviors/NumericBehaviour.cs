using jalleLio.CustomRenderer.PCLHelpers;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.Behaviors
{
    /// <summary>
    /// Lets an entry hold digits only, of any length.
    /// </summary>
    public class NumericBehaviour : Behavior<Entry>
    {
        #region Methods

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
            EntryTextFilter.Apply((Entry)sender, e, EntryTextFilter.IsDigits, char.IsDigit, int.MaxValue);
        }

        #endregion
    }
}
