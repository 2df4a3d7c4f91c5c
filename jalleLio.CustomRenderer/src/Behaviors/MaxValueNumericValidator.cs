/*
 * Keeps an entry's text a plain decimal number no greater than MaxValue. Attaching subscribes to
 * text and binding-context changes, and detaching removes both and clears the context. IsValid
 * checks each text change. A change that fails restores the old text, or empties the field if the
 * old text fails too.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace jalleLio.CustomRenderer.Behaviors
{
    /// <summary>
    /// Lets an amount entry hold a number (digits with at most one decimal point) no greater than
    /// MaxValue; a change that breaks this is refused. MaxValue may be bound to the entry's
    /// view model: the behaviour takes the entry's binding context.
    /// </summary>
    public class MaxValueNumericValidator : Behavior<Entry>
    {
        #region Properties

        public static readonly BindableProperty MaxValueProperty =
            BindableProperty.Create(nameof(MaxValue), typeof(double), typeof(MaxValueNumericValidator), double.MaxValue);

        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        #endregion

        #region Methods

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            // Copying the entry's binding context lets a binding on MaxValue resolve against the
            // entry's view model. The BindingContextChanged handler keeps it in step afterwards.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnEntryBindingContextChanged;
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            bindable.BindingContextChanged -= OnEntryBindingContextChanged;
            BindingContext = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnEntryBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((Entry)sender).BindingContext;
        }

        private bool IsValid(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }
            // Only digits and a single '.' pass, and a lone "." is refused. A number part-way
            // through typing, such as "5.", is accepted.
            if (!text.All(c => char.IsDigit(c) || c == '.') || text.Count(c => c == '.') > 1 || text == ".")
            {
                return false;
            }
            // The trailing point is trimmed so "12." parses as 12. With MaxValue 100, "100" passes
            // and "100.5" fails.
            return double.Parse(text.TrimEnd('.'), CultureInfo.InvariantCulture) <= MaxValue;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsValid(e.NewTextValue))
            {
                return;
            }
            ((Entry)sender).Text = IsValid(e.OldTextValue) ? e.OldTextValue : string.Empty;
        }

        #endregion
    }
}
