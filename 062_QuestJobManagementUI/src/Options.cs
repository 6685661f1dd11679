/*
 * Holds the application's user settings in one process-wide Options object, saved in binary form
 * to a .dat file derived from the common config file path. Instance creates the object on first
 * use. LoadOptions then either replaces it with the copy read from the file or fills in defaults,
 * and SaveOptions writes whatever Instance currently holds. Most setters raise the IsChanged flag
 * only when the value actually changes. TimeFrameCollection gives a name to the dictionary of
 * maintenance time frames, and a private binder resolves stored type names against the loaded
 * assemblies, mapping the plain dictionary type onto that class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Quest.JobManagement.UI.Console.JobType;
using Quest.JobManagement.UI.Resources;
using Quest.JobManagement.UI.MaintanceWindow;
using System.Runtime.Serialization;


namespace Quest.JobManagement.UI
{
    #region MaintanceWindowTimeFrame
    /// <summary>
    /// A named subclass of Dictionary&lt;string, List&lt;TimeFrame&gt;&gt; that JMBinder maps
    /// stored dictionary data onto; every constructor only forwards to the base class.
    /// </summary>
    [Serializable]
    public class TimeFrameCollection : Dictionary<string, List<TimeFrame>>
    {
        public TimeFrameCollection()
            : base()
        {
        }
        public TimeFrameCollection(int capacity)
            : base(capacity)
        {
        }
        public TimeFrameCollection(IEqualityComparer<string> comparer)
            : base(comparer)
        {
        }
        public TimeFrameCollection(int capacity, IEqualityComparer<string> comparer)
            : base(capacity, comparer)
        {
        }
        public TimeFrameCollection(IDictionary<string, List<TimeFrame>> dictionary)
            : base(dictionary)
        {
        }
        public TimeFrameCollection(IDictionary<string, List<TimeFrame>> dictionary, IEqualityComparer<string> comparer)
            : base(dictionary, comparer)
        {
        }
        /// <summary>
        /// Required because binary deserialization rebuilds a Dictionary subclass through this
        /// ISerializable constructor; without it, saved maintenance windows could not be read back.
        /// </summary>
        protected TimeFrameCollection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
    #endregion MaintanceWindowTimeFrame

    [Serializable]
    public class Options
    {
        /// <summary>
        /// Every ".xml" in the config path becomes ".dat", so "jm.xml" maps to "jm.dat".
        /// </summary>
        public static string FileName { get { return Quest.JobManagement.Common.ConfigFile.Replace(".xml", ".dat"); } }
        protected int m_MaxAppointmentsCount;
        protected bool m_UseDoubleClick;
        protected bool m_ShowSQLTime;
        protected int m_MaxCountThreads;
        protected bool m_IsUniteAppointments;
        protected bool m_ShowDisabledJobs;
        protected bool m_IsShowAllDayApp;
        protected bool m_IsShowSteps;
        protected bool m_IsShowHistory;
        protected bool m_IsBottomOfView;
        protected bool m_IsOnDemand;
        protected bool m_IsAutoRefresh;
        protected int m_IntervalRefresh;
        protected bool m_bShowDisabledJobs;
        protected bool m_bShowJobsInTheSameScheduler;
        protected static Options m_Instance;
        ITypeJobs<ITypeJob> m_TypeJobsSql = new Quest.JobManagement.UI.Console.JobType.TypeJobs();
        ITypeJobs<ITypeJobWin> m_TypeJobsWinTask = new TypeJobsWin();
        
        TimeFrameCollection m_MaintenWindowSQL = new TimeFrameCollection();
        TimeFrameCollection m_MaintenWindowWinTask = new TimeFrameCollection();

        protected int m_Version = 1;
        public int Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }

        /// <summary>
        /// BinaryFormatter does not run this constructor when it deserializes, so a loaded object
        /// takes RefreshStartedJobStatues from the stored data.
        /// </summary>
        public Options()
        {
            RefreshStartedJobStatues = true;
        }

        public static Options Instance
        {
            get
            {
                // On first access this builds an object and calls LoadOptions on it, which may
                // replace m_Instance with the object read from the file. Callers should therefore
                // always go through Instance rather than keep the first reference.
                if (m_Instance == null)
                {
                    m_Instance = new Options();
                    m_Instance.LoadOptions();
                }

                return m_Instance;
            }
        }
        /// <summary>
        /// A public flag that setters raise on a real change, and that LoadDefault and LoadOptions
        /// also set.
        /// </summary>
        public bool IsChanged = false;

        public int MaxAppointmentsCount
        {
            get { return m_MaxAppointmentsCount; }
            // The setters below follow the same pattern: compare first, raise the flag only on a
            // difference, then assign. Assigning the current value leaves IsChanged as it was.
            set 
            {
                if (m_MaxAppointmentsCount != value)
                {
                    IsChanged = true; 
                }
                m_MaxAppointmentsCount = value; 
            }
        }
        public bool UseDoubleClick
        {
            get { return m_UseDoubleClick; }
            set
            {
                if (m_UseDoubleClick != value)
                {
                    IsChanged = true;
                }
                m_UseDoubleClick = value; 
            }
        }
        public bool ShowSQLTime
        {
            get { return m_ShowSQLTime; }
            set
            {
                if (m_ShowSQLTime != value)
                {
                    IsChanged = true;
                }
                m_ShowSQLTime = value; 
            }
        }
        public int MaxCountThreads
        {
            get { return m_MaxCountThreads; }
            set
            {
                if (m_MaxCountThreads != value)
                {
                    IsChanged = true;
                }
                m_MaxCountThreads = value; 
            }
        }
        public bool IsUniteAppointments
        {
            get { return m_IsUniteAppointments; }
            set
            {
                if (m_IsUniteAppointments != value)
                {
                    IsChanged = true;
                }
                m_IsUniteAppointments = value; 
            }
        }
        public bool ShowDisabledJobs
        {
            get { return m_ShowDisabledJobs; }
            set 
            {
                if (m_ShowDisabledJobs != value)
                {
                    IsChanged = true;
                }
                m_ShowDisabledJobs = value; 
            }
        }

        public bool IsShowAllDayApp 
        {
            get { return m_IsShowAllDayApp; }
            set
            {
                if (m_IsShowAllDayApp != value)
                {
                    IsChanged = true;
                }
                m_IsShowAllDayApp = value;
            }
        }
        public bool IsShowSteps 
        {
            get { return m_IsShowSteps; }
            set
            {
                if (m_IsShowSteps != value)
                {
                    IsChanged = true;
                }
                m_IsShowSteps = value;
            }
        }
        public bool IsShowHistory 
        {
            get { return m_IsShowHistory; }
            set
            {
                if (m_IsShowHistory != value)
                {
                    IsChanged = true;
                }
                m_IsShowHistory = value;
            }
        }
        public bool IsBottomOfView 
        {
            get { return m_IsBottomOfView; }
            set
            {
                if (m_IsBottomOfView != value)
                {
                    IsChanged = true;
                }
                m_IsBottomOfView = value;
            }
            
        }
        public bool IsOnDemand
        {
            get { return m_IsOnDemand; }
            set
            {
                if (m_IsOnDemand != value)
                {
                    IsChanged = true;
                }
                m_IsOnDemand = value;
            }
        }

        public bool IsAutoRefresh
        {
            get { return m_IsAutoRefresh; }
            set 
            {
                if (m_IsAutoRefresh != value)
                {
                    IsChanged = true;
                }
                m_IsAutoRefresh = value; 
            }
        }
        public int IntervalRefresh
        {
            get { return m_IntervalRefresh; }
            set
            {
                if (m_IntervalRefresh != value)
                {
                    IsChanged = true;
                }
                m_IntervalRefresh = value; 
            }
        }
        /// <summary>
        /// A plain auto-property whose setter never touches IsChanged; the same holds for the
        /// maintenance windows, GroupJobsByServer and ShowJobsInTheSameScheduler.
        /// </summary>
        public bool RefreshStartedJobStatues { get; set; }

        public TimeFrameCollection MaintenWindowSQL
        {
            get { return m_MaintenWindowSQL; }
            set { m_MaintenWindowSQL = value; }
        }
        public TimeFrameCollection MaintenWindowWinTask
        {
            get { return m_MaintenWindowWinTask; }
            set { m_MaintenWindowWinTask = value; }
        }

        public ITypeJobs<ITypeJob> TypeJobsSql 
        { 
            get { return m_TypeJobsSql; }
        }
        public ITypeJobs<ITypeJobWin> TypeJobsWinTask
        {
            get { return m_TypeJobsWinTask; }
        }

        /// <summary>
        /// Clears and refills the existing collection in place, so references already taken from
        /// TypeJobsSql see the new items. tjs must be a different collection, because clearing
        /// first would empty it before the loop runs.
        /// </summary>
        public void UpdateTypeJobsSql(ITypeJobs<ITypeJob> tjs)
        {
            m_TypeJobsSql.Clear();
            foreach (ITypeJob tj in tjs)
            {
                m_TypeJobsSql.Add(tj);
            }
        }
        /// <summary>
        /// The same in-place copy for the Windows-task job types, with the same rule that tjs must
        /// be a different collection.
        /// </summary>
        public void UpdateTypeJobsWinTask(ITypeJobs<ITypeJobWin> tjs)
        {
            m_TypeJobsWinTask.Clear();
            foreach (ITypeJobWin tj in tjs)
            {
                m_TypeJobsWinTask.Add(tj);
            }
        }

        /// <summary>
        /// Defaults to true through the field initializer; LoadDefault does not reset it.
        /// </summary>
        protected bool m_bGroupJobsByServer = true;
        public bool GroupJobsByServer
        {
            get { return m_bGroupJobsByServer; }
            set { m_bGroupJobsByServer = value; }
        }

        public bool ShowJobsInTheSameScheduler
        {
            get { return m_bShowJobsInTheSameScheduler; }
            set { m_bShowJobsInTheSameScheduler = value; }
        }

        /// <summary>
        /// Writes the backing fields directly, bypassing the setters, and then raises IsChanged
        /// once at the end. The maintenance windows, GroupJobsByServer and
        /// ShowJobsInTheSameScheduler keep their current values.
        /// </summary>
        public virtual void LoadDefault()
        {
            m_UseDoubleClick = false;
            m_ShowSQLTime = true;
            m_MaxCountThreads = 3;
            m_IsUniteAppointments = true;
            m_ShowDisabledJobs = false;
            m_IsShowAllDayApp = false; 
            m_IsShowSteps = true;
            m_IsShowHistory = true;
            m_IsBottomOfView = true;
            m_IsOnDemand = true;
            m_MaxAppointmentsCount = 25;
            m_IsAutoRefresh = false;
            m_IntervalRefresh = 10;
            // Load default filters
            m_TypeJobsSql.FillCollection();
            m_TypeJobsWinTask.FillCollection();
            IsChanged = true;
            RefreshStartedJobStatues = true;
        }

        public virtual void LoadOptions()
        {
            try
            {
                // A missing file is not treated as an error; the defaults are loaded instead.
                if (File.Exists(FileName))
                {
                    using (Stream stream = File.Open(FileName, FileMode.Open))
                    {
                        BinaryFormatter bin = new BinaryFormatter();
                        // The binder resolves each type name found in the stream; see JMBinder
                        // below.
                        bin.Binder = JMBinder.Instance;
                        // Replaces the shared object with the stored one, so the object this
                        // method runs on is no longer what Instance returns.
                        m_Instance = (Options)bin.Deserialize(stream);
                        IsChanged = true;
                    }
                }
                else
                {
                    LoadDefault();
                }
            }
            catch (Exception exc)
            {
                // Any failure to open or deserialize the file, including one thrown inside
                // JMBinder, falls back to defaults on this object and logs only the exception
                // message.
                LoadDefault();
                Logger.Instance.Write(exc.Message);
            }
        }

        public virtual void SaveOptions()
        {
            try
            {
                // FileMode.Create overwrites an existing file. The method saves m_Instance rather
                // than this, and it logs failures without rethrowing them.
                using (Stream stream = File.Open(FileName, FileMode.Create))
                {
                    BinaryFormatter bin = new BinaryFormatter();
                    bin.Serialize(stream, m_Instance);
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.Write(exc.Message);
            }
        }


        /// <summary>
        /// Performs the same serialization into memory and returns the bytes as hex text through
        /// MiscUtils.ToHexString.
        /// </summary>
        protected string GetHexOptions()
        {
            using (Stream stream = new MemoryStream())
            {
                BinaryFormatter bin = new BinaryFormatter();
                bin.Serialize(stream, m_Instance);

                // The stream must be rewound before reading, because Serialize leaves the position
                // at the end.
                stream.Position = 0;
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);

                return MiscUtils.ToHexString(bytes);
            }
        }

        /// <summary>
        /// Reverses GetHexOptions by replacing the shared object with the decoded one. If decoding
        /// fails, it loads defaults into this object and logs the message.
        /// </summary>
        protected void SetHexOptions(string hex)
        {
            try
            {
                byte[] bytes = MiscUtils.HexStringToBytes(hex);
                using (Stream stream = new MemoryStream(bytes))
                {
                    BinaryFormatter bin = new BinaryFormatter();
                    m_Instance = (Options)bin.Deserialize(stream);
                }
            }
            catch (Exception exc)
            {
                LoadDefault();
                Logger.Instance.Write(exc.Message);
            }
        }

        protected static string m_AppName = "JobManagement";
        /// <summary>
        /// Turns each assembly and type name read from the stream into a type loaded in the current
        /// process.
        /// </summary>
        private sealed class JMBinder : System.Runtime.Serialization.SerializationBinder
        {
            private static JMBinder inst = null;
            public override Type BindToType(string assemblyName, string typeName)
            {
                System.Reflection.Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
                // Keeps the simple name before the first comma, so "MyLib, Version=..." gives
                // "MyLib". A name with no comma makes Substring throw, and LoadOptions turns that
                // into defaults.
                string aName = assemblyName.Substring(0, assemblyName.IndexOf(','));

                // Removes each comma together with the run of non-bracket characters after it,
                // which strips the assembly qualifiers: "[[System.String, mscorlib],[X, Y]]"
                // becomes "[[System.String][X]]".
                Regex re = new Regex(@"\,([^\[^\]]*)");
                string str = re.Replace(typeName, string.Empty);

                // A stored plain Dictionary<string, List<TimeFrame>> is loaded as a
                // TimeFrameCollection.
                if (str == "System.Collections.Generic.Dictionary`2[[System.String][System.Collections.Generic.List`1[[Quest.JobManagement.UI.MaintanceWindow.TimeFrame]]]]")
                {
                    return typeof(TimeFrameCollection);
                }

                foreach (System.Reflection.Assembly asm in asms)
                {
                    string an = asm.FullName.Substring(0, asm.FullName.IndexOf(','));
                    // The first loaded assembly whose simple name matches, ignoring case, decides
                    // the result, even when GetType returns null for it.
                    if (string.Compare(aName, an, true) == 0)
                        return asm.GetType(typeName);
                }
                // When no loaded assembly matches, the normal lookup by full assembly-qualified
                // name is tried.
                Type ret = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
                return ret;
            }

            public static JMBinder Instance
            {
                get
                {
                    if (inst == null)
                    {
                        inst = new JMBinder();
                    }
                    return inst;
                }
            }
        }

        /// <summary>
        /// A static event that none of the shown setters raise, so a change is announced only
        /// through RaiseOptionsChangedNotify.
        /// </summary>
        public static event EventHandler OptionsChanged;

        public static void RaiseOptionsChangedNotify(object sender, EventArgs args)
        {
            if (OptionsChanged != null)
                OptionsChanged(sender, args);
        }
    }

}
