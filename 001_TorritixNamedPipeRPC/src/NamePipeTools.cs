using System;
using System.IO;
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

        public static SafeFileHandle CreatePipe(string name, uint maxClients)
        {
            SafeFileHandle handle = CreateNamedPipe(name,
                DUPLEX | FILE_FLAG_OVERLAPPED | FILE_FLAG_FIRST_PIPE_INSTANCE,
                0,
                maxClients,
                BUFFER_SIZE,
                BUFFER_SIZE,
                0,
                IntPtr.Zero);
            if (handle.IsInvalid)
            {
                throw new IOException(
                    String.Format("Couldn't open pipe: {0}",
                      Marshal.GetLastWin32Error()));
            }
            return handle;
        }

        public static Stream AcceptPipe(SafeFileHandle handle)
        {
            int err = ConnectNamedPipe(handle, IntPtr.Zero);
            if (err != 1)
            {
                throw new IOException(String.Format(
                  "Couldn't accept named pipe connection: {0}",
                  Marshal.GetLastWin32Error()));
            }

            return new FileStream(handle, FileAccess.ReadWrite, BUFFER_SIZE, true);
        }

        public static Stream ConnectPipe(string name)
        {
            SafeFileHandle handle = CreateFile(name,
                GENERIC_READ | GENERIC_WRITE,
                0,
                IntPtr.Zero,
                OPEN_EXISTING,
                FILE_FLAG_OVERLAPPED,
                IntPtr.Zero);

            if (handle.IsInvalid)
            {
                throw new IOException(String.Format("Couldn't connect to pipe: {0}",
                    Marshal.GetLastWin32Error()));
            }

            return new FileStream(handle, FileAccess.ReadWrite, BUFFER_SIZE, true);
        }
    }
}
