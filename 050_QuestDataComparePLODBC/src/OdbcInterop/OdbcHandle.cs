using System;
using System.Runtime.InteropServices;

namespace Quest.DataCompare.PLODBC.OdbcInterop
{
    /// <summary>
    /// An ODBC environment, connection or statement handle; disposing frees it (a connection is
    /// disconnected first).
    /// </summary>
    public class OdbcHandle : SafeHandle
    {
        private readonly short m_handleType;

        public OdbcHandle(short handleType, IntPtr handle) : base(IntPtr.Zero, true)
        {
            m_handleType = handleType;
            SetHandle(handle);
        }

        public override bool IsInvalid
        {
            get { return handle == IntPtr.Zero; }
        }

        protected override bool ReleaseHandle()
        {
            if (m_handleType == OdbcAPI.SQL_HANDLE_DBC)
                OdbcAPI.SQLDisconnect(handle);
            return OdbcAPI.SQLFreeHandle(m_handleType, handle) == OdbcAPI.RETURNCODE.SUCCESS;
        }
    }
}
