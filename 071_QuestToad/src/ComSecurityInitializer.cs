/*
 * Sets process-wide COM security once, at startup, by calling CoInitializeSecurity from ole32 with
 * default authentication, identify-level impersonation and no extra capabilities. The private
 * constructor leaves the static InitComSecurity as the only entry point. Any failure other than
 * RPC_E_TOO_LATE is shown in a message box and otherwise ignored, so startup continues either way.
 */
using System;
using System.Runtime.InteropServices;

namespace Quest.Toad
{
    public sealed class ComSecurityInitializer
    {

        private const int S_OK = 0;
        /// <summary>
        /// Capability flags for CoInitializeSecurity. Each value is a single bit so they can be
        /// combined, though only EOAC_NONE is passed.
        /// </summary>
        [Flags]
        private enum EOAC
        {
            EOAC_NONE = 0x0,
            EOAC_MUTUAL_AUTH = 0x1,
            EOAC_SECURE_REFS = 0x2,
            EOAC_ACCESS_CONTROL = 0x4,
            EOAC_APPID = 0x8,
            EOAC_DYNAMIC = 0x10,
            EOAC_STATIC_CLOAKING = 0x20,
            EOAC_DYNAMIC_CLOAKING = 0x40,
            EOAC_ANY_AUTHORITY = 0x80,
            EOAC_MAKE_FULLSIC = 0x100,
            EOAC_REQUIRE_FULLSIC = 0x200,
            EOAC_AUTO_IMPERSONATE = 0x400,
            EOAC_DEFAULT = 0x800,
            EOAC_DISABLE_AAA = 0x1000,
            EOAC_NO_CUSTOM_MARSHAL = 0x2000,
        }
        /// <summary>
        /// Authentication levels in increasing strength. DEFAULT lets COM choose.
        /// </summary>
        private enum RPC_C_AUTHN_LEVEL
        {
            RPC_C_AUTHN_LEVEL_DEFAULT = 0,
            RPC_C_AUTHN_LEVEL_NONE = 1,
            RPC_C_AUTHN_LEVEL_CONNECT = 2,
            RPC_C_AUTHN_LEVEL_CALL = 3,
            RPC_C_AUTHN_LEVEL_PKT = 4,
            RPC_C_AUTHN_LEVEL_PKT_INTEGRITY = 5,
            RPC_C_AUTHN_LEVEL_PKT_PRIVACY = 6,
        }
        /// <summary>
        /// Impersonation levels a server may use with this process's identity. IDENTIFY lets a
        /// server learn who the caller is without acting as it.
        /// </summary>
        private enum RPC_C_IMP_LEVEL
        {
            RPC_C_IMP_LEVEL_DEFAULT = 0,
            RPC_C_IMP_LEVEL_ANONYMOUS = 1,
            RPC_C_IMP_LEVEL_IDENTIFY = 2,
            RPC_C_IMP_LEVEL_IMPERSONATE = 3,
            RPC_C_IMP_LEVEL_DELEGATE = 4,
        }

        [DllImport("ole32.dll")]
        private static extern int CoInitializeSecurity(IntPtr pVoid,
           int cAuthSvc,
           IntPtr asAuthSvc,
           IntPtr pReserved1,
           RPC_C_AUTHN_LEVEL level,
           RPC_C_IMP_LEVEL impers,
           IntPtr pAuthList,
           EOAC dwCapabilities,
           IntPtr pReserved3);



        /// <summary>
        /// The HRESULT COM returns when security has already been initialised for the process,
        /// either by an earlier call or by earlier COM use. It is treated as success below.
        /// </summary>
        private const int RPC_E_TOO_LATE = unchecked((int)0x80010119);
        /// <summary>
        /// Not instantiable; all work happens in the static method.
        /// </summary>
        private ComSecurityInitializer()
        {
        }
        public static void InitComSecurity()
        {
            // A null descriptor and -1 for the service count let COM pick the authentication
            // services and access settings itself.
            int hr = CoInitializeSecurity(
              IntPtr.Zero,
              -1,
              IntPtr.Zero,
              IntPtr.Zero,      
              RPC_C_AUTHN_LEVEL.RPC_C_AUTHN_LEVEL_DEFAULT,
              RPC_C_IMP_LEVEL.RPC_C_IMP_LEVEL_IDENTIFY,
              IntPtr.Zero,
              EOAC.EOAC_NONE,
              IntPtr.Zero);
            if (hr != S_OK && hr != RPC_E_TOO_LATE)
            {
                System.Windows.Forms.MessageBox.Show(
                  string.Format(
                    "CoInitializeSecurity failed with error code: 0x{0:x}", hr));
            }
        }


    }
}
