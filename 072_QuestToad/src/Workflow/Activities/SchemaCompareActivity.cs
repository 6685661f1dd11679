/*
 * Schema-compare step of an automation script. It holds the project, report, suffix, overwrite and
 * synchronization settings that the property grid edits and the script file stores. Every run
 * fails with the not-supported message, and the options dialog only shows that message. Execute
 * and EditOptions both use the same NotSupported text through Global.GetString, so changing it
 * changes what users see in both places.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Workflow.ComponentModel;
using Quest.Toad.ActionManagement;
using Quest.Toad.Automation;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// Step that runs a schema comparison project and writes its summary and detail reports and,
	/// when named, the synchronization script (executed when ExecuteSyncScript is set). The schema
	/// compare engine belongs to the SQL Server edition; without it the step fails with the
	/// message the script loader gives for it.
	/// </summary>
	[ToolboxBitmap(typeof(SchemaCompareActivity), "SchemaCompare.SchemaCompareActivityImage.png")]
	[ToolboxItem(typeof(DatabaseToolBoxItem))]
	[ToolBoxOrder(11)]
	[ToolboxCaption(typeof(SchemaCompareActivity), "Compare Schemas")]
	[SnippetAttribute(typeof(SchemaCompareActivitySnippet))]
	[Designer(typeof(SchemaCompareActivityDesigner))]
	[Description("Execute a Schema Compare comparison and publish output file (report)")]
	[InstanceNameBase("Compare_Schema_")]
	public sealed class SchemaCompareActivity : BaseActivity
	{
		/// <summary>
		/// Passed to Global.GetString together with this type, so the text users see comes from
		/// there.
		/// </summary>
		private const string NotSupported = "SchemaCompareActivity is only supported in Toad for SQL Server.";

		private string projectFileName = String.Empty;
		private string summaryReportFileName = String.Empty;
		private string detailReportFileName = String.Empty;
		private string syncScriptFileName = String.Empty;
		private string suffix = String.Empty;
		/// <summary>
		/// Overwriting the destination report is on by default; the string settings start empty
		/// rather than null.
		/// </summary>
		private bool overwrite = true;

		protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
		{
			// In batch mode the run is recorded in the action log first, so even this failing step
			// leaves an entry.
			if (Global.BatchMode)
				ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
			ToadWorkflowService service = executionContext.GetService<ToadWorkflowService>();
			try
			{
				// The error is thrown and caught here so it reaches HandleException, the same path
				// other steps use to report and log failures.
				throw new ApplicationException(Global.GetString(GetType(), NotSupported));
			}
			catch (Exception ex)
			{
				HandleException(ex, service);
			}
			// The step always returns Closed, never Executing, after the error has been handed to
			// HandleException.
			return ActivityExecutionStatus.Closed;
		}

		public override Type SnippetType()
		{
			return typeof(SchemaCompareActivitySnippet);
		}

		/// <summary>
		/// Opens the comparison's options for editing; afterClose gets whether they were changed.
		/// Without the schema compare engine there are no options to edit.
		/// </summary>
		public void EditOptions(DocumentForm owner, Action<bool> afterClose)
		{
			// An information box with only an OK button takes the place of the options dialog.
			ConfirmationForm.Show(owner, ConfirmationButtons.OKOnly, SystemIcons.Information, Global.ApplicationTitle, Global.GetString(GetType(), NotSupported));
			// A null callback is allowed; otherwise it is told false, so callers treat the options
			// as unchanged.
			if (afterClose != null)
				afterClose(false);
		}

		/// <summary>Name of the comparison as the designer's tip shows it: the project's file name.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ComparisonFriendlyName
		{
			// Example: a project file named Daily.scp in any folder gives Daily; a null or empty
			// project name gives an empty string instead of reaching Path.
			get { return String.IsNullOrEmpty(projectFileName) ? String.Empty : System.IO.Path.GetFileNameWithoutExtension(projectFileName); }
		}

		[PropertyOrder(1), Browsable(true), Category("Comparing"), DisplayName("Schema Compare Project")]
		[Description("Please specify Schema Compare project file")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor(typeof(SchemaCompareProjectPropertyEditor), typeof(UITypeEditor))]
		public string ProjectFileName
		{
			get { return projectFileName; }
			// Stored as given, so a null from the designer stays null; ComparisonFriendlyName
			// copes with both null and empty.
			set { projectFileName = value; }
		}

		[PropertyOrder(2), Browsable(true), Category("Comparing"), DisplayName("Save Report As")]
		[Description("Please specify result file name")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor(typeof(SelectFileEditor), typeof(UITypeEditor))]
		public string SummaryReportFileName
		{
			get { return summaryReportFileName; }
			set { summaryReportFileName = value; }
		}

		[PropertyOrder(3), Browsable(true), Category("Comparing"), DisplayName("Suffix")]
		[Description("Please specify file suffix. Suffix is used to generate unique name")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor(typeof(SuffixPropertyEditor), typeof(UITypeEditor))]
		public string Suffix
		{
			get { return suffix; }
			set { suffix = value; }
		}

		[PropertyOrder(4), Browsable(true), Category("Comparing"), DisplayName("Overwrite?")]
		[Description("True if destination file can be overwritten; otherwise, False")]
		public bool Overwrite
		{
			// Defaults to true from the field initializer, so a new step overwrites existing
			// reports unless the user turns it off.
			get { return overwrite; }
			set { overwrite = value; }
		}

		[PropertyOrder(5), Browsable(true), Category("Comparing"), DisplayName("Detail Report")]
		[Description("Please specify compare detail report file name")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor(typeof(SelectFileEditor), typeof(UITypeEditor))]
		public string DetailReportFileName
		{
			get { return detailReportFileName; }
			set { detailReportFileName = value; }
		}

		[PropertyOrder(6), Browsable(true), Category("Synchronization"), DisplayName("Synchronization Script")]
		[Description("Please specify Synchronization script name")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor(typeof(SchemaSynchronizationScriptPropertyEditor), typeof(UITypeEditor))]
		public string SyncScriptFileName
		{
			get { return syncScriptFileName; }
			set { syncScriptFileName = value; }
		}

		/// <summary>
		/// An auto-property, so it stays false until the user sets it.
		/// </summary>
		[PropertyOrder(7), Browsable(true), Category("Synchronization"), DisplayName("Execute Script")]
		[Description("True to execute the synchronization script after it is generated")]
		public bool ExecuteSyncScript { get; set; }

		/// <summary>The comparison options as the options dialog stores them.</summary>
		[Browsable(false)]
		public byte[] Options { get; set; }
	}
}
