/*
 * Tests for MessagePumpClient, which runs a delegate with an argument array in a separate helper
 * process started from the Helper assembly and returns its result. Each test builds a client on
 * the helper's path, calls Invoke with one of the static payload methods below, and checks the
 * returned value or the exception. Calls that might hang run on a Task and are waited on with a
 * timeout, so a missing answer fails the test instead of blocking it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Torritix.NamedPipeRPC.Tests
{
    public class MessagePumpTests
    {
        /// <summary>
        /// The helper executable is found through the Helper assembly's file location.
        /// </summary>
        static readonly string HelperExe = typeof(Helper.Helper).Assembly.Location;

        /// <summary>
        /// Appends the id of whichever process runs it, so a test can tell where the call ran; for
        /// example ("call", 7) in process 4242 gives "call7@4242".
        /// </summary>
        public static string Describe(string text, int n)
        {
            return text + n + "@" + Process.GetCurrentProcess().Id;
        }

        public static int Fail(string text)
        {
            throw new InvalidOperationException(text);
        }

        public static int Die(int code)
        {
            // Kills the process running the call before it can return, so no result is ever sent
            // back.
            Process.GetCurrentProcess().Kill();
            return code;
        }

        // A result that the helper can write but nobody can read back: it has no constructor
        // to deserialize it with.
        [Serializable]
        public class Unreadable : ISerializable
        {
            public Unreadable() { }

            public void GetObjectData(SerializationInfo info, StreamingContext context) { }
        }

        public static Unreadable MakeUnreadable(int n)
        {
            return new Unreadable();
        }

        [Fact]
        public void InvokeRunsTheDelegateInTheHelperProcessAndReturnsItsResult()
        {
            MessagePumpClient client = new MessagePumpClient(HelperExe) { IdleTimeout = 100 };
            string result = (string)client.Invoke(new Func<string, int, string>(Describe), new object[] { "call", 7 });

            Assert.StartsWith("call7@", result);
            // Substring(6) skips the six characters of "call7@", leaving only the helper's process
            // id.
            int helperId = int.Parse(result.Substring(6));
            Assert.NotEqual(Process.GetCurrentProcess().Id, helperId);
        }

        [Fact]
        public void TheHelperEndsAfterTheIdleTimeout()
        {
            MessagePumpClient client = new MessagePumpClient(HelperExe) { IdleTimeout = 100 };
            string result = (string)client.Invoke(new Func<string, int, string>(Describe), new object[] { "", 0 });

            // With "" and 0 the result is "0@" plus the id, so Substring(2) yields the helper's
            // process id.
            Process helper = Process.GetProcessById(int.Parse(result.Substring(2)));
            Assert.True(helper.WaitForExit(10000));
        }

        [Fact]
        public void CallsMadeAsTheIdleTimerFiresAreAllAnswered()
        {
            // A 3 ms idle timeout, with a 3 ms pause after every 20th call, makes calls arrive
            // around the moment the helper may be ending.
            MessagePumpClient client = new MessagePumpClient(HelperExe) { IdleTimeout = 3 };
            Task calls = Task.Run(() =>
            {
                for (int i = 0; i < 1000; i++)
                {
                    Assert.StartsWith("call" + i + "@", (string)client.Invoke(new Func<string, int, string>(Describe), new object[] { "call", i }));
                    if (i % 20 == 0)
                        Thread.Sleep(3);
                }
            });

            Assert.True(calls.Wait(30000), "a call made as the helper was shut down is never answered");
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
        public void ACallWhoseHelperDiesFailsInsteadOfWaitingForever()
        {
            MessagePumpClient client = new MessagePumpClient(HelperExe) { IdleTimeout = 100 };
            Task<object> call = Task.Run(() => client.Invoke(new Func<int, int>(Die), new object[] { 1 }));

            // WaitAny returns 0 if the call finishes within 10 seconds and -1 if it times out.
            Assert.True(Task.WaitAny(new Task[] { call }, 10000) == 0, "Invoke still waits for the dead helper");
            // The task's Exception is an AggregateException; its InnerException is what Invoke
            // threw.
            Assert.IsAssignableFrom<IOException>(call.Exception.InnerException);
        }

        [Fact]
        public void ACallWhoseResultCannotBeReadFailsInsteadOfWaitingForever()
        {
            MessagePumpClient client = new MessagePumpClient(HelperExe) { IdleTimeout = 100 };
            Task<object> call = Task.Run(() => client.Invoke(new Func<int, Unreadable>(MakeUnreadable), new object[] { 1 }));

            Assert.True(Task.WaitAny(new Task[] { call }, 10000) == 0, "Invoke still waits for a result it could not read");
            Assert.IsAssignableFrom<SerializationException>(call.Exception.InnerException);
        }

        [Fact]
        public void AHelperThatCannotStartGivesMessagePumpException()
        {
            // The path does not exist, so the helper process cannot be started.
            MessagePumpClient client = new MessagePumpClient("/nonexistent/helper.exe");
            Assert.Throws<MessagePumpException>(() => client.Invoke(new Func<string, int>(Fail), new object[] { "x" }));
        }
    }
}
