/*
 * Manages the local storage database and copies query results from other connections into it. The
 * chosen storage factory and connection XML are kept in LocalStorageSettings, and the Provider
 * property builds the provider from them lazily. SetLocalStorage clears that cached provider so
 * the next read rebuilds it. A copy runs in stages: SendToLocalStorage fills the data tab's
 * adapter in the background, adapter_SchemaReady passes the schema to StoreData, and
 * SaveLocalStorage asks for a destination, creates the object, and fills it. The helper methods
 * read and refresh the cached object tree of the local storage connection.
 */
using System;
using System.Data;
using System.Collections.Generic;

using DevExpress.XtraBars;

using Quest.Toad.Plugin;
using Quest.Toad.Db;
using Quest.Toad.ActionManagement;
using Quest.Toad.Trl;
using Quest.Toad.Notification;
using Quest.Toad.Exceptions;
using Quest.Toad.ConnectionManager;
using Quest.FastData;
using System.Windows.Forms;
using Quest.Toad.LocalStorage.Dialogs;
using System.Threading;
using Quest.Toad.Util;
using System.Xml.Linq;
using System.Reflection;
using System.IO;
using Quest.Toad.Map;

namespace Quest.Toad.LocalStorage {
	/// <summary>
	/// Static state is shared by every caller; the provider field holds the only cached instance.
	/// </summary>
	public static class LocalStorage {
		/// <summary>
		/// Incremented each time SetLocalStorage accepts a new mediator, so a changed value means
		/// the storage target changed.
		/// </summary>
		public static int ProviderID {
			get {
				return LocalStorageSettings.Instance.ProviderID;
			}
		}

		/// <summary>
		/// Stays null until Provider first builds it, and is reset to null by SetLocalStorage.
		/// </summary>
		static ILocalStorageProvider provider;
		/// <summary>
		/// Returns null when no provider named "Local Storage" is registered or no mediator XML is
		/// stored.
		/// </summary>
		public static ILocalStorageProvider Provider {
			get {
				if ( provider == null ) {
					if ( Db.Provider.ProviderNames.Contains( "Local Storage" ) ) {
						// If no factory is stored yet, this first tries to connect to the bundled
						// database and record it as the storage target.
						if ( LocalStorageSettings.Instance.LocalStorageFactoryFacility == null ) {
							Provider localStorageProvider = Db.Provider.Instance( "Local Storage" );
							if ( localStorageProvider != null ) {
								IConnectMediator mediator = localStorageProvider.ConnectToBundledDatabase( false );
								SetLocalStorage( mediator );
							}
						}

						// The factory facility path and mediator XML are both set, or both
						// cleared, together in SetLocalStorage.
						if ( LocalStorageSettings.Instance.LocalStorageMediatorXml != null ) {
							ILocalStorageFactory factory = (ILocalStorageFactory)Toad.Util.FacilityFactory.GetFacility( LocalStorageSettings.Instance.LocalStorageFactoryFacility ).Instance;
							provider =  factory.CreateProvider( ConnectMediator.CreateInstance( LocalStorageSettings.Instance.LocalStorageMediatorXml ) );
						}
					}
				}
				return provider;
			}
		}

		/// <summary>
		/// Stores the first factory whose SupportsConnection accepts the mediator; a null mediator
		/// clears the stored target.
		/// </summary>
		public static void SetLocalStorage( IConnectMediator mediator ) {
			// A mediator equal to the stored one returns early, so ProviderID and the cached
			// provider stay unchanged.
			if ( LocalStorageSettings.Instance.LocalStorageMediatorXml != null &&
			  ConnectMediator.CreateInstance( LocalStorageSettings.Instance.LocalStorageMediatorXml ).IsEqual( (ConnectMediator)mediator, true ) ) {
				return;
			}

			if ( mediator == null ) {
				LocalStorageSettings.Instance.LocalStorageFactoryFacility = null;
				LocalStorageSettings.Instance.LocalStorageMediatorXml = null;
			} else {
				// If no factory supports the mediator, the old settings remain, but the cached
				// provider is still discarded below.
				foreach ( Facility fac in Util.FacilityFactory.GetFacilities( "Module/LocalStorage" ) ) {
					if ( ( (ILocalStorageFactory)fac.Instance ).SupportsConnection( mediator ) ) {
						LocalStorageSettings.Instance.LocalStorageFactoryFacility = fac.Path;
						LocalStorageSettings.Instance.LocalStorageMediatorXml = mediator.Xml;
						LocalStorageSettings.Instance.ProviderID += 1;
						break;
					}
				}
			}
			// Clearing the cache forces the next Provider read to rebuild from the current
			// settings.
			provider = null;
		}

