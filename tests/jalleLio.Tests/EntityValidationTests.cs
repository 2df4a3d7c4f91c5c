/*
 * Checks the entities' validation rules by calling ValidateProperties and reading the per-property
 * Errors lists, comparing them with the ErrorMessage resource texts. Each recharge test starts
 * from a fully valid recharge and breaks one field, so any error it finds belongs to that field.
 * The email theory builds six entity types by reflection and sets only their email property. The
 * class runs in the resource-culture collection, so the culture behind the resource lookups cannot
 * change while a test runs.
 */
using System;
using jalleLio.Domain.Entities;
using jalleLio.Resources.ErrorMessageResources;
using Xunit;

namespace jalleLio.Tests
{
    /// <summary>
    /// The recharge form's rules, checked the way the view models check them:
    /// BaseEfEntity.ValidateProperties fills Errors with the resource messages.
    /// </summary>
    [Collection(ResourceCulture.Name)]
    public class EntityValidationTests
    {
        /// <summary>
        /// A new instance on each call, so no test sees another test's Errors. Every field this
        /// class checks holds a valid value here.
        /// </summary>
        private static Recharge GoodRecharge() => new Recharge
        {
            CustomerMobileNo = "9876543210",
            CustomerName = "Ravi Kumar",
            RCusId = "1042",
            TransactionAmount = "199"
        };

        [Fact]
        public void GoodRechargePasses()
        {
            var recharge = GoodRecharge();

            Assert.True(recharge.ValidateProperties());
            // The assertion expects Errors to hold an empty list for a valid field, not a missing
            // key.
            Assert.Empty(recharge.Errors[nameof(Recharge.CustomerMobileNo)]);
        }

        [Fact]
        public void EmptyRequiredFieldsGiveTheirResourceMessages()
        {
            var recharge = GoodRecharge();
            recharge.CustomerMobileNo = "";
            // An empty string and a null both have to count as a missing value.
            recharge.TransactionAmount = null;

            Assert.False(recharge.ValidateProperties());
            // Equal with a one-element array: an empty number gets only the required message, and
            // no pattern message is added to it.
            Assert.Equal(new[] { ErrorMessage.MobileNoRequired }, recharge.Errors[nameof(Recharge.CustomerMobileNo)]);
            Assert.Contains(ErrorMessage.AmountRequired, recharge.Errors[nameof(Recharge.TransactionAmount)]);
            // The name was left valid, so one field's errors do not spill into another field's
            // list.
            Assert.Empty(recharge.Errors[nameof(Recharge.CustomerName)]);
        }

        /// <summary>
        /// Letters trigger the character rule, while five digits and twelve digits both trigger the
        /// length rule, one too short and one too long.
        /// </summary>
        [Theory]
        [InlineData("98765abc10", "InvalidCharactersFound")]
        [InlineData("98765", "MobileRequiresTenDigits")]
        [InlineData("987654321012", "MobileRequiresTenDigits")]
        public void MalformedMobileNumberFailsItsPattern(string mobileNo, string resourceName)
        {
            var recharge = GoodRecharge();
            recharge.CustomerMobileNo = mobileNo;

            Assert.False(recharge.ValidateProperties());
            // The message is looked up by name in ErrorMessage.Culture, so the expected text
            // follows whatever language is set.
            Assert.Contains(ErrorMessage.ResourceManager.GetString(resourceName, ErrorMessage.Culture),
                recharge.Errors[nameof(Recharge.CustomerMobileNo)]);
        }

        /// <summary>An e-mail address with capitals is valid on every form that asks for one.</summary>
        [Theory]
        [InlineData(typeof(Jobs), nameof(Jobs.CustomerEmail))]
        [InlineData(typeof(Classifieds), nameof(Classifieds.CustomerEmailId))]
        [InlineData(typeof(AntiVirus), nameof(AntiVirus.CustomerEmail))]
        [InlineData(typeof(GARVANEX.Domain.Entities.IMSecure), nameof(GARVANEX.Domain.Entities.IMSecure.CustomerEmail))]
        [InlineData(typeof(Registration), nameof(Registration.Email))]
        [InlineData(typeof(TravellerDetails), nameof(TravellerDetails.CustomerEmail))]
        public void AnEmailWithCapitalsMatchesThePattern(Type form, string field)
        {
            // Each listed type must derive from BaseEfEntity and have a parameterless constructor,
            // or CreateInstance or the cast throws.
            var entity = (Zendabex.Entity.BaseEfEntity)Activator.CreateInstance(form);
            form.GetProperty(field).SetValue(entity, "Ravi.Kumar@Mail.Example");

            // The result is ignored because the new entity's other fields are empty; only the
            // email field's list is checked.
            entity.ValidateProperties();
            Assert.Empty(entity.Errors[field]);
        }
    }
}
