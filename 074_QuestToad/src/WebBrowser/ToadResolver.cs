/*
 * Maps link identifiers to URLs and email addresses using a table downloaded in the background,
 * and the same background pass sends usage and license data. ResolveLink and ResolveEmail keep
 * starting TryUpdate on worker threads until the table is loaded and usage is reported. They then
 * look the identifier up, falling back to a redirect built from DefaultLink. TryUpdate fetches an
 * XML list of Link elements, retries after proxy authentication, posts the action log when
 * reporting is allowed, and for freeware builds fetches a license file checked against
 * Encryption.PublicKey. The constant strings are also lock objects: DefaultLink guards
 * identifiers, and ToadLinksAspx lets only one download run at a time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using System.Management;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.Win32;

using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using Quest.Toad.Settings;
using Quest.Toad.SupportBundle;
using Quest.Toad.Util;
using Quest.Toad.WebBrowser;

using System.Web;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.WebBrowser {
    public static class ToadResolver {
        private const string ToadLinksAspx = "http://links.example/services/links.aspx";
        private const string ToadProtocol = "toad://";
        private const string DefaultLink = "http://links.example/services/links.aspx?ID={0}&APPEND={1}";
        /// <summary>
        /// Set once a TryUpdate pass reaches the usage step with a "toadusage" entry. Until then
        /// every resolve call starts another TryUpdate thread.
        /// </summary>
        private static bool reported;
        /// <summary>
        /// Lowercased identifier to URL. It stays null until a download succeeds, and is then
        /// replaced whole under the DefaultLink lock, never edited in place.
        /// </summary>
        private static Dictionary<string, string> identifiers;

        /// <summary>
        /// Saved proxy credentials are tried only once; later proxy-authentication failures go to
        /// ProxyCredentialForm.
        /// </summary>
        private static bool triedSavedProxy;

        /// <summary>
        /// A link counts as resolved when it is neither a ToadLinksAspx redirect nor a ToadProtocol
        /// link, which is how ResolveEmail spots the fallback.
        /// </summary>
        public static bool IsResolvedLink(string link) {
            return !link.StartsWith(ToadLinksAspx) && !link.StartsWith(ToadProtocol);
        }

        /// <summary>
        /// Waits up to 500 ms for the lock and skips the update check if it cannot get it. It
        /// returns defaultEmail whenever ResolveLink could only build the redirect, so an unknown
        /// identifier never yields a web address as an email.
        /// </summary>
        public static string ResolveEmail(string identifier, string defaultEmail) {
            if (Monitor.TryEnter(DefaultLink, 500)) {
                if (identifiers == null || !reported) {
                    Thread background = Plugin.Plugin.CreateThread(TryUpdate);
                    background.Priority = ThreadPriority.BelowNormal;
                    background.Start();
                    Monitor.Exit(DefaultLink);
                    // The lock is released before the 100 ms pause; the pause gives the download a
                    // head start but does not wait for it to finish.
                    Thread.Sleep(100);
                } else
                    Monitor.Exit(DefaultLink);
            }

            // Once identifiers is set, TryUpdate returns at once, so reporting and license work
            // happen only in the thread that loaded the table.
            string link = ResolveLink(identifier);
            if (!IsResolvedLink(link))
                return defaultEmail;
            return link;
        }

        public static string ResolveLink(string identifier) {
            string subQuery = null;
            int index = identifier.IndexOf(ToadProtocol);
            if (index == 0) {
                // 7 is the length of ToadProtocol, so the search starts after the prefix and finds
                // the slash that ends the identifier.
                index = identifier.IndexOf('/', index + 7);
                if (index > 0) {
                    subQuery = identifier.Substring(index + 1);
                    identifier = identifier.Substring(7, index - 7);
                } else
                    identifier = identifier.Substring(7);
            }
            // Table keys are lowercased when loaded, so the lookup ignores case.
            identifier = identifier.ToLower();

            // If the lock is not free within one second, the table is not consulted and the
            // redirect is returned.
            if (Monitor.TryEnter(DefaultLink, 1000)) {
                try {
                    if (identifiers == null || !reported) {
                        Thread background = Plugin.Plugin.CreateThread(TryUpdate);
                        background.Priority = ThreadPriority.BelowNormal;
                        background.Start();
                    }

                    // The sub-query is appended to a table value as is, while the fallback
                    // URL-encodes it.
                    if (identifiers != null)
                        if (identifiers.ContainsKey(identifier))
                            return identifiers[identifier] + subQuery;
                } finally {
                    Monitor.Exit(DefaultLink);
                }
            }
            return string.Format(DefaultLink, HttpUtility.UrlEncode(identifier), HttpUtility.UrlEncode(subQuery ?? string.Empty));
        }

        /// <summary>
        /// Every exception ends up in the outermost catch and is dropped. A failed download leaves
        /// identifiers null, so the next resolve call starts another attempt. Nothing runs under
        /// unit testing.
        /// </summary>
        private static void TryUpdate() {
            if (Global.UnitTesting)
                return;
            try {
                // Holding this lock for the whole download makes concurrent passes wait. When they
                // get in, they find identifiers set and leave through the else branch.
                lock (ToadLinksAspx) {
                    if (identifiers == null) {
                        if (Internet.IsConnectedToInternet()) {
                            WebRequest request = WebRequest.Create(ToadLinksAspx);
                            WebResponse response;
                            try {
                                response = request.GetResponse();
                            } catch (WebException x) {
                                // On a proxy-authentication status, saved credentials are put on
                                // the default proxy the first time. After that the user is asked
                                // through ProxyCredentialForm, and a false result abandons the
                                // attempt. A fresh TryUpdate thread is then started; it blocks on
                                // the ToadLinksAspx lock until this pass returns.
                                HttpWebResponse exResponse = x.Response as HttpWebResponse;
                                if (exResponse != null && exResponse.StatusCode == HttpStatusCode.ProxyAuthenticationRequired) {
                                    Internet.ProxyCredentials cred = Internet.Credentials;
                                    if (cred != null && !triedSavedProxy) {
                                        System.Net.WebRequest.DefaultWebProxy.Credentials = new NetworkCredential(cred.Username, cred.Password, cred.Domain);
                                        triedSavedProxy = true;
                                    } else if (!ProxyCredentialForm.DefineProxy())
                                        return;
                                    Plugin.Plugin.CreateThread(TryUpdate).Start();
                                    return;
                                }
                                // Any other web error is rethrown to the outer catch, which ends
                                // this attempt silently.
                                throw;
                            }
                            // A non-XML response leaves identifiers null, so a later resolve call
                            // tries again.
                            if (response.ContentType.StartsWith("text/xml")) {
                                XmlDocument document = new XmlDocument();
                                document.Load(response.GetResponseStream());
                                Dictionary<string, string> loaded = new Dictionary<string, string>();
                                // Expects Link elements with ID and Value attributes. A repeated
                                // ID after lowercasing makes Add throw, and the whole table is
                                // dropped for this attempt.
                                foreach (XmlNode node in document.SelectNodes("/Links/Link")) {
                                    XmlElement element = node as XmlElement;
                                    if (element != null)
                                        loaded.Add(element.GetAttribute("ID").ToLower(), element.GetAttribute("Value"));
                                }
                                // The table is complete before it is published under the same lock
                                // that ResolveLink holds while reading.
                                lock (DefaultLink)
                                    identifiers = loaded;
                            }
                        }
                    } else
                        return;
                }

                // reported is set before the pause, so the report is tried at most once per
                // process, whether or not the post succeeds.
                if (!reported && identifiers != null && identifiers.ContainsKey("toadusage")) {
                    reported = true;
                    // Pause a few seconds for the main application to complete launching
                    Thread.Sleep(20000);

                    // ReportUsage may open a confirmation dialog from this background thread.
                    if (ReportUsage) {
                        try {
                            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(identifiers["toadusage"]);
                            request.Method = "POST";
                            request.ContentType = "application/x-www-form-urlencoded";

                            // The body carries GUID, the encoded application title as APPLICATION,
                            // and the whole encoded Action.log text as USAGE.
                            StringBuilder postData = new StringBuilder("GUID=");
                            postData.Append(Global.Settings.UserGuid);
                            postData.Append("&APPLICATION=");
                            postData.Append(HttpUtility.UrlEncode(CreateApplicationTitle()));
                            postData.Append("&USAGE=");

                            string actionLog = Path.Combine(Plugin.Plugin.ApplicationDataDirectory, "Action.log");
                            postData.Append(HttpUtility.UrlEncode(File.ReadAllText(actionLog)));
                            byte[] bytes = Encoding.ASCII.GetBytes(postData.ToString());
                            request.ContentLength = bytes.Length;

                            using (Stream stream = request.GetRequestStream())
                                stream.Write(bytes, 0, bytes.Length);

                            // The log is deleted only after a response arrives without an
                            // exception. Any failure, including a missing log file, keeps the log
                            // and is swallowed.
                            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                                File.Delete(actionLog);
                        } catch {
                        }
                    }
                }

                // The license request runs only for freeware builds whose table has a
                // "licenseupdate" entry.
                if (identifiers != null) {
                    if (identifiers.ContainsKey("licenseupdate"))
                        if (MapValidation.IsAppFreeware()) {
                            // This is an opportunistic data send. Should any errors occur
                            // we should NOT throw any exceptions.

                            try {
                                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(identifiers["licenseupdate"]);
                                request.Method = "POST";
                                request.ContentType = "application/x-www-form-urlencoded";

                                // Posts the application short name, short version and the
                                // TemporaryLicenseChecksum value as APPLICATION, VERSION and HASH.
                                StringBuilder postData = new StringBuilder("APPLICATION=");
                                postData.Append(HttpUtility.UrlEncode(MapValidation.ApplicationShortName));
                                postData.Append("&VERSION=");
                                postData.Append(HttpUtility.UrlEncode(MapValidation.ApplicationShortVersion.ToString()));
                                postData.Append("&HASH=");
                                postData.Append(HttpUtility.UrlEncode(MapResolver.TemporaryLicenseChecksum));

                                byte[] bytes = Encoding.ASCII.GetBytes(postData.ToString());
                                request.ContentLength = bytes.Length;

                                using (Stream stream = request.GetRequestStream())
                                    stream.Write(bytes, 0, bytes.Length);

                                using (HttpWebResponse hwResponse = (HttpWebResponse)request.GetResponse()) {
                                    if (hwResponse.StatusCode == HttpStatusCode.OK) {
                                        // The buffer is sized by ContentLength, and the loop reads
                                        // until Read returns 0, adding each count to post.
                                        // Example: a 300-byte body read as 200, 100 and then 0
                                        // leaves post at 300.
                                        byte[] responses = new byte[hwResponse.ContentLength];
                                        int post = 0;
                                        using (Stream stream = hwResponse.GetResponseStream()) {
                                            int len = 0;
                                            do {
                                                post += len;
                                                len = stream.Read(responses, post, (int)hwResponse.ContentLength - post);
                                            } while (len > 0);
                                            post += len;
                                        }

                                        // A short read leaves post below ContentLength, and
                                        // nothing is written.
                                        if (hwResponse.ContentLength == post) {
                                            // Make sure the file is properly signed with our
                                            // private key by decrypting it.

                                            byte[] bytesKey = Encryption.UnpackageFile(responses, Encryption.PublicKey);
                                            // A null result from UnpackageFile rejects the
                                            // response.
                                            if (bytesKey != null) {
                                                using (MemoryStream streamKey = new MemoryStream(bytesKey)) {
                                                    // We need to format check the file, again this
                                                    // is just to make sure the data in the file looks
                                                    // the way we expect, using lazy typing here.

                                                    BinaryFormatter bformat = new BinaryFormatter();
                                                    bformat.Binder = new LazyTypeBinder();
                                                    // The unpacked bytes must deserialize, through
                                                    // LazyTypeBinder, to a RootTreeEntry whose Identity
                                                    // equals MapResolver.Identity. Only then is the raw
                                                    // response, not the unpacked bytes, saved as
                                                    // TemporaryLicenseFile.
                                                    MapResolver.RootTreeEntry entries = bformat.Deserialize(streamKey) as MapResolver.RootTreeEntry;
                                                    if (entries != null && entries.Identity == MapResolver.Identity)
                                                        File.WriteAllBytes(MapResolver.TemporaryLicenseFile, responses);
                                                }
                                            }
                                        }
                                    }
                                }
                            } catch {
                            }
                        }
                }
            } catch {
            }
        }

        /// <summary>
        /// Builds the plugin-derived title, adds the OS caption and processor architecture from the
        /// first Win32_OperatingSystem result, then one build suffix. Example: "Name (Caption Arch)
        /// Trial". A WMI failure or empty caption drops the OS part. Beta takes precedence over
        /// Freeware, which takes precedence over Trial.
        /// </summary>
        private static string CreateApplicationTitle() {
            string appName = MapValidation.GenerateAppTitleFromInstalledPlugins(true);

            // Get system OS information
            try {
                // Set the WMI targets.
                ManagementObjectSearcher mobjSearcher = new ManagementObjectSearcher("SELECT * From Win32_OperatingSystem");
                // Get the WMI results.
                ManagementObjectCollection mobjCollection = mobjSearcher.Get();
                // There should only be one, so we'll just grab the first one.
                foreach (System.Management.ManagementObject mobj in mobjCollection) {
                    string sCaption = mobj["Caption"] as string;
                    if (string.IsNullOrEmpty(sCaption))
                        break;
                    appName += string.Format(" ({0} {1})", sCaption, ToadSupportBundleForm.GetProcessorArchitecture());
                    break;
                }
            } catch {
            }

            if (Global.IsBeta)
                appName += " Beta";
            else if (MapValidation.IsAppFreeware() || MapValidation.IsSybaseFreeware())
                appName += " Freeware";
            else if (MapValidation.IsTrialKey)
                appName += " Trial";

            return appName;
        }

        /// <summary>
        /// Freeware, beta and MySQL-platform builds report usage without asking.
        /// </summary>
        internal static bool ForceReportUsage {
            get { return MapValidation.IsAppFreeware() || MapValidation.IsSybaseFreeware() || Global.IsBeta || Global.IsMySQLPlatform; }
        }

        /// <summary>
        /// For other builds it asks once, outside batch mode and pre-start, and only after a day
        /// has passed since FirstStartTime. The answer is stored in AllowUsageReporting, and that
        /// stored value is returned whether or not the question was asked.
        /// </summary>
        private static bool ReportUsage {
            get {
                if (ForceReportUsage)
                    return true;
                if (!Global.BatchMode && !Global.Settings.AskedUsageReporting && !Global.PreStart) {
                    // Don't ask the user about telemetry until the application has been running for 1 day
                    if (Global.Settings.FirstStartTime.AddDays(1) < DateTime.Now) {
                        // Now ask for permission to enable anonymous timings
                        string fullMessage = Global.GetString(typeof(ToadResolver), "The information collected is completely anonymous and only contains the following information:\r\n\r\n");
                        string menuItemsBullet = Global.GetString(typeof(ToadResolver), "Menu items and toolbar buttons clicked.\r\n");
                        string databasesBullet = Global.GetString(typeof(ToadResolver), "Type and version of databases accessed (we do not track login information).\r\n");
                        string startupBullet = Global.GetString(typeof(ToadResolver), "Application startup time.\r\n");
                        string timestampBullet = Global.GetString(typeof(ToadResolver), "A timestamp when any of the previous events occur.\r\n");
                        string versionBullet = Global.GetString(typeof(ToadResolver), "Version of Toad used.\r\n\r\nThe information is uploaded in the background and should use no discernable resources on the workstation.");
                        if (ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.YesNo, SystemIcons.Question, Global.GetString(typeof(ToadResolver), "Help us improve future versions of this product!"),
                                                  Global.GetString(typeof(ToadResolver), "Would you allow LorleFen to collect anonymous usage statistics?\r\n\r\nYou can disable collection of anonymous usage statistics at any time in Tools | Options | General."), null, fullMessage +
                                                  "• " + menuItemsBullet +
                                                  "• " + databasesBullet +
                                                  "• " + startupBullet +
                                                  "• " + timestampBullet +
                                                  "• " + versionBullet) == DialogResult.Yes)
                            Global.Settings.AllowUsageReporting = true;
                        else
                            Global.Settings.AllowUsageReporting = false;
                        // Set whatever the answer, so the question is never shown again.
                        Global.Settings.AskedUsageReporting = true;
                    }
                }
                return Global.Settings.AllowUsageReporting;
            }
        }

        /// <summary>
        /// Internet.Init runs before the first TryUpdate thread starts. The thread is started while
        /// DefaultLink is held, and it needs that lock only when publishing the table.
        /// </summary>
        public static void Init() {
            Internet.Init();

            lock (DefaultLink) {
                Thread startupThread = Plugin.Plugin.CreateThread(TryUpdate);
                startupThread.Priority = ThreadPriority.BelowNormal;
                startupThread.Start();
            }
        }
    }
}
