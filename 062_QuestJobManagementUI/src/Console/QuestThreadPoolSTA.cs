/*
 * Runs each queued delegate on its own new single-threaded-apartment thread instead of on the pool
 * thread. All of QuestThreadPool's queuing, waiting and event raising is reused unchanged.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Quest.Windows.UI.Shared;
namespace Quest.JobManagement.UI.Console {
	public class QuestThreadPoolSTA : QuestThreadPool {
		public QuestThreadPoolSTA(Control owner, int iMaxThreads)
		: base(owner, iMaxThreads) {
		}

		public override void AddThread(String strThreadName, Delegate methodDelegate, params Object[] args) {
			ManualResetEvent doneEvent = new ManualResetEvent(false);
			this.m_Threads.Add(new ThreadWrapperSTA(strThreadName, this, doneEvent, methodDelegate, args));
		}
		protected class ThreadWrapperSTA:QuestThreadPool.ThreadWrapper {
			#region Constructor
			public ThreadWrapperSTA(string strThreadName, QuestThreadPool pool, ManualResetEvent doneEvent, Delegate methodDelegate, params Object[] args):
			base(strThreadName, pool, doneEvent, methodDelegate, args) {
			}
			#endregion

			#region Methods
			public override void ThreadPoolCallback(Object threadContext) {
				// Kept because ThreadStart passes no argument.
				this.m_threadContext = threadContext;

				// The pool callback returns at once. The base callback then runs on the new thread
				// and still sets the done event, so the pool's wait covers the STA work.
				Thread t = new Thread(new ThreadStart(this.Start));
				t.SetApartmentState(ApartmentState.STA);
				t.Start();
			}

			public void Start() {
				base.ThreadPoolCallback(this.m_threadContext);
			}
			#endregion

			#region Data Fields
			private Object m_threadContext;
			#endregion

		}

	}
}
