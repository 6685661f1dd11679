/*
 * Runs the query saved in a pivot grid file against a database connection and exports the
 * refreshed pivot as a report file. Execute reads the saved DataSet from embedded XML or from the
 * file, substitutes variables into its SQL and loads the result into a new table. It then stores
 * the row count, binds the table to a PivotGridControl, restores the saved layout and exports by
 * file extension. Connection is the step's own DatabaseConnectionActivity unless the step sits
 * inside one, in which case the parent is used, and OnClosed closes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Text;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPrinting;
using DevExpress.Utils;
using Quest.Toad.ActionManagement;
using Quest.Toad.Automation;
using Quest.Toad.Db;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
	/// <summary>
	/// Step that runs a saved pivot grid's query again on its connection and exports the pivot,
	/// laid out as it was saved, to a report file (PDF, XLS, XLSX, HTML, MHT, RTF or TXT by the
	/// file's extension). The row count goes into the step's row count variable.
	/// </summary>
	[ToolboxBitmap(typeof(RefreshPivotReportActivity), "RefreshPivotReport.RefreshPivotReportActivityImage.png")]
	[ToolboxItem(typeof(DatabaseToolBoxItem))]
	[ToolBoxOrder(7)]
	[ToolboxCaption(typeof(RefreshPivotReportActivity), "Pivot Grid Report")]
	[InstanceNameBase("Pivot_")]
	[Description("Refresh a Toad pivot grid file (.pvt) and publish output file (report)")]
	[ActivityValidator(typeof(RefreshPivotReportActivityValidator))]
	[Snippet(typeof(RefreshPivotReportActivitySnippet))]
	public sealed class RefreshPivotReportActivity : BaseRowCountActivity, IAttachment, IDatabaseActivity, IBackgroundTaskExtended
	{
		/// <summary>
		/// Connection that Execute opens; Execute replaces it with the parent when the step is
		/// nested in a DatabaseConnectionActivity.
		/// </summary>
		private DatabaseConnectionActivity dBConnectionActivity;
		/// <summary>
		/// Description chosen in the editor; its setter also passes it into Connection.
		/// </summary>
		private ConnectionDescription connectionDescription;
		private ToadWorkflowService service;
		/// <summary>
		/// Non-null only while Execute runs; Processing reports it.
		/// </summary>
		private BackgroundProcess process;
		private string pivotGridFile = string.Empty;
		private string pivotGridFileXml = string.Empty;
		private string reportFileName = string.Empty;
		private string suffix = string.Empty;
		/// <summary>
		/// An existing report file is replaced unless this is set to false.
		/// </summary>
		private bool overwrite = true;

		public RefreshPivotReportActivity()
		{
			// Set first, so that a ConnectionDescription read from the markup has a target.
			Connection = new DatabaseConnectionActivity();
		}

		protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
		{
			if (Global.BatchMode)
				ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
			service = executionContext.GetService<ToadWorkflowService>();
			process = new BackgroundProcess(this);
			try
			{
				// Changes the process's current directory to the script's folder, so any relative
				// path opened afterwards resolves from there.
				if (!string.IsNullOrEmpty(ToadFile.CurrentScriptPath))
					Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
				// A parent connection step wins over the step's own description, and the
				// description is used only when it names a connection.
				if (Parent is DatabaseConnectionActivity)
					Connection = (DatabaseConnectionActivity)Parent;
				else if (ConnectionDescription != null && !string.IsNullOrEmpty(ConnectionDescription.Description))
					Connection.Connection = ConnectionDescription;
				// A failed connect becomes an exception, so the catch below handles it like any
				// other failure and nothing is exported.
				if (!Connection.Connect(service))
					throw new ApplicationException(Global.GetString(GetType(), "Connection failed"));

				DataSet pivot = new DataSet();
				// Embedded XML is read only when embedded mode is on and XML was stored; otherwise
				// the file path is resolved and read.
				if (ToadFile.UseEmbeddedSql && !string.IsNullOrEmpty(PivotGridFileXml))
					pivot.ReadXml(new StringReader(PivotGridFileXml));
				else
					pivot.ReadXml(ToadFile.GenerateFullPath(PivotGridFile));
				// The saved query and layout are extended properties of the first table: "SQL"
				// holds the query and "PivotGrid" holds the layout.
				DataTable saved = pivot.Tables[0];
				string sql = BindVariableCheck.SubstituteVarsAndCheck(this, (string)saved.ExtendedProperties["SQL"]);

				service.LogMessage(487, Global.GetString(GetType(), "Refreshing pivot grid {0}", PivotGridFile));
				DataTable table = new DataTable(saved.TableName);
				// The database handle is given back in the finally block, even if the query fails.
				IDbConnection db = Connection.DatabaseConnection.Db(ConnectionType.Standard);
				try
				{
					using (IDbCommand command = db.CreateCommand())
					{
						command.CommandText = sql;
						// Load pulls in every row, so the count below is the full result size.
						using (IDataReader reader = command.ExecuteReader())
							table.Load(reader);
					}
				}
				finally
				{
					Connection.DatabaseConnection.Release(db);
				}
				// The step's first variable receives the row count; for example, a query returning
				// 250 rows sets it to 250.
				Variables[0].Variable_ObjectValue = table.Rows.Count;
				service.LogVerboseMessage(487, Global.GetString(GetType(), "Row count set to {0} rows", table.Rows.Count));

				// Variables are substituted into the report name before the path is resolved, and
				// the suffix is applied to the resolved name.
				string fileName = ToadFile.GenerateFullPath(BindVariableCheck.SubstituteVarsAndCheck(this, ReportFileName));
				fileName = BindVariableCheck.GenerateSuffixBasedFileName(this, fileName, Suffix);
				// With Overwrite set, the old file is deleted up front (File.Delete does nothing
				// when the file is missing); without it, an existing file aborts the step.
				if (Overwrite)
					File.Delete(fileName);
				else if (File.Exists(fileName))
					throw new ApplicationException(Global.GetString(GetType(), "File {0} exists", fileName));

				using (PivotGridControl grid = new PivotGridControl())
				{
					grid.DataSource = table;
					string layout = saved.ExtendedProperties["PivotGrid"] as string;
					// An empty layout leaves the grid with its default layout over the new table.
					if (!string.IsNullOrEmpty(layout))
						using (MemoryStream buffer = new MemoryStream(Encoding.UTF8.GetBytes(layout)))
							grid.RestoreLayoutFromStream(buffer, OptionsLayoutBase.FullLayout);
					// The grid is rendered into a printing document, which then exports to the
					// format chosen by the extension.
					PrintableComponentLink link = new PrintableComponentLink(new PrintingSystem());
					link.Component = grid;
					link.CreateDocument();
					// Extension matching ignores case, so report.Pdf is exported as PDF; any other
					// extension, or none, gives plain text.
					switch (Path.GetExtension(fileName).ToUpperInvariant())
					{
						case ".PDF": link.PrintingSystem.ExportToPdf(fileName); break;
						case ".XLS": link.PrintingSystem.ExportToXls(fileName); break;
						case ".XLSX": link.PrintingSystem.ExportToXlsx(fileName); break;
						case ".HTML": link.PrintingSystem.ExportToHtml(fileName); break;
						case ".MHT": link.PrintingSystem.ExportToMht(fileName); break;
						case ".RTF": link.PrintingSystem.ExportToRtf(fileName); break;
						default: link.PrintingSystem.ExportToText(fileName); break;
					}
				}
				// The first attachment item receives the full path of the written file.
				Items[0].FileName = fileName;
				service.LogMessage(487, Global.GetString(GetType(), "Created document <link>"), Path.GetFileName(fileName), fileName, service.OpenFile);
			}
			catch (Exception ex)
			{
				// Every failure, including the connect and file-exists cases above, ends here, and
				// the step still returns Closed.
				HandleException(ex, service);
			}
			finally
			{
				// process is disposed and cleared on every path, so Processing is false once
				// Execute ends.
				if (process != null)
				{
					process.Dispose();
					process = null;
				}
			}
			return ActivityExecutionStatus.Closed;
		}

		protected override void OnClosed(IServiceProvider provider)
		{
			// If Execute took the parent's connection step, this closes that parent's connection.
			Connection.CloseConnection();
		}

		public override Type SnippetType()
		{
			return typeof(RefreshPivotReportActivitySnippet);
		}

		protected override string GetItemDescription()
		{
			return Global.GetString(GetType(), "Pivot grid report");
		}

		#region Properties

		[Browsable(true), PropertyOrder(1), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DisplayName("Pivot Grid File")]
		[Description("Please specify Toad pivot grid file")]
		public string PivotGridFile
		{
			get { return pivotGridFile; }
			set { pivotGridFile = value; }
		}

		/// <summary>
		/// Embedded copy of the pivot file, read instead of the file when embedded SQL is in use.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string PivotGridFileXml
		{
			get { return pivotGridFileXml; }
			set { pivotGridFileXml = value; }
		}

		[Browsable(true), PropertyOrder(2), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DisplayName("Save Report As")]
		[Editor(typeof(SelectFileEditor), typeof(UITypeEditor))]
		[Description("Please specify result file name")]
		public string ReportFileName
		{
			get { return reportFileName; }
			set { reportFileName = value; }
		}

		[Browsable(true), PropertyOrder(3), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor(typeof(SuffixPropertyEditor), typeof(UITypeEditor))]
		[DisplayName("Suffix")]
		[Description("Please specify file suffix. Suffix is used to generate unique name.")]
		public string Suffix
		{
			get { return suffix; }
			set { suffix = value; }
		}

		[Browsable(true), PropertyOrder(4), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DisplayName("Overwrite File")]
		[Description("True if destination file can be overwritten; otherwise, False")]
		public bool Overwrite
		{
			get { return overwrite; }
			set { overwrite = value; }
		}

		[Browsable(true), PropertyOrder(5), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DisplayName("Connection Description")]
		[Editor(typeof(ConnectionPropertyEditorEx), typeof(UITypeEditor))]
		[Description("Please specify connection to use with the pivot grid file.")]
		public ConnectionDescription ConnectionDescription
		{
			get { return connectionDescription; }
			// Stores the value and hands the same object to the connection step in one chained
			// assignment.
			set { dBConnectionActivity.Connection = connectionDescription = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DatabaseConnectionActivity Connection
		{
			get { return dBConnectionActivity; }
			set { dBConnectionActivity = value; }
		}

		#endregion

		#region IBackgroundTaskExtended Members

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisposeOnFinished { get { return true; } }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Visible { get { return true; } }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string FileName { get { return ReportFileName; } }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanClicked { get { return false; } }

		public void TaskClicked() { }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanCancel { get { return false; } }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int TotalSteps { get { return 0; } }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Processing { get { return process != null; } }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FinishedSteps { get { return 0; } }

		public void Cancel() { }

		#endregion
	}
}
