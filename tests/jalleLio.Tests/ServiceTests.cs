/*
 * Calls GenericService.Post directly against the server that Phone.Start sets up. It checks that a
 * refused call comes back with a null Result and its message printed, and that a good sign-in
 * returns the user. Console output goes to a StringWriter for the test and is restored in finally.
 * Await runs the main thread until each call completes.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using jalleLio.Domain.Entities;
using jalleLio.Service;
using Xunit;

namespace jalleLio.Tests
{
    /// <summary>GenericService against the backend stand-in: what the server answers reaches the caller and the user.</summary>
    [Collection("Phone")]
    public class ServiceTests
    {
        [Fact]
        public void SignInAndPaymentAnswersReachTheCallerAndTheUser()
        {
            Phone.Start();
            var shown = new StringWriter();
            var console = Console.Out;
            Console.SetOut(shown);
            try
            {
                // With a wrong password, Result is null and the reply's Message must appear in the
                // printed output.
                var refused = Await(GenericService<User>.Post("app_server/Login", new { User = new { UserId = "agent01", Password = "wrong" } }));
                Assert.Null(refused.Result);
                Assert.Contains(refused.Message, shown.ToString());

                var user = Await(GenericService<User>.Post("app_server/Login", new { User = new { UserId = "agent01", Password = "agent@123" } })).Result;
                Assert.Equal("agent01", user.UserId);

                // The payment reuses the session from this sign-in.
                var credentials = new { user.UserId, SessionId = user.SessionID, Language = "EN" };
                // The large amount is expected to be refused with the balance message, not paid.
                var request = new { CustomerMobileNo = "9876543210", CustomerName = "Ravi Kumar", OperatorCode = "AT", TransactionAmount = "999999", ServiceType = 2, ServiceSubType = 1, PaymentMode = 0 };
                var payment = Await(GenericService<History>.Post("recharge/Pay", new { Credentials = credentials, Request = request }));
                Assert.Null(payment.Result);
                Assert.Contains("Insufficient trade balance", shown.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        /// <summary>Waits on the main thread, running what the call posts back to it.</summary>
        private static T Await<T>(Task<T> task)
        {
            // Reading Result before the task is complete would block the main thread that the
            // call's continuations need, so RunUntil runs them first; the assertion fails if the
            // wait gives up.
            Assert.True(PhoneHost.Platform.RunUntil(() => task.IsCompleted));
            return task.Result;
        }
    }
}
