using System;
using System.Collections.Generic;
using System.Reflection;
using GalaSoft.MvvmLight.Messaging;
using jalleLio.Common;
using jalleLio.Domain.Entities;
using jalleLio.Helpers;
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
            PhoneHost.Platform.Init();
            DependencyService.RegisterSingleton(DispatchProxy.Create<FileHelpers, FreshPhoneFiles>());

            var app = new App(true);
            Application.Current = app;
            PhoneHost.Platform.Settle();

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
            var screen = new PhoneHost.Screen().Render();
            Assert.Contains("TXN40917", screen);
            Assert.Contains("Ravi Kumar", screen);
            Assert.Contains("9876543210", screen);
        }

        /// <summary>
        /// The phone's stored values on a first start: nothing stored, app version 1.0.
        /// </summary>
        public class FreshPhoneFiles : DispatchProxy
        {
            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                if (targetMethod.Name == nameof(FileHelpers.GetAppVersionCodeName))
                {
                    return "1.0";
                }
                return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
            }
        }
    }
}