		/// <summary>
		/// Returns true as soon as any registered local storage factory accepts the mediator.
		/// </summary>
		public static bool SupportConnection( IConnectMediator mediator ) {
			foreach ( Facility fac in Util.FacilityFactory.GetFacilities( "Module/LocalStorage" ) ) {
				if ( ( (ILocalStorageFactory)fac.Instance ).SupportsConnection( mediator ) ) {
					return true;
				}
			}
			return false;
		}

		public static void DefineLocalStorage( object sender, ITrl[] trls ) {
			// Only one selected connection can become the storage target; any other count shows
			// the rejection message.
			if ( trls.Length == 1 && SupportConnection( trls[0].Connection.ConnectOptions ) ) {
				SetLocalStorage( trls[0].Connection.ConnectOptions );
				ConfirmationForm.Show( Toad.Util.Global.GetString( typeof( LocalStorage ), "Local storage changed" ) );
			} else {
				ConfirmationForm.Show( Toad.Util.Global.GetString( typeof( LocalStorage ), "Connection not valid for local storage" ) );
			}
		}

		/// <summary>
		/// Enables the action only when the app passes MapValidation.IsAnalystsApp and exactly one
		/// keyed object is selected, that object is not already in local storage and has no column
		/// categories, and its first child ending in "/DATA" is a DataTabShowTrl.
		/// </summary>
		public static void SendToLocalStorageIdle( BarItem item ) {
			if(!MapValidation.IsAnalystsApp())
			{
				return;
			}
			
			UIActionEntry actionEntry = UIActionEntry.GetUIActionEntry( item );
			ITrl[] trls = actionEntry.UIInvocationPoint.GetDataTrls();

			if ( trls.Length == 1 ) {
				// An auth-key object that is not data-keyed cannot be copied, so the item is
				// disabled.
				if ( trls[0] is ITrlAuthKey && !( (ITrlAuthKey)trls[0] ).IsDataKeyed ) {
					item.Enabled = false;
					return;
				}

				if ( trls[0].Connection.Type.Equals( "Local Storage", StringComparison.InvariantCultureIgnoreCase ) ) {
					item.Enabled = false;
					return;
				}

				ITrlTypeExtended trltype = trls[0] as ITrlTypeExtended;
				bool value = trltype != null && trltype.SupportsColumnCategories;
				if ( value ) {
					item.Enabled = false;
					return;
				}

				// Only the first "/DATA" child is examined; if there is none, the item falls
				// through to disabled.
				foreach ( ITrl childTrl in trls[0].GetTrls() ) {
					if ( childTrl.Location.EndsWith( "/DATA" ) ) {
						item.Enabled = childTrl is DataTabShowTrl;
						return;
					}
				}
			}

			item.Enabled = false;
		}

