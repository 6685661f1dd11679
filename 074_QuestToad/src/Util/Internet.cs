/*
 * Decides whether the application may reach the network and supplies the process-wide HTTP proxy.
 * IsConnectedToInternet first resolves a registry policy under a lock and caches the result; that
 * policy can block access or ask the user. It then checks the NoInternet setting and the system
 * connection state. Credentials keeps a ProxyCredentials in the settings as XML that is
 * Base64-encoded and then encrypted. The static constructor installs ToadWebProxy as
 * WebRequest.DefaultWebProxy. ToadWebProxy reads the user's IE proxy settings through WinHTTP and
 * resolves each destination from the PAC script or the static list, caching the last lookup.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using Microsoft.Win32;

using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Map;
using Quest.Toad.Processing;

namespace Quest.Toad.Util {
    public sealed class Internet {
        #region WinHttp
        /*
        * WinHTTP
        * http://msdn.microsoft.com/en-us/library/aa383912(VS.85).aspx
        */
        internal const Int32 WINHTTP_ACCESS_TYPE_DEFAULT_PROXY = 0;
        internal const Int32 WINHTTP_ACCESS_TYPE_NO_PROXY = 1;
        internal const Int32 WINHTTP_ACCESS_TYPE_NAMED_PROXY = 3;

        /*
        * WinHTTP proxy options
        * http://msdn.microsoft.com/en-us/library/aa383139(VS.85).aspx
        */
        internal const Int32 WINHTTP_AUTOPROXY_AUTO_DETECT = 1;
        internal const Int32 WINHTTP_AUTOPROXY_CONFIG_URL = 2;
        internal const Int32 WINHTTP_AUTO_DETECT_TYPE_DHCP = 1;
        internal const Int32 WINHTTP_AUTO_DETECT_TYPE_DNS_A = 2;
        internal const Int32 WINHTTP_AUTOPROXY_RUN_INPROCESS = 0x00010000;
        internal const Int32 WINHTTP_AUTOPROXY_RUN_OUTPROCESS_ONLY = 0x00020000;

        /* 
        * http://msdn.microsoft.com/en-us/library/aa384098.aspx
        */
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WINHTTP_AUTOPROXY_OPTIONS {
            /// <summary>
            /// Sequential layout with Unicode strings lines these fields up with the native WinHTTP
            /// structure and passes strings as wide-character pointers, so the field order must
            /// stay as it is.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            internal Int32 dwFlags;
            [MarshalAs(UnmanagedType.U4)]
            internal Int32 dwAutoDetectFlags;
            internal string lpszAutoConfigUrl;
            internal IntPtr lpvReserved;
            [MarshalAs(UnmanagedType.U4)]
            internal Int32 dwReserved;
            internal bool fAutoLoginIfChallenged;
        };

        /* 
        * http://msdn.microsoft.com/en-us/library/aa384097.aspx
        */
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WINHTTP_CURRENT_USER_IE_PROXY_CONFIG {
            [MarshalAs(UnmanagedType.U1)]
            internal bool fAutoDetect;            
            internal string lpszAutoConfigUrl;            
            internal string lpszProxy;
            internal string lpszProxyBypass;
        };

        /* 
        * http://msdn.microsoft.com/en-us/library/aa384096.aspx
        */
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WINHTTP_PROXY_INFO {
            [MarshalAs(UnmanagedType.U4)]
            internal Int32 dwAccessType;            
            internal string lpszProxy;
            internal string lpszProxyBypass;
        };

        [DllImport("winhttp.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool WinHttpGetProxyForUrl(
                                IntPtr hSession,
                                string lpcwszUrl,
                                ref WINHTTP_AUTOPROXY_OPTIONS pAutoProxyOptions,
                                ref WINHTTP_PROXY_INFO pProxyInfo
                            );

        /// <summary>
        /// Fills the structure with the current user's IE proxy settings: the auto-detect flag, the
        /// PAC URL, and the static proxy and bypass lists. ToadWebProxy reads these once in its
        /// constructor.
        /// </summary>
        [DllImport("winhttp.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool WinHttpGetIEProxyConfigForCurrentUser(
                                ref WINHTTP_CURRENT_USER_IE_PROXY_CONFIG pProxyInfo
                            );
        
        /// <summary>
        /// Opens the session handle that WinHttpGetProxyForUrl needs in order to run a PAC script.
        /// ToadWebProxy.Dispose releases it through WinHttpCloseHandle.
        /// </summary>
        [DllImport("winhttp.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr WinHttpOpen(
                                string pwszUserAgent,
                                Int32 dwAccessType,
                                IntPtr pwszProxyName,
                                IntPtr pwszProxyBypass,
                                Int32 dwFlags
                            );

        [DllImport("winhttp.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool WinHttpCloseHandle(
                                IntPtr hInternet
                            );

        #endregion
        
        /// <summary>
        /// The out flags describe the connection type and the caller ignores them; the reserved
        /// argument must be zero.
        /// </summary>
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

		/// <summary>
		/// Held while noInternetForce is resolved, including while the confirmation dialog is open,
		/// so concurrent callers wait for that one decision.
		/// </summary>
		private static object noInternetLock = new object();
        /// <summary>
        /// Null until the registry policy is resolved. True blocks access for the rest of the
        /// process; false lets the later checks decide.
        /// </summary>
        private static bool? noInternetForce;
        
        public static bool IsConnectedToInternet() {
			Lock.Acquire(noInternetLock);
			try {
				if (!noInternetForce.HasValue) {
					// The policy value sits under a per-application, per-version key. It is read
					// for the current user first and for the machine only when the user key gives
					// no value.
					string noInternetRegistryPath = string.Format(@"SOFTWARE\LORLEFEN\{0}\{1}", MapValidation.AppRegistrySubKeyName, MapValidation.ApplicationShortVersion);
					RegistryKey noInternetKey = Registry.CurrentUser.OpenSubKey(noInternetRegistryPath);
					object noInternetValue = null;
					if(noInternetKey != null) {
						noInternetValue = noInternetKey.GetValue("NOINTERNET", null);
						noInternetKey.Close();
					}
					if(noInternetValue == null) {
						noInternetKey = Registry.LocalMachine.OpenSubKey(noInternetRegistryPath);
						if (noInternetKey != null) {
							noInternetValue = noInternetKey.GetValue("NOINTERNET", null);
							noInternetKey.Close();
						}
					}
					// How NOINTERNET is read: 1 asks the user, 2 blocks, and any other number, a
					// non-numeric text such as "yes", or a missing value allows. For example, "2"
					// sets noInternetForce to true, so every later call returns false without
					// reading the registry.
					if (noInternetValue != null) {
						int setting;
						if (int.TryParse(noInternetValue.ToString(), out setting)) {
							if(setting == 1) {
                                // Prompt for permissions, assuming it hasn't been done yet.
                                if (Global.MainForm == null || !Global.MainForm.Created) {
                                    // Default to "No internet" while the main window is not available.
                                    return false;
                                }
								// Any answer other than Yes blocks access. The return above leaves
								// noInternetForce null, so a call made before the main window
								// exists gets false, and a later call asks the question.
								noInternetForce = ConfirmationForm.Show(Confirmations.AllowInternet, ConfirmationButtons.YesNo, Global.ApplicationTitle, Global.GetString(typeof(Internet), "Do you want to allow Toad to access the internet?")) != DialogResult.Yes;
                            } else if(setting == 2) {
								noInternetForce = true;
							} else {
								noInternetForce = false;
							}
						} else {
							noInternetForce = false;
						}
					} else {
						noInternetForce = false;
					}
				}
				if (noInternetForce.Value) {
					return false;
				}
			} finally {
				// Released in finally, so the returns inside the try do not leave the lock held.
				Lock.Release(noInternetLock);
			}

            // Even when the policy allows access, the NoInternet setting can turn it off. Only
            // past both checks is the live connection state queried.
            if (!Global.Settings.NoInternet) {
                int flags;
                return InternetGetConnectedState(out flags, 0);
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Besides the ISerializable path through the shared settings serializer, the Credentials
        /// property stores this class with XmlSerializer. That use relies on the public
        /// parameterless constructor and the public read/write properties.
        /// </summary>
        [Serializable]
        public class ProxyCredentials : System.Runtime.Serialization.ISerializable {
            public string Username { get; set; }
            public string Password { get; set; }
            public string Domain { get; set; }

            public ProxyCredentials(string username, string password, string domain) {
                this.Username = username;
                this.Password = password;
                this.Domain = domain;
            }
            public ProxyCredentials() { }
            public ProxyCredentials(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                Toad.Settings.ModuleSettings.CustomDeserializer(this, info, context);
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                Toad.Settings.ModuleSettings.CustomSerializer(this, info, context);
            }
        }

        /// <summary>
        /// A null setting gives null, and assigning null clears the setting.
        /// </summary>
        public static Internet.ProxyCredentials Credentials {
            get {
                if(Global.Settings.InternetProxy == null) {
                    return null;
                }
                XmlSerializer serializer = new XmlSerializer(typeof(Internet.ProxyCredentials));
                // Undoes the setter in reverse order: decrypt the stored text, Base64-decode it to
                // the XML bytes, then deserialize.
                MemoryStream stream = new MemoryStream(Convert.FromBase64String(Encryption.Decrypt(Global.Settings.InternetProxy)));
                stream.Seek(0, SeekOrigin.Begin);
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // A DTD in the stored XML makes the reader throw, and with no resolver set no
                // external resources are fetched while reading.
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                try {
                    return (Internet.ProxyCredentials)serializer.Deserialize(XmlReader.Create(stream, readerSettings));
                } catch {
                    return null;
                }
            }
            set {
                if(value == null) {
                    Global.Settings.InternetProxy = null;
                    return;
                }

                // The XML bytes are Base64-encoded before Encryption.Encrypt, so the encryptor
                // receives text.
                MemoryStream stream = new MemoryStream();
                XmlSerializer serializer = new XmlSerializer(typeof(Internet.ProxyCredentials));
                serializer.Serialize(stream, value);

                Global.Settings.InternetProxy = Encryption.Encrypt(Convert.ToBase64String(stream.ToArray()));
            }
        }

        /// <summary>
        /// Runs once, before any static member of Internet is first used.
        /// </summary>
        static Internet() {
            WebRequest.DefaultWebProxy = new ToadWebProxy();
        }
        /// <summary>
        /// Empty: calling it only forces the static constructor to run, so the proxy is installed
        /// before the first web request.
        /// </summary>
        public static void Init() { }

        #region ToadWebProxy
        /*
         * .NET Proxy configuration
         * http://msdn.microsoft.com/en-us/library/ch99y6x4.aspx
         * http://msdn.microsoft.com/en-us/library/system.net.http.winhttphandler.defaultproxycredentials.aspx
         * http://msdn.microsoft.com/en-us/library/system.net.http.winhttphandler_members.aspx
         * http://msdn.microsoft.com/en-us/library/system.net.http.winhttphandler(v=VS.110).aspx
         * http://msdn.microsoft.com/en-us/library/system.net.webrequest.defaultwebproxy.aspx
         * http://msdn.microsoft.com/en-us/library/system.net.webproxy.getdefaultproxy.aspx
         * http://msdn.microsoft.com/en-us/library/system.net.webrequest.getsystemwebproxy.aspx
         * http://msdn.microsoft.com/en-us/library/system.net.ntlm.aspx
         */
        private class ToadWebProxy : IWebProxy, IDisposable {
            /// <summary>
            /// Set by callers. While null, the getter falls back to the logged-on user's default
            /// network credentials.
            /// </summary>
            private ICredentials creds;

            /// <summary>
            /// Stays zero when reading the IE settings fails or WinHttpOpen fails.
            /// </summary>
            private IntPtr winHttpSession;
            private WINHTTP_CURRENT_USER_IE_PROXY_CONFIG ieProxyConfig;

            // cache the last lookup
            private Uri lastDestination;
            /// <summary>
            /// Valid only for lastDestination. It is read and written under lock(this), except for
            /// the reset when the session is not open.
            /// </summary>
            private WINHTTP_PROXY_INFO lastProxyInfo;

            /// <summary>
            /// If the IE settings cannot be read, no session is opened and open stays false. Every
            /// lookup then returns an empty structure, and GetProxy returns null.
            /// </summary>
            internal ToadWebProxy() {
                // See http://msdn.microsoft.com/en-us/library/aa383100(VS.85).aspx
                ieProxyConfig = new WINHTTP_CURRENT_USER_IE_PROXY_CONFIG();
                if (!WinHttpGetIEProxyConfigForCurrentUser(ref ieProxyConfig)) {
                    return;
                }
                // Default access type, no explicit proxy, and flags 0, which makes calls on this
                // session synchronous.
                winHttpSession = WinHttpOpen("User", WINHTTP_ACCESS_TYPE_DEFAULT_PROXY, IntPtr.Zero, IntPtr.Zero, 0);
                open = (winHttpSession != IntPtr.Zero);
            }

            private bool open;
            /// <summary>
            /// With a PAC URL, WinHTTP runs the script for this Uri; otherwise the static proxy and
            /// bypass strings from the IE settings are used. Any exception gives an empty
            /// structure, whose null lpszProxy GetProxy treats as no proxy.
            /// </summary>
            private WINHTTP_PROXY_INFO GetProxyInfo(Uri destination) {
                try {
                    if (!open) {
                        return lastProxyInfo = new WINHTTP_PROXY_INFO();
                    }

                    lock (this) {
                        // Only an equal Uri reuses the cache, so another path on the same host
                        // triggers a new lookup.
                        if (lastDestination != null && lastDestination.Equals(destination)) {
                            return lastProxyInfo;
                        }

                        // retrieve proxy info for this Uri
                        WINHTTP_PROXY_INFO winHttpProxyInfo = new WINHTTP_PROXY_INFO();

                        // A PAC URL takes precedence over the static proxy. Auto-detect flags are
                        // added only when IE has auto-detect on.
                        if (!string.IsNullOrEmpty(ieProxyConfig.lpszAutoConfigUrl)) {
                            WINHTTP_AUTOPROXY_OPTIONS autoProxyOptions = new WINHTTP_AUTOPROXY_OPTIONS {
                                dwFlags = WINHTTP_AUTOPROXY_CONFIG_URL,
                                dwAutoDetectFlags = (ieProxyConfig.fAutoDetect) ? WINHTTP_AUTO_DETECT_TYPE_DHCP | WINHTTP_AUTO_DETECT_TYPE_DNS_A : 0,
                                lpszAutoConfigUrl = ieProxyConfig.lpszAutoConfigUrl
                            };

                            // See http://msdn.microsoft.com/en-us/library/aa383153(VS.85).aspx
                            if (WinHttpGetProxyForUrl(winHttpSession, destination.ToString(), ref autoProxyOptions, ref winHttpProxyInfo)) {
                                lastProxyInfo = winHttpProxyInfo;
                            }
                        } else {
                            winHttpProxyInfo.lpszProxy = ieProxyConfig.lpszProxy;
                            winHttpProxyInfo.lpszProxyBypass = ieProxyConfig.lpszProxyBypass;
                        }
                        // The result is cached even when WinHttpGetProxyForUrl failed and left it
                        // empty, so later calls for that Uri get no proxy without a retry.
                        lastDestination = destination;
                        lastProxyInfo = winHttpProxyInfo;
                        return lastProxyInfo;
                    }
                } catch {
                }
                return new WINHTTP_PROXY_INFO();
            }

            /// <summary>
            /// Turns the proxy list into one Uri, or into null when there is none or something
            /// throws. Exceptions go to the notification manager, not to the caller.
            /// </summary>
            public Uri GetProxy(Uri destination) {
                try {
                    WINHTTP_PROXY_INFO proxyInfo = GetProxyInfo(destination);
                    string proxyList = proxyInfo.lpszProxy;

                    if(proxyList == null) {
                        return null;
                    }
                    // The list may hold several entries separated by ';' or whitespace, optionally
                    // prefixed per scheme ("http=host:port"); a matching scheme entry wins over the
                    // first unprefixed one.
                    string proxy = null;
                    // Example: for "http=proxyA:8080;https=proxyB:8443 proxyC:3128", an https
                    // destination takes proxyB:8443 and stops. An ftp destination keeps
                    // proxyC:3128, the first entry without '='. Scheme prefixes are compared
                    // case-insensitively.
                    foreach (string entry in proxyList.Split(new char[] { ';', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
                        int eq = entry.IndexOf('=');
                        if (eq < 0) {
                            if (proxy == null) {
                                proxy = entry;
                            }
                        } else if (string.Equals(entry.Substring(0, eq), destination.Scheme, StringComparison.OrdinalIgnoreCase)) {
                            proxy = entry.Substring(eq + 1);
                            break;
                        }
                    }
                    if (string.IsNullOrEmpty(proxy)) {
                        return null;
                    }
                    proxyList = proxy;
                    if (!proxyList.Contains("://")) {
                        return new Uri("http://" + proxyList);
                    }
                    return new Uri(proxyList);
                } catch(Exception x) {
                    Notification.NotificationManager.PreProcessException(x);
                }
                return null;
            }

            /// <summary>
            /// Reports no bypass for any host, so every destination goes to GetProxy.
            /// </summary>
            public bool IsBypassed(Uri host) {
                return false;
            }

            /// <summary>
            /// Locked like the lookup cache, because every request that uses the default proxy
            /// shares this object.
            /// </summary>
            public ICredentials Credentials {
                get {
                    lock(this) {
                        return (creds == null) ? CredentialCache.DefaultNetworkCredentials : creds;
                    }
                }
                set {
                    lock(this) {
                        creds = value;
                    }
                }
            }

            /// <summary>
            /// Closes the WinHTTP session when Dispose was not called directly.
            /// </summary>
            ~ToadWebProxy() {
                Dispose();
            }
            
            /// <summary>
            /// The handle is zeroed after closing, so a second call, for example from the
            /// finalizer, does nothing.
            /// </summary>
            public void Dispose() {
                if (winHttpSession != IntPtr.Zero) {
                    WinHttpCloseHandle(winHttpSession);
                    winHttpSession = IntPtr.Zero;
                }
            }        
        }
        #endregion
    }
}
