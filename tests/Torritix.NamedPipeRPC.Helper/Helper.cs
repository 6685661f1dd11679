/*
 * Starts a MessagePumpServer for its first argument, then keeps the process alive indefinitely.
 */
using System.Threading;

namespace Torritix.NamedPipeRPC.Helper
{
    public static class Helper
    {
        public static void Main(string[] args)
        {
            new MessagePumpServer(args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