		/// <summary>
		/// Starts the copy by filling the object's data tab in the background; SaveLocalStorage
		/// continues from the SchemaReady handler.
		/// </summary>
		public static void SendToLocalStorage( object sender, ITrl[] trls ) {
			if ( trls.Length == 1 ) {
				foreach ( ITrl childTrl in trls[0].GetTrls() ) {
					if ( childTrl.Location.EndsWith( "/DATA" ) ) {
						DataTabShowTrl datatrl = childTrl as DataTabShowTrl;
						if ( datatrl == null ) {
							break;
						}

						//we must populate the entire table
						datatrl.ReadRows = -1;

						// The adapter needs an AdapterSpecial connection; adapter_Done commits and
						// releases it when the fill finishes.
						IDbConnection conn = childTrl.Connection.Db( ConnectionType.AdapterSpecial );

						ToadDataAdapter adapter = datatrl.CreateAdapter( conn );
						// Done releases the connection, and SchemaReady hands the table on to
						// storage.
						adapter.Done += new EventHandler( adapter_Done );
						adapter.SchemaReady += new FastTableHandler( adapter_SchemaReady );
						// The parent object is kept on the adapter so adapter_SchemaReady can take
						// its Name for the stored data.
						adapter.Tag = trls[0];
						adapter.FillBackground();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Commits and then releases the connection behind the adapter's select command once the
		/// background fill ends.
		/// </summary>
		static void adapter_Done( object sender, EventArgs e ) {
			ToadDataAdapter adapter = (ToadDataAdapter)sender;
			adapter.Connection.CommitConnection( adapter.DbDataAdapter.SelectCommand.Connection );
			adapter.Connection.Release( adapter.DbDataAdapter.SelectCommand.Connection );
		}

		/// <summary>
		/// Unsubscribes first so the storage step runs once per adapter; Force is true, so the data
		/// is saved without running the query again.
		/// </summary>
		static void adapter_SchemaReady( object sender, FastTableArgs args ) {
			ToadDataAdapter adapter = (ToadDataAdapter)sender;
			adapter.SchemaReady -= new FastTableHandler( adapter_SchemaReady );
			StoreData( new LocalStorageParameters( ( (ITrl)adapter.Tag ).Name, (FastTable)args.Table, adapter, true ) );
		}

		/// <summary>
		/// Groups the values into a single object so they can be passed to a
		/// ParameterizedThreadStart.
		/// </summary>
		class LocalStorageParameters {
			public string Name;
			public FastTable Table;
			public ToadDataAdapter Adapter;
			public bool Force;

			public LocalStorageParameters( string name, FastTable table, ToadDataAdapter adapter, bool force  ) {
				this.Name = name;
				this.Table = table;
				this.Adapter = adapter;
				this.Force = force;
			}
		}

		/// <summary>
		/// Takes object so it can run as a thread entry point; any failure here is reported to
		/// NotificationManager and not rethrown.
		/// </summary>
		static void StoreData( object obj ) {
			try {
				LocalStorageParameters param = (LocalStorageParameters)obj;
				if ( Provider == null || Provider.Connection == null ) {
					throw new InformationException( Toad.Util.Global.GetString( typeof( LocalStorage ), "Cannot connect to local storage database" ) );
				}
				// Without Force, the original SQL (or the select command's text) runs again, and
				// the new schema comes back through reExecuteSchema_SchemaReady with Force set.
				if ( !param.Force ) {
					ToadDataAdapter reExecuteAdapter = param.Adapter.Connection.AdapterSpecialExecute( ConnectionType.AdapterSpecial, param.Adapter.OriginalSql ?? param.Adapter.DbDataAdapter.SelectCommand.CommandText );
					reExecuteAdapter.SchemaReady += new FastTableHandler( reExecuteSchema_SchemaReady );
					reExecuteAdapter.FillBackground( param.Adapter.CommandResult );
				} else {
					SaveLocalStorage( param.Table, param.Adapter );
				}
			} catch ( Exception exc ) {
				NotificationManager.Exception( obj, exc );
			}
		}

		/// <summary>
		/// Nothing happens unless the destination dialog returns OK; the dialog supplies the
		/// action, target names, truncate flag, new table and fill source.
		/// </summary>
		public static void SaveLocalStorage( FastTable table, ToadDataAdapter adapter ) {
			string dbName;
			string tName;
			bool truncate;
			LocalStorageAction action;
			FastTable newTable;
			IActiveStorageSource newSource;

			if ( LocalStorageDestinationForm.Show( adapter.Connection, adapter, table, out action, out dbName, out tName, out truncate, out newTable, out newSource ) == DialogResult.OK ) {
				// Connection errors are swallowed here because the bundled database may already be
				// connected.
				Provider localStorageProvider = Db.Provider.Instance( "Local Storage" );
				if ( localStorageProvider != null ) {
					try {
						localStorageProvider.ConnectToBundledDatabase( true );
					} catch {
						//ignore, may already be connected...
					}
				}

				// An existing table is recreated only when truncate is requested; otherwise rows
				// are filled into it as it stands.
				if ( action == LocalStorageAction.ExistingTable ) {
					if ( truncate ) {
						Provider.CreateObject( dbName, tName, adapter.Connection, newTable, true, LocalStorageAction.ExistingTable );
					}
				} else {
					// New tables and snapshots are created, then their tree nodes are built for
					// the alerts below.
					Provider.CreateObject( dbName, tName, adapter.Connection, newTable, truncate, action );

					TrlScheme scheme = (TrlScheme)Provider.Connection.Scheme;

					ITrl databaseTrl = scheme.ImplementTrl( "DATABASE", dbName, "", "", "", Provider.Connection );
					ITrl tableTrl = scheme.ImplementTrl( action == LocalStorageAction.Snapshot ? "SNAPSHOT" : "TABLE", dbName, tName, "", "", Provider.Connection );

					// Clears the cached SNAPSHOT and TABLE lists of the database so the new object
					// appears in them.
					ITrl parentTrl = scheme.ImplementTrl( "SNAPSHOT", dbName, string.Empty, string.Empty, string.Empty, Provider.Connection );
					ITrlCache cachedShowTrl = parentTrl as ITrlCache;
					if ( cachedShowTrl != null ) {
						cachedShowTrl.InvalidateCache();
					}
					parentTrl = scheme.ImplementTrl( "TABLE", dbName, string.Empty, string.Empty, string.Empty, Provider.Connection );
					cachedShowTrl = parentTrl as ITrlCache;
					if ( cachedShowTrl != null ) {
						cachedShowTrl.InvalidateCache();
					}

					// Alert failures are ignored, so they do not stop the data fill.
					try {
						NotificationManager.DBObjectAlert( table, databaseTrl, ObjectActivity.CREATE );
						NotificationManager.DBObjectAlert( table, tableTrl, ObjectActivity.CREATE );
					} catch {
						//doesn't matter...
					}
				}

				// The fill runs in the background and this method returns without waiting for it.
				Provider.BackgroundFillObject( dbName, tName, newTable, newSource, false, true );

				// Clears the object's cached data tab so it shows the new rows.
				InvalidateObjectDataTrl( action == LocalStorageAction.Snapshot ? "SNAPSHOT" : "TABLE", dbName, tName );
			}
		}

		//hack!
		public static void SaveLocalStorageHelper( object sender, ToadDataAdapter adapter, string databaseName,bool isSnapshot, string tableName, bool truncate ) {
			// Unlike SaveLocalStorage, this shows no dialog, chooses the action itself, waits for
			// the fill and throws on error.
			Provider localStorageProvider = Db.Provider.Instance( "Local Storage" );
			if ( localStorageProvider != null ) {
				try {
					localStorageProvider.ConnectToBundledDatabase( true );
				} catch {
					//ignore, may already be connected...
				}
			}

			// The adapter must implement IActiveStorageSource; its initial table sets the shape of
			// the stored object.
			FastTable newTable = ( (IActiveStorageSource)adapter ).GetInitialTable();

			LocalStorageAction action;
			if ( isSnapshot ) {
				action = LocalStorageAction.Snapshot;
			} else {
				// The database list is refreshed before the check, so a stale cache cannot hide an
				// existing table.
				if ( DatabaseExists( databaseName,true ) && ObjectExists( "TABLE", databaseName, tableName ) ) {
					action = LocalStorageAction.ExistingTable;
				} else {
					action = LocalStorageAction.NewTable;
				}
			}
			

			if ( action == LocalStorageAction.ExistingTable ) {
				if ( truncate ) {
					Provider.CreateObject( databaseName, tableName, adapter.Connection, newTable, true, LocalStorageAction.ExistingTable );
				}
			} else {
				Provider.CreateObject( databaseName, tableName, adapter.Connection, newTable, truncate, action );

				TrlScheme scheme = (TrlScheme)Provider.Connection.Scheme;

				ITrl databaseTrl = scheme.ImplementTrl( "DATABASE", databaseName, "", "", "", Provider.Connection );
				ITrl tableTrl = scheme.ImplementTrl( (action == LocalStorageAction.Snapshot ? "SNAPSHOT" : "TABLE"), databaseName, tableName, "", "", Provider.Connection );

				ITrl parentTrl = scheme.ImplementTrl( "SNAPSHOT", databaseName, string.Empty, string.Empty, string.Empty, Provider.Connection );
				ITrlCache cachedShowTrl = parentTrl as ITrlCache;
				if ( cachedShowTrl != null ) {
					cachedShowTrl.InvalidateCache();
				}
				parentTrl = scheme.ImplementTrl( "TABLE", databaseName, string.Empty, string.Empty, string.Empty, Provider.Connection );
				cachedShowTrl = parentTrl as ITrlCache;
				if ( cachedShowTrl != null ) {
					cachedShowTrl.InvalidateCache();
				}

				try {
					NotificationManager.DBObjectAlert( sender, databaseTrl, ObjectActivity.CREATE );
					NotificationManager.DBObjectAlert( sender, tableTrl, ObjectActivity.CREATE );
				} catch {
					//doesn't matter...
				}
			}

			// Goes with GetScheduledException below, which is read after the fill completes.
			Provider.HideScheduledExceptions( newTable );

			IAsyncResult handle = Provider.BackgroundFillObject( databaseName, tableName, newTable, (IActiveStorageSource)adapter, false);
			// Blocks the caller but keeps the UI responsive by pumping messages every 100 ms until
			// the fill finishes.
			while ( !handle.IsCompleted ) {
				Application.DoEvents();
				Thread.Sleep( 100 );
			}

			Exception scheduled = Provider.GetScheduledException( newTable );
			// An error from either the source command or the fill is raised, and the fill's error
			// takes precedence.
			if ( ( adapter.CommandResult != null && adapter.CommandResult.Exception != null ) || scheduled != null ) {
				throw new InformationException( MessageBoxIcon.Error, "Error occured during Dataset creation", scheduled ?? adapter.CommandResult.Exception );
			}

			InvalidateObjectDataTrl( (action == LocalStorageAction.Snapshot ? "SNAPSHOT" : "TABLE"), databaseName, tableName );
		}

		/// <summary>
		/// Runs the object overload on a new plugin thread, named by the adapter's original SQL.
		/// </summary>
		static void StoreData( FastTable table, ToadDataAdapter adapter, bool force ) {
			Plugin.Plugin.CreateThread( new ParameterizedThreadStart( StoreData ) ).Start( new LocalStorageParameters( adapter.OriginalSql, table, adapter, force ) );
		}

		/// <summary>
		/// Unsubscribes so this runs once, then stores the re-executed result with Force so it is
		/// not executed again.
		/// </summary>
		static void reExecuteSchema_SchemaReady( object sender, FastTableArgs args ) {
			ToadDataAdapter reExecuteAdapter = (ToadDataAdapter)sender;
			reExecuteAdapter.SchemaReady -= new FastTableHandler( reExecuteSchema_SchemaReady );

			StoreData( (FastTable)args.Table, reExecuteAdapter, true );
		}

		/// <summary>
		/// Names come from the Schema part of each child of the connection's schema node; the
		/// result is empty if that node is not a list.
		/// </summary>
		public static List<string> DatabaseList( bool invalidate ) {

			List<string> databases = new List<string>();

			//refresh local storage cached tree if invalidate is true
			ITrlCache trl = (ITrlCache)Provider.Connection.SchemaTrl;
			if ( trl != null ) {
				if ( invalidate ) {
					trl.InvalidateCache();
				}
			}

			ITrlList trlList = trl as ITrlList;
			if ( trlList != null ) {
				foreach ( ITrl curr in trlList.GetTrls() ) {
					databases.Add( curr.Parser.Schema );
				}
			}

			return databases;
		}

		/// <summary>
		/// Compares with string.Equals, so the match is case-sensitive and ordinal.
		/// </summary>
		public static bool DatabaseExists( string dbName, bool invalidateCache) {

			//refresh local storage cached tree if invalidate is true
			ITrlCache trl = (ITrlCache)Provider.Connection.SchemaTrl;
			if ( trl != null ) {
				if ( invalidateCache ) {
					trl.InvalidateCache();
				}
			}

			ITrlList trlList = trl as ITrlList;
			if ( trlList != null ) {
				foreach ( ITrl curr in trlList.GetTrls() ) {
					if ( curr.Parser.Schema.Equals( dbName ) ) {
						return true;
					}

				}
			}

			return false;
		}

		/// <summary>
		/// A null or empty database name returns an empty list without touching the connection.
		/// </summary>
		public static List<string> ObjectList( string trlType, string dbName) {
			try {
				List<string> objectList = new List<string>();

				if ( string.IsNullOrEmpty( dbName ) ) {
					return objectList;
				}

				TrlScheme scheme = (TrlScheme)Provider.Connection.Scheme;
				ITrl trl = scheme.ImplementTrl( trlType, dbName,"","","", Provider.Connection );

				ITrlList trlList = trl as ITrlList;
				if ( trlList != null ) {
					foreach ( ITrl curr in trlList.GetTrls() ) {
						objectList.Add( curr.Parser.DatabaseObject );
					}
				}

				return objectList;
			} catch ( Exception exc ) {
				// Errors that are not already DatabaseException are wrapped in one, and all of
				// them pass through the connection's PreProcessException before being rethrown.
				throw ( (Db.Connection)Provider.Connection ).PreProcessException( exc is DatabaseException ? exc : new DatabaseException( Toad.Util.Global.GetString( typeof( LocalStorage ), "MySQL Error" ), Provider.Connection, exc ) );
			}
		}

		/// <summary>
		/// Lists the objects of the given type in the database and matches the name exactly and
		/// case-sensitively.
		/// </summary>
		public static bool ObjectExists( string trlType, string dbName, string objectName ) {

			TrlScheme scheme = (TrlScheme)Provider.Connection.Scheme;
			ITrl trl = scheme.ImplementTrl( trlType, dbName,"","","", Provider.Connection );

			ITrlList trlList = trl as ITrlList;
			if ( trlList != null ) {
				foreach ( ITrl curr in trlList.GetTrls() ) {
					if ( curr.Parser.DatabaseObject.Equals( objectName ) ) {
						return true;
					}
				}
			}

			return false;
		}
		
		/// <summary>
		/// Builds the node path for the object's data tab and clears its cache, so the next view
		/// reads fresh rows.
		/// </summary>
		public static void InvalidateObjectDataTrl( string trlType, string dbName, string objectName) {
			TrlScheme scheme = (TrlScheme)Provider.Connection.Scheme;

			TrlParser parser = new TrlParser( Provider.Connection.TypeTrl );
			parser.Type = trlType;
			// Names are unquoted before being placed in the parser so the path matches the cached
			// node.
			parser.Schema = scheme.Unquote(Provider.Connection, dbName, true );
			// With no object name, the path addresses the database's own DATA node.
			if ( !string.IsNullOrEmpty( objectName ) ) {
				parser.DatabaseObject = scheme.Unquote( Provider.Connection, objectName, true );
			}
			parser.Extra = new string[] { "DATA" };

			ITrl trl = scheme.ImplementTrl( parser.ToString(), Provider.Connection );

			ITrlCache cachedShowTrl = trl as ITrlCache;
			if ( cachedShowTrl != null ) {
				cachedShowTrl.InvalidateCache();
			}

		}

		/// <summary>
		/// Rebuilds a fill source from XML by calling a static FromDefinition(XElement) on the type
		/// named in the "Type" attribute.
		/// </summary>
		public static IActiveStorageSource RecreateSource( XElement elem ) {
			string fullName = elem.Attribute( "Type" ).Value; ;
			// The name is split at its first comma: for "Ns.Src, Asm, Version=1.0" the type part
			// is "Ns.Src" and the assembly part is " Asm, Version=1.0".
			int commaIndex = fullName.IndexOf( ',' );

			AssemblyName asmName = new AssemblyName( fullName.Substring( commaIndex + 1 ) );
			Assembly asm = Toad.Util.Global.AssemblyLoader.GetAssembly( asmName.Name );
			Type type = null;
			if ( asm != null ) {
				type = asm.GetType( fullName.Substring( 0, commaIndex ) );
			}
			// If the loader has no such assembly or type, Type.GetType tries the full
			// assembly-qualified name.
			if ( type == null ) {
				type = Type.GetType( fullName );
			}

			// FromDefinition may be public or non-public, but it must be static and take a single
			// XElement.
			MethodInfo meth = type.GetMethod( "FromDefinition", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic, null, new Type[] { typeof( XElement ) }, null );
			IActiveStorageSource source = (IActiveStorageSource)meth.Invoke( null, new XElement[] { elem } );
			return source;
		}
	}
}
