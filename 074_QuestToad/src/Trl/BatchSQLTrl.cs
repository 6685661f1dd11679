using System;

using Quest.Toad.Db;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// A block of SQL of an editor, taken as code to run or debug: it knows its database, the
	/// editor line it starts on and its text.
	/// </summary>
	public sealed class BatchSQLTrl : BaseTrl, ITrlCode
	{
		private readonly string database;
		private readonly int line;
		private readonly string block;
		private readonly object editor;

		public BatchSQLTrl(string database, IConnection connection, int line, string block, object editor)
			: base(Locator(database, connection, line), connection)
		{
			this.database = database;
			this.line = line;
			this.block = block;
			this.editor = editor;
		}

		private static string Locator(string database, IConnection connection, int line)
		{
			TrlParser parser = new TrlParser();
			parser.BaseTrl = connection.SchemaTrl.Parser.BaseTrl;
			parser.Type = "BATCH";
			parser.Schema = database ?? string.Empty;
			parser.DatabaseObject = line.ToString();
			return parser.Trl;
		}

		/// <summary>The SQL text.</summary>
		public string Block
		{
			get { return block; }
		}

		/// <summary>The editor line the block starts on, from 1.</summary>
		public int Line
		{
			get { return line; }
		}

		public string Database
		{
			get { return database; }
		}

		/// <summary>The editor that holds the block.</summary>
		public object Editor
		{
			get { return editor; }
		}

		public string Language
		{
			get { return Connection.Type; }
		}

		public bool CanDebugInformation()
		{
			return true;
		}

		public string TextFromServer
		{
			get { return block; }
		}
	}
}
