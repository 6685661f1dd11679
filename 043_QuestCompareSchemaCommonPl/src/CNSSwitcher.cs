/*
 * Translates schema object type codes into their collection type, display name, progress step and
 * icon index, using two lookup tables. Init reads the rows of CommonParms into two hashtables, one
 * keyed by object type and one by collection type, and both point at the same record. It reads
 * IconIndexes into a third table keyed by progress step, choosing one icon column by database
 * kind. Every lookup method requires Init to have run on the instance first and throws otherwise;
 * unknown keys fall back to none, piUnknown, the enum name or -1. Callers share one instance
 * through the static Instance property.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Quest.Compare.General.Sys;
using Quest.Compare.Schema.Common.PlInterfaces;
using PLLogger = PLHelperCommonPL.PLLogger;


namespace Quest.Compare.Schema.Common.Pl
{
	/// <summary>
	/// Maps object types to collection types, names, progress steps and icons
	/// </summary>
	public class CNSSwitcher : ICNSSwitcher
	{

		#region private static members


		/// <summary>
		/// Created when the type is initialised, but it holds no data until Init is called on it,
		/// so every user of Instance depends on some earlier caller having done that.
		/// </summary>
		static private CNSSwitcher m_iInstance = new CNSSwitcher();

		#endregion

		#region protected members

		/// <summary>
		/// Set by Init; when null, names fall back to the enum text instead of a resource lookup.
		/// </summary>
		protected ResourceHelper m_resHelper;

		/// <summary>
		/// Its Count being zero is what every lookup treats as not yet initialised.
		/// </summary>
		protected Hashtable m_htObjectTypes = new Hashtable();

		/// <summary>
		/// Holds the same records as the object table, so either side of an object/collection pair
		/// can be looked up.
		/// </summary>
		protected Hashtable m_htCollectionTypes = new Hashtable();

		/// <summary>
		/// Holds, for each progress step, the icon index from the column chosen for the current
		/// database.
		/// </summary>
		protected Hashtable m_htProgressSteps = new Hashtable();

		/// <summary>
		/// Each row is object type, collection type, progress step. A new array is built on every
		/// read, so Init takes one copy into a local. An object type or collection type that
		/// appears in two rows makes Init throw, because Hashtable.Add rejects duplicate keys.
		/// Several object types may share a step, as fq_Query and fq_FocusedQuery both use
		/// piQueries.
		/// </summary>
		protected virtual object[][] CommonParms
		{

			get
			{
				return new object[][]
				{

					new object[] {SQLObject.none, SQLObject.none, ProgressSteps.piUnknown },
					new object[] {SQLObject.olap_Provider, SQLObject.olap_Providers, ProgressSteps.piOLAPProviders },
					new object[] {SQLObject.olap_Connection, SQLObject.olap_Connections, ProgressSteps.piOLAPProvider },
					new object[] {SQLObject.olap_DataSource, SQLObject.olap_DataSources, ProgressSteps.piOLAPDataSource },
					new object[] {SQLObject.ix_DimID_Formula, SQLObject.dim_DimID_Formulas, ProgressSteps.piDimID_Formulas },
					new object[] {SQLObject.fq_Exception, SQLObject.fel_Exceptions, ProgressSteps.piExceptions},
					new object[] {SQLObject.dim_Unit, SQLObject.dim_Units, ProgressSteps.piDimID_Unit},
					new object[] {SQLObject.pc_Provider, SQLObject.pc_Providers, ProgressSteps.piProvider},
					new object[] {SQLObject.pcv_StaffForm, SQLObject.pcv_StaffForms, ProgressSteps.piStaffForms},
					new object[] {SQLObject.pcv_ExchangeTKCond, SQLObject.pcv_ExchangeTKConds, ProgressSteps.piExchangeTKConds},
					new object[] {SQLObject.no_Slice, SQLObject.no_Slices, ProgressSteps.piNOSlices},
					new object[] {SQLObject.pcv_PCPopup, SQLObject.pcv_PCPopups, ProgressSteps.piPCPopups},
					new object[] {SQLObject.ft_func, SQLObject.ft_funcs, ProgressSteps.piFuncs},
					new object[] {SQLObject.ce_CondFormat, SQLObject.ce_CondFormats, ProgressSteps.piCondFormats},
					new object[] {SQLObject.eq_currency, SQLObject.eq_currencies, ProgressSteps.piCurrency},
					new object[] {SQLObject.ns_NamedSet, SQLObject.ns_NamedSets, ProgressSteps.piNamedSets},
					new object[] {SQLObject.pr_Prompt, SQLObject.pr_Prompts, ProgressSteps.piPrompts},
					new object[] {SQLObject.ix_DimID_Unit, SQLObject.dim_DimID_Units, ProgressSteps.piDimID_Units},
					new object[] {SQLObject.rm_RoutingTable, SQLObject.rm_RoutingTables, ProgressSteps.piRoutingTables},
					new object[] {SQLObject.pcv_PCMultiProvider, SQLObject.pcv_PCMultiProviders, ProgressSteps.piPCMultiProviders},
					new object[] {SQLObject.rm_Message, SQLObject.rm_Messages, ProgressSteps.piMessages},
					new object[] {SQLObject.rm_ALRTSendGroup, SQLObject.rm_ALRTSendGroups, ProgressSteps.piALRTSendGroups},
					new object[] {SQLObject.cmt_Template, SQLObject.cmt_Templates, ProgressSteps.piCMTemplates},
					new object[] {SQLObject.no_NOPlanLevel, SQLObject.no_NOPlanLevels, ProgressSteps.piNOPlanLevels},
					new object[] {SQLObject.rm_ALRTProcessLink, SQLObject.rm_ALRTProcessLinks, ProgressSteps.piALRTProcessLinks},
					new object[] {SQLObject.cmc_FilterSet, SQLObject.cmc_FilterSets, ProgressSteps.piCMFilterSets},
					new object[] {SQLObject.cm_EscapeSeq, SQLObject.cm_EscapeSeqs, ProgressSteps.piEscapeSeqs},
					new object[] {SQLObject.rm_MessageFolder, SQLObject.rm_MessageFolders, ProgressSteps.piMessageFolders},
					new object[] {SQLObject.uc_UserGroup, SQLObject.uc_UserGroups, ProgressSteps.piUserGroups },
					new object[] {SQLObject.olap_Catalog, SQLObject.olap_Catalogs, ProgressSteps.piCatalogs},
					new object[] {SQLObject.olap_Cube, SQLObject.olap_Cubes, ProgressSteps.piCubes},
					new object[] {SQLObject.olap_Dimension, SQLObject.olap_Dimensions, ProgressSteps.piDimensions},
					new object[] {SQLObject.olap_Hierarchy, SQLObject.olap_Hierarchies, ProgressSteps.piHierarchies},
					new object[] {SQLObject.fq_Query, SQLObject.rfl_Queries, ProgressSteps.piQueries},
					new object[] {SQLObject.olap_Level, SQLObject.olap_Levels, ProgressSteps.piLevels},
					new object[] {SQLObject.fq_FocusedQuery, SQLObject.rfl_FocusedQueries, ProgressSteps.piQueries},
					new object[] {SQLObject.olap_Measure, SQLObject.olap_Measures, ProgressSteps.piMeasures},
					new object[] {SQLObject.olap_Parameter, SQLObject.olap_Parameters, ProgressSteps.piParameter},
					new object[] {SQLObject.olap_Property, SQLObject.olap_Properties, ProgressSteps.piProperties},
					new object[] {SQLObject.md_MetaData, SQLObject.md_MetaDataItems, ProgressSteps.piMetaData},
					new object[] {SQLObject.mdx_Statement, SQLObject.mdx_Statements, ProgressSteps.piMDX},
					new object[] {SQLObject.pcv_PCube, SQLObject.pcv_PCubes, ProgressSteps.piPCubes},
					new object[] {SQLObject.uc_UserRole, SQLObject.uc_UserRoles, ProgressSteps.piUserRoles },
					new object[] {SQLObject.muc_UserRole, SQLObject.muc_UserRoles, ProgressSteps.piUserRole},
					new object[] {SQLObject.muc_UserGroup, SQLObject.muc_UserGroups, ProgressSteps.piUserGroup},
					new object[] {SQLObject.uc_UserSubstGrp, SQLObject.uc_UserSubstGroups, ProgressSteps.piUserSubstGroups },
					new object[] {SQLObject.muc_UserSubstGrp, SQLObject.muc_UserSubstGrp, ProgressSteps.piUserSubstGroup},
					new object[] {SQLObject.pcv_PersonalClass, SQLObject.pcv_PersonalClasses, ProgressSteps.piPersonalClasses},
					new object[] {SQLObject.xp_InputPackage, SQLObject.xp_InputPackages, ProgressSteps.piUnknown},
					new object[] {SQLObject.rm_ALRTCondition, SQLObject.rm_ALRTConditions, ProgressSteps.piALRTConditons},

				};
			}
		}

		/// <summary>
		/// Each row is a progress step followed by an icon index for column 1 and for column 2;
		/// Init reads one of the two columns per database. Entries must be boxed ints because Init
		/// unboxes them with a cast. Most rows repeat one value, but piCMTemplates gives 142 in
		/// column 1 and 110 in column 2.
		/// </summary>
		protected virtual object[][] IconIndexes
		{
			get
			{
				return new object[][]
				{

					new object[] {ProgressSteps.piUnknown, 105, 105},
					new object[] {ProgressSteps.piFolders, 70, 70},
					new object[] {ProgressSteps.piUserGroups, 81, 81},
					new object[] {ProgressSteps.piDimID_Formulas, 57, 57},
					new object[] {ProgressSteps.piExceptions, 33, 33},
					new object[] {ProgressSteps.piModelExceptions, 0, 0},
					new object[] {ProgressSteps.piMergeExceptions, 0, 0},
					new object[] {ProgressSteps.piQueries, 73, 73},
					new object[] {ProgressSteps.piPrompts, 45, 45},
					new object[] {ProgressSteps.piCondFormats, 61, 61},
					new object[] {ProgressSteps.piDimID_Units, 29, 29},
					new object[] {ProgressSteps.piFuncs, 49, 49},
					new object[] {ProgressSteps.piCurrency, 53, 53},
					new object[] {ProgressSteps.piIconIndex, 0, 0},
					new object[] {ProgressSteps.piOLAPProviders, 0, 0},
					new object[] {ProgressSteps.piOLAPProvider, 33, 33},
					new object[] {ProgressSteps.piOLAPDataSource, 61, 61},
					new object[] {ProgressSteps.piDimID_Unit, 0, 0},
					new object[] {ProgressSteps.piProvider, 0, 0},
					new object[] {ProgressSteps.piCatalogs, 89, 89},
					new object[] {ProgressSteps.piCubes, 85, 85},
					new object[] {ProgressSteps.piDimensions, 93, 93},
					new object[] {ProgressSteps.piHierarchies, 21, 21},
					new object[] {ProgressSteps.piLevels, 101, 101},
					new object[] {ProgressSteps.piMeasures, 97, 97},
					new object[] {ProgressSteps.piParameter, 45, 45},
					new object[] {ProgressSteps.piVariables, 61, 61},
					new object[] {ProgressSteps.piProperties, 126, 126},
					new object[] {ProgressSteps.piNamedSets, 77, 77},
					new object[] {ProgressSteps.piMDX, 25, 25},
					new object[] {ProgressSteps.piPCubes, 0, 0},
					new object[] {ProgressSteps.piUserRoles, 0, 0},
					new object[] {ProgressSteps.piUserRole, 0, 0},
					new object[] {ProgressSteps.piUserGroup, 0, 0},
					new object[] {ProgressSteps.piUserSubstGroups, 0, 0},
					new object[] {ProgressSteps.piUserSubstGroup, 29, 29},
					new object[] {ProgressSteps.piPersonalClasses, 0, 0},
					new object[] {ProgressSteps.piStaffForms, 0, 0},
					new object[] {ProgressSteps.piExchangeTKConds, 0, 0},
					new object[] {ProgressSteps.piNOSlices, 0, 0},
					new object[] {ProgressSteps.piPCPopups, 0, 0},
					new object[] {ProgressSteps.piBatchMethods, 0, 0},
					new object[] {ProgressSteps.piMessageFolders, 106, 106},
					new object[] {ProgressSteps.piMessages, 114, 114},
					new object[] {ProgressSteps.piALRTSendGroups, 118, 118},
					new object[] {ProgressSteps.piALRTConditons, 122, 122},
					new object[] {ProgressSteps.piRoutingTables, 130, 130},
					new object[] {ProgressSteps.piPCMultiProviders, 134, 134},
					new object[] {ProgressSteps.piCMTemplates, 142, 110},
					new object[] {ProgressSteps.piMetaData, 110, 110},
					new object[] {ProgressSteps.piNOPlanLevels, 146, 146},
					new object[] {ProgressSteps.piALRTProcessLinks, 150, 150},
					new object[] {ProgressSteps.piCMFilterSets, 154, 154},
					new object[] {ProgressSteps.piEscapeSeqs, 158, 158},


				};
			}
		}

		#endregion

		#region private supporting functions

		/// <summary>
		/// With no resource helper the name is the enum text; otherwise it is the resource string
		/// under SQLObject_ plus that text, so olap_Cube is looked up as SQLObject_olap_Cube.
		/// </summary>
		private string GetObjectName( SQLObject indType )
		{

			if ( m_resHelper == null )
				return indType.ToString();

			string sResName = "SQLObject_" + indType.ToString();

			return m_resHelper.GetResString( sResName );

		}

		#endregion

		#region public interface functions

		/// <summary>
		/// Must run once before any lookup. The tables are never cleared, so a second call on the
		/// same instance re-adds existing keys and Hashtable.Add throws. Names are resolved here
		/// once, so later changes to the resources are not seen by GetName.
		/// </summary>
		public virtual void Init( DBInd indDB, ResourceHelper resHelper )
		{

			// Stored before the loop because GetObjectName reads it for every row.
			m_resHelper = resHelper;

			// create and fill Hashtable for types
			object[][] commonParms = this.CommonParms;
			for ( int i=0; i<commonParms.Length; i++ )
			{
				
				SQLObject indObjectType = (SQLObject) commonParms[i][0];
				SQLObject indCollectionType = (SQLObject) commonParms[i][1];
				ProgressSteps indProgressStep = (ProgressSteps) commonParms[i][2];

				SQLObjectParms objectParm = new SQLObjectParms( indObjectType, indCollectionType, GetObjectName(indObjectType), GetObjectName(indCollectionType), indProgressStep );

				// Both tables get the same record, which keeps GetObjectType and GetCollectionType
				// the reverse of each other.
				m_htObjectTypes.Add( indObjectType, objectParm );
				m_htCollectionTypes.Add( indCollectionType, objectParm );

			}

			int nTabIndex;
			// Chooses which icon column of IconIndexes to read, since column 0 holds the step
			// itself: APS reads column 2, while BIW, BWfA and any other value read column 1.
			switch ( indDB ) 
			{
				case DBInd.dbiBIW: 
					nTabIndex = 1;
					break;
				case DBInd.dbiAPS:
					nTabIndex = 2;
					break;
				case DBInd.dbiBWfA:
				default :
					nTabIndex = 1;
					break;
			}

			// create and fill Hashtable for progress steps
			object[][] iconIndexes = this.IconIndexes;
			for ( int i=0; i<iconIndexes.Length; i++ )
			{
				
				ProgressSteps indProgressStep = (ProgressSteps) iconIndexes[i][0];
				// With the default table, piCMTemplates yields 110 for APS and 142 for the others.
				int nIconIndex = (int) iconIndexes[i][nTabIndex];

				ProgressStepParms progressStepParm = new ProgressStepParms( indProgressStep, nIconIndex );

				m_htProgressSteps.Add( indProgressStep, progressStepParm );

			}

		}

		/// <summary>
		/// Returns the collection paired with an object type, so olap_Cube gives olap_Cubes. A type
		/// not registered as an object, including a collection type, gives none.
		/// </summary>
		public SQLObject GetCollectionType( SQLObject indObjType )
		{

			// An empty object table means Init has not run; the same check opens each lookup.
			if ( m_htObjectTypes.Count == 0 )
				throw new ApplicationException( PLLogger.GetResString("Exc__InitCNSSwitcher") );

			if ( !m_htObjectTypes.ContainsKey(indObjType) )
				return SQLObject.none;

			SQLObjectParms objectParms = (SQLObjectParms) m_htObjectTypes[indObjType];
			if ( objectParms == null )
				return SQLObject.none;

			return objectParms.TypeCollection;

		}

		/// <summary>
		/// Works as the reverse of GetCollectionType: olap_Cubes gives olap_Cube, and a value not
		/// registered as a collection gives none.
		/// </summary>
		public SQLObject GetObjectType( SQLObject indCollType )
		{

			if ( m_htObjectTypes.Count == 0 )
				throw new ApplicationException( PLLogger.GetResString("Exc__InitCNSSwitcher") );

			if ( !m_htCollectionTypes.ContainsKey(indCollType) )
				return SQLObject.none;

			SQLObjectParms objectParms = (SQLObjectParms) m_htCollectionTypes[indCollType];
			if ( objectParms == null )
				return SQLObject.none;

			return objectParms.TypeObject;

		}

		/// <summary>
		/// Accepts either an object or a collection type. The object table is consulted first, so a
		/// value registered in both tables resolves through its object-side record. Unregistered
		/// values give piUnknown.
		/// </summary>
		public ProgressSteps GetProgressStep( SQLObject indObjOrCollType )
		{

			if ( m_htObjectTypes.Count == 0 )
				throw new ApplicationException( PLLogger.GetResString("Exc__InitCNSSwitcher") );

			SQLObjectParms objectParms = null;

			if ( m_htObjectTypes.ContainsKey(indObjOrCollType) )
			{
				objectParms = (SQLObjectParms) m_htObjectTypes[indObjOrCollType];
				if ( objectParms == null )
					return ProgressSteps.piUnknown;

				return objectParms.ProgressStep;
			}

			if ( m_htCollectionTypes.ContainsKey(indObjOrCollType) )
			{
				objectParms = (SQLObjectParms) m_htCollectionTypes[indObjOrCollType];
				if ( objectParms == null )
					return ProgressSteps.piUnknown;

				return objectParms.ProgressStep;
			}

			return ProgressSteps.piUnknown;

		}

		/// <summary>
		/// Returns the object name for an object type and the collection name for a collection
		/// type, both resolved during Init. For example, olap_Cubes gives the string stored under
		/// SQLObject_olap_Cubes. As in GetProgressStep, the object table wins when a value is in
		/// both. Anything unregistered gives the plain enum name.
		/// </summary>
		public string GetName( SQLObject indObjOrCollType )
		{

			if ( m_htObjectTypes.Count == 0 )
				throw new ApplicationException( PLLogger.GetResString("Exc__InitCNSSwitcher") );

			SQLObjectParms objectParms = null;

			if ( m_htObjectTypes.ContainsKey(indObjOrCollType) )
			{
				objectParms = (SQLObjectParms) m_htObjectTypes[indObjOrCollType];
				if ( objectParms == null )
					return indObjOrCollType.ToString();

				return objectParms.TypeObjectName;
			}

			if ( m_htCollectionTypes.ContainsKey(indObjOrCollType) )
			{
				objectParms = (SQLObjectParms) m_htCollectionTypes[indObjOrCollType];
				if ( objectParms == null )
					return indObjOrCollType.ToString();

				return objectParms.TypeCollectionName;
			}

			return indObjOrCollType.ToString();

		}

		/// <summary>
		/// Returns the index stored under the column chosen in Init, or -1 when the step has no
		/// IconIndexes row. The init check looks at the object table, because all three tables are
		/// filled by the same Init call.
		/// </summary>
		public int GetIconIndex( ProgressSteps indProgressStep )
		{
			if ( m_htObjectTypes.Count == 0 )
				throw new ApplicationException( PLLogger.GetResString("Exc__InitCNSSwitcher") );

			if ( !m_htProgressSteps.ContainsKey(indProgressStep) )
				return -1;

			ProgressStepParms progressStepParm = (ProgressStepParms) m_htProgressSteps[indProgressStep];
			if ( progressStepParm == null )
				return -1;

			return progressStepParm.IconIndex;

		}

		/// <summary>
		/// Maps a type to its step and then to an icon: olap_Cubes gives piCubes, which the default
		/// table maps to 85 in both columns. An unregistered type becomes piUnknown and so takes
		/// piUnknown's icon, 105 by default, instead of -1.
		/// </summary>
		public int GetIconIndex( SQLObject indObjOrCollType )
		{
			return GetIconIndex( GetProgressStep(indObjOrCollType) );
		}

		#endregion

		#region public properties

		/// <summary>
		/// Returns the shared instance without calling Init, so the application must call Init
		/// before the first lookup.
		/// </summary>
		public static CNSSwitcher Instance
		{
			get
			{ 
				return m_iInstance; 
			}
		}

		#endregion

		#region private classes

		/// <summary>
		/// Read-only record built once per CommonParms row, holding both types of the pair, their
		/// resolved names and the progress step.
		/// </summary>
		private class SQLObjectParms
		{
			private SQLObject m_indTypeObject;
			private SQLObject m_indTypeCollection;
			private string m_sTypeObjectName;
			private string m_sTypeCollectionName;
			private ProgressSteps m_indProgressStep;

			public SQLObjectParms( SQLObject indTypeObject, SQLObject indTypeCollection, string sTypeObjectName, string sTypeCollectionName, ProgressSteps indProgressStep )
			{
				m_indTypeObject = indTypeObject;
				m_indTypeCollection = indTypeCollection;
				m_sTypeObjectName = sTypeObjectName;
				m_sTypeCollectionName = sTypeCollectionName;
				m_indProgressStep = indProgressStep;
			}

			public SQLObject TypeObject
			{
				get { return m_indTypeObject; }
			}

			public SQLObject TypeCollection
			{
				get { return m_indTypeCollection; }
			}

			public string TypeObjectName
			{
				get { return m_sTypeObjectName; }
			}

			public string TypeCollectionName
			{
				get { return m_sTypeCollectionName; }
			}

			public ProgressSteps ProgressStep
			{
				get { return m_indProgressStep; }
			}

		}

		/// <summary>
		/// Read-only record for one IconIndexes row, keeping only the icon from the column selected
		/// for the current database.
		/// </summary>
		private class ProgressStepParms
		{
			private ProgressSteps m_indProgressStep;
			private int m_nIconIndex;

			public ProgressStepParms( ProgressSteps indProgressStep, int nIconIndex )
			{
				m_indProgressStep = indProgressStep;
				m_nIconIndex = nIconIndex;
			}

			public ProgressSteps ProgressStep
			{
				get { return m_indProgressStep; }
			}

			public int IconIndex
			{
				get { return m_nIconIndex; }
			}

		}

		#endregion

	}

}
