/*
 * Runs moto_server as a child process on a free loopback port and waits until the port accepts
 * connections. It then sets AWS_ENDPOINT_URL for the whole process so that every EC2 call goes to
 * the emulator. Through the collection fixture, one instance is shared by all tests in the "moto"
 * collection. Dispose clears the variable and kills the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace TelroRia.ModelExtensions.Tests
{
    /// <summary>
    /// moto_server on a free loopback port stands in for AWS; the setting AWS_ENDPOINT_URL points
    /// every EC2 endpoint the code names at it.
    /// </summary>
    public sealed class MotoServer : IDisposable
    {
        readonly Process process;

        public MotoServer()
        {
            // Port 0 lets the operating system pick a free port. The listener is stopped straight
            // away so that moto_server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // moto_server from PATH, else from pyenv's shims (where this machine has it).
            string command = "moto_server";
            // PATH is split on ':', the Unix separator.
            if (!Environment.GetEnvironmentVariable("PATH").Split(':').Any(d => File.Exists(Path.Combine(d, command))))
                command = Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".pyenv/shims/moto_server");
            process = Process.Start(new ProcessStartInfo(command, "-H 127.0.0.1 -p " + port) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Both output streams are read and thrown away, so the child process never stalls on a
            // full pipe.
            process.OutputDataReceived += delegate { };
            process.ErrorDataReceived += delegate { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            Url = "http://127.0.0.1:" + port;
            // The loop tries to connect up to 101 times, 200 ms apart, about 20 seconds in all. At
            // i = 100 the filter no longer catches, so the last failure is thrown out of the
            // constructor.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) break;
                }
                catch (SocketException) when (i < 100)
                {
                    Thread.Sleep(200);
                }
            }
            // The variable is set only after the server answers, so no test starts calling the
            // emulator before it is up.
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL", Url);
        }

        public string Url { get; private set; }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL", null);
            process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>
    /// Tests marked [Collection("moto")] share one MotoServer. It is created before the first of
    /// them runs and disposed after the last.
    /// </summary>
    [CollectionDefinition("moto")]
    public class MotoCollection : ICollectionFixture<MotoServer>
    {
    }
}
