/*
 * Exposes a StepHistoryWrapper's step name, run time, result and duration as read-only properties,
 * each labelled with resource keys through the globalized name and description attributes. Each
 * getter reads the wrapped object at the moment it is called, so the values are never held here.
 */
using System;
using Quest.JobManagement.UI.Console.PropertyForm.GlobalizedProperties;
using Quest.JobManagement.UI.Console.Steps;

namespace Quest.JobManagement.UI.Console.PropertyForm.Wrappers {
	public class PGStepHistoryWrapper:GlobalizedObject {
		public PGStepHistoryWrapper(StepHistoryWrapper wr) {
			m_wr = wr;
		}

		#region Public Properties

		[GlobalizedNameAttribute("StepName")]
		[GlobalizedDescriptionAttribute("PG_StepName_description")]
		public String StepName {
			get {return m_wr.StepName;}
		}

		[GlobalizedDescriptionAttribute("PG_Run_description")]
		[GlobalizedNameAttribute("Run")]
		public DateTime Run {
			get {
				return m_wr.Run;
			}
		}

		[GlobalizedDescriptionAttribute("PG_Result_description")]
		[GlobalizedNameAttribute("Result")]
		public String Result {
			get {
				return m_wr.Result;
			}
		}

		[GlobalizedDescriptionAttribute("PG_Duration_description")]
		[GlobalizedNameAttribute("Duration")]
		public TimeSpan Duration {
			get {
				return m_wr.Duration;
			}
		}

		public String Notified() {
			return m_wr.Notified;
		}
		#endregion //Public Properties

		#region private fields

		/// <summary>
		/// Set once by the constructor. A null wrapper makes every getter and Notified throw
		/// NullReferenceException.
		/// </summary>
		private StepHistoryWrapper m_wr;

		#endregion

	}
}
