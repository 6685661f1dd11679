using System;
using System.Collections.Generic;
using System.Data;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;

namespace Quest.Toad.ObjectSearch
{
	/// <summary>
	/// The end of an object search: the objects found, and what went wrong on the way.
	/// </summary>
	public class ObjectSearchEventArgs : EventArgs
	{
		private readonly DataTable resultTable;
		private readonly bool append;
		private readonly Connection connection;
		private readonly Exception exception;
		private readonly List<InformationException> exceptions;

		public ObjectSearchEventArgs(DataTable resultTable, bool append, Connection connection, Exception exception, List<InformationException> exceptions)
		{
			this.resultTable = resultTable;
			this.append = append;
			this.connection = connection;
			this.exception = exception;
			this.exceptions = exceptions;
		}

		public DataTable SearchTable { get { return resultTable; } }
		public bool Append { get { return append; } }
		public Connection SearchConnection { get { return connection; } }

		/// <summary>The error that stopped the search; null when it ran through.</summary>
		public Exception SearchException { get { return exception; } }

		public List<InformationException> Exceptions { get { return exceptions; } }
	}
}
