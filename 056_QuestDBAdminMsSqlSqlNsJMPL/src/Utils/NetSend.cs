/*
 * Sends a test message to a configured address through the Windows messenger API in netapi32 and
 * reports the outcome through two events. Set NetSendAddressToTest before calling SendTestNetSend.
 * The send logs a start entry and calls the native function. It raises OnApplyError on a
 * non-success status or on any exception, and OnApplySuccessful otherwise. Handlers run
 * synchronously on the calling thread.
 */
using System;
using System.Runtime.InteropServices;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
    public class NetSend
    {

        #region dll imports

        /// <summary>
        /// Only NERR_Success is compared against; every other returned value counts as a failure.
        /// </summary>
        private enum NET_API_STATUS : int
        {
            NERR_Success = 0,
            ERROR_ACCESS_DENIED = 5,
            ERROR_INVALID_PARAMETER = 87,
            ERROR_NOT_SUPPORTED = 50,
            NERR_NetworkError = 2136,
            NERR_NameNotFound = 2273
        }

        /// <summary>
        /// Every string is marshalled as UTF-16, so buflen is a byte count, not a character count.
        /// </summary>
        [DllImport("netapi32.dll")]
        private static extern NET_API_STATUS NetMessageBufferSend
            ([MarshalAs(UnmanagedType.LPWStr)] string servername,
            [MarshalAs(UnmanagedType.LPWStr)] string msgname,
            [MarshalAs(UnmanagedType.LPWStr)] string fromname,
            [MarshalAs(UnmanagedType.LPWStr)] string buf,
            int buflen);

        #endregion

        public delegate void NetSendEventHandler(EventArgs arg);
        public event NetSendEventHandler OnApplySuccessful;

        public event ApplyHandler OnApplyError;

        private void ApplySuccessful(EventArgs arg)
        {
            if (OnApplySuccessful != null)
                OnApplySuccessful(arg);
        }
        private void ApplyError(ApplyResult arg)
        {
            if (OnApplyError != null) OnApplyError(arg);
        }

        private string m_testNetSendAddress = string.Empty;
        /// <summary>
        /// Write-only; the address stays an empty string until set.
        /// </summary>
        public string NetSendAddressToTest { set { m_testNetSendAddress = value; } }

        public void SendTestNetSend()
        {
            Settings.Logger.Write(Settings.Resource.UtilsLog.GetResString("TestingNetSend"), Quest.DBAdmin.Common.Sys.SeverityLevels.Information, Settings.NetSendUnitName);
            string sText = Settings.Resource.Utils.GetResString("TestMessage2");

            NET_API_STATUS status;
            int txt_size = sText.Length;
            try
            {
                // Two bytes per character under LPWStr, so a 10-character message passes a buflen
                // of 20.
                status = NetMessageBufferSend(
                    null, /* local machine */
                    m_testNetSendAddress,
                    null,
                    sText,
                    txt_size * 2);

                if (status != NET_API_STATUS.NERR_Success)
                {
                    string str = Settings.Resource.Utils.GetResString("NetSendFailed") + " '" + m_testNetSendAddress + "'";
                    ApplyError(new ApplyResult(str, false, CurrentThreadOperation.NetSending));
                    return;
                }
            }
            catch (Exception err)
            {
                ApplyResult aR;
                aR = new ApplyResult(err.Message, false, CurrentThreadOperation.NetSending);
                aR.InnerException = err;

                ApplyError(aR);
                return;
            }
            // Reached only when the status was NERR_Success.
            ApplySuccessful(new EventArgs());

        }
    }
}
