/*
 * Holds the fields shared across the partial files: the current result, event delegates, the table
 * being filled, and the run flags that lock(this) guards, plus handlers used by GetInitialTable.
 */
using System;
using System.Data;
using System.Data.Common;
using Quest.FastData;
using Quest.Toad.Exceptions;
using Quest.Toad.Processing;
using Quest.Toad.Notification;
using Quest.Toad.Util;

namespace Quest.Toad.Db
{
	public sealed partial class ToadDataAdapter
	{
		private CommandResult result;
		private EventHandler done;
		private EventHandler beforeExecuteSetup;
		private EventHandler afterExecuteSetup;
		private FastTableHandler schemaReady;
		private FastTableHandler pausingRead;
		private FastTable activeTable;
		/// <summary>
		/// Set by SetActive and cleared in every fill's cleanup; IsAlive, Processing and Dispose
		/// read it.
		/// </summary>
		private bool alive;
		private bool closing;
		/// <summary>
		/// Set when a read starts executing; Cancel cancels the select command only while it is
		/// set.
		/// </summary>
		private bool ownsConnection;
		private bool spoolResults;
		/// <summary>
		/// The insert, update or delete statement executing right now, set and cleared under
		/// lock(this) so Cancel targets it instead of the select command.
		/// </summary>
		private IDbCommand updateCommand;

        private string defaultSchema;

        private FastTableHandler initialTableHandler;
        private EventHandler doneHandler;
	}
}
