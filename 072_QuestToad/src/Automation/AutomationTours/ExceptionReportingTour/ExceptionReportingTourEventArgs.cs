/*
 * Carries what an exception-reporting tour collects once the user finishes: a connection mediator,
 * the SQL-statement and email activity arguments, an expected row count and two variable names.
 * Each member is a plain settable property.
 */
using System;
using Quest.Toad.Automation.AutomationTours.CommonEventArgs;
using Quest.Toad.ConnectionManager;

namespace Quest.Toad.Automation.AutomationTours.ExceptionReportingTour {
	/// <summary>
	/// Fires when the user clicks Finish on the last panel.
	/// </summary>
	public sealed class ExceptionReportingTourEventArgs : EventArgs, ITourEventArgs {
		public ConnectMediator Mediator {
			get;			
			set;
		}

		public InputSqlStatementEventArgs InputSqlStatementEventArgs {
			get;			
			set;
		}

		public EmailActivityEventArgs EmailActivityEventArgs {
			get;			
			set;
		}

		public int ExpectedRows {
			get;			
			set;
		}

		public string RowCountVariableName {
			get;			
			set;
		}

		public string ExpectedResultsVariableName {
			get;			
			set;
		}

		/// <summary>
		/// Both nested argument objects are created here so they start non-null; Mediator and the
		/// two names start null, ExpectedRows zero.
		/// </summary>
		public ExceptionReportingTourEventArgs() {
			InputSqlStatementEventArgs = new InputSqlStatementEventArgs();
			EmailActivityEventArgs = new EmailActivityEventArgs();
		}
	}
}
