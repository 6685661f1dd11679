/*
 * Wraps an ADO.NET reader for a ProxyCommand and passes every read call straight through to it.
 * Close and Dispose are the only members with logic of their own: they close the inner reader once
 * and then tell the command, and Dispose also disposes the inner reader. GetString is the one read
 * that differs from the inner reader, since it turns a NULL column into null instead of reading
 * it.
 */
using System;
using System.Data;

namespace Quest.Toad.Db
{
	/// <summary>
	/// A reader of a ProxyCommand; closing it ends the command's execution and disposes the
	/// command, which gives its connection back.
	/// </summary>
	public sealed class ProxyDataReader : IDataReader
	{
		private readonly ProxyCommand command;
		private readonly IDataReader reader;
		/// <summary>
		/// Set by the first Close, so later Close or Dispose calls neither close the reader again
		/// nor notify the command a second time.
		/// </summary>
		private bool closed;

		internal ProxyDataReader(ProxyCommand command, IDataReader reader)
		{
			this.command = command;
			this.reader = reader;
		}

		/// <summary>The ADO.NET reader.</summary>
		public IDataReader DataReader
		{
			get { return reader; }
		}

		public void Close()
		{
			if (closed)
				return;
			// Set before the calls below, so the command is notified at most once even when
			// Dispose follows an explicit Close.
			closed = true;
			reader.Close();
			command.ReaderClosed();
		}

		public void Dispose()
		{
			// Close runs first, so disposing after an explicit Close still notifies the command
			// only once. The inner reader is disposed either way.
			Close();
			reader.Dispose();
		}

		public int Depth { get { return reader.Depth; } }
		/// <summary>
		/// Reports the inner reader's state, not this wrapper's closed flag.
		/// </summary>
		public bool IsClosed { get { return reader.IsClosed; } }
		public int RecordsAffected { get { return reader.RecordsAffected; } }
		public int FieldCount { get { return reader.FieldCount; } }
		public object this[int i] { get { return reader[i]; } }
		public object this[string name] { get { return reader[name]; } }

		public DataTable GetSchemaTable() { return reader.GetSchemaTable(); }
		public bool NextResult() { return reader.NextResult(); }
		public bool Read() { return reader.Read(); }
		public bool GetBoolean(int i) { return reader.GetBoolean(i); }
		public byte GetByte(int i) { return reader.GetByte(i); }
		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { return reader.GetBytes(i, fieldOffset, buffer, bufferoffset, length); }
		public char GetChar(int i) { return reader.GetChar(i); }
		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { return reader.GetChars(i, fieldoffset, buffer, bufferoffset, length); }
		public IDataReader GetData(int i) { return reader.GetData(i); }
		public string GetDataTypeName(int i) { return reader.GetDataTypeName(i); }
		public DateTime GetDateTime(int i) { return reader.GetDateTime(i); }
		public decimal GetDecimal(int i) { return reader.GetDecimal(i); }
		public double GetDouble(int i) { return reader.GetDouble(i); }
		public Type GetFieldType(int i) { return reader.GetFieldType(i); }
		public float GetFloat(int i) { return reader.GetFloat(i); }
		public Guid GetGuid(int i) { return reader.GetGuid(i); }
		public short GetInt16(int i) { return reader.GetInt16(i); }
		public int GetInt32(int i) { return reader.GetInt32(i); }
		public long GetInt64(int i) { return reader.GetInt64(i); }
		public string GetName(int i) { return reader.GetName(i); }
		public int GetOrdinal(string name) { return reader.GetOrdinal(name); }
		/// <summary>A NULL column reads as null: callers test the strings they read for null (the session monitor's process list has NULL database, state and statement columns).</summary>
		public string GetString(int i) { return reader.IsDBNull(i) ? null : reader.GetString(i); }
		public object GetValue(int i) { return reader.GetValue(i); }
		public int GetValues(object[] values) { return reader.GetValues(values); }
		public bool IsDBNull(int i) { return reader.IsDBNull(i); }
	}
}
