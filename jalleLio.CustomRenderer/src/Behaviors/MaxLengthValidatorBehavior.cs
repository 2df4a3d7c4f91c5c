using jalleLio.CustomRenderer.PCLHelpers;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.Behaviors
{
    /// <summary>
    /// Limits an entry to MaxLength characters of any kind.
    /// </summary>
    public class MaxLengthValidatorBehavior : Behavior<Entry>
    {
        #region Properties

        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(MaxLengthValidatorBehavior), int.MaxValue);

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
            EntryTextFilter.Apply((Entry)sender, e, text => true, c => true, MaxLength);
        }

        #endregion
    }
}
