/*
 * Checks MaxLengthNumericBehaviour on a bare Entry: a change that is not all digits, or is longer
 * than MaxLength, is undone.
 */
using jalleLio.CustomRenderer.Behaviors;
using Xamarin.Forms;
using Xunit;

namespace jalleLio.Tests
{
    /// <summary>The entry behaviours the service pages put on mobile numbers and amounts.</summary>
    [Collection("Phone")]
    public class BehaviourTests
    {
        [Fact]
        public void NumericMaxLengthRefusesALetterAndADigitPastTheLimit()
        {
            PhoneHost.Platform.Init();
            var entry = new Entry();
            entry.Behaviors.Add(new MaxLengthNumericBehaviour { MaxLength = 10 });

            entry.Text = "987654321";
            // Appending a letter to 987654321 is refused, and the text stays at the nine digits.
            entry.Text = "987654321a";
            Assert.Equal("987654321", entry.Text);
            entry.Text = "9876543210";
            // Ten digits reach the limit and are accepted; an eleventh digit is refused.
            entry.Text = "98765432109";
            Assert.Equal("9876543210", entry.Text);
        }
    }
}
