/*
 * Holds import/export preferences as one serializable settings object, and defines a read-only
 * status record beside it. Callers reach the shared settings through Instance, which casts
 * whatever the base GetInstance returns for this type. Most properties wrap a field directly.
 * FileOverwrite and FileSuffix instead read and write a nested FileOverwriteSettings object, and
 * per-format options live in the Formats list, which GetFormatSettings searches and extends on
 * demand. StatusObject carries counts and names as strings and has no setters, so its values are
 * fixed once constructed.
 */
using

Quest.Toad.Settings;

using Quest.Toad.Util;

using System;

using System.Collections;


using System.ComponentModel;

using System.Text;

using System.Xml.Serialization;

using System.Runtime.Serialization;

using Quest.Toad.ImportExport;

namespace Quest.Toad.ImportExport

{
    /// <summary>
    /// The Serializable attribute and the (SerializationInfo, StreamingContext) constructor let
    /// runtime serialization rebuild this object, with the restoring work passed to ModuleSettings.
    /// </summary>
    [Serializable()]
    public sealed class ImportExportSettings : ModuleSettings
    {
        #region Private fields


        bool outputToClipboard;

        FileFormatType lastFormatType;

        /// <summary>
        /// This field starts true, as does clearWorksheet below, in line with the
        /// DefaultValue(true) on their properties; the other bool fields here start false.
        /// </summary>
        bool checkResources = true;

        bool clearWorksheet = true;

        bool importIdentityInserts;



        /// <summary>
        /// This stays null until it is set, and the LastTemplateDir getter treats null or empty as
        /// unset.
        /// </summary>
        string lastTemplateDir;

        #region Access

        bool appendTimeStampToNamedWorksheet;



        #endregion


        #endregion Private fields



        #region Constructor

        /// <summary>
        /// C# runs this class's field initializers before the base constructor call, so defaults
        /// such as rowsIncrement = 5000 and encoding = UTF8 are in place on this path too.
        /// </summary>
        public ImportExportSettings(SerializationInfo sinfo, StreamingContext ctxt) : base (sinfo, ctxt) {   }

        public ImportExportSettings() {}



        #endregion Constructor



        #region Properties

        public const string SettingId = "ImportExportSettings";

        public static ImportExportSettings Instance

        {

            // The cast throws InvalidCastException if GetInstance returns an object of another
            // type for this key.
            get { return (ImportExportSettings)GetInstance(typeof(ImportExportSettings)); }

        }



        [DefaultValue(false)]

        public bool OutputToClipboard

        {

            get { return this.outputToClipboard;}

            set { this.outputToClipboard = value; }

        }



        [DefaultValue(5000)]

        public decimal RowsIncrement

        {

             get { return this.rowsIncrement; }

            set { this.rowsIncrement = value; }

        }



        private decimal rowsIncrement = 5000;



        public string FileFolder

        {

            get { return fileFolder; }

            set { this.fileFolder = value; }

        }



        /// <summary>
        /// Read from Global.ApplicationDataDirectory when each instance is constructed, not when
        /// the property is first read.
        /// </summary>
        private string fileFolder = Global.ApplicationDataDirectory;



        [DefaultValue(FileFormatType.CommaSeperatedValues)]

        public FileFormatType LastFormatType

        {

            get

            {

                return this.lastFormatType;

            }

            set

            {

                this.lastFormatType = value;

            }

        }



        /// <summary>
        /// Items are untyped, but GetFormatSettings casts each one to FormatSettings while looping,
        /// so an entry of any other type makes that loop throw.
        /// </summary>
        [XmlArray()]

        public ArrayList Formats

        {

            get { return formats; }

            set {formats = value; }

        }



        /// <summary>
        /// Returns the first entry whose FormatType matches, scanning in list order; if none
        /// matches, it appends a new FormatSettings for that type and returns it. For example, with
        /// an empty list, a call for CommaSeperatedValues leaves Count at 1 and returns index 0,
        /// and a second call finds that same entry instead of adding another.
        /// </summary>
        public FormatSettings GetFormatSettings(FileFormatType formatType)

        {

            // This runs even when the call only reads, so every lookup also changes which format
            // is remembered as last used.
            this.lastFormatType = formatType;

			foreach (FormatSettings formatSetting in formats)

			{

				if (formatType == formatSetting.FormatType)

				{

					return formatSetting;

				}

			}

			this.formats.Add(new FormatSettings(formatType));

			// The entry just added is always at Count - 1, so this returns the object that was
			// added.
			return (FormatSettings) this.formats[this.formats.Count - 1];

        }



        private ArrayList formats = new ArrayList();

		/// <summary>
		/// Overwrite starts off, and the suffix starts as a .NET custom date-time pattern
		/// (year-month-day, then hour-minute-second). FileOverwrite and FileSuffix both read and
		/// write this one object.
		/// </summary>
		private FileOverwriteSettings fileOverwriteSettings = new FileOverwriteSettings(false, "yyyy-MM-dd HH-mm-ss");



        [DefaultValue(false)]

        public bool FileOverwrite

        {

            get { return fileOverwriteSettings.FileOverwrite; }

            set {fileOverwriteSettings.FileOverwrite = value; }

        }



        [DefaultValue(null)]

        public string FileSuffix

        {

            get { return fileOverwriteSettings.FileSuffix; }

            set { fileOverwriteSettings.FileSuffix = value; }

        }



        [DefaultValue("")]

        public string FileNameDataTable

        {

            get { return fileNameDataTable; }

            set { fileNameDataTable = value; }

        }



        private string fileNameDataTable = string.Empty;





