using System;
using System.Diagnostics;
using Xunit;

namespace Torritix.NamedPipeRPC.Tests
{
    public class MessagePumpTests
    {
        static readonly string HelperExe = typeof(Helper.Helper).Assembly.Location;

        public static string Describe(string text, int n)
        {
            return text + n + "@" + Process.GetCurrentProcess().Id;
        }

        public static int Fail(string text)
        {
            throw new InvalidOperationException(text);
        }

        [Fact]
        public void InvokeRunsTheDelegateInTheHelperProcessAndReturnsItsResult()
        {
            MessagePumpClient client = new MessagePumpClient(HelperExe) { IdleTimeout = 100 };
            string result = (string)client.Invoke(new Func<string, int, string>(Describe), new object[] { "call", 7 });

            Assert.StartsWith("call7@", result);
            int helperId = int.Parse(result.Substring(6));
            Assert.NotEqual(Process.GetCurrentProcess().Id, helperId);
        }

        [Fact]
        public void TheHelperEndsAfterTheIdleTimeout()
        {
            MessagePumpClient client = new MessagePumpClient(HelperExe) { IdleTimeout = 100 };
            string result = (string)client.Invoke(new Func<string, int, string>(Describe), new object[] { "", 0 });

            Process helper = Process.GetProcessById(int.Parse(result.Substring(2)));
            Assert.True(helper.WaitForExit(10000));
        }

        [Fact]
        public void AnExceptionInTheHelperComesBackToTheCaller()
        {
            MessagePumpClient client = new MessagePumpClient(HelperExe) { IdleTimeout = 100 };
            Exception e = Assert.ThrowsAny<Exception>(() => client.Invoke(new Func<string, int>(Fail), new object[] { "boom" }));

            // The helper invokes by reflection, so its exception arrives wrapped.
            Assert.IsType<InvalidOperationException>(e.InnerException);
            Assert.Equal("boom", e.InnerException.Message);
        }

        [Fact]
        public void AHelperThatCannotStartGivesMessagePumpException()
        {
            MessagePumpClient client = new MessagePumpClient("/nonexistent/helper.exe");
            Assert.Throws<MessagePumpException>(() => client.Invoke(new Func<string, int>(Fail), new object[] { "x" }));
        }
    }
}
