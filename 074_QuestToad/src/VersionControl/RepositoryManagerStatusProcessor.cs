/*
 * Works out a version-control status for each database object and SQL script by comparing what the
 * database and repository show now against snapshots saved when objects were last known to match.
 * RefreshObjectStates, which usually runs on a background thread, rebuilds the in-memory status
 * cache from that comparison. It guards itself with two flags and _refreshThreadSyncRoot, while
 * _collectionsSyncRoot guards the cache and the object snapshot list. GetTrlStatus and
 * GetStatusModifierImageIndex read the cache and start a refresh when it is not yet built. The
 * Save methods, the ignore-list methods and UpdateStatusUsingScripts update the persisted
 * snapshots and cache entries between refreshes, and ClearCacheEvent invalidates the cache.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Quest.Toad.Db;
using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.VersionControl.Common;
using ITrlList = Quest.Toad.Trl.ITrlList;
using ObjectTrl = Quest.Toad.Trl.ObjectTrl;
using ScriptTrl = Quest.Toad.VersionControl.SqlScript.SqlScriptTrl;

namespace Quest.Toad.VersionControl
{
	/// <summary>
	/// Owns three persisted collections (object snapshots, script snapshots, ignored objects) kept
	/// in files under a per-server folder, plus a status cache that is built on demand. It
	/// subscribes to the static RepositoryManager.ClearCacheEvent, so each instance must be
	/// disposed to drop that subscription.
	/// </summary>
	internal class RepositoryManagerStatusProcessor : IDisposable
	{
		#region #Classes

		/// <summary>
		/// Argument bag for the object-typed refresh entry point, so the same method can be handed
		/// to a thread start as a single object.
		/// </summary>
		private class RefreshObjectStatesParms
		{
			public IConnection Connection;
			public bool RecheckUnknownObjects;
		}

		/// <summary>
		/// One snapshot row: object key, database modification stamp, repository file stamp and
		/// repository revision. Refresh compares a new row against the stored one to derive a
		/// status.
		/// </summary>
		private class UpToDateState
		{
			#region #Constants

			/// <summary>
			/// Fields must not contain this sequence; if one does, FromString sees more than four
			/// fields and throws FormatException.
			/// </summary>
			private const string Splitter = "\t|\t";
			/// <summary>
			/// Stamps are kept to hundredths of a second so a value that is written out and read
			/// back compares equal to the value held in memory.
			/// </summary>
			private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss.ff";

			#endregion

			#region #Fields

			private TrlReadOnlyParser _key;
			private DateTime? _fileModificationDate;
			private DateTime? _dbObjectModificationDate;
			private string _revision;

			#endregion

			#region #Properties

			public TrlReadOnlyParser Key
			{
				get { return _key; }
				set { _key = value; }
			}

			/// <summary>
			/// Formats and re-parses to drop precision below the format; "ff" truncates, so
			/// 12:00:00.1299999 becomes 12:00:00.12. The parsed result has Unspecified kind, which
			/// DateTime equality ignores. MinValue survives the round trip, which IsUnknownState
			/// depends on.
			/// </summary>
			internal static DateTime? Normalize( DateTime? value )
			{
				if( !value.HasValue )
					return null;
				return DateTime.ParseExact( value.Value.ToString( DateTimeFormat, CultureInfo.InvariantCulture ), DateTimeFormat, CultureInfo.InvariantCulture );
			}

			/// <summary>Gets or sets Modification stamp of a file in repository working directory. It is stored in utc.</summary>
			public DateTime? FileModificationDate { get { return _fileModificationDate; } set { _fileModificationDate = Normalize( value ); } }

			/// <summary>Gets or sets Modification stamp of a Trl in database. <see cref="DateTime.MinValue"/> for unknown state. It's stored in utc.</summary>
			public DateTime? DbObjectModificationDate
			{
				get { return _dbObjectModificationDate; }
				set { _dbObjectModificationDate = Normalize( value ); }
			}

			/// <summary>Gets or sets a value indicating whether this instance has unknown DB last modification date (see <see cref="DateTime.MinValue"/>).</summary>
			/// <value><c>true</c> if this instance is unknown state; otherwise, <c>false</c>.</value>
			public bool IsUnknownState { get { return DbObjectModificationDate == DateTime.MinValue; } set { DbObjectModificationDate = DateTime.MinValue; } }

			/// <summary>
			/// Null and empty both count as no revision, so a null revision that is saved and read
			/// back as an empty string keeps the same meaning.
			/// </summary>
			public bool HasRevision { get { return !String.IsNullOrEmpty( _revision ); } }

			public string Revision { get { return _revision; } set { _revision = value; } }
			#endregion

			#region #Methods

			/// <summary>
			/// Produces the four-field line in the order FromString reads it. Null dates become
			/// empty fields and a null revision becomes an empty trailing field.
			/// </summary>
			public override string ToString()
			{
				return Key + Splitter + ( DbObjectModificationDate.HasValue ? DbObjectModificationDate.Value.ToString( DateTimeFormat, CultureInfo.InvariantCulture ) : string.Empty ) + Splitter +
					( FileModificationDate.HasValue ? FileModificationDate.Value.ToString( DateTimeFormat, CultureInfo.InvariantCulture ) : string.Empty ) + Splitter + Revision;
			}

			/// <summary>
			/// Exactly four fields are required, otherwise FormatException is thrown. Empty date
			/// fields turn back into null, and the dates pass through the normalizing setters.
			/// </summary>
			public static UpToDateState FromString( string value )
			{
				string[] fields = value.Split( new[] { Splitter }, StringSplitOptions.None );
				if( fields.Length != 4 )
					throw new FormatException();
				return new UpToDateState()
				{
					Key = new TrlReadOnlyParser( fields[ 0 ] ),
					DbObjectModificationDate = ( fields[ 1 ].Length != 0 ) ? DateTime.ParseExact( fields[ 1 ], DateTimeFormat, CultureInfo.InvariantCulture ) : (DateTime?)null,
					FileModificationDate = ( fields[ 2 ].Length != 0 ) ? DateTime.ParseExact( fields[ 2 ], DateTimeFormat, CultureInfo.InvariantCulture ) : (DateTime?)null,
					Revision = fields[ 3 ]
				};
			}

			#endregion
		}

		/// <summary>
		/// Persistent set of ignored Trl parsers.
		/// </summary>
		private class IgnoredObjectSet : PersistentCollection<TrlReadOnlyParser>
		{
			#region #Fields

			/// <summary>
			/// Backing store for the base collection. Duplicate keys collapse under
			/// TrlReadOnlyParser equality, so Contains answers membership in one lookup.
			/// </summary>
			private readonly HashSet<TrlReadOnlyParser> _set = new HashSet<TrlReadOnlyParser>();

			#endregion

			#region #Constructors

			/// <summary>
			/// Each parser is stored as its string form and rebuilt from that string when loaded.
			/// </summary>
			public IgnoredObjectSet( string filePath )
				: base( filePath, parser => parser.ToString(), str => new TrlReadOnlyParser( str ) )
			{
			}

			#endregion

			#region #Properties

			/// <summary>
			/// Hands the set to the base class, which performs the Add, Remove, Contains and
			/// persistence operations against it.
			/// </summary>
			protected override ICollection<TrlReadOnlyParser> Collection
			{
				get { return _set; }
			}

			#endregion
		}

		/// <summary>
		/// Contains States of objects in database.
		/// </summary>
		private class PersistentStateList : PersistentCollection<UpToDateState>, IList<UpToDateState>
		{
			#region #Fields

			/// <summary>
			/// Ordered backing list; callers look up states by linear search on Key.
			/// </summary>
			private readonly List<UpToDateState> _list = new List<UpToDateState>();

			#endregion

			#region #Constructors

			/// <summary>
			/// Uses the UpToDateState line format, with a text naming the four columns also handed
			/// to the base.
			/// </summary>
			public PersistentStateList( string filePath )
				: base( filePath, state => state.ToString(), UpToDateState.FromString,
						"#Trl token | local object last modification date | storage file last modification date | file revision" )
			{
			}

			#endregion

			#region #Properties

			protected override ICollection<UpToDateState> Collection { get { return _list; } }

			#endregion

			#region #Methods

			/// <summary>
			/// Merges changes into this list.
			/// </summary>
			/// <param name="newStates"></param>
			public void Merge( IList<UpToDateState> newStates )
			{
				// A null argument throws, and an empty list leaves the collection untouched.
				if( newStates == null )
					throw new ArgumentNullException( "newStates" );
				if( newStates.Count == 0 )
					return;
				lock( _syncRoot )
				{
					// ToDictionary throws ArgumentException if newStates holds two states with the
					// same key. Existing entries are replaced in place, and whatever stays in
					// tempDic after the loop is appended. Example: list {A,B}, new {B',C} gives
					// {A,B',C}.
					Dictionary<TrlReadOnlyParser, UpToDateState> tempDic = newStates.ToDictionary( state => state.Key );
					for( int i = 0; i < _list.Count; i++ )
					{
						UpToDateState state;
						if( tempDic.TryGetValue( _list[ i ].Key, out state ) )
						{
							_list[ i ] = state;
							// The key removed here is the new state's key, which equals the old
							// one because that is how the match was found.
							tempDic.Remove( _list[ i ].Key );
						}
					}
					foreach( UpToDateState state in tempDic.Values )
						_list.Add( state );
				}
			}

			/// <summary>
			/// Converts server name in trl to canonical form.
			/// </summary>
			/// <returns>True if states was changed.</returns>
			public bool NormalizeKeys( IConnection connection )
			{
				bool changed = false;
				// Trailing slashes are trimmed so "srv/" and "srv" produce the same base.
				string basePath = connection.TypeTrlPath.TrimEnd( '/' );
				// Runs backward so RemoveAt does not shift entries that have not been visited yet.
				for( int i = Count - 1; i >= 0; i-- )
				{
					UpToDateState state = this[ i ];
					if( state.Key.BaseTrl != basePath )
					{
						var normalizedParser = new TrlParser( state.Key.ToString() ) { BaseTrl = basePath };
						var normalizedKey = new TrlReadOnlyParser( normalizedParser );
						// If another entry already carries the normalized key, this one is dropped
						// so keys stay unique. Otherwise the key is rewritten in place.
						if( this.Any( s => s.Key.Equals( normalizedKey ) ) )
							RemoveAt( i );
						else
							state.Key = normalizedKey;
						// Rewriting state.Key changes an item without going through the indexer,
						// so the change has to be flagged explicitly before Save.
						MarkChanged();
						changed = true;
					}
				}
				return changed;
			}

			#endregion

			#region #IList<Trl> Members

			public int IndexOf( UpToDateState item )
			{
				return _list.IndexOf( item );
			}

			/// <summary>
			/// Each mutating member calls MarkChanged so the base class knows the list differs from
			/// its file.
			/// </summary>
			public void Insert( int index, UpToDateState item )
			{
				_list.Insert( index, item );
				MarkChanged();
			}

			public void RemoveAt( int index )
			{
				_list.RemoveAt( index );
				MarkChanged();
			}

			public UpToDateState this[ int index ]
			{
				get { return _list[ index ]; }
				set
				{
					_list[ index ] = value;
					MarkChanged();
				}
			}

			#endregion
		}

		#endregion

		#region #Fields

		/// <summary>
		/// Baseline for database objects, recorded when objects were confirmed up to date or marked
		/// unknown. RefreshObjectStates diffs fresh states against it. Access is under
		/// _collectionsSyncRoot.
		/// </summary>
		private readonly PersistentStateList _objectStates;
		/// <summary>
		/// Baseline for SQL scripts, holding the repository file stamp at save time.
		/// GetScriptStatus reads it to decide between Modified and Merge.
		/// </summary>
		private readonly PersistentStateList _scriptStates;
		/// <summary>
		/// Status cache keyed by object key. It is filled by RefreshObjectStates, patched by the
		/// Save methods, emptied by ClearCache and read under _collectionsSyncRoot.
		/// </summary>
		private readonly Dictionary<TrlReadOnlyParser, VersionControlStatus> _objectStatuses = new Dictionary<TrlReadOnlyParser, VersionControlStatus>();
		/// <summary>
		/// Read without a lock as a fast exit. It is set only inside _refreshThreadSyncRoot and
		/// cleared in RefreshObjectStates' finally block.
		/// </summary>
		private bool _trlStatusesInitializationInProgress;

		/// <summary>
		/// Stays false until a refresh publishes the cache. Until then GetTrlStatus reports
		/// Uninitialized for single objects.
		/// </summary>
		private bool _trlStatusesInitialized;
		private readonly object _collectionsSyncRoot = new object();
		private readonly object _refreshThreadSyncRoot = new object();
		private readonly RepositoryManager _manager;
		private readonly IgnoredObjectSet _ignoredObjects;
		/// <summary>
		/// Repository .sql files in object-type folders that match no database object. The list is
		/// rebuilt whenever GetObjectStates runs for all objects, and pruned during refresh.
		/// </summary>
		private readonly List<IRevisionInfo> _notInViewFiles = new List<IRevisionInfo>();

		#endregion

		#region #Constructors

		public RepositoryManagerStatusProcessor( RepositoryManager manager )
		{
			_manager = manager;
			// This static subscription keeps the instance reachable until Dispose removes it.
			RepositoryManager.ClearCacheEvent += ClearCache;

			// The file paths come from _manager.Setting, so the manager's settings must already be
			// in place when this constructor runs.
			_objectStates = new PersistentStateList( GetObjectStatesFilePath() );
			_scriptStates = new PersistentStateList( GetScriptStatesFilePath() );
			_ignoredObjects = new IgnoredObjectSet( GetIgnoredObjectListFilePath() );
		}

		#endregion

		#region #Methods Public

		/// <summary>
		/// Checks run in a fixed order: scripts use file checks, NotInView items are fixed, lists
		/// aggregate their children, and anything else is looked up in the cache.
		/// </summary>
		public VersionControlStatus GetTrlStatus( ITrl trl )
		{
			var scriptTrl = trl as ScriptTrl;
			if( scriptTrl != null )
				return GetScriptStatus( scriptTrl );
			if( trl is NotInViewTrl )
				return VersionControlStatus.NotInView;

			var trlList = trl as ITrlList;
			// Containers that are not ITrlSource take their status from their children, found by
			// recursing through GetTrlStatus.
			if( trlList != null && !( trl is ITrlSource ) )
			{
				List<VersionControlStatus> childTrlStatuses = new List<VersionControlStatus>();
				bool allNotControled = true, allUpToDate = true;
				foreach( ITrl childTrl in trlList.GetTrls() )
				{
					// System objects are skipped, so they never affect the container's status.
					if( childTrl is ObjectTrl && ( childTrl as ObjectTrl ).SystemObject )
						continue;
					VersionControlStatus status = GetTrlStatus( childTrl );
					childTrlStatuses.Add( GetTrlStatus( childTrl ) );
					// An Unknown or Uninitialized child decides the result at once. UpToDate rules
					// out NotControlled, NotControlled rules out UpToDate, and any other status
					// rules out both. Example: {UpToDate, NotControlled} gives Modified.
					switch( status )
					{
						case VersionControlStatus.Ignored:
							continue;
						case VersionControlStatus.Unknown:
							return VersionControlStatus.Unknown;
						case VersionControlStatus.UpToDate:
							allNotControled = false;
							continue;
						case VersionControlStatus.NotControlled:
							allUpToDate = false;
							continue;
						case VersionControlStatus.Uninitialized:
							return VersionControlStatus.Uninitialized;
						default:
							allUpToDate = false;
							allNotControled = false;
							break;
					}
				}
				// NotControlled is tested first, so a list with no counted children (empty, or
				// only ignored or system objects) reports NotControlled.
				if( allNotControled )
					return VersionControlStatus.NotControlled;
				if( allUpToDate )
					return VersionControlStatus.UpToDate;
				return VersionControlStatus.Modified;
			}

			// The initialization check comes before the controlled check, so even objects that are
			// not controlled show Uninitialized until the first refresh finishes.
			if( !_trlStatusesInitialized )
				return VersionControlStatus.Uninitialized;
			if( !RepositoryManager.IsControlled( trl ) )
				return VersionControlStatus.NotControlled;
			if( IsIgnored( trl ) )
				return VersionControlStatus.Ignored;
			VersionControlStatus result;
			lock( _collectionsSyncRoot )
			{
				// A key that is missing after initialization also reports Uninitialized, which
				// makes GetStatusModifierImageIndex request a refresh.
				if( _objectStatuses.TryGetValue( GetTrlKey( trl ), out result ) )
					return result;
				else
					return VersionControlStatus.Uninitialized;
			}
		}

		/// <summary>
		/// Determines whether list of ignored Trl's contains given <paramref name="trl"/>.
		/// </summary>
		/// <param name="trl"></param>
		/// <returns></returns>
		public bool IsIgnored( ITrl trl )
		{
			if( trl == null )
				throw new ArgumentNullException( "trl" );
			// Membership uses the read-only parser form, the same form that AddToIgnoreList
			// stores.
			return IsIgnored( trl.Parser.AsReadOnly() );
		}

		public bool IsIgnored( TrlReadOnlyParser parser )
		{
			return _ignoredObjects.Contains( parser );
		}

		/// <summary>
		/// The set is saved once after the whole batch, then a refresh event is raised for the
		/// objects and their parent type nodes so displayed statuses update.
		/// </summary>
		public void AddToIgnoreList( ICollection<ITrl> trls )
		{
			if( trls == null )
				throw new ArgumentNullException( "trls" );
			foreach( ITrl trl in trls )
			{
				var parser = trl.Parser.AsReadOnly();
				if( !_ignoredObjects.Contains( parser ) )
					_ignoredObjects.Add( parser );
			}
			_ignoredObjects.Save();
			RepositoryManager.FireTrlsRefreshedWithParentTypeTrls( trls );
		}

		/// <summary>
		/// Objects that are not in the set are skipped; the set is still saved and the event still
		/// raised.
		/// </summary>
		public void RemoveFromIgnoreList( ICollection<ITrl> trls )
		{
			if( trls == null )
				throw new ArgumentNullException( "trls" );
			foreach( ITrl trl in trls )
			{
				var parser = trl.Parser.AsReadOnly();
				if( _ignoredObjects.Contains( parser ) )
					_ignoredObjects.Remove( parser );
			}
			_ignoredObjects.Save();
			RepositoryManager.FireTrlsRefreshedWithParentTypeTrls( trls );
		}

		/// <summary>
		/// Returns a copy so callers cannot change the persisted set. An empty set gives a
		/// zero-length array.
		/// </summary>
		public ICollection<TrlReadOnlyParser> GetIgnoreList()
		{
			if( !_ignoredObjects.Any() )
				return new TrlReadOnlyParser[ 0 ];
			return new List<TrlReadOnlyParser>( _ignoredObjects );
		}

		/// <summary>
		/// Gets index for icon which will be shown in conjunction with object status.
		/// </summary>
		/// <returns>Index of modificator icon. -1 when image is not available.</returns>
		public int GetStatusModifierImageIndex( ITrl trl )
		{
			// The first call before initialization starts a background refresh that also rechecks
			// unknown objects against scripts.
			if( !_trlStatusesInitialized && !_trlStatusesInitializationInProgress )
				BeginInvokeRefreshObjectStates( trl.Connection, false, true );
			VersionControlStatus status = GetTrlStatus( trl );
			// Each status maps to a fixed icon index. NotControlled, Ignored and Uninitialized,
			// and any status not listed, give -1.
			switch( status )
			{
				case VersionControlStatus.NotControlled:
				case VersionControlStatus.Ignored:
					return -1;
				case VersionControlStatus.UpToDate:
					return 456;
				case VersionControlStatus.OutOfDate:
					return 459;
				case VersionControlStatus.Deleted:
					return 780;
				case VersionControlStatus.Untracked:
					return 776;
				case VersionControlStatus.Modified:
					return 777;
				case VersionControlStatus.Merge:
					return 778;
				case VersionControlStatus.Unknown:
					return 779;
				case VersionControlStatus.Uninitialized:
					// Requests another refresh without the script recheck. The request is dropped
					// if a refresh is already running.
					BeginInvokeRefreshObjectStates( trl.Connection, false, false );
					return -1;
				default:
					return -1;
			}
		}

		/// <summary>
		/// Sets states for given trls to up-to-date.
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="trls"></param>
		public void SaveUpToDateObjectStates( IConnection connection, ICollection<ITrl> trls )
		{
			// A null or empty collection does nothing. The database stamps are read before taking
			// the lock, so the query does not block readers of the cache.
			if( trls == null || trls.Count == 0 )
				return;
			IList<UpToDateState> states = GetObjectStates( connection, trls );
			lock( _collectionsSyncRoot )
			{
				VCLogger.WriteTrace( "_collectionsSyncRoot locked by SaveUpToDateObjectStates, " + Thread.CurrentThread.ManagedThreadId );
				// Merge records the current stamps as the new baseline, and Save persists it
				// before the cache entries are marked UpToDate. The next refresh then finds equal
				// revision and stamp and keeps them UpToDate.
				_objectStates.Merge( states );
				_objectStates.Save();
				foreach( ITrl trl in trls )
				{
					TrlReadOnlyParser key = GetTrlKey( trl );
					_objectStatuses[ key ] = VersionControlStatus.UpToDate;
				}
				VCLogger.WriteTrace( "_collectionsSyncRoot unlocked by SaveUpToDateObjectStates, " + Thread.CurrentThread.ManagedThreadId );
			}
		}

		/// <summary>
		/// Records the repository file's stamp and revision for a script that is in the repository
		/// and not yet checked out locally. Both file checks below must pass or nothing is stored.
		/// </summary>
		public void SaveScriptModificationState( ScriptTrl scriptTrl )
		{
			if( scriptTrl == null )
				throw new ArgumentNullException( "scriptTrl" );
			// Only repository objects are stored.
			if( !File.Exists( scriptTrl.GetRepositoryFilePath() ) )
				return;
			// SQL scripts in *Local* Working Directories are not stored.
			if( File.Exists( scriptTrl.GetLocalFilePath() ) )
				return;
			IList<ScriptTrl> list = new[] { scriptTrl };
			// The state is built before the lock so the file and revision reads do not hold
			// _collectionsSyncRoot.
			IList<UpToDateState> states = GetScriptStates( list );
			lock( _collectionsSyncRoot )
			{
				VCLogger.WriteTrace( "_collectionsSyncRoot locked by SaveScriptModificationState" + Thread.CurrentThread.ManagedThreadId );
				_scriptStates.Merge( states );
				_scriptStates.Save();
				VCLogger.WriteTrace( "_collectionsSyncRoot unlocked by SaveScriptModificationState, " + Thread.CurrentThread.ManagedThreadId );
			}
		}

		#endregion

		#region #Methods Private

		/// <summary>
		/// Decision table: a repository file with no local file is UpToDate. With a local file, no
		/// snapshot gives Unknown, an unchanged repository stamp gives Modified, a changed stamp
		/// gives Merge, and a vanished repository file gives OutOfDate. A local file only is
		/// Untracked, and neither file is Unknown.
		/// </summary>
		private VersionControlStatus GetScriptStatus( ScriptTrl scriptTrl )
		{
			ScriptTrl trl = scriptTrl;
			bool versioned = File.Exists( trl.GetRepositoryFilePath() );
			bool local = File.Exists( trl.GetLocalFilePath() );
			if( versioned )
			{
				if( !local )
					return VersionControlStatus.UpToDate; // Script is not checked out to local working directory.
				// Script is checked out to local working directory.
				TrlReadOnlyParser key = GetTrlKey( scriptTrl );
				var state = _scriptStates.FirstOrDefault( s => Equals( s.Key, key ) );
				if( state != null )
				{
					var fileInfo = new FileInfo( scriptTrl.GetRepositoryFilePath() );
					// The file is checked again because it can disappear between the earlier
					// File.Exists and this point.
					if( fileInfo.Exists )
					{
						// The raw LastWriteTimeUtc carries more precision than the stored stamp,
						// so it must be normalized first. Example: 10:00:00.1234567 becomes
						// 10:00:00.12 and matches a stored 10:00:00.12.
						if( UpToDateState.Normalize( fileInfo.LastWriteTimeUtc ) == state.FileModificationDate )
							return VersionControlStatus.Modified;
						else
							return VersionControlStatus.Merge;
					}
					else
						return VersionControlStatus.OutOfDate;
				}
				else
					return VersionControlStatus.Unknown;
			}
			else
			{
				if( local )
					return VersionControlStatus.Untracked;
				return VersionControlStatus.Unknown;
			}
		}

		/// <summary>
		/// Creates list of Trl's with detailed information about versioning status for Trl's
		/// passed in <paramref name="trls"/> parameter.
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="trls">List of Trls</param>
		/// <returns>List of Trls with versioning states.</returns>
		private IList<UpToDateState> GetObjectStates( IConnection connection, ICollection<ITrl> trls )
		{
			// When trls is null, every database object is examined and _notInViewFiles is rebuilt
			// as a side effect.
			var states = new List<UpToDateState>();
			// A pair {Db Trl; its last modification date in the database}.
			IDictionary<ITrl, DateTime?> objectModifications = GetDatabaseState( connection, trls );

			// The revisions are keyed by repository location, the same string that GetTrlLocation
			// returns below.
			Dictionary<string, IRevisionInfo> revisions = _manager.GetAllRevisions( objectModifications.Keys );

			// Check all objects that are in DB.
			foreach( ITrl trl in objectModifications.Keys )
			{
				var state = new UpToDateState();
				string location = _manager.GetTrlLocation( trl );
				// Objects with no repository location get no state, so the result can be shorter
				// than the input.
				if( location != null )
				{
					state.Key = GetTrlKey( trl );
					// A missing database stamp becomes MinValue, which marks the state as unknown.
					state.DbObjectModificationDate = objectModifications[ trl ] ?? DateTime.MinValue;

					// Get the file's information.
					var fileInfo = new FileInfo( location );
					// When the file is absent, FileModificationDate stays null and is saved as an
					// empty field.
					if( fileInfo.Exists )
					{
						state.FileModificationDate = fileInfo.LastWriteTimeUtc;
					}

					// Check if this name exists in repository.
					IRevisionInfo revision;
					if( revisions.TryGetValue( location, out revision ) )
					{
						state.Revision = revision.Revision;
						// Each matched revision is removed, so after the loop only repository
						// files with no database object remain.
						revisions.Remove( location );
					}
					states.Add( state );
				}
			}

			// "revisions" now contains only objects, which are in repository, but not in DB.
			if( trls == null )
			{
				_notInViewFiles.Clear();
				// Exclude scripts from this list and get SQL scripts for each trl type.
				HashSet<string> trlFolderNames = new HashSet<string>();
				foreach( FolderSetting typeLocation in _manager.Setting.ProjectSetting.TypeLocations )
				{
					// Folder names are upper-cased and the current folder takes precedence over
					// the default. Folders whose name contains "SQL SCRIPTS" are excluded so
					// standalone scripts are not treated as object files.
					string currentFolderName = ( typeLocation.CurrentFolder ?? typeLocation.DefaultFolder ).ToUpperInvariant();
					if( currentFolderName.Contains( "SQL SCRIPTS" ) )
						continue;
					if( !trlFolderNames.Contains( currentFolderName ) )
						trlFolderNames.Add( currentFolderName );
					trlFolderNames.Add( currentFolderName );
				}
				// These are the files in repository that are not in DB.
				// We just guess what should we compare based on file name only.
				foreach( IRevisionInfo revision in revisions.Values )
				{
					// We check sql scripts only.
					if( !revision.Name.ToUpperInvariant().EndsWith( ".SQL" ) )
						continue;
					// Only the immediate parent folder counts. Example: "dir/PROCS/a.sql" is kept
					// only if some type folder upper-cases to "PROCS".
					string containerName = Path.GetFileName( Path.GetDirectoryName( revision.Name ) ).ToUpperInvariant();
					if( !trlFolderNames.Contains( containerName ) )
						continue;
					_notInViewFiles.Add( revision );
				}
			}
			return states;
		}

		private IList<UpToDateState> GetScriptStates( IList<ScriptTrl> sqlScriptTrls )
		{
			// The revision for each script comes from its current repository revision. A script
			// with no entry keeps a null revision.
			var stamps = _manager.GetCurrentRevisions( sqlScriptTrls.Cast<ITrl>().ToList() );

			IList<UpToDateState> states = new List<UpToDateState>( stamps.Count );
			foreach( var sqlScriptTrl in sqlScriptTrls )
			{
				var state = new UpToDateState();
				state.Key = GetTrlKey( sqlScriptTrl );
				string stamp;
				if( stamps.TryGetValue( sqlScriptTrl, out stamp ) )
					state.Revision = stamp;
				// The caller, SaveScriptModificationState, has already confirmed that this
				// repository file exists.
				state.FileModificationDate = new FileInfo( sqlScriptTrl.GetRepositoryFilePath() ).LastWriteTimeUtc;
				states.Add( state );
			}
			return states;
		}

		/// <summary>
		/// Works like SaveUpToDateObjectStates, but the database stamp in the baseline is forced to
		/// MinValue. On the next refresh a real stamp with the same revision is newer, giving
		/// Modified, and with a different revision gives Merge plus a script recheck.
		/// </summary>
		private void SaveUnknownObjectStates( IConnection connection, IList<ITrl> trls )
		{
			if( trls == null || trls.Count == 0 )
				return;
			IList<UpToDateState> states = GetObjectStates( connection, trls );
			foreach( UpToDateState state in states )
				state.IsUnknownState = true;
			lock( _collectionsSyncRoot )
			{
				VCLogger.WriteTrace( "_collectionsSyncRoot locked by GetScriptStates, " + Thread.CurrentThread.ManagedThreadId );
				_objectStates.Merge( states );
				_objectStates.Save();
				foreach( var trl in trls )
				{
					TrlReadOnlyParser key = GetTrlKey( trl );
					// The cache says Unknown straight away, without waiting for the next refresh.
					_objectStatuses[ key ] = VersionControlStatus.Unknown;
				}
				VCLogger.WriteTrace( "_collectionsSyncRoot unlocked by GetScriptStates, " + Thread.CurrentThread.ManagedThreadId );
			}
		}

		/// <summary>
		/// Only sets flags and starts a thread; the in-progress flag is set inside
		/// RefreshObjectStates. If several threads start, the later ones stop at its locked checks
		/// once the first has finished successfully.
		/// </summary>
		private void BeginInvokeRefreshObjectStates( IConnection connection, bool force, bool recheckUnknownObjects )
		{
			if( _trlStatusesInitializationInProgress )
				return;
			// force discards the initialized state so a fresh comparison runs.
			if( force )
				_trlStatusesInitialized = false;
			if( !_trlStatusesInitialized && !_trlStatusesInitializationInProgress )
			{
				VCLogger.WriteTrace( "RefreshObjectStates method started in background thread." );
				var refreshThread = Plugin.Plugin.CreateThread( RefreshObjectStates );
				refreshThread.Start( new RefreshObjectStatesParms()
				{
					Connection = connection,
					RecheckUnknownObjects = recheckUnknownObjects
				} );
			}
		}

		/// <summary>
		/// Runs on the caller's thread without the script recheck. If a refresh is already running
		/// elsewhere it returns at once without waiting, and callers then read whatever the cache
		/// holds.
		/// </summary>
		public void RefreshObjectStates( IConnection connection, bool force )
		{
			if( _trlStatusesInitializationInProgress )
				return;
			if( force )
				_trlStatusesInitialized = false;
			if( !_trlStatusesInitialized && !_trlStatusesInitializationInProgress )
				RefreshObjectStates( new RefreshObjectStatesParms()
				{
					Connection = connection,
					RecheckUnknownObjects = false
				} );
		}

		internal IDictionary<ITrl, VersionControlStatus> GetAllControlledTrls( IConnection connection )
		{
			// The cache is refreshed first. Ignored keys are left out, and each remaining key is
			// rebuilt as a new ITrl through the connection's scheme.
			RefreshObjectStates( connection, false );
			Dictionary<ITrl, VersionControlStatus> result;
			lock( _collectionsSyncRoot )
			{
				result = new Dictionary<ITrl, VersionControlStatus>( _objectStatuses.Count );
				foreach( var pair in _objectStatuses )
				{
					if( !IsIgnored( pair.Key ) )
					{
						ITrl trl = GetTrlByKey( connection, pair.Key );
						result.Add( trl, pair.Value );
					}
				}
			}
			return result;
		}

		internal void UpdateStatusUsingScripts( IConnection connection, IList<ITrl> trls )
		{
			if( connection == null )
				throw new ArgumentNullException( "connection" );
			// All objects must share this connection and this manager. A null list means every
			// controlled object; otherwise the list is expanded first.
			RepositoryManager.CheckTrlsHaveSameConnection( connection, trls );
			RepositoryManager.CheckTrlsHaveSameManager( _manager, trls );
			if( trls == null )
			{
				// Use all controlled objects
				trls = GetAllControlledTrls( connection ).Keys.ToList();
			}
			else
			{
				trls = VersionControlInstance.ExpandTrls( trls );
			}
			VCLogger.WriteTrace( "Checking scripts started for {0} objecs", trls.Count );
			var upToDateDueToScripts = new List<ITrl>();
			var unknownDueToScripts = new List<ITrl>();
			// Compares the database script with the repository script. Matching text promotes an
			// object to UpToDate unless it already is. Different text demotes only an UpToDate
			// object to Unknown. A missing repository script means Unknown. Objects absent from
			// the cache are ignored unless their repository script is missing.
			foreach( var pair in RepositoryManager.GetDbScripts( trls ) )
			{
				var trl = pair.Key;
				string dbScript = pair.Value;
				string repoScript = _manager.GetRepositoryScript( trl );
				if( repoScript != null )
				{
					TrlReadOnlyParser key = GetTrlKey( trl );
					VersionControlStatus status;
					if( _objectStatuses.TryGetValue( key, out status ) )
						if( Equals( repoScript, dbScript ) )
						{
							if( status != VersionControlStatus.UpToDate ) // this check avoids to wait for update the scripts
							{
								upToDateDueToScripts.Add( trl );
								VCLogger.WriteTrace( "Scripts equal for {0}, status will be set to {1}.", GetTrlKey( trl ), VersionControlStatus.UpToDate );
							}
						}
						else if( status == VersionControlStatus.UpToDate )
						{
							unknownDueToScripts.Add( trl );
							VCLogger.WriteTrace( "Scripts are non-equal equal for {0}, status will be set to {1}.", GetTrlKey( trl ), VersionControlStatus.Unknown );
						}
				}
				else
				{
					unknownDueToScripts.Add( trl );
					VCLogger.WriteTrace( "Repository script is null for {0}, status will be set to {1}.", GetTrlKey( trl ), VersionControlStatus.Unknown );
				}
			}
			// The promoted and demoted objects are saved through the snapshot methods, so the
			// baseline records fresh database stamps, and a refresh event is raised for each
			// group.
			if( upToDateDueToScripts.Count > 0 )
			{
				SaveUpToDateObjectStates( connection, upToDateDueToScripts );
				RepositoryManager.FireTrlsRefreshedWithParentTypeTrls( upToDateDueToScripts );
			}
			if( unknownDueToScripts.Count > 0 )
			{
				SaveUnknownObjectStates( connection, unknownDueToScripts );
				RepositoryManager.FireTrlsRefreshedWithParentTypeTrls( unknownDueToScripts );
			}
		}

		/// <summary>
		/// Invalidates cache with object statuses.
		/// </summary>
		private void ClearCache( object sender, EventArgs e )
		{
			// Only the in-memory cache is dropped; the persisted snapshots and ignore list stay.
			// The next GetStatusModifierImageIndex call starts a new refresh.
			lock( _collectionsSyncRoot )
			{
				VCLogger.WriteTrace( "_collectionsSyncRoot locked by ClearCache, " + Thread.CurrentThread.ManagedThreadId );
				_trlStatusesInitialized = false;
				_objectStatuses.Clear();
				VCLogger.WriteTrace( "_collectionsSyncRoot unlocked by ClearCache, " + Thread.CurrentThread.ManagedThreadId );
			}
		}

		/// <summary>
		/// Refreshes archied object states.
		/// </summary>
		/// <param name="refreshObjectStatesParms">Instance of RefreshObjectStatesParms, which contains all needed parameters.</param>
		private void RefreshObjectStates( object refreshObjectStatesParms )
		{
			// Nothing runs without a login. The unlocked checks skip the lock when work is already
			// done or already running.
			if( !_manager.CanLogin )
				return;
			if( _trlStatusesInitialized )
				return;
			if( _trlStatusesInitializationInProgress )
				return;
			lock( _refreshThreadSyncRoot )
			{
				// Checked again under the lock because another thread may have finished or started
				// while this one waited.
				if( _trlStatusesInitialized )
					return;
				if( _trlStatusesInitializationInProgress )
					return;
				try
				{
					// The flag is set inside try, so the finally block clears it even if the
					// refresh throws.
					_trlStatusesInitializationInProgress = true;
					// CanCancel is false, so the progress task offers no cancel; FinishedSteps
					// reports 5, 50, 80 and 100 as stages finish.
					var objectStatesInitializingTask = new SimpleBackgroundTask( Global.GetString( typeof( RepositoryManager ), "Refreshing VC object states" ), -1 )
					{
						CanCancel = false
					};
					using( new BackgroundProcess( objectStatesInitializingTask ) )
					{
						Func<TrlReadOnlyParser, ITrl> getTrlByKey = null;
						Func<UpToDateState, ITrl> getTrlByState = null;
						Func<UpToDateState, ITrl> stateUnknownDueToScriptsToTrl = null;
						try
						{
							var parms = refreshObjectStatesParms as RefreshObjectStatesParms;
							if( parms == null )
								throw new ArgumentException( "Invalid argument", "refreshObjectStatesParms" );
							IConnection connection = parms.Connection;
							List<UpToDateState> unknownDueToScripts = new List<UpToDateState>();
							var setsToCheckScriptsInDb = new List<UpToDateState>();
							VCLogger.WriteTrace( "Refreshing states started." );
							// The working directory is checked and the repository brought to its
							// latest revision before revisions are read, so the comparison uses
							// current repository data.
							_manager.CheckWorkingDirectory();
							_manager.EnsureRepositoryHasLatestRevision();
							objectStatesInitializingTask.FinishedSteps = 5;
							IList<UpToDateState> newObjectStates = GetObjectStates( connection, null );
							objectStatesInitializingTask.FinishedSteps = 50;
							// ToDictionary throws on duplicate keys; the general catch below
							// reports that.
							var newObjectStatesDictionary = newObjectStates.ToDictionary( state => state.Key );
							bool oldObjectStatesChanged = false;
							IEnumerable<ITrl> updateTrls;
							lock( _collectionsSyncRoot )
							{
								VCLogger.WriteTrace( "_collectionsSyncRoot locked by RefreshObjectStates, " + Thread.CurrentThread.ManagedThreadId );
								// Stored keys are normalized first so they match the keys of the
								// freshly built states.
								if( _objectStates.NormalizeKeys( connection ) ) // Previous version of VC client used uppercase names of servers.
									oldObjectStatesChanged = true;
								_objectStatuses.Clear();

								// Runs backward because some branches remove the current snapshot.
								for( int i = _objectStates.Count - 1; i >= 0; --i )
								{
									var oldState = _objectStates[ i ];
									UpToDateState newState;
									if( newObjectStatesDictionary.TryGetValue( oldState.Key, out newState ) )
									{
										// Matching revision and stamp give UpToDate. Otherwise,
										// with an old revision: a new revision with the same
										// revision gives Modified when the stamp is newer, else
										// OutOfDate. A different revision gives Merge plus a
										// script recheck when newer, else OutOfDate. No new
										// revision gives Untracked. Example: old "5" at 10:00, new
										// "6" at 11:00 gives Merge.
										VersionControlStatus status;
										// Database objects recently modified with some system utility (for example, DataPump utility) may
										// have equal revision and different modification time.
										if( newState.Revision == oldState.Revision && newState.DbObjectModificationDate == oldState.DbObjectModificationDate )
											status = VersionControlStatus.UpToDate;
										else
											if( oldState.HasRevision )
										{
											if( newState.HasRevision )
											{
												if( oldState.DbObjectModificationDate != null && newState.DbObjectModificationDate != null )
												{
													if( newState.Revision == oldState.Revision )
													{
														if( newState.DbObjectModificationDate == oldState.DbObjectModificationDate )
															status = VersionControlStatus.UpToDate;
														else if( newState.DbObjectModificationDate > oldState.DbObjectModificationDate )
															status = VersionControlStatus.Modified;
														else
															status = VersionControlStatus.OutOfDate;
													}
													else
													{
														if( newState.DbObjectModificationDate == oldState.DbObjectModificationDate )
															status = VersionControlStatus.OutOfDate;
														else if( newState.DbObjectModificationDate > oldState.DbObjectModificationDate )
														{
															status = VersionControlStatus.Merge;
															unknownDueToScripts.Add( newState );
														}
														else
															status = VersionControlStatus.OutOfDate;
													}
												}
												else
												if( oldState.DbObjectModificationDate != null )
													status = VersionControlStatus.Deleted;
											else
												status = VersionControlStatus.OutOfDate;
											}
											else
											{
												// The repository file is gone while the object
												// remains, so the baseline is dropped; the next
												// refresh sees a new state without revision and
												// again reports Untracked.
												status = VersionControlStatus.Untracked;
												_objectStates.RemoveAt( i );
												oldObjectStatesChanged = true;
											}
										}
										else // Old state has no revision.
										{
											if( newState.HasRevision )
												// Initially trl's can be recognized by file names, which may be false positive.
												status = VersionControlStatus.Unknown;
											else
											{
												// Files in db and in local folder are newer, then in repository.
												// For instance, when svn repository has been removed by user.
												status = VersionControlStatus.Untracked;
											}
										}
										// Add throws if a key appears twice; that surfaces through
										// the catch below.
										_objectStatuses.Add( oldState.Key, status );
										VCLogger.WriteTrace( "Status for {0} is set to {1}.", oldState.Key, status );
										// Matched keys are removed, so the remaining entries are
										// database objects that have no baseline.
										newObjectStatesDictionary.Remove( oldState.Key );
									}
									else
									{
										// A baseline exists but the database object does not. With
										// no local file as well, the baseline is discarded;
										// otherwise the object is Deleted and its file is removed
										// from the not-in-view list so it is not reported twice.
										var trl = GetTrlByKey( connection, oldState.Key );
										string trlLocation = _manager.GetTrlLocation( trl );
										if( trlLocation == null || !File.Exists( trlLocation ) ) // if local file doesn't exist
										{
											// Object was removed.
											_objectStates.RemoveAt( i );
											oldObjectStatesChanged = true;
										}
										else
										{
											_objectStatuses.Add( oldState.Key, VersionControlStatus.Deleted );
											for( int j = _notInViewFiles.Count - 1; j >= 0; j-- )
												if( _notInViewFiles[ j ].Name == trlLocation )
													_notInViewFiles.RemoveAt( j );
										}
									}
								}
								// The snapshot file is written once, and only if some baseline was
								// removed or renamed.
								if( oldObjectStatesChanged )
									_objectStates.Save();

								// Objects with a repository revision but no baseline are Unknown
								// and are queued for script comparison only when requested.
								// Objects without a revision are Untracked.
								foreach( var state in newObjectStatesDictionary.Values )
								{
									if( state.HasRevision )
									{
										if( state.Key != null )
										{
											_objectStatuses.Add( state.Key, VersionControlStatus.Unknown );
											VCLogger.WriteTrace( "Status for {0} is set to {1}.", state.Key, VersionControlStatus.Unknown );
											if( parms.RecheckUnknownObjects )
												setsToCheckScriptsInDb.Add( state );
										}
									}
									else // Object was added to DB, but not yet versioned
									{
										_objectStatuses.Add( state.Key, VersionControlStatus.Untracked );
										VCLogger.WriteTrace( "Status for {0} is set to {1}.", state.Key, VersionControlStatus.Untracked );
									}
								}
								VCLogger.WriteTrace( "_collectionsSyncRoot unlocked by RefreshObjectStates, " + Thread.CurrentThread.ManagedThreadId );
								getTrlByKey = key => GetTrlByKey( connection, key );
								updateTrls = _objectStatuses.Keys.Select( getTrlByKey );
							} // lock (_collectionsSyncRoot)
							objectStatesInitializingTask.FinishedSteps = 80;
							// Set before the event fires so handlers calling GetTrlStatus see the
							// new cache. A failure before this line leaves the flag false, so a
							// later call retries.
							_trlStatusesInitialized = true;
							RepositoryManager.FireTrlsRefreshedWithParentTypeTrls( updateTrls );

							// Script checks run after publishing because UpdateStatusUsingScripts
							// reads the cache. Merge entries with equal scripts become UpToDate,
							// and Unknown entries likewise; non-equal ones keep their status.
							if( setsToCheckScriptsInDb.Count > 0 )
							{
								getTrlByState = state => GetTrlByKey( connection, state.Key );
								UpdateStatusUsingScripts( connection, setsToCheckScriptsInDb.Select( getTrlByState ).ToList() );
							}
							if( unknownDueToScripts.Count > 0 )
							{
								stateUnknownDueToScriptsToTrl = state => GetTrlByKey( connection, state.Key );
								UpdateStatusUsingScripts( connection, unknownDueToScripts.Select( stateUnknownDueToScriptsToTrl ).ToList() );
							}
							objectStatesInitializingTask.FinishedSteps = 100;
						}
						catch( OperationCanceledException )
						{
						}
						catch( Exception exception )
						{
							// A closed connection raises OperationCanceledException in
							// GetDatabaseState, which the empty catch above absorbs silently. Any
							// other exception is reported here.
							Notification.NotificationManager.Exception( this, exception );
						}
					}
				}
				finally
				{
					_trlStatusesInitializationInProgress = false;
				}
			}
		}

		/// <summary>
		/// Each call creates a new ITrl from the key's string form through the connection's scheme.
		/// </summary>
		internal static ITrl GetTrlByKey( IConnection connection, TrlReadOnlyParser key )
		{
			return connection.Scheme.ImplementTrl( key.ToString(), connection );
		}

		/// <summary>
		/// The read-only parser is the key used by every collection here, so all lookups depend on
		/// its equality.
		/// </summary>
		private static TrlReadOnlyParser GetTrlKey( ITrl trl )
		{
			if( trl == null )
				throw new ArgumentNullException( "trl" );
			return trl.Parser.AsReadOnly();
		}

		/// <summary>
		/// Gets the database state.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="trls">The Trls for which all Trl names would be in the result set. If this value is <c>null</c> then all trls in database are taken.</param>
		/// <returns></returns>
		private IDictionary<ITrl, DateTime?> GetDatabaseState( IConnection connection, ICollection<ITrl> trls )
		{
			// When a list is given, its locations limit the result; the stamps are still fetched
			// for the whole container and filtered afterwards.
			if( connection == null )
				throw new ArgumentNullException( "connection" );
			HashSet<string> locationsHash = null;
			if( trls != null )
			{
				locationsHash = new HashSet<string>();
				foreach( ITrl trl in trls )
					locationsHash.Add( trl.Location );
			}
			ITrl containerTrl;
			// Server-level settings query the whole server through a null container. Otherwise
			// SqlServer is limited to the configured database and DB2 to the configured schema.
			// Example: type location "X/" with id "D1" gives "X/DATABASE/D1".
			if( _manager.Setting.ServerLevel )
				containerTrl = null;
			else
				switch( connection.Type )
				{
					case "SqlServer":
						containerTrl = new BaseTrl( connection.TypeTrl.Location + "DATABASE/" + _manager.Setting.DatabaseId );
						break;
					case "DB2":
					case "DB2ZOS":
						containerTrl = new BaseTrl( connection.TypeTrl.Location + "SCHEMA/" + _manager.Setting.DatabaseId );
						break;
					default:
						containerTrl = null;
						break;
				}
			// OperationCanceledException lets RefreshObjectStates end quietly when the connection
			// has closed.
			if( !connection.Connected )
				throw new OperationCanceledException( "Connection was closed." );
			var modificationStamps = connection.GetVersionControlExtension().GetLastModificationStamps( containerTrl );
			if( locationsHash != null )
				foreach( ITrl trl in modificationStamps.Keys.ToArray() )
				{
					if( !locationsHash.Contains( trl.Location ) )
						modificationStamps.Remove( trl );
				}

			return modificationStamps;
		}

		/// <summary>
		/// All three persisted files sit in one folder under application data, named from the
		/// manager's server-specific file base.
		/// </summary>
		private string GetIgnoredObjectListFilePath()
		{
			return Path.Combine( Global.ApplicationDataDirectory, String.Format( @"VersionControl\{0}\IgnoredObjects.txt.gz",
																				 _manager.Setting.GetFileNameBaseWithServer() ) );
		}

		private string GetObjectStatesFilePath()
		{
			return Path.Combine( Global.ApplicationDataDirectory, String.Format( @"VersionControl\{0}\ObjectStates.txt.gz",
																				 _manager.Setting.GetFileNameBaseWithServer() ) );
		}

		private string GetScriptStatesFilePath()
		{
			return Path.Combine( Global.ApplicationDataDirectory, String.Format( @"VersionControl\{0}\ScriptStates.txt.gz",
																				 _manager.Setting.GetFileNameBaseWithServer() ) );
		}

		public string GetDbObjectRevision( ITrl trl )
		{
			if( trl == null )
				throw new ArgumentNullException( "trl" );
			// Reads the persisted baseline rather than the cache, by linear search. It returns
			// null when there is no entry or the revision is empty.
			var trlState = _objectStates.FirstOrDefault( s => Equals( s.Key, trl.Parser.AsReadOnly() ) );

			return trlState != null && trlState.HasRevision ? trlState.Revision : null;
		}

		public IList<string> GetNotInViewFiles( IConnection connection )
		{
			// The list is rebuilt only when GetObjectStates covers all objects, so a refresh runs
			// first. The names are returned as a new list.
			RefreshObjectStates( connection, false );
			return _notInViewFiles.Select( r => r.Name ).ToList();
		}

		#endregion

		#region #IDisposable Members

		public void Dispose()
		{
			// The static event is detached first so no new invalidation arrives, then the cache is
			// cleared; the persisted files are left as they are.
			RepositoryManager.ClearCacheEvent -= ClearCache;
			ClearCache( null, null );
		}

		#endregion
	}
}
