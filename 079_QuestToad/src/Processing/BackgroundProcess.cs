using System;

namespace Quest.Toad.Processing
{
	using Quest.Toad.Plugin;

	/// <summary>
	/// This class works with notification bar to automatically show background process in the notification bar.
	/// </summary>
	public class BackgroundProcess : IDisposable
	{
		#region Fields

		/// <summary>
		/// Contains background task that is monitored via this class.
		/// </summary>
		private IBackgroundTask task;

		/// <summary>
		/// Holds the exact time the method was started.
		/// </summary>
		private DateTime start;


		/// <summary>
		/// The only handler of the click event.
		/// </summary>
		private EventHandler clickHandler;

		/// <summary>
		/// Holds the handler of the finished event.
		/// </summary>
		private EventHandler finished;

		/// <summary>
		/// Synchronization object for the finished event.
		/// </summary>
		private object finishedLock = new object();

		/// <summary>
		/// Indicates that the notification bar should be always shown, even if the method is pretty short. 
		/// </summary>
		private bool alwaysNotify = false;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public BackgroundProcess(IBackgroundTask task)
		{
			this.task = task;
			start = DateTime.Now;
			// Registers with the main form on construction. Only Dispose removes it again.
			Plugin.MainForm.AddBackgroundTask(this);
		}

		~BackgroundProcess()
		{
			Dispose(false);
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// The only handler of the click event.
		/// </summary>
		public EventHandler NotificationClickHandler
		{
			get { return clickHandler; }
			set { clickHandler = value; }
		}

		/// <summary>
		/// Raised when the method finished.
		/// </summary>
		public event EventHandler Finished
		{
			add
			{
				lock (finishedLock)
				{
					finished += value;
				}
			}
			remove
			{
				lock (finishedLock)
				{
					finished -= value;
				}
			}
		}

		/// <summary>
		/// Time when the method was started.
		/// </summary>
		public DateTime Start
		{
			get { return start; }
		}

		/// <summary>
		/// Contains background task.
		/// </summary>
		public IBackgroundTask Task
		{
			get { return task; }
		}

		/// <summary>
		/// Indicates that the notification bar should be always shown, even if the method is pretty short. 
		/// </summary>
		public bool AlwaysNotify
		{
			get { return alwaysNotify; }
			set { alwaysNotify = value; }
		}

		#endregion Properties

		#region Methods

		protected virtual void Dispose(bool disp)
		{
			// Task is cleared below, so this block runs at most once. A second Dispose, or the
			// finalizer after Dispose, does nothing.
			if (task != null)
			{
				// Finished is raised before the task is removed and while Task is still set, so
				// handlers can read it.
				if (finished != null)
					finished(this, new EventArgs());

				Plugin.MainForm.RemoveBackgroundTask(this);

				clickHandler = null;

				// Dispose helper
				IBackgroundTaskExtended tex = task as IBackgroundTaskExtended;
				// Cleared before the task is disposed, so a Dispose call re-entered from the
				// task's own Dispose finds nothing to do.
				task = null;

				// The task is disposed only when it opts in through DisposeOnFinished and also
				// implements IDisposable.
				if ((tex != null) && (tex.DisposeOnFinished))
				{
					IDisposable id = tex as IDisposable;
					if (id != null)
						id.Dispose();
				}
			}
		}

		#endregion Methods

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);	// to prevent calling of the destructor
		}

		#endregion IDisposable Members
	}
}
