/*
 * Starts the app, signs in as the seeded agent and checks that the menu lists Recharge.
 */
using PhoneHost;
using Xunit;

namespace jalleLio.Tests
{
    /// <summary>Sign in, from the start.</summary>
    [Collection("Phone")]
    public class SignInTests
    {
        [Fact]
        public void SeededAgentReachesTheMenu()
        {
            var phone = Phone.SignedIn();
            Assert.Contains("Recharge", phone.Show());
        }
    }
}
