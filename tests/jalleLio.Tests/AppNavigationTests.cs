using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using jalleLio.Domain.Entities;
using Xamarin.Forms;
using Xunit;

namespace jalleLio.Tests
{
    /// <summary>
    /// The app's start and its object navigation: App(true) opens on the Login page, and the
    /// "Payment Status" key on the NavigationWithObject token opens the status page of the
    /// transaction it carries.
    /// </summary>
    [Collection("Phone")]
    public class AppNavigationTests
    {
        [Fact]
        public void AppStartsOnLoginAndPaymentStatusKeyShowsTheTransaction()
        {
            var phone = Phone.Start();

            Assert.IsType<jalleLio.Views.Login>(PhoneHost.Platform.ShownPage());

            var history = new History
            {
                TransactionId = "TXN40917",
                CustomerName = "Ravi Kumar",
                CustomerMobileNo = "9876543210",
                OperatorName = "Airtel",
                TransactionStatus = "success",
                TransactionAmount = 149,
                TransactionTs = new DateTime(2026, 12, 13, 10, 30, 0),
                ServiceType = 2,
                ServiceSubType = 1,
                AdditionalInfo = new List<AdditionalInfo>()
            };
            Messenger.Default.Send(new object[] { "Payment Status", history }, Constant.NavigationWithObject);

            Assert.True(PhoneHost.Platform.RunUntil(() => PhoneHost.Platform.ShownPage() is GARVANEX.Views.PaymentStatus));
            PhoneHost.Platform.Settle();
            var screen = phone.Show();
            Assert.Contains("TXN40917", screen);
            Assert.Contains("Ravi Kumar", screen);
            Assert.Contains("9876543210", screen);
        }
    }
}
