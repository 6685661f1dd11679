using System;
using System.Runtime.InteropServices;

namespace Quest.Toad.Util
{
    /// <summary>
    /// Declaration of the COM interface that enumerates the tasks in task scheduler.
    /// </summary>
    [ComImport]
    [Guid("148BD528-A2AB-11CE-B11F-00AA00530503")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEnumWorkItems
    {
        /// <summary>
        /// Because of PreserveSig, Next returns the HRESULT itself, so S_FALSE (1) can report that
        /// fewer names than asked for were fetched.
        /// </summary>
        [PreserveSig]
        int Next([In] uint RequestCount, out IntPtr Names, out uint Fetched);

        /// <summary>
        /// Skip, Reset and Clone throw an exception on a failing HRESULT.
        /// </summary>
        void Skip([In] uint Count);

        void Reset();

        /// <summary>
        /// The methods must keep this order, because COM calls them by their position in the
        /// vtable.
        /// </summary>
        void Clone([MarshalAs(UnmanagedType.Interface)] out IEnumWorkItems EnumWorkItems);
    }
}