        /// <summary>
        /// This property has no DefaultValue attribute, and its field starts as UTF-8.
        /// </summary>
        public Encoding Encoding

        {

            get { return this.encoding; }

            set { this.encoding = value; }

        }



        private Encoding encoding = Encoding.UTF8;



        [DefaultValue("")]

        public string DefaultDateTimeFormat

        {

            get { return this.defaultDateTimeFormat; }

            set { this.defaultDateTimeFormat = value; }

        }

        private string defaultDateTimeFormat = string.Empty;





        [DefaultValue(true)]

        public bool NForStringLiterals

        {

			get { return nForStringLiterals; }

			set { nForStringLiterals = value; }

        }



		private bool nForStringLiterals = true;



        [DefaultValue(true)]

        public bool CheckResources

        {

            get { return this.checkResources; }

            set { this.checkResources = value; }

        }



        [DefaultValue(true)]

        public bool ClearWorksheet

        {

            get { return this.clearWorksheet; }

            set { this.clearWorksheet = value; }

        }



        [DefaultValue(false)]

        public bool AppendTimeStampToNamedWorksheet

        {

            get { return this.appendTimeStampToNamedWorksheet; }

            set { this.appendTimeStampToNamedWorksheet = value; }

        }



        [DefaultValue(false)]

        public bool ImportIdentityInserts

        {

            get { return this.importIdentityInserts; }

            set { this.importIdentityInserts = value; }

        }



        [DefaultValue("")]

        public string DefaultBinaryOutputSettings

        {

            get { return this.defaultBinaryOutputSettings; }

            set { this.defaultBinaryOutputSettings = value; }

        }



        private string defaultBinaryOutputSettings = string.Empty;



        [DefaultValue("Tables")]

        public string LastCategory

        {

            get { return lastCategory; }

            set { lastCategory = value; }

        }



        private string lastCategory = "Tables";



        [DefaultValue(1)]

        public int LastCategoryOptions

        {

            get { return lastCategoryOptions; }

            set { lastCategoryOptions = value; }

        }



        private int lastCategoryOptions = 1;



        public string LastTemplateDir

        {

            // When the stored value is null or empty, this returns the user's Personal folder
            // without storing it, so setting an empty string brings that fallback back.
            get { return (String.IsNullOrEmpty(lastTemplateDir) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : lastTemplateDir); }

            set { lastTemplateDir = value; }

        }



        #region Access Export



        /// <summary>
        /// These auto-properties have no initializers, so the bools start false and
        /// SingleAccessTableName starts null.
        /// </summary>
        [DefaultValue(false)]

        public bool AppendExistingAccessTable { get; set; }

        public string SingleAccessTableName {get; set;}

        public bool AccessTruncate {get; set;}

        public bool AccessRecreate { get; set; }



        #endregion Access Export



        #region SharePoint Export



        /// <summary>
        /// Each initializer in this region repeats its DefaultValue, so a new instance already
        /// holds the declared defaults.
        /// </summary>
        [DefaultValue(true)]

        public bool CreateNewSPList { get; set; } = true;

        [DefaultValue(true)]

        public bool DeleteSPList { get; set; } = true;



        /// <summary>
        /// Starts at 200, the same value as its DefaultValue attribute.
        /// </summary>
        [DefaultValue(200)]

        public int ExportSPListBlockSize { get; set; } = 200;



        [DefaultValue(true)]

        public bool ExcludeSPListHiddenColumns { get; set; } = true;

        [DefaultValue(true)]

        public bool ExcludeSPListReadOnlyColumns { get; set; } = true;

        [DefaultValue(true)]

        public bool ExcludeSPListTitleColumnsETC { get; set; } = true;

        [DefaultValue(true)]

        public bool ExcludeSPCreateModifyInfo { get; set; } = true;



        #endregion SharePoint Export



        /// <summary>



        /// Can't re-use an existing instance because of how the state is loaded in loadstate



        /// so return the string empty



        /// </summary>



        public override string ToString()

        {

            return string.Empty;

        }



        #endregion Properties

    }



    #region StatusObject



    /// <summary>
    /// Counts are kept as strings, and every value is private with a getter only, so nothing
    /// changes after construction.
    /// </summary>
    public class StatusObject

    {

        public StatusObject() { }



        /// <summary>
        /// Reads through the virtual properties rather than the fields, so a subclass's overridden
        /// values are what get copied, DiscardFileName included.
        /// </summary>
        public StatusObject(StatusObject sObj)

        {

            this.success = sObj.StatusSuccessCount;

            this.attempted = sObj.StatusAttemptedCount;

            this.description = sObj.StatusDescription;

            this.state = sObj.StatusState;

            this.filename = sObj.StatusFileName;

            this.discardFileName = sObj.DiscardFileName;

        }



        /// <summary>
        /// This overload has no discard name parameter, so DiscardFileName stays null.
        /// </summary>
        public StatusObject(string success, string attempted, string description, string state, string filename)

        {

            this.success = success;

            this.attempted = attempted;

            this.description = description;

            this.state = state;

            this.filename = filename;

        }



        private string success;

        private string attempted;

        private string description;

        private string state;

        private string filename;

        private string discardFileName;



        /// <summary>
        /// Being virtual, these getters let a subclass supply its own values, and the copy
        /// constructor picks up those values.
        /// </summary>
        public virtual string StatusSuccessCount { get { return success; } }

        public virtual string StatusAttemptedCount { get { return attempted; } }

        public virtual string StatusDescription { get { return description; } }

        public virtual string StatusState { get { return state; } }

        public virtual string StatusFileName { get { return filename; } }

        public virtual string DiscardFileName { get { return discardFileName; } }

    }



    #endregion StatusObject



}
