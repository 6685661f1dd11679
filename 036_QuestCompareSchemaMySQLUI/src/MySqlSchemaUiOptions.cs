/*
 * Holds the option and event-argument classes that the MySQL schema compare UI passes between its
 * forms, wizard pages and commands. GeneralOptions and FilterSchema keep user settings.
 * FilterSchema creates its own diff filter and object filter, and sends its AutoFilter value and
 * its OnApplyFilter subscriptions on to both of them. The other classes are plain carriers: a
 * raiser fills in properties such as connection parameters, script text, a table name or a return
 * state, and handlers read or overwrite them. No setter here validates its input or raises a
 * notification, so null or empty values pass through unchanged.
 */
using System;
using System.Collections.Generic;
using Quest.Compare.Schema.MySQL.DBModel;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.SysInterfaces;


namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// General application preferences, held as seven independent switches. Every one starts at
    /// true, so a freshly constructed instance means all features are on until something overwrites
    /// them. Unlike FilterSchema, it carries no Serializable attribute.
    /// </summary>
    public class GeneralOptions
    {
        #region Fields (7)

        /// <summary>
        /// The defaults come from these field initializers, not from the empty constructor. A new
        /// switch added here needs its own initializer or it will start at false.
        /// </summary>
        private bool m_ShowMessages = true;
        private bool m_ObjectDetails = true;
        private bool m_ToolBarScreenTips = true;
        private bool m_ViewUseScriptHighlighting = true;
        private bool m_ShowStatusBar = true;
        private bool m_ShowRecentlyUsed = true;
        private bool m_ConnectOnStartup = true;

        #endregion Fields

        #region Constructors (1)

        public GeneralOptions()
        {
        }

        #endregion Constructors

        #region Properties (7)

        public bool ConnectOnStartup
        {
            get
            {
                return m_ConnectOnStartup;
            }
            set
            {
                // The inequality guard only skips a redundant write. No change event is raised, so
                // the setter behaves like a plain assignment. The same guard pattern recurs in
                // most setters in this file and the next.
                if (m_ConnectOnStartup != value)
                {
                    m_ConnectOnStartup = value;
                }
            }
        }

        public bool ShowMessages
        {
            get
            {
                return m_ShowMessages;
            }
            set
            {
                if (m_ShowMessages != value)
                {
                    m_ShowMessages = value;
                }
            }
        }

        public bool ObjectDetails
        {
            get
            {
                return m_ObjectDetails;
            }
            set
            {
                if (m_ObjectDetails != value)
                {
                    m_ObjectDetails = value;
                }
            }
        }

        public bool ToolBarScreenTips
        {
            get
            {
                return m_ToolBarScreenTips;
            }
            set
            {
                if (m_ToolBarScreenTips != value)
                {
                    m_ToolBarScreenTips = value;
                }
            }
        }

        public bool ViewUseScriptHighlighting
        {
            get
            {
                return m_ViewUseScriptHighlighting;
            }
            set
            {
                if (m_ViewUseScriptHighlighting != value)
                {
                    m_ViewUseScriptHighlighting = value;
                }
            }
        }

        public bool ShowStatusBar
        {
            get
            {
                return m_ShowStatusBar;
            }
            set
            {
                if (m_ShowStatusBar != value)
                {
                    m_ShowStatusBar = value;
                }
            }
        }

        public bool ShowRecentlyUsed
        {
            get
            {
                return m_ShowRecentlyUsed;
            }
            set
            {
                if (m_ShowRecentlyUsed != value)
                {
                    m_ShowRecentlyUsed = value;
                }
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Pairs a difference filter with an object filter and treats them as one unit: AutoFilter and
    /// OnApplyFilter are forwarded to both. Both filters are public read/write properties, while
    /// AutoFilter is excluded from XML serialization.
    /// </summary>
    [Serializable]
    public class FilterSchema
    {
        #region Fields (3)

        private FilterDiff m_DiffFilter;

        private FilterObjects m_ObjFilter;
        private bool m_AutoFilter;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Both filters are created here, before any caller can reach AutoFilter or OnApplyFilter,
        /// because those members dereference them without null checks.
        /// </summary>
        public FilterSchema()
        {
            DiffFilter = new FilterDiff();
            ObjFilter = new FilterObjects();
        }

        #endregion Constructors

        #region Properties (3)

        /// <summary>
        /// Because of XmlIgnore, XML output leaves this flag out. After XML deserialization, which
        /// runs the default constructor, m_AutoFilter is false (the bool default) until it is set
        /// again.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool AutoFilter
        {
            get
            {
                return m_AutoFilter;
            }
            set
            {
                if (m_AutoFilter != value)
                {
                    m_AutoFilter = value;
                }
                // The value is pushed to both sub-filters on every set, even when m_AutoFilter
                // already matched. This also brings filters assigned through DiffFilter or
                // ObjFilter in line with the flag. Both must be non-null here, or this throws
                // NullReferenceException.
                DiffFilter.AutoFilter = value;
                ObjFilter.AutoFilter = value;
            }
        }

        public FilterDiff DiffFilter
        {
            get
            {
                return m_DiffFilter;
            }
            // Replacing the filter does not carry AutoFilter state or OnApplyFilter handlers
            // across; those were applied to the previous instance.
            set
            {

                // The write is decided by reference comparison, not Equals. Either way the field
                // ends up holding value.
                if (!object.ReferenceEquals(m_DiffFilter, value))
                {
                    m_DiffFilter = value;
                }
            }
        }

        public FilterObjects ObjFilter
        {
            get
            {
                return m_ObjFilter;
            }
            set
            {
                if (!object.ReferenceEquals(m_ObjFilter, value))
                {
                    m_ObjFilter = value;
                }
            }
        }

        #endregion Properties

        #region Events (1)

        /// <summary>
        /// The custom accessors store no delegate in this class. Each handler is attached directly
        /// to whichever two filters are current when it subscribes, so it runs once for each filter
        /// that raises the event. Removal must happen while the same filter instances are still in
        /// place, or the handler stays attached to the old ones.
        /// </summary>
        public event System.EventHandler OnApplyFilter
		{
			add
			{
                DiffFilter.OnApplyFilter += value;
                ObjFilter.OnApplyFilter += value;
			}
			remove
			{
                DiffFilter.OnApplyFilter -= value;
                ObjFilter.OnApplyFilter -= value;
			}
		}

        #endregion Events
    }

    /// <summary>
    /// Lets a raiser ask handlers for the known connections: a handler fills ConnectionList and
    /// sets ActiveConnectionIndex. It derives from EventArgsAdv rather than EventArgs, unlike the
    /// other argument classes here.
    /// </summary>
    public class RequestConnectionListEventArgs : EventArgsAdv
    {
        #region Fields (2)

        private IList<ConnectParams> _ilstConnectionParams;

        /// <summary>
        /// Starts at int.MinValue, which can never be a list index, so a value still at
        /// int.MinValue after the event means nothing assigned one. Valid indices run from 0 to
        /// ConnectionList.Count - 1.
        /// </summary>
        private int _nActiveConnectionIndex = int.MinValue;

        #endregion Fields

        #region Constructors (1)

        public RequestConnectionListEventArgs()
        {
        }

        #endregion Constructors

        #region Properties (2)

        /// <summary>
        /// Only the list reference is stored, so changes a handler makes to the list's contents are
        /// visible to the raiser.
        /// </summary>
        public IList<ConnectParams> ConnectionList
        {
            // DebuggerStepThrough makes the debugger step over these trivial accessors instead of
            // into them.
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _ilstConnectionParams;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                _ilstConnectionParams = value;
            }
        }

        public int ActiveConnectionIndex
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _nActiveConnectionIndex;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                _nActiveConnectionIndex = value;
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Carries a generated script and the connection options it belongs to. Both are null until
    /// set.
    /// </summary>
    public class ScriptMyGeneratedEventArgs : EventArgs
    {
        #region Fields (2)

        private ConnectionOptions m_ConnectParams;

        private string m_ScriptText;

        #endregion Fields

        #region Constructors (1)

        public ScriptMyGeneratedEventArgs()
        {
        }

        #endregion Constructors

        #region Properties (2)

        public ConnectionOptions ConnectParams
        {
            get
            {
                return m_ConnectParams;
            }
            set
            {
                m_ConnectParams = value;
            }
        }

        public string ScriptText
        {
            get
            {
                return m_ScriptText;
            }
            set
            {
                if (m_ScriptText != value)
                {
                    m_ScriptText = value;
                }
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Hands a FilterSchema to handlers by reference, so changes a handler makes to it or its
    /// sub-filters affect the raiser's instance.
    /// </summary>
    public class FilterEventArgs : EventArgs
    {
        #region Fields (1)

        private FilterSchema m_Filter;

        #endregion Fields

        #region Constructors (1)

        public FilterEventArgs()
        {
        }

        #endregion Constructors

        #region Properties (1)

        public FilterSchema Filter
        {
            get
            {
                return m_Filter;
            }
            set
            {
                m_Filter = value;
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Two-way wizard notification. LinkParameters carries the wizard parameters in, and
    /// ReturnState, false until set, lets a handler report a result back. SyncWizardEventArgs
    /// builds on this class.
    /// </summary>
    public class WizardEventArgs : EventArgs
    {
        #region Constructors (1)

        public WizardEventArgs()
        {
        }

        #endregion Constructors

        #region Fields (2)

        bool m_ReturnState;
        Parameters m_LinkParameters;

        #endregion Fields

        #region Properties (2)

        public bool ReturnState
        {
            get
            {
                return m_ReturnState;
            }
            set
            {
                if (m_ReturnState != value)
                {
                    m_ReturnState = value;
                }
            }
        }

        public Parameters LinkParameters
        {
            get
            {
                return m_LinkParameters;
            }
            set
            {
                if (!object.ReferenceEquals(m_LinkParameters, value))
                {
                    m_LinkParameters = value;
                }
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// A single flag that the raiser sets and handlers read; it is false unless assigned.
    /// </summary>
    public class ConnectOptionsEventArgs : EventArgs
    {
        #region Fields (1)

        private bool m_ShowAdvOptions;

        #endregion Fields

        #region Constructors (1)

        public ConnectOptionsEventArgs()
        {
        }

        #endregion Constructors

        #region Properties (1)

        public bool ShowAdvOptions
        {
            get
            {
                return m_ShowAdvOptions;
            }
            set
            {
                if (m_ShowAdvOptions != value)
                {
                    m_ShowAdvOptions = value;
                }
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Passes the DevExpress combo box control itself, so a handler can read or change its items
    /// directly. ReturnState and ConnectParameters let the handler hand back an outcome and a set
    /// of connection parameters.
    /// </summary>
    public class ComboEventArgs : EventArgs
    {
        #region Fields (3)

        private DevExpress.XtraEditors.ComboBoxEdit m_ComboBox;
        private bool m_ReturnState;
        private ConnectParams m_ConnectParameters;

        #endregion Fields

        #region Constructors (1)

        public ComboEventArgs()
        {
        }

        #endregion Constructors

        #region Properties (3)

        public DevExpress.XtraEditors.ComboBoxEdit ComboBox
        {
            get
            {
                return m_ComboBox;
            }
            set
            {
                m_ComboBox = value;
            }
        }

        public bool ReturnState
        {
            get
            {
                return m_ReturnState;
            }
            set
            {
                m_ReturnState = value;
            }
        }

        public ConnectParams ConnectParameters
        {
            get
            {
                return m_ConnectParameters;
            }
            set
            {
                m_ConnectParameters = value;
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Carries one set of connection parameters; it is null until assigned.
    /// </summary>
    public class ServerEventArgs : EventArgs
    {
        #region Fields (1)

        private ConnectParams m_ConnectParameters;

        #endregion Fields

        #region Constructors (1)

        public ServerEventArgs()
        {
        }

        #endregion Constructors

        #region Properties (1)

        public ConnectParams ConnectParameters
        {
            get
            {
                return m_ConnectParameters;
            }
            set
            {
                m_ConnectParameters = value;
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Carries two connection parameter sets, Connect1 and Connect2, plus an instance environment
    /// and a connection list. The list is the non-generic IList, so its items come back as object
    /// and need casting, unlike RequestConnectionListEventArgs.ConnectionList.
    /// </summary>
    public class ConnectDlgEventArgs : EventArgs
    {
        #region Constructors (1)

        public ConnectDlgEventArgs()
        {
        }

        #endregion Constructors

        #region Fields (4)

        CNSMInstance m_cnsminstance;
        ConnectParams m_Connect1;
        ConnectParams m_Connect2;

		System.Collections.IList _ilstConnectionList;

        #endregion Fields

        #region Properties (4)

        public CNSMInstance InstanceEnvironment
        {
            get
            {
                return m_cnsminstance;
            }
            set
            {
                m_cnsminstance = value;
            }
        }

        public ConnectParams Connect1
        {
            get
            {
                return m_Connect1;
            }
            set
            {
                if (!object.ReferenceEquals(m_Connect1, value))
                {
                    m_Connect1 = value;
                }
            }
        }

        public ConnectParams Connect2
        {
            get
            {
                return m_Connect2;
            }
            set
            {
                if (!object.ReferenceEquals(m_Connect2, value))
                {
                    m_Connect2 = value;
                }
            }
        }

        public System.Collections.IList ConnectionList
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _ilstConnectionList;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                _ilstConnectionList = value;
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Carries a server name, stored exactly as given, with no trimming or validation.
    /// </summary>
    public class RegisterServerEventArgs : EventArgs
    {
        #region Fields (1)

        private string m_ServerName;

        #endregion Fields

        #region Constructors (1)

        public RegisterServerEventArgs()
        {
        }

        #endregion Constructors

        #region Properties (1)

        public string ServerName
        {
            get
            {
                return m_ServerName;
            }
            set
            {
                if (m_ServerName != value)
                {
                    m_ServerName = value;
                }
            }
            
        }

        #endregion Properties
    }

    /// <summary>
    /// Current is one static instance shared by every user of this class. Writing Table on it
    /// changes what all readers of Current see, so it behaves as process-wide state rather than
    /// per-event data. Separate instances can still be created with the constructor.
    /// </summary>
    public class DataScrollEventArgs : EventArgs
    {
        #region Fields (2)

        private string m_Table;
        public static readonly DataScrollEventArgs Current = new DataScrollEventArgs();

        #endregion Fields

        #region Constructors (1)

        public DataScrollEventArgs()
        {
        }

        #endregion Constructors

        #region Properties (1)

        public string Table
        {
            get
            {
                return m_Table;
            }
            set
            {
                // On strings, != compares contents, so assigning an equal string skips the write.
                if (m_Table!=value)
                {
                    m_Table = value;
                }
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Reports a checked state together with a table name and a row handle. It has no explicit
    /// constructor, so RowHandle starts at 0, Checked at false and Table at null.
    /// </summary>
    public class SynchronizeStateEventArgs : EventArgs
    {
        #region Fields (3)

        private string m_Table;
        private bool m_Checked;
        private int m_Rowhandle;

        #endregion Fields

        #region Properties (3)

        public string Table
        {
            get
            {
                return m_Table;
            }
            set
            {
                if (m_Table!=value)
                {
                    m_Table = value;
                }
            }
        }

        public bool Checked
        {
            get
            {
                return m_Checked;
            }
            set
            {
                if (m_Checked!=value)
                {
                    m_Checked = value;
                }
            }
        }

        public int RowHandle
        {
            get
            {
                return m_Rowhandle;
            }
            set
            {
                if (m_Rowhandle != value)
                {
                    m_Rowhandle = value;
                }
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Has the same two members as WizardEventArgs but is an unrelated type, so an object of one
    /// cannot be passed where the other is expected.
    /// </summary>
    public class InitEventArgs : EventArgs
    {
        #region Constructors (1)

        public InitEventArgs()
        {
        }

        #endregion Constructors

        #region Fields (2)

        bool m_ReturnState;
        Parameters m_LinkParameters;

        #endregion Fields

        #region Properties (2)

        public bool ReturnState
        {
            get
            {
                return m_ReturnState;
            }
            set
            {
                if (m_ReturnState != value)
                {
                    m_ReturnState = value;
                }
            }
        }

        public Parameters LinkParameters
        {
            get
            {
                return m_LinkParameters;
            }
            set
            {
                if (!object.ReferenceEquals(m_LinkParameters, value))
                {
                    m_LinkParameters = value;
                }
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Extends WizardEventArgs with the NeedOpenScript, GenerateSelfExe and RecompareAfter flags,
    /// all false by default. It also adds the script text, an instance environment and a
    /// SyncTreeView.
    /// </summary>
    public class SyncWizardEventArgs : WizardEventArgs
    {
        #region Fields (6)

        private bool m_NeedOpenScript;
        private bool m_GenerateSelfExe;
        private bool m_RecompareAfter;
        private CNSMInstance m_cnsminstance;
        private string m_ScriptText = null;
        private SyncTreeView m_Tree = null;

        #endregion Fields

        #region Constructors (1)

        public SyncWizardEventArgs()
        {
            // ScriptText starts empty rather than null, so readers can call string members on it
            // without a null check unless someone later assigns null.
            m_ScriptText = string.Empty;
        }

        #endregion Constructors

        #region Properties (6)

        public bool NeedOpenScript
        {
            get
            {
                return m_NeedOpenScript;
            }
            set
            {
                if (m_NeedOpenScript != value)
                {
                    m_NeedOpenScript = value;
                }
            }
        }

        public bool GenerateSelfExe
        {
            get
            {
                return m_GenerateSelfExe;
            }
            set
            {
                if (m_GenerateSelfExe != value)
                {
                    m_GenerateSelfExe = value;
                }
            }
        }

        public bool RecompareAfter
        {
            get
            {
                return m_RecompareAfter;
            }
            set
            {
                if (m_RecompareAfter != value)
                {
                    m_RecompareAfter = value;
                }
            }
        }

        public string ScriptText
        {
            get
            {
                return m_ScriptText;
            }
            set
            {
                if (m_ScriptText != value)
                {
                    m_ScriptText = value;
                }
            }
        }

        public CNSMInstance InstanceEnvironment
        {
            get
            {
                return m_cnsminstance;
            }
            set
            {
                m_cnsminstance = value;
            }
        }

        public SyncTreeView Tree
        {
            get
            {
                return m_Tree;
            }
            set
            {
                if (!object.ReferenceEquals(m_Tree, value))
                {
                    m_Tree = value;
                }
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// UsedBy identifies who the options are for. NeedRefresh is a flag a handler can set for the
    /// raiser to read back afterwards.
    /// </summary>
    public class OptionsEventArgs : EventArgs
    {
        #region Fields (1)

        private WhoUseIt m_UsedBy;

        #endregion Fields

        #region Constructors (1)

        public OptionsEventArgs()
        {
        }

        #endregion Constructors

        #region Properties (2)

        public WhoUseIt UsedBy
        {
            get
            {
                return m_UsedBy;
            }
            set
            {
                if (m_UsedBy != value)
                {
                    m_UsedBy = value;
                }
            }
        }

        private bool m_NeedRefresh;
        public bool NeedRefresh
        {
            get { return this.m_NeedRefresh; }
            set { this.m_NeedRefresh = value; }
        }
        #endregion Properties
    }

    /// <summary>
    /// Forwards the stop arguments of a command, so a handler can read fields such as
    /// ExecutionResult and ErrorException.
    /// </summary>
    public class BuildTreeEventArgs : EventArgs
    {
        #region Fields (1)

        private CommandStopEventArgs m_StopArgs;

        #endregion Fields

        #region Constructors (1)

        public BuildTreeEventArgs()
        {
        }

        #endregion Constructors

        #region Properties (1)

        public CommandStopEventArgs StopArgs
        {
            get
            {
                return m_StopArgs;
            }
            set
            {
                if (!object.ReferenceEquals(m_StopArgs, value))
                {
                    m_StopArgs = value;
                }
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Carries a file name, stored as given; nothing here checks that the path exists.
    /// </summary>
    public class SnapshotEventArgs : EventArgs
    {
        #region Fields (1)

        private string m_FileName;

        #endregion Fields

        #region Constructors (1)
        public SnapshotEventArgs()
        {
        }

        #endregion Constructors

        #region Properties (1)
        public string FileName
        {
            get
            {
                return m_FileName;
            }
            set
            {
                if (m_FileName != value)
                {
                    m_FileName = value;
                }
            }
        }

        #endregion Properties
    }
}
