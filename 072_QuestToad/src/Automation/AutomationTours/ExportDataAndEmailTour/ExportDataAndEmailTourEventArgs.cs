/*
 * Carries what an export-data-and-email tour collects once the user finishes: a connection
 * mediator, the select-data and email activity arguments, and the Excel export options.
 */
using System;
using Quest.Toad.Automation.AutomationTours.CommonEventArgs;
using Quest.Toad.ConnectionManager;
using Quest.Toad.ImportExport;

namespace Quest.Toad.Automation.AutomationTours.ExportDataAndEmailTour {
	/// <summary>
	/// Fires when the user clicks Finish on the last panel.
	/// </summary>
	public sealed class ExportDataAndEmailTourEventArgs : EventArgs, ITourEventArgs {
		/// <summary>
		/// No constructor sets defaults, so every property here starts null until something assigns
		/// it.
		/// </summary>
		public ConnectMediator Mediator {
			get;			
			set;
		}        

		public InputSqlStatementEventArgs SelectDataActivityEventArgs {
			get;			
			set;
		}

		public EmailActivityEventArgs EmailActivityEventArgs {
			get;			
			set;
		}

		public ExcelExportInstanceOptions ExcelExportInstanceOptions {
			get;			
			set;
		}
        
	}
}
