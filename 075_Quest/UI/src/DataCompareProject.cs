/*
 * Holds a data compare project: the two connections' parameters, the table names, the compare and
 * sync options and the sync direction, saved and loaded as XML through one XmlSerializer. Runtime
 * state (file path, saved flag, session id, wizard state, results) is marked XmlIgnore and never
 * reaches the file. Servers and the PLFasade are created on first use from the parameters and
 * cached; CopyFrom, which Load also uses, drops these caches so they are rebuilt for the new
 * parameters. Options start as clones of the user's Options.Instance values, so editing a project
 * leaves the user's defaults unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// A data compare project: both connections, the tables to compare, the compare options and the
    /// sync direction; saved as XML in a .dcp file named after the project.
    /// </summary>
    public class DataCompareProject
    {
        /// <summary>
        /// Shared by Load and Save.
        /// </summary>
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(DataCompareProject));
        private Server m_sourceServer, m_targetServer;
        private PLFasade m_fasade;
        /// <summary>
        /// Starts empty; the SyncOptions getter adds missing entries.
        /// </summary>
        private SynchOptionsDictionary m_syncOptions = new SynchOptionsDictionary();

        public DataCompareProject()
        {
            Name = "DataCompareProject";
            SourceParams = new ConnectParams();
            TargetParams = new ConnectParams();
            SyncForward = true;
            CompareTypes = (CompareTypesOptions)Options.Instance.CompareTypesOptions.Clone();
            ComparisonOptions = (ComparisionOptions)Options.Instance.ComparisonOptions.Clone();
            PairNames = new List<string>();
            ResultsList = new List<WizardResults>();
            CurrentWizardState = new WizardState();
            // Each instance gets its own id; CopyFrom doesn't copy it, so a copied or loaded
            // project keeps the id made here.
            SessionID = Guid.NewGuid();
        }

        public DataCompareProject(ServerType sourceType, ServerType targetType) : this()
        {
            SourceParams.ServerType = sourceType;
            TargetParams.ServerType = targetType;
        }

        /// <summary>
        /// The copy shares the other project's parameters, options, table list and sync options by
        /// reference, so changes through one show in the other; it starts with its own empty
        /// results, wizard state and session id, and ProjectSaved false.
        /// </summary>
        public DataCompareProject(DataCompareProject project) : this()
        {
            CopyFrom(project);
        }

        private void CopyFrom(DataCompareProject project)
        {
            Name = project.Name;
            ProjectFullName = project.ProjectFullName;
            SourceParams = project.SourceParams;
            TargetParams = project.TargetParams;
            SyncForward = project.SyncForward;
            RowsLimitType = project.RowsLimitType;
            RowsLimit = project.RowsLimit;
            CompareTypes = project.CompareTypes;
            ComparisonOptions = project.ComparisonOptions;
            PairNames = project.PairNames;
            m_syncOptions = project.m_syncOptions;
            // Cleared so SourceServer, TargetServer and PLFasade are built again from the copied
            // parameters on next use.
            m_sourceServer = m_targetServer = null;
            m_fasade = null;
        }

        public string Name { get; set; }

        [XmlIgnore]
        public string ProjectFullName { get; set; }

        [XmlIgnore]
        public bool ProjectSaved { get; set; }

        public ConnectParams SourceParams { get; set; }
        public ConnectParams TargetParams { get; set; }
        public bool SyncForward { get; set; }
        public RowsLimitType RowsLimitType { get; set; }
        public int RowsLimit { get; set; }
        public CompareTypesOptions CompareTypes { get; set; }
        public ComparisionOptions ComparisonOptions { get; set; }

        /// <summary>
        /// The source tables and views to compare, by name; empty compares every pair.
        /// </summary>
        [XmlArrayItem("Pair")]
        public List<string> PairNames { get; set; }

        [XmlIgnore]
        public Guid SessionID { get; private set; }

        [XmlIgnore]
        public WizardState CurrentWizardState { get; private set; }

        [XmlIgnore]
        public List<WizardResults> ResultsList { get; private set; }

        /// <summary>
        /// Options of each sync destination, from the user's options at first.
        /// </summary>
        public SynchOptionsDictionary SyncOptions
        {
            get
            {
                // Adds a clone of the user's sync options for the current source and target server
                // types when missing; entries for types no longer used stay.
                foreach (ServerType type in new[] { SourceParams.ServerType, TargetParams.ServerType })
                    if (!m_syncOptions.ContainsKey(type))
                        m_syncOptions[type] = (SynchOptions)Options.Instance.SyncOptions[type].Clone();
                return m_syncOptions;
            }
            set { m_syncOptions = value; }
        }

        [XmlIgnore]
        public Server SourceServer
        {
            // Built once and kept: only CopyFrom clears it, so assigning SourceParams later keeps
            // the server made from the earlier parameters.
            get { return m_sourceServer ?? (m_sourceServer = CreateServer(SourceParams)); }
        }

        [XmlIgnore]
        public Server TargetServer
        {
            get { return m_targetServer ?? (m_targetServer = CreateServer(TargetParams)); }
        }

        private static Server CreateServer(ConnectParams connectParams)
        {
            Server server = Factory.CreateServer(connectParams.ServerType);
            // The Factory picks the server by type; the connection then takes the rest of the
            // parameters.
            server.Connection.SetConnectionOptions(connectParams);
            return server;
        }

        [XmlIgnore]
        public PLFasade PLFasade
        {
            // Creating the facade creates both servers.
            get { return m_fasade ?? (m_fasade = new PLFasade(SourceServer, TargetServer)); }
        }

        [XmlIgnore]
        public IList<ObjectWithColumnsPair> ObjectPairsList
        {
            get { return PLFasade.ObjectPairsList; }
        }

        public void Load(string fileName)
        {
            // Deserialization builds a second project whose constructor defaults stay wherever the
            // file has no element; its fields are then copied into this one.
            using (Stream stream = File.OpenRead(fileName))
                CopyFrom((DataCompareProject)s_serializer.Deserialize(stream));
            // Stored as a full path so a later Save() writes the same file whatever the current
            // folder is.
            ProjectFullName = Path.GetFullPath(fileName);
            ProjectSaved = true;
        }

        /// <summary>
        /// Saves as &lt;folder&gt;/&lt;Name&gt;.dcp.
        /// </summary>
        public void Save(string folder)
        {
            // For example folder "work" and Name "DataCompareProject" give
            // work\DataCompareProject.dcp on Windows.
            ProjectFullName = Path.Combine(folder, Name + ".dcp");
            Save();
        }

        public void Save()
        {
            // ProjectFullName must be set by Load or Save(folder) first; File.Create overwrites an
            // existing file.
            using (Stream stream = File.Create(ProjectFullName))
                s_serializer.Serialize(stream, this);
            ProjectSaved = true;
        }
    }
}
