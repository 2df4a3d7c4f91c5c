using jalleLio.CustomRenderer.PCLHelpers;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.Behaviors
{
    /// <summary>
    /// Lets an entry hold letters and spaces only (names, places), at most MaxLength of them.
    /// </summary>
    public class MaxLengthAlphabeticBehaviour : Behavior<Entry>
    {
        #region Properties

        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(MaxLengthAlphabeticBehaviour), int.MaxValue);

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        #endregion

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
            EntryTextFilter.Apply((Entry)sender, e, EntryTextFilter.IsLetters, c => char.IsLetter(c) || c == ' ', MaxLength);
        }

        #endregion
    }
}
