using System;
using System.IO;
using System.Xml.Serialization;
using Quest.DataCompare.PL.DataCompareOptions;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// The user's data compare options, kept in the user folder (DataCompareOptions.xml): default
    /// comparison and sync options for new projects and the folder for comparison results.
    /// </summary>
    public class Options
    {
        private const string FileName = "DataCompareOptions.xml";
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(Options));
        private static Options s_instance;

        public static string UserFolder { get; private set; }

        public static string HelpFileName = "DataCompare.chm";

        /// <summary>
        /// Raised when an options page saved changes.
        /// </summary>
        public static event EventHandler<OptionsEventArgs> OptionsChanged;

        public SynchOptionsDictionary SyncOptions = new SynchOptionsDictionary();
        public ComparisionOptions ComparisonOptions = new ComparisionOptions();
        public CompareTypesOptions CompareTypesOptions = new CompareTypesOptions();

        public string TempFolder
        {
            get { return Path.Combine(UserFolder, "Temp") + Path.DirectorySeparatorChar; }
        }

        /// <summary>
        /// Options live in the application's data folder; the options already read stay when the folder is the same.
        /// </summary>
        public static void SetUserFolderByApp(string appFolder)
        {
            string folder = Path.Combine(appFolder, "DataCompare") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            if (folder != UserFolder)
                s_instance = null;
            UserFolder = folder;
        }

        public static Options Instance
        {
            get
            {
                if (s_instance == null)
                {
                    string file = Path.Combine(UserFolder, FileName);
                    s_instance = new Options();
                    if (File.Exists(file))
                        using (Stream stream = File.OpenRead(file))
                            s_instance = (Options)s_serializer.Deserialize(stream);
                }
                return s_instance;
            }
        }

        public void Save()
        {
            using (Stream stream = File.Create(Path.Combine(UserFolder, FileName)))
                s_serializer.Serialize(stream, this);
        }

        /// <summary>
        /// Drops changes not saved: the options are read again from the file.
        /// </summary>
        public static void Cancel()
        {
            s_instance = null;
        }

        public static void RaiseOptionsChangedNotify(object sender, OptionsEventArgs e)
        {
            if (OptionsChanged != null)
                OptionsChanged(sender, e);
        }
    }
}
