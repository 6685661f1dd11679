using System;
using System.ComponentModel;
using System.Threading;
using DevExpress.XtraEditors;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// Combo box editor that raises IntervalExpired once typing pauses for Interval milliseconds
	/// after the last edit-value change.
	/// </summary>
	public class ComboBoxEditEx : ComboBoxEdit
	{
		#region Class variables
		[NonSerialized]
		private Timer timer=null;								// timer used to help implementation of the Interval feature
		private int interval=0;									// interval value in milliseconds
		
		/// <summary>
		/// Occurs when period of time defined in Interval expires.
		/// </summary>
		[Description("Occurs when period of time defined in Interval expires.")]
		public event EventHandler IntervalExpired;
		#endregion

		#region Class constructor
		/// <summary>
		/// Class constructor.
		/// </summary>
		public ComboBoxEditEx()
			: base()
		{
			this.EditValueChanged += new System.EventHandler(this.ComboBoxEditEx_EditValueChanged_Internal);
			this.Leave += new EventHandler(ComboBoxEditEx_Leave_Internal);
		}
		#endregion

		#region Private events
		/// <summary>
		/// Occurs when value of combobox text changes.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void ComboBoxEditEx_EditValueChanged_Internal(object sender, EventArgs e)
		{
			// Create timer that expires at time defined in Interval.
			if(this.Interval > 0)
			{
				// Each edit restarts the countdown, so only the last change in a burst of typing
				// raises the event.
				if(this.timer != null)
				{
					this.timer.Dispose();
					this.timer=null;
				}
				// One-shot timer: the period is Timeout.Infinite, so the callback runs once, on a
				// thread-pool thread, after Interval ms.
				this.timer=new Timer(new TimerCallback(this.OnRaiseIntervalExpired), new EventArgs(), this.Interval, System.Threading.Timeout.Infinite);
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Raises the IntervalExpired event.
		/// </summary>
		/// <param name="state">An argument that holds event data.</param>
		protected virtual void OnRaiseIntervalExpired(object state)
		{
			// Check to see if the timer has not been disposed.
			if(this.timer == null)
				return;

			// Dispose and reset the timer.
			this.timer.Dispose();
			// Clearing the field first makes a second callback or a later Leave return early
			// instead of disposing twice.
			this.timer=null;
			
			// Raise the intervalExpired event.
			EventHandler eh = this.IntervalExpired;
			// Event handler exists?
			if (eh != null)
			{
				// Make sure state is an EventArgs object and 
				// call all registered delegates.
				EventArgs e = state as EventArgs;
				// The callback runs off the UI thread, so handlers are marshalled through Global;
				// when no invoke is required the event is not raised at all.
				if (Global.InvokeRequired)
				{
					Global.BeginInvoke(eh, new object[] { this, e});
				}
			}
		}
		/// <summary>
		/// Occurs when control leaves focus.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An EventArgs that contains the event data.</param>
		private void ComboBoxEditEx_Leave_Internal(object sender, EventArgs e)
		{
			// Check to see if the timer has not been disposed.
			if(this.timer == null)
				return;

			// Dispose and reset the timer.
			this.timer.Dispose();
			// Leaving the control cancels any pending countdown, so no event fires after focus is
			// gone.
			this.timer=null;
		}
		#endregion

		#region Class properties
		/// <summary>
		/// Gets or sets how long period of time in ms the IntervalExpired event should be thrown after last combobox text change.
		/// </summary>
		[Browsable(false)]
		public int Interval
		{
			// Zero or negative turns the timer off: edits then never raise IntervalExpired.
			get { return this.interval;}
			set { this.interval = value;}
		}
		#endregion
	}
}
