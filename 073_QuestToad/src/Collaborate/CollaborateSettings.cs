/*
 * Holds the Collaboration window's serializable settings: RSS feed sources, Twitter and Yammer
 * credentials, a Twitter list name, notification and polling options. The feed list and the
 * Twitter list are filled from the installed platforms when unset, in the property getters. A
 * static constructor subscribes to the password conversion event, so the credentials on the shared
 * Instance are re-encrypted when the algorithm changes. The nested RSS source class serializes in
 * both directions through the ModuleSettings custom helpers.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.ComponentModel;

using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Map;

namespace Quest.Toad.Collaborate
{
    /// <summary>
    /// Module settings class for the Collaboration window.
    /// </summary>
    [SettingsChange("Collaborate")]
    [Serializable]
    public class CollaborateSettings : ModuleSettings
    {
        public const string SettingId = "Collaborate";

        /// <summary>
        /// Pairs a feed link with a link used for posting; the post link may be null, as for the
        /// SQL Server pedia feed.
        /// </summary>
        [Serializable]
        public class RSSSourceSetting : ISerializable
        {
            string rssLink;
            public string RSSLink
            {
                get { return rssLink; }
                set { rssLink = value; }
            }

            string postLink;
            public string PostLink
            {
                get { return postLink; }
                set { postLink = value; }
            }

            public RSSSourceSetting(string rssLink, string postLink)
            {
                this.rssLink = rssLink;
                this.postLink = postLink;
            }

            /// <summary>
            /// Deserialization constructor; the fields are filled by CustomDeserializer, not by the
            /// two-argument constructor.
            /// </summary>
            public RSSSourceSetting(SerializationInfo sinfo, StreamingContext sc)
            {
                ModuleSettings.CustomDeserializer(this, sinfo, sc);
            }

            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                ModuleSettings.CustomSerializer(this, info, context);
            }
        }

        /// <summary>
        /// Null means no list is set yet, so the RssFeeds getter builds defaults.
        /// </summary>
        ArrayList rssFeeds;


        public ArrayList RssFeeds
        {
            get
            {
                if (rssFeeds == null)
                {
                    ArrayList newFeeds = new ArrayList();

                    // only on analysts
                    if (MapValidation.IsAnalystsApp())
                    {
                        AddRSSSource(newFeeds, "analyst");
                    }
                    else
                    {
                        if (MapValidation.InstalledPlatforms.MySQLInstalled)
                        {
                            AddRSSSource(newFeeds, "mysql");
                        }

                        if (MapValidation.InstalledPlatforms.SybaseInstalled)
                        {
                            AddRSSSource(newFeeds, "sybase");
                        }

                        if (MapValidation.InstalledPlatforms.DB2Installed)
                        {
                            AddRSSSource(newFeeds, "db2");
                        }

                        if (MapValidation.InstalledPlatforms.SQLServerInstalled)
                        {
                            AddRSSSource(newFeeds, "sqlserver");
                            // SQL Server also gets a second feed with no post link.
                            newFeeds.Add(new RSSSourceSetting("toad://communitysqlserverpediarss", null));
                        }
                    }

                    // An empty list is returned without being cached, so the next get checks the
                    // installed platforms again; changes to that list are not kept.
                    if (newFeeds.Count == 0)
                        return newFeeds;

                    rssFeeds = newFeeds;
                }

                return rssFeeds;
            }
            set
            {
                // Assigning an empty list stores null, so the getter rebuilds defaults on the next
                // read.
                if (value != null && value.Count == 0)
                    rssFeeds = null;
                else
                    rssFeeds = value;
            }
        }

        private static void AddRSSSource(ArrayList feeds, string type)
        {
            string rssLink = String.Format("toad://community{0}rss", type);
            string postLink;
            if (Global.IsBeta)
            {
                postLink = String.Format("toad://community{0}beta", type);
            }
            else
            {
                postLink = String.Format("toad://community{0}compose", type);
            }
            feeds.Add(new RSSSourceSetting(rssLink, postLink));

        }

        /// <summary>
        /// The token and secret fields hold text that the conversion handler passes to
        /// Encryption.Decrypt, so they are kept in encrypted form.
        /// </summary>
        string twitterToken;

        public string TwitterToken
        {
            get { return twitterToken; }
            set { twitterToken = value; }
        }

        string twitterSecret;

        public string TwitterSecret
        {
            get { return twitterSecret; }
            set { twitterSecret = value; }
        }
        string yammerToken;

        public string YammerToken
        {
            get { return yammerToken; }
            set { yammerToken = value; }
        }

        string yammerSecret;

        public string YammerSecret
        {
            get { return yammerSecret; }
            set { yammerSecret = value; }
        }

        bool firstUse = true;

        public bool FirstUse
        {
            get { return firstUse; }
            set { firstUse = value; }
        }

        /// <summary>
        /// DefaultValue only records the default; the field initializer sets it, so keep the two
        /// equal.
        /// </summary>
        bool twitterOnlyList = true;

        [DefaultValue(true)]
        public bool TwitterOnlyList
        {
            get { return twitterOnlyList; }
            set { twitterOnlyList = value; }
        }

        string twitterList;

        public string TwitterList
        {
            get
            {
                // Checks run in order, and the Sybase, MySQL and DB2 checks come after the analyst
                // and SQL Server checks, so they override them: SQL Server with Sybase installed
                // gives #toadsybase. If nothing matches, the list stays null and is worked out
                // again on the next get.
                if (twitterList == null)
                {
                    if (MapValidation.IsAnalystsApp())
                    {
                        twitterList = "#toadanalyst";
                    }
                    else if (MapValidation.InstalledPlatforms.SQLServerInstalled)
                    {
                        twitterList = "#toadsql";
                    }

                    if (MapValidation.InstalledPlatforms.SybaseInstalled)
                    {
                        twitterList = "#toadsybase";
                    } else if (MapValidation.InstalledPlatforms.MySQLInstalled)
                    {
                        twitterList = "#toadmysql";
                    }
                    else if (MapValidation.InstalledPlatforms.DB2Installed)
                    {
                        twitterList = "#toaddb2";
                    }
                }
                return twitterList;
            }
            set { twitterList = value; }
        }

        bool showNotification = true;

        [DefaultValue(true)]
        public bool ShowNotification
        {
            get { return showNotification; }
            set { showNotification = value; }
        }

        /// <summary>
        /// The initializer supplies the value of 60; the attribute only records it.
        /// </summary>
        int pollFrequency = 60;

        [DefaultValue(60)]
        public int PollFrequency
        {
            get { return pollFrequency; }
            set { pollFrequency = value; }
        }

        static CollaborateSettings()
        {
            // Runs once before the type is first used, so the static handler is registered a
            // single time.
            ToadSettings.ConvertPasswordEvent += new ToadSettings.ConvertPasswordHandler(ToadSettings_ConvertPasswordEvent);
        }

        /// <summary>
        /// Ignores sender and works on the shared Instance. Each non-null credential is decrypted
        /// with fromDes and encrypted with toDes; null ones stay null.
        /// </summary>
        static void ToadSettings_ConvertPasswordEvent(object sender, SymmetricAlgorithm fromDes, SymmetricAlgorithm toDes)
        {
            if (Instance.yammerToken != null)
            {
                Instance.yammerToken = Encryption.Encrypt(Encryption.Decrypt(Instance.yammerToken, fromDes), toDes);
            }
            if (Instance.yammerSecret != null)
            {
                Instance.yammerSecret = Encryption.Encrypt(Encryption.Decrypt(Instance.yammerSecret, fromDes), toDes);
            }
            if (Instance.twitterToken != null)
            {
                Instance.twitterToken = Encryption.Encrypt(Encryption.Decrypt(Instance.twitterToken, fromDes), toDes);
            }
            if (Instance.twitterSecret != null)
            {
                Instance.twitterSecret = Encryption.Encrypt(Encryption.Decrypt(Instance.twitterSecret, fromDes), toDes);
            }
        }

        /// <summary>
        /// The base constructor restores the fields.
        /// </summary>
        public CollaborateSettings(SerializationInfo sinfo, StreamingContext sc)
            : base(sinfo, sc)
        {
            // does nothing.
        }

        public CollaborateSettings()
        {
        }

        public static CollaborateSettings Instance
        {
            // GetInstance is keyed by type, and the result is cast to this class.
            get { return (CollaborateSettings)GetInstance(typeof(CollaborateSettings)); }
        }

    }



}
