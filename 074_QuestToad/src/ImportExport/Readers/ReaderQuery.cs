using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Quest.FastData;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport.Readers
{
	/// <summary>
	/// Reads the rows of a query run on another connection, named by its connection trl. The
	/// query is QueryBody, or with LoadQueryFromFile the SQL of the chosen file.
	/// </summary>
	public sealed class ReaderQuery : ReaderBase
	{
		public ReaderQuery(Hashtable columnMaps, FileInfo fInfo, Connection connection, string queryConnTrl, string queryBody, bool loadQueryFromFile)
			: base(columnMaps, fInfo, connection)
		{
			QueryConnTrl = queryConnTrl;
			QueryBody = queryBody;
			LoadQueryFromFile = loadQueryFromFile;
		}

		public string QueryConnTrl { get; set; }

		public string QueryBody { get; set; }

		public bool LoadQueryFromFile { get; set; }

		/// <summary>The query's connection is of another kind than the target's, so values change type.</summary>
		public bool Heterogeneous
		{
			get { return connection != null && QueryConnTrl != null && TrlParser.GetScheme(QueryConnTrl) != connection.TypeTrl.Parser.Scheme; }
		}

		/// <summary>An open connection with the trl, else the connection list's entry for it, connected.</summary>
		public IConnection QueryConnection
		{
			get
			{
				foreach (Connection open in Global.Connections)
				{
					if (open.Connected && open.TypeTrl.Location == QueryConnTrl)
						return open;
				}
				ConnectMediator mediator = Provider.GetConnectMediator(QueryConnTrl);
				if (mediator == null)
					throw new InformationException(Global.GetString(typeof(ReaderQuery), "No connection {0} is defined.", QueryConnTrl));
				return Provider.Connect(mediator);
			}
		}

		protected override void ReadFileImplementation(FastTable targetTable)
		{
			foreach (FastRow row in Run().Rows)
				AddRow(targetTable, new ArrayList(row.ItemArray));
		}

		protected override void LoadPreviewTable(int minRows, object previewTable)
		{
			FastTable result = Run();
			FastTable fastTable = previewTable as FastTable;
			System.Data.DataTable dataTable = previewTable as System.Data.DataTable;
			for (int i = 0; i < result.Columns.Count; i++)
			{
				if (fastTable != null)
					fastTable.Columns.Add(result.Columns[i].ColumnName);
				else
					dataTable.Columns.Add(result.Columns[i].ColumnName);
			}
			int rows = 0;
			foreach (FastRow row in result.Rows)
			{
				if (minRows >= 0 && rows++ >= minRows)
					break;
				if (fastTable != null)
					AddRow(fastTable, new ArrayList(row.ItemArray));
				else
					AddRow(dataTable, new ArrayList(row.ItemArray));
			}
		}

		private FastTable Run()
		{
			string sql = LoadQueryFromFile ? ExportWizard.GetSql(fileInfo.FullName) : QueryBody;
			using (ToadDataAdapter adapter = ((Connection)QueryConnection).Adapter(sql, null))
			{
				List<FastTable> tables = adapter.Fill();
				return tables.Count > 0 ? tables[0] : new FastTable();
			}
		}
	}
}
