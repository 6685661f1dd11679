/*
 * Runs code under another Windows account. Impersonate logs the account on through LogonUser,
 * wraps the returned token in a WindowsIdentity and starts impersonating it. StopImpersonate
 * undoes the impersonation and closes the token. The two calls must be paired on the same
 * instance, which holds the token, the impersonation context and an active flag between them.
 * Calling Impersonate while already active does nothing, and so does calling StopImpersonate while
 * inactive. A failed logon throws a Win32Exception carrying the Win32 error code.
 */
using System;
using System.Security.Principal ;
using System.Security.Permissions ;
using System.Runtime.InteropServices ;

namespace Quest.JobManagement.ScheduledTasks.PL
{
                /// <summary>
                /// Impersonator class for logon
                /// </summary>
                public class Impersonator
                {
                                /// <summary>
                                /// Token handle filled by LogonUser; StopImpersonate closes it
                                /// after the impersonation is undone.
                                /// </summary>
                                private IntPtr s_tokenHandle = IntPtr.Zero;
                                private WindowsImpersonationContext s_impersonatedUser;
                                /// <summary>
                                /// Set only after impersonation has begun. It makes repeated
                                /// Impersonate calls and StopImpersonate calls without a matching
                                /// Impersonate return early.
                                /// </summary>
                                private bool s_impersonated = false;

                                /// <summary>
                                /// SetLastError = true is what lets Marshal.GetLastWin32Error in
                                /// Impersonate read the failure code of this call.
                                /// </summary>
                                [DllImport("advapi32.dll", SetLastError = true)]
                                public static extern bool LogonUser(
                                                                String lpszUsername,
                                                                String lpszDomain,
                                                                String lpszPassword,
                                                                int dwLogonType,
                                                                int dwLogonProvider,
                                                                ref IntPtr phToken);
                                [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
                                public extern static bool CloseHandle(IntPtr handle);
                                private string getJustUserName(string userName)
                                {

                                                int pos=userName.IndexOf("\\");
                                                if (pos !=-1 && userName.Length > (pos+2))
                                                                return userName.Substring(pos + 1);
                                                pos = userName.IndexOf("@");
                                                if (pos != -1 && pos>0)
                                                                return userName.Substring(0, pos);
                                                return userName;
                                }
                                /// <summary>
                                /// The FullTrust demand makes the security system require full
                                /// trust from callers before the method runs.
                                /// </summary>
                                [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
                                public void Impersonate(string domainName, string userName,
                                                                string password)
                                {
                                                // While active, a second call keeps the first
                                                // identity and ignores the new credentials.
                                                if(s_impersonated)
                                                                return;
                                                userName = getJustUserName(userName);
                                                s_tokenHandle = IntPtr.Zero;
                                                bool returnValue = LogonUser(
                                                                                userName,
                                                                                domainName,
                                                                                password,
                                                                                9,
                                                                                0,
                                                                                ref s_tokenHandle);
                                                if (false == returnValue)
                                                {
                                                                // Read straight after LogonUser, so the code still
                                                                // belongs to that call.
                                                                int ret = Marshal.GetLastWin32Error();
                                                                throw new System.ComponentModel.Win32Exception(ret);
                                                }
                                                WindowsIdentity newId = new WindowsIdentity(s_tokenHandle);
                                                // The returned context is stored because
                                                // StopImpersonate needs it to restore the thread's
                                                // previous identity.
                                                s_impersonatedUser = newId.Impersonate();
                                                s_impersonated = true;
                                }
                                // <summary>
                                // Do not Impersonate this user anymore
                                // </summary>
                                [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
                                public void StopImpersonate()
                                {
                                                if(!s_impersonated)
                                                                return;
                                                s_impersonated = false;
                                                // Undo returns the thread to the identity it had
                                                // before Impersonate. The token is closed only after
                                                // this step.
                                                s_impersonatedUser.Undo();
                                                if (s_tokenHandle != IntPtr.Zero)
                                                {
                                                                CloseHandle(s_tokenHandle);
                                                }

                                }
                }
}
