/*
 * Creates and connects the pipe with managed pipe streams, stripping the \\.\pipe\ prefix because
 * they take the bare name. The client side creates one asynchronous, 4096-byte-buffered instance
 * and AcceptPipe blocks until the helper connects; the helper's ConnectPipe blocks until the pipe
 * exists.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Torritix.NamedPipeRPC
{
    static class NamePipeTools
    {
        private const UInt32 GENERIC_READ = 0x80000000;
        private const UInt32 GENERIC_WRITE = 0x40000000;
        private const UInt32 OPEN_EXISTING = 0x3;
        private const UInt32 DUPLEX = 0x00000003;
        private const UInt32 FILE_FLAG_OVERLAPPED = 0x40000000;
        private const UInt32 FILE_FLAG_FIRST_PIPE_INSTANCE = 0x00080000;
        private const int BUFFER_SIZE = 4096;

        [DllImport("kernel32.dll", SetLastError=true)]
        private static extern SafeFileHandle CreateNamedPipe(
            string pipeName,
            uint dwOpenMode,
            uint dwPipeMode,
            uint nMaxInstances,
            uint nOutBufferSize,
            uint nInBufferSize,
            uint nDefaultTimeOut,
            IntPtr lpSecurityAttributes);

        [DllImport("kernel32.dll", SetLastError=true)]
        private static extern int ConnectNamedPipe(
            SafeFileHandle hNamedPipe,
            IntPtr lpOverlapped);
       
        [DllImport("kernel32.dll", SetLastError=true )]
        private static extern SafeFileHandle CreateFile(
            String pipeName,
            uint dwDesiredAccess,
            uint dwShareMode,
            IntPtr lpSecurityAttributes,
            uint dwCreationDisposition,
            uint dwFlagsAndAttributes,
            IntPtr hTemplate);

        // kernel32's named pipes exist only on Windows; the managed pipe streams do the same on every platform.
        private static string ShortName(string name)
        {
            // Example: "\\.\pipe\quest_1-2-ABC_Helper" becomes "quest_1-2-ABC_Helper"; a name
            // without a backslash is returned whole, since LastIndexOf gives -1.
            return name.Substring(name.LastIndexOf('\\') + 1);
        }

        public static NamedPipeServerStream CreatePipe(string name, uint maxClients)
        {
            return new NamedPipeServerStream(ShortName(name), PipeDirection.InOut, (int)maxClients,
                PipeTransmissionMode.Byte, PipeOptions.Asynchronous, BUFFER_SIZE, BUFFER_SIZE);
        }

        public static Stream AcceptPipe(NamedPipeServerStream pipe)
        {
            // Blocks with no timeout; the same stream then serves for both reading and writing.
            pipe.WaitForConnection();
            return pipe;
        }

        public static Stream ConnectPipe(string name)
        {
            NamedPipeClientStream pipe = new NamedPipeClientStream(".", ShortName(name), PipeDirection.InOut, PipeOptions.Asynchronous);
            // Connect without a timeout waits until the client side has created the pipe.
            pipe.Connect();
            return pipe;
        }
    }
}
