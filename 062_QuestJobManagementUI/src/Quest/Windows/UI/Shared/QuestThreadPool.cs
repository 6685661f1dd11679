/*
 * Runs a batch of delegates on the .NET thread pool and reports results through events raised on
 * the owner control's thread. Callers add items with AddThread and then call InvokeThreads. A
 * helper thread caps the pool's worker count, queues one ThreadWrapper per item, waits for every
 * done event, raises CompleteAll and empties the list. AbortTreads stops the helper thread and
 * every running item.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
namespace Quest.Windows.UI.Shared {
	public class QuestThreadPool {
		// Delegates & Events
		public delegate void CompleteEventHandler(Object sender, Object retVal);
		public event CompleteEventHandler Complete;

		public event EventHandler CompleteAll;

		public delegate void ExceptionEventHandler(Object sender, Exception ex);
		public event ExceptionEventHandler ExceptionOccurred;

		// Constructor
		public QuestThreadPool(Control owner, int iMaxThreads) {
			m_owner = owner;
			MaxThreads = iMaxThreads;
		}

		//methods
		public virtual void AddThread(string strThreadName, Delegate methodDelegate, params Object[] args) {
			ManualResetEvent doneEvent = new ManualResetEvent(false);
			this.m_Threads.Add(new ThreadWrapper(strThreadName, this, doneEvent, methodDelegate, args));
		}

		public void InvokeThreads() {
			// Start waits for every item, so it runs on a helper thread to keep the caller (normally
			// the UI thread) free.
			m_HelpThread = new Thread(new ThreadStart(this.Start));
			m_HelpThread.Start();
		}

		public void AbortTreads(bool bIsKillInThread) {
			if (m_HelpThread != null && m_HelpThread.IsAlive) {
				// Aborted first so it stops waiting on done events.
				m_HelpThread.Abort();
			}
			foreach (ThreadWrapper threadWap in this.m_Threads) {
				// Every item is flagged before any is aborted, so items still queued return
				// without invoking their delegate.
				threadWap.IsAbort = true;
			}
			foreach (ThreadWrapper threadWap in this.m_Threads) {
				// Only items whose callback is running have a Thread set. With bIsKillInThread,
				// each Abort call is made from its own new thread.
				KillThread(threadWap.Thread, bIsKillInThread);
			}
			this.m_Threads.Clear();
		}

		public void AbortTreads() {
			this.AbortTreads(false);
		}

		public int MaxThreads {
			set {
				// Values of 1 or less become 2, so 0 gives 2 and 5 stays 5.
				m_MaxThreads = ((value <= 1) ? 2 : value);
			}
		}

		#region Private methods

		private int ChangeThreads(int iValue) {
			int maxThreadsWorkerOld,
			maxThreadsIOCOld;

			ThreadPool.GetMaxThreads(out maxThreadsWorkerOld,
			out maxThreadsIOCOld);

			// This changes the process-wide worker limit, not just this pool's. The old limit is
			// returned so that Start can restore it.
			ThreadPool.SetMaxThreads(iValue, maxThreadsIOCOld);

			return maxThreadsWorkerOld;
		}

		protected void Start() {
			int maxThreadsWorkerOld = this.ChangeThreads(this.m_MaxThreads);

			try {
				// Build a ManualResetEvent for each thread we want to use
				ManualResetEvent[] resetEvents = new ManualResetEvent[this.m_Threads.Count];
				// Each item's index is passed as the callback context, which only the STA wrapper
				// keeps.
				for (int i = 0; i < this.m_Threads.Count; i++) {
					resetEvents[i] = this.m_Threads[i].DoneEvent;
					// Attach a threadwrapper to each
					ThreadPool.QueueUserWorkItem(new WaitCallback(this.m_Threads[i].ThreadPoolCallback), i);
				}

				// Wait until all threads are processed
				foreach (ManualResetEvent resetEvent in resetEvents) {
					resetEvent.WaitOne();
				}
				// With no items nothing is waited on, so CompleteAll is raised at once.
				this.OnCompleteAll();
				this.m_Threads.Clear();
			} catch (Exception) {
			} finally {
				// This runs even when AbortTreads aborts the helper thread. In that case
				// CompleteAll is not raised.
				this.ChangeThreads(maxThreadsWorkerOld);
			}
		}

		protected void KillThread(Thread killThread, bool KillInThread) {
			try {
				if (killThread != null && killThread.IsAlive) {
					if (KillInThread) {
						Thread t = new Thread(new ThreadStart(killThread.Abort));
						t.Start();
					} else {
						killThread.Abort();
					}
				}
			} catch (Exception) {
			}
		}
		#endregion

		#region Properties

		#endregion

		#region Events methods

		internal void OnComplete(String strName, Object retVal) {
			// Control.Invoke runs the handlers on the owner's thread and blocks the worker until
			// they return. The item name, not the pool, is passed as sender.
			if (this.Complete != null)
				m_owner.Invoke(this.Complete, new Object[] {strName, retVal });
		}

		internal void OnCompleteAll() {
			if (this.CompleteAll != null)
				m_owner.Invoke(this.CompleteAll, new Object[] { this, EventArgs.Empty });
		}

		internal void OnExceptionOccurred(String strName, Exception ex) {
			if (this.ExceptionOccurred != null)
				m_owner.Invoke(this.ExceptionOccurred, new Object[] { strName, ex });
		}

		#endregion

		#region Helper Classes

		protected class ThreadWrapper {
			#region Constructor
			public ThreadWrapper(string strThreadName, QuestThreadPool pool, ManualResetEvent doneEvent, Delegate methodDelegate, params Object[] args) {
				this.m_strThreadName = strThreadName;
				this.m_pool = pool;
				this.m_doneEvent = doneEvent;
				this.m_methodDelegate = methodDelegate;
				this.m_args = args;
			}
			#endregion

			#region Methods
			public virtual void ThreadPoolCallback(Object threadContext) {
				try {
					// Recorded so AbortTreads can abort the running work. For the STA wrapper,
					// this is the new STA thread.
					this.Thread = Thread.CurrentThread;
					if (this.IsAbort) return;
					// The method is called by reflection, so args must match its parameters.
					// Exceptions thrown by the target arrive wrapped in TargetInvocationException.
					Object retVal = this.m_methodDelegate.Method.Invoke(this.m_methodDelegate.Target, this.m_args);
					this.m_pool.OnComplete(this.m_strThreadName, retVal);
				} catch (Exception ex) {
					// Only exceptions that carry an InnerException reach ExceptionOccurred, and
					// the inner exception is the one passed on.
					if (ex.InnerException != null) {
						this.m_pool.OnExceptionOccurred(this.m_strThreadName, ex.InnerException);

					}
				}
				finally {
					// Set in finally so the wait in Start is always released, even when skipped or
					// failing.
					this.Thread = null;
					this.m_doneEvent.Set();
				}
			}
			#endregion

			#region Properties
			public bool IsAbort {
				get { return m_IsAbort; }
				set { m_IsAbort = value; }
			}

			public Thread Thread {
				get { return m_Thread; }
				set { m_Thread = value; }
			}

			public ManualResetEvent DoneEvent {
				get { return m_doneEvent; }
			}

			public Delegate Delegate {
				get { return m_methodDelegate; }
			}

			public Object[] Args {
				get { return m_args; }
			}

			public String Name {
				get { return m_strThreadName; }
				set { m_strThreadName = value; }
			}
			#endregion

			#region Fields
			private QuestThreadPool m_pool;
			private ManualResetEvent m_doneEvent;
			private Delegate m_methodDelegate;
			private Object[] m_args;
			private bool m_IsAbort;
			private Thread m_Thread;
			private String m_strThreadName = "";
			#endregion
		}
		#endregion

		#region Protected Helper Methods

		#endregion

		#region Data Fields
		protected Control m_owner;
		protected List<ThreadWrapper> m_Threads = new List<ThreadWrapper>();
		private int m_MaxThreads = 48;
		protected Thread m_HelpThread;
		#endregion
	}
}
