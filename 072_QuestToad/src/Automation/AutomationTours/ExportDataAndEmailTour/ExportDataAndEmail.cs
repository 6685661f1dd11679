using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Quest.Toad.Automation.AutomationTours.CommonEventArgs;
using Quest.Toad.Automation.AutomationTours.TourControls;
using Quest.Toad.Controls.Wizard;
using Quest.Toad.Util;

namespace Quest.Toad.Automation.AutomationTours.ExportDataAndEmailTour
{
	public partial class ExportDataAndEmail : AutomationTour
	{
		#region Private

		private ExportDataAndEmailTourEventArgs tourEventArgs;

		#endregion

		#region Public

		/// <summary>
		/// The wizard for this tour
		/// </summary>
		public override Wizard Wizard
		{
			get { return wizardMain; }
		}

		#endregion

		#region Ctor

		/// <summary>
		/// ExportDataAndEmail Ctor
		/// </summary>
		/// <param name="eventArgs"></param>
		public ExportDataAndEmail(ActivityEventArgs eventArgs)
		{
			TourName = Global.GetString(typeof (ExportDataAndEmail), "Export Data and E-mail");
			RequiredText = "export data and e-mail the results";
			TourDescription =
				"This wizard will guide you through creating an automation script to export data to a file and e-mail the results. This type of automated task can be useful for automated reports.";
			IntroImage = Properties.Resources.ExportDataAndEmailTour;
			
			//Build required items specific to this tour.... or leave it empty
			bool connectionRequired = (Global.CurrentConnection != null);
			// A mediator in the event args counts as a connection even when no global connection
			// is current.
			if (eventArgs != null && eventArgs.Mediator != null)
				connectionRequired = true;

			bool statementRequired = false;
			if (eventArgs != null && !string.IsNullOrEmpty(eventArgs.SqlStatement))
				statementRequired = true;

			bool emailSettingsRequired = false;
			if (!string.IsNullOrEmpty(AutomationSettings.Instance.SmtpServer))
				emailSettingsRequired = true;

			// Each flag marks whether that item is already available. The recipient is always
			// false because it must be entered in the wizard.
			RequiredItems = new List<AutomationTourRequirements>
			                	{
			                        new AutomationTourRequirements(connectionRequired, "A database connection"),
			                		new AutomationTourRequirements(statementRequired, "A select statement"),
			                		new AutomationTourRequirements(emailSettingsRequired, "E-mail settings"),
			                        new AutomationTourRequirements(false, "E-mail recipient"),
			                	};

			//Build available tasks specific to this tour (or leave it empty)
			Tasks = new List<AutomationTourTask>();

			//Empty statement will propagate to other tours in the tour list, so disable the tour
			if (eventArgs != null && string.IsNullOrEmpty(eventArgs.SqlStatement))
				TourEnabled = false;
			else
				TourEnabled = true;

			InitializeComponent();

			InitializeTasks();
			// Must run after InitializeComponent, because it writes into inputSqlStatementControl.
			InitializeAutomationData(eventArgs);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Gets automation data that's based on the eventargs
		/// </summary>
		/// <param name="eventArgs"></param>
		private void InitializeAutomationData(ActivityEventArgs eventArgs)
		{
			// tourEventArgs is only created outside design mode, but the page handlers use it
			// directly, so they assume a running, non-designer instance.
			if (!Global.InDesignMode)
			{
				tourEventArgs = new ExportDataAndEmailTourEventArgs();

				//Set the sql statement
				if (eventArgs != null && !string.IsNullOrEmpty(eventArgs.SqlStatement))
					inputSqlStatementControl.Sql = eventArgs.SqlStatement;
			}
		}

		#region Wizard Events

		/// <summary>
		/// The combined result is built only when the last page is closed with Next, so
		/// TourEventArgs stays unset if the wizard is left another way.
		/// </summary>
		private void wizSaveAndSchedule_CloseFromNext(object sender, PageEventArgs e)
		{
			tourEventArgs.EmailActivityEventArgs = emailSettingsControl.EmailActivityEventArgs;
			tourEventArgs.SelectDataActivityEventArgs = inputSqlStatementControl.InputSqlStatementEventArgs;
			TourEventArgs = tourEventArgs;
		}

		/// <summary>
		/// The connection is captured on leaving the page, so later changes to the control are not
		/// seen unless this page is passed again.
		/// </summary>
		private void wizSelectDataSource_CloseFromNext(object sender, PageEventArgs e)
		{
			//Updates mediator if not in design mode
			if (!Global.InDesignMode)
				tourEventArgs.Mediator = selectDataSourceControl.ConnectionMediator;
		}

		/// <summary>
		/// Reads the export options stored when the file destination page was left by Next. That
		/// page comes before this one in the page order, so the value is set on a forward visit.
		/// </summary>
		private void wizAddAttachments_ShowFromNext(object sender, EventArgs e)
		{
			//Get the export file name
			string excelFileName = Path.GetFileName(tourEventArgs.ExcelExportInstanceOptions.FileFullName);

			//Initialize the control
			addAttachmentsControl.Initialize(excelFileName);
		}

		/// <summary>
		/// Task states and validation are refreshed on every page change.
		/// </summary>
		private void wizardMain_PageChanged(object sender, EventArgs e)
		{
			UpdateTasks();
			ValidateInput();
		}
 

		private void wizChooseFileDestination_CloseFromNext(object sender, PageEventArgs e)
		{
			//Update the export options
			tourEventArgs.ExcelExportInstanceOptions = chooseFileDestinationControl.ExcelExportInstanceOptions;
		}

		#endregion

		#endregion
	}
}
