/*
 * Background delegate runner that reports back on the owner control's thread. Invoke builds a
 * ThreadWrapper and starts a new thread, which calls the delegate through reflection. That thread
 * then raises Complete or ExceptionOccurred through m_owner.Invoke, so handlers run on the owner's
 * UI thread.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Quest.JobManagement.UI.Console
{
    //makes it easy to run a delegate on a different thread
    //and automatically get called back when it's finished
    //so a winform won't hang during lengthy operations.
    public class ThreadHelper
    {
        protected Control m_owner = null;
        /// <summary>
        /// Each Invoke replaces this wrapper, so Stop reaches only the most recently started
        /// thread.
        /// </summary>
        private ThreadWrapper m_wrapper = null;

        public delegate void CompleteEventHandler(object sender, object retVal);
        public event CompleteEventHandler Complete;
        public delegate void ExceptionEventHandler(object sender, Exception ex);
        public event ExceptionEventHandler ExceptionOccurred;

        internal void OnComplete(object retVal)
        {
            if (Complete != null)
            {
                // Control.Invoke blocks the worker thread until the handler has finished on the
                // owner's thread.
                m_owner.Invoke(Complete, new object[] { this, retVal });
            }
        }

        internal void OnExceptionOccurred(Exception ex)
        {
            if (ExceptionOccurred != null)
            {
                m_owner.Invoke(ExceptionOccurred, new object[] { this, ex });
            }
        }

        public ThreadHelper(Control owner)
        {
            m_owner = owner;
        }

        public void Invoke(Delegate methodDelegate, params object[] args)
        {
            m_wrapper = new ThreadWrapper(this, methodDelegate, args);
            m_wrapper.Start();
        }

        public void Stop()
        {
            if (m_wrapper != null)
            {
                m_wrapper.Stop();
            }
        }

        class ThreadWrapper
        {
            private Thread m_thread = null;
            private ThreadHelper m_threadHelper = null;
            private Delegate m_methodDelegate = null;
            private object[] m_args = null;

            public ThreadWrapper(ThreadHelper helper, Delegate methodDelegate, object[] args)
            {
                m_threadHelper = helper;
                m_methodDelegate = methodDelegate;
                m_args = args;
            }

            public void DoWork()
            {
                try
                {
                    object retVal = m_methodDelegate.Method.Invoke(m_methodDelegate.Target, m_args);
                    // OnComplete runs inside the try, so an exception thrown by a Complete handler
                    // is also reported through ExceptionOccurred.
                    m_threadHelper.OnComplete(retVal);
                }
                catch (Exception ex)
                {
                    try
                    {
                        // MethodInfo.Invoke wraps exceptions thrown by the target method in a
                        // TargetInvocationException, so the inner exception is reported when there
                        // is one.
                        m_threadHelper.OnExceptionOccurred(ex.InnerException ?? ex);
                    }
                    catch (InvalidOperationException)
                    {
                        // The owner is closed or disposed, so there is no UI thread to report to.
                    }
                }
            }

            public void Start()
            {
                m_thread = new Thread(new ThreadStart(DoWork));
                m_thread.Start();
            }

            public void Stop()
            {
                if (m_thread != null)
                {
                    // Abort raises ThreadAbortException in the worker; the catch block above
                    // reports it through ExceptionOccurred like any other error.
                    m_thread.Abort();
                }
            }
        }
    }
}
