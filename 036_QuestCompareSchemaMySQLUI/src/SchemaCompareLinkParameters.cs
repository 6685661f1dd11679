/*
 * Holds the state shared by the MySQL schema compare wizard: source and target server nodes, the
 * paired root node, table and result lists, images, wizard state, styles and progress. Wizard
 * pages receive the same instance and read from it, as the sync direction page does for the server
 * names. Changes to the project file name or modified flag are announced through ProjectModified,
 * and RaiseRefreshStates and RaiseScriptGenerate let pages fire the other two events on demand.
 * The remaining property setters only store their value and notify no one.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

using Quest.Compare.General.UI;
using Quest.Compare.General.UI.Progress;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.Common.Pl;

namespace Quest.Compare.Schema.MySQL.UI
{

    public class Parameters : CNSCtlParameters
    {
        #region Events
        public event StateEventHandler StateChanged;
        public event ScriptMyGeneratedEventHandler ScriptGenerated;
        public event ProjectChangedEventHandler ProjectModified;
        #endregion

        #region Fields

        private ICNSNode m_SourceServer;
        private ICNSNode m_TargetServer;
        private ICNSPairNode m_RootNode;
        private ArrayList m_TablesList;
        private ArrayList m_ResultsList;
        private ImageList m_Images;
        private DCState m_State;
        private Appearance m_Styles;
        private WhoUseIt m_UsedBy;
        private Object m_InstanceEnvironment;
        private ProgressFactory m_Progress;
        private ICNSPlSettings m_Config;
        private string m_FileName = String.Empty;
        private bool m_IsProjectModified;

        #endregion

        #region .ctor
        /// <summary>
        /// A new instance starts with its own progress factory, a fresh wizard state and normal
        /// appearance, so these three are non-null until replaced.
        /// </summary>
        public Parameters()
        {
            Progress = new ProgressFactory();
            State = new DCState();
            Styles = Appearance.Normal;
        }
        #endregion 

        #region Properties

        public string ProjectFileName
        {
            get { return m_FileName; }
            // Raises ProjectModified on every assignment, even when the name is unchanged, and
            // pairs the new name with the current modified flag.
            set 
            { 
                m_FileName = value;
                // fire event!
                ProjectChangedEventArgs args = new ProjectChangedEventArgs();
                args.FileName = value;
                args.ProjectModified = IsProjectModified;
                RaiseProjectModified(this, args);
            }
        }

        public ICNSPlSettings Config
        {
            // Created on first read; assigning null makes the next read build a fresh
            // CNSPlSettings.
            get
            {
                if (m_Config == null)
                    m_Config = new CNSPlSettings();

                return m_Config;
            }
            set
            {
                m_Config = value;
            }
        }

        public bool IsProjectModified
        {
            get { return m_IsProjectModified; }
            // Like ProjectFileName, this notifies on every set; subscribers receive the new flag
            // together with the current file name.
            set 
            {
                m_IsProjectModified = value;
                // fire event!
                ProjectChangedEventArgs args = new ProjectChangedEventArgs();
                args.FileName = ProjectFileName;
                args.ProjectModified = IsProjectModified;
                RaiseProjectModified(this, args);            
            }
        }

        /// <summary>
        /// Asks subscribers to re-read the wizard state; the event args carry this instance as
        /// LinkParameters. Does nothing when there are no subscribers.
        /// </summary>
        public void RaiseRefreshStates()
        {
            if (StateChanged != null)
            {
                WizardEventArgs args = new WizardEventArgs();
                args.LinkParameters = this;
                StateChanged(this, args);
            }
        }

        /// <summary>
        /// Public so other code can forward a ProjectChangedEventArgs with its own sender; a no-op
        /// without subscribers.
        /// </summary>
        public void RaiseProjectModified(object sender, ProjectChangedEventArgs args)
        {
            if (ProjectModified != null)
            {
                ProjectModified(sender, args);
            }
        }

        public WhoUseIt UsedBy
        {
            get { return m_UsedBy; }
            set { m_UsedBy = value; }
        }

        public static string ProductName
        {
            get
            {
                // GetCallingAssembly resolves to the assembly of the code reading this property,
                // so the result depends on the caller; an empty string comes back when that
                // assembly has no product attribute.
                Assembly assem = Assembly.GetCallingAssembly();
                System.Reflection.AssemblyProductAttribute productAttribute = (System.Reflection.AssemblyProductAttribute)
                    Attribute.GetCustomAttribute(assem, typeof(System.Reflection.AssemblyProductAttribute));
                if (productAttribute != null)
                    return productAttribute.Product;
                         
                return String.Empty;
            }
        }

        public static string Version
        {          
            get
            {
                // Unlike ProductName, this reports the version of this UI assembly.
                Assembly assem = Assembly.GetExecutingAssembly();             
                return assem.GetName().Version.ToString();
            }
        }

        public Object InstanceEnvironment
        {
            get { return m_InstanceEnvironment; }
            set 
		    {
                // Reference comparison; these setters only store the value and raise no event.
                if (m_InstanceEnvironment != value) 
			    {
                    m_InstanceEnvironment = value;
    		    }
            }
        }

        public ICNSNode SourceServer
        {
            get { return m_SourceServer; }
            set
            {
                if (m_SourceServer != value)
                {
                    this.m_SourceServer = value;
                }
            }
        }

        public ICNSNode TargetServer
        {
            get { return m_TargetServer; }
            set
            {
                if (m_TargetServer != value)
                {
                    this.m_TargetServer = value;
                }
            }
        }

        public ICNSPairNode RootNode
        {
            get { return m_RootNode; }
            set
            {
                if (m_RootNode != value)
                {
                    this.m_RootNode = value;
                }
            }
        }

        public ArrayList TablesList
        {
            get { return m_TablesList; }
            set
            {
                if (m_TablesList != value)
                {
                    this.m_TablesList = value;
                }
            }
        }

        public ArrayList ResultsList
        {
            get { return m_ResultsList; }
            set
            {
                if (m_ResultsList != value)
                {
                    this.m_ResultsList = value;
                }
            }
        }

        public bool Connected
        {
            // True only when both server nodes are set; the root node and the lists are not
            // checked.
            get { return (SourceServer != null && TargetServer != null); }
        }

        public ImageList Images
        {
            get { return m_Images; }
            set
            {
                if (m_Images != value)
                {
                    this.m_Images = value;
                }
            }
        }

        public DCState State
        {
            get { return m_State; }
            set
            {
                if (m_State != value)
                {
                    this.m_State = value;
                }
            }
        }

        public Appearance Styles
        {
            get { return m_Styles; }
            set
            {
                if (m_Styles != value)
                {
                    this.m_Styles = value;
                }
            }
        }

        public ProgressFactory Progress
        {
            get { return m_Progress; }
            set
            {
                if (m_Progress != value)
                {
                    this.m_Progress = value;
                }
            }
        }
        #endregion 

        #region Methods

        /// <summary>
        /// Forwards a script-generated notification to subscribers with the caller's sender; a
        /// no-op when there are none.
        /// </summary>
        public void RaiseScriptGenerate(object sender, ScriptMyGeneratedEventArgs args)
        {
            if (ScriptGenerated != null)
            {
                ScriptGenerated(sender, args);
            }
        }

        #endregion
    }
}
