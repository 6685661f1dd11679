/*
 * Gives internal access to the command builder, resolves the lock object that fills and updates
 * serialize on, and raises the error used when a statement returns too many result sets.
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
		#region Internal objects

		internal object CommandBuilder
		{
			get { return commandBuilder; }
			set { commandBuilder = value; }
		}
		#endregion

		#region Internal helper methods
		/// <summary>
		/// Resolved on first use and cached in lockobj, so later connection swaps by
		/// CheckConnectionAvailable keep using the first object. When a Connection is present, it
		/// supplies the lock object; otherwise the ADO connection itself is used.
		/// </summary>
		private object LockObject
		{
			get
			{
				if(lockobj == null)
				{
					if(connection != null)
						lockobj = connection.SyncObject(DbDataAdapter.SelectCommand);
					else
						lockobj = DbDataAdapter.SelectCommand.Connection;
				}
				return lockobj;
			}
		}

		/// <summary>
		/// Always throws; the message carries the configured maximum.
		/// </summary>
		private static void MaximumResultSetError(Connection connection)
		{
			throw new DatabaseException(Global.GetString(typeof(ToadDataAdapter), "Single execution returned more than {0} result sets", Global.Settings.MaxResultSetsPerQuery), connection);
		}
		#endregion
	}
}
