/*
 * Checks whether a newer build of the running application is listed in an online module list and,
 * if so, tells the user once the application goes idle. CheckForUpdate starts a thread that runs
 * InternalUpdate, which reads the installed file version and calls CheckUpdates, which downloads
 * the XML list and has processData pick a matching, newer module. A match fills static fields and
 * creates a CheckUpdate that waits for the lazy-idle notification, whose handler hands InformUser
 * to Global.BeginInvoke. Network and parse errors are swallowed, so a failed check shows nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using Quest.Toad.Util;
using Quest.Toad.WebBrowser;
using System.Xml;

namespace Quest.Toad.CheckForNewVersion
{
    public sealed class UpdateOptions
    {
        string moduleName = string.Empty;
        string address = string.Empty;
        int major;
        int minor;
        int build;
        int patch;
        /// <summary>
        /// Decides both which module Type entries processData accepts and which confirmation form
        /// InformUser shows.
        /// </summary>
        ApplicationIdentityType applicationType;

        

        public string ModuleName
        {
            get { return moduleName; }
            set { moduleName = value; }
        }

        public int Major
        {
            get { return major; }
            set { major = value; }
        }

        public int Minor
        {
            get { return minor; }
            set { minor = value; }
        }

        public int Patch
        {
            get { return patch; }
            set { patch = value; }
        }

        public int Build
        {
            get { return build; }
            set { build = value; }
        }

        public string Address
        {
            get { return address; }
            set { address = value; }
        }

        public ApplicationIdentityType ApplicationType
        {
            get { return applicationType; }
            set { applicationType = value; }
        }
    }

    public sealed class CheckUpdate : ILazyIdleEventSink
    {
        #region Fields
        /// <summary>
        /// Options of the last call that passed the connection test, read by processData and its
        /// helpers instead of a parameter; the fields below are filled from the chosen module
        /// element and read later by InformUser.
        /// </summary>
        static UpdateOptions options;
        static string address = String.Empty;
        static string name = String.Empty;
        static string message = String.Empty;
        static string hash = String.Empty;

        /// <summary>
        /// The Type attribute text as found in the XML, not the enum name.
        /// </summary>
        static string applicationType = String.Empty;

        #endregion Fields
        #region Constructors            
        /// <summary>
        /// Private, and only created after a successful match; constructing one registers it for
        /// the lazy-idle notification.
        /// </summary>
        private CheckUpdate()
        {
            Notification.NotificationManager.AddSubscriber(this);
        }
        #endregion Constructors

        #region Methods (6)

        // Public Methods (2) 

        public static void CheckUpdates(UpdateOptions options)
        {
            if (Internet.IsConnectedToInternet())
            {
                CheckUpdate.options = options;

                try
                {
                    WebRequest webRequest = WebRequest.Create(options.Address);
                    WebResponse webResponse = webRequest.GetResponse();

                    // A false result, from no match or bad XML, creates no instance, so no prompt
                    // follows.
                    if (processData(webResponse.GetResponseStream()))
                    {
                        new CheckUpdate();
                    }
                }
                catch
                {
                }
            }
        }

        // Private Methods (4) 

        private static void InformUser()
        {
            if (!Global.BatchMode)
            {
                // Beta and Freeware builds get UpdateAvailableConfirmationForm and all other types
                // get CheckConfirmationForm, both with the same five values.
                if (options.ApplicationType == ApplicationIdentityType.Beta || options.ApplicationType == ApplicationIdentityType.Freeware)
                {
                    UpdateAvailableConfirmationForm.InformUser(name, applicationType, address, hash, message);
                }
                else
                {
                    CheckConfirmationForm.InformUser(name, applicationType, address, hash, message);
                }
            }
        }

        /// <summary>
        /// Returns true for the first Module element whose Name equals options.ModuleName and whose
        /// Type equals the ApplicationType enum name, both ignoring case, that is newer than the
        /// installed version and passes isCorrectDB2Client; later elements are not examined. Any
        /// exception, such as a missing version attribute, ends the whole scan with false.
        /// </summary>
        private static bool processData(Stream reader)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(reader);

                foreach (XmlElement moduleNode in document.SelectNodes("/Modules/Module"))
                {
                    if (string.Equals(moduleNode.GetAttribute("Name"), options.ModuleName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        string type = moduleNode.GetAttribute("Type");

                        // The && chain short-circuits, so version numbers are parsed only for
                        // elements of the matching Type.
                        if (string.Equals(type, options.ApplicationType.ToString(), StringComparison.InvariantCultureIgnoreCase) && processModule(moduleNode) && isCorrectDB2Client(moduleNode))
                        {
                            address = moduleNode.GetAttribute("Address");
                            message = moduleNode.GetAttribute("Message");
                            hash = moduleNode.GetAttribute("Hash");
                            applicationType = type;

                            if (hash == null)
                            {
                                hash = string.Empty;
                            }

                            name = options.ModuleName + string.Format(" {0}.{1}.{2}.{3}",
                                                                      moduleNode.GetAttribute("Major"),
                                                                      moduleNode.GetAttribute("Minor"),
                                                                      moduleNode.GetAttribute("Patch"),
                                                                      moduleNode.GetAttribute("Build"));
                            
                            return true;
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Without an Is64BitDB2 attribute any client passes. Otherwise the result is true exactly
        /// when the attribute's boolean equals whether a 64-bit client is found: true/true and
        /// false/false pass, a mismatch either way fails. Text bool.Parse rejects throws, which
        /// processData turns into false.
        /// </summary>
        private static bool isCorrectDB2Client(XmlElement moduleNode)
        {
            string is64BitDB2Required = moduleNode.GetAttribute("Is64BitDB2");
            if (string.IsNullOrEmpty(is64BitDB2Required))
            {
                return true;
            }

            bool is64BitDB2Present = !string.IsNullOrEmpty(MapValidation.GetDB264BitClientInfo());

            if (bool.Parse(is64BitDB2Required) || is64BitDB2Present)
            {
                return bool.Parse(is64BitDB2Required) && is64BitDB2Present;
            }

            return true;
        }

        private static bool processModule(XmlElement moduleNode)
        {
            int major = int.Parse(moduleNode.GetAttribute("Major"));
            int minor = int.Parse(moduleNode.GetAttribute("Minor"));
            int build = int.Parse(moduleNode.GetAttribute("Build"));
            int patch = int.Parse(moduleNode.GetAttribute("Patch"));

            return major > options.Major ||
                   (major == options.Major && minor > options.Minor) ||
                   (major == options.Major && minor == options.Minor && patch > options.Patch) ||
                   (major == options.Major && minor == options.Minor && patch == options.Patch && build > options.Build);
        }

        #endregion Methods

        #region Methods (4) 

        // Public Methods (2) 

        public static void CheckForUpdate()
        {
            Thread thread = Plugin.Plugin.CreateThread(InternalUpdate);
            thread.Priority = ThreadPriority.Lowest;
            thread.Start();
        }

        // Private Methods (2) 

        private static void InternalUpdate()
        {
            // Skips the check when CheckNewVersion is false or NextCheck lies after today; this
            // method does not move NextCheck.
            if (Global.Settings.CheckNewVersion && Global.Settings.NextCheck <= DateTime.Today)
            {
                FileVersionInfo fileVersion;

                // With exactly one installed platform type its file version is used; with none or
                // several, GetFileVersion receives an empty string.
                if (MapValidation.InstalledPlatformTypes.Count == 1)
                {
                    fileVersion = MapValidation.GetFileVersion(MapValidation.InstalledPlatformTypes[0]);
                }
                else
                {
                    fileVersion = MapValidation.GetFileVersion(string.Empty);
                }

                // FileBuildPart maps to Patch and FilePrivatePart to Build, matching the
                // Major.Minor.Patch.Build order used for the XML attributes.
                CheckUpdates(new UpdateOptions
                {
                    Major = fileVersion.FileMajorPart,
                    Minor = fileVersion.FileMinorPart,
                    Patch = fileVersion.FileBuildPart,
                    Build = fileVersion.FilePrivatePart,
                    ApplicationType = MapValidation.ApplicationIdentityType,
                    ModuleName = MapValidation.ApplicationShortName,
                    Address = ToadResolver.ResolveLink("availablemodules")
                });
            }
        }

        void ILazyIdleEventSink.LazyIdle(object sender, EventArgs args)
        {
            // Unsubscribing first means this instance queues InformUser once, however many idle
            // events follow.
            NotificationManager.RemoveSubscriber(this);

            Global.BeginInvoke(new ThreadStart(InformUser));
        }

        #endregion Methods 

    }
}
