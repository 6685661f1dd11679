using System;
using System.Data;

namespace Quest.Toad.Db
{
	/// <summary>
	/// A command of a Connection: each execution is registered with the connection while it runs
	/// (trace, transactions, busy state) and errors pass through the connection's exception
	/// mapping. When the command owns its ADO.NET connection, disposing it gives that connection
	/// back; a reader it returns owns it in turn.
	/// </summary>
	public sealed class ProxyCommand : IDbCommand
	{
		private readonly Connection connection;
		private IDbCommand command;
		private bool release;
		private bool disposed;

		public ProxyCommand(Connection connection, IDbCommand command, bool release)
		{
			this.connection = connection;
			this.command = command;
			this.release = release;
		}

		/// <summary>The ADO.NET command.</summary>
		public IDbCommand DbCommand
		{
			get { return command; }
		}

		/// <summary>
		/// The ADO.NET command now belongs to someone else (an adapter), who gives its connection
		/// back; disposing this proxy leaves it alone.
		/// </summary>
		public void Reassigned()
		{
			release = false;
			disposed = true;
		}

		public int ExecuteNonQuery()
		{
			connection.StartExecutingCommand(command);
			try
			{
				return command.ExecuteNonQuery();
			}
			catch (Exception x)
			{
				throw Map(x);
			}
			finally
			{
				connection.DoneExecutingCommand(command);
			}
		}

		public object ExecuteScalar()
		{
			connection.StartExecutingCommand(command);
			try
			{
				return command.ExecuteScalar();
			}
			catch (Exception x)
			{
				throw Map(x);
			}
			finally
			{
				connection.DoneExecutingCommand(command);
			}
		}

		public IDataReader ExecuteReader()
		{
			return ExecuteReader(CommandBehavior.Default);
		}

		public IDataReader ExecuteReader(CommandBehavior behavior)
		{
			connection.StartExecutingCommand(command);
			try
			{
				return new ProxyDataReader(this, command.ExecuteReader(behavior));
			}
			catch (Exception x)
			{
				connection.DoneExecutingCommand(command);
				throw Map(x);
			}
		}

		/// <summary>Called by the reader when it is closed.</summary>
		internal void ReaderClosed()
		{
			connection.DoneExecutingCommand(command);
			Dispose();
		}

		private Exception Map(Exception x)
		{
			Exception mapped = connection.PreProcessException(x);
			return mapped ?? x;
		}

		public void Cancel()
		{
			command.Cancel();
		}

		public IDbDataParameter CreateParameter()
		{
			return command.CreateParameter();
		}

		public void Prepare()
		{
			command.Prepare();
		}

		public IDbConnection Connection
		{
			get { return command.Connection; }
			set { command.Connection = value; }
		}

		public IDbTransaction Transaction
		{
			get { return command.Transaction; }
			set { command.Transaction = value; }
		}

		public string CommandText
		{
			get { return command.CommandText; }
			set { command.CommandText = value; }
		}

		public int CommandTimeout
		{
			get { return command.CommandTimeout; }
			set { command.CommandTimeout = value; }
		}

		public CommandType CommandType
		{
			get { return command.CommandType; }
			set { command.CommandType = value; }
		}

		public IDataParameterCollection Parameters
		{
			get { return command.Parameters; }
		}

		public UpdateRowSource UpdatedRowSource
		{
			get { return command.UpdatedRowSource; }
			set { command.UpdatedRowSource = value; }
		}

		public void Dispose()
		{
			if (disposed)
				return;
			disposed = true;
			if (release)
				connection.Release(command);
			command.Dispose();
		}
	}
}
