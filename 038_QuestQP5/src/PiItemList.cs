using System;
using System.Collections;
using System.Collections.Generic;

namespace Quest.QP5
{
    /// <summary>
    /// This class provides an iterator for complex piece item types.
    /// </summary>
    public class PiItemList : IEnumerable, IEnumerator, IDisposable
    {
        /// <summary>
        /// Null before the first MoveNext and after Reset.
        /// </summary>
        private PiItem m_currentPiItem;
        private XPathIter m_parent;

        ~PiItemList()
        {
            Dispose(false);
        }

        /** \brief Constructor
         */
        internal PiItemList(XPathIter iter)
        {
            m_parent = iter;
            m_currentPiItem = null;
        }

        private PiItemList()
        {
        }

        private void ReleaseOnFinalize()
        {
            m_parent = null;
            m_currentPiItem = null;
        }

        private void ReleaseOnDispose()
        {
            m_parent = null;
            m_currentPiItem = null;
        }

        #region IEnumerable Members

        /** \brief Get Enumerator
         * \returns IEnumerator: a piece item list
         */
        public virtual IEnumerator GetEnumerator()
        {
            // Returns itself, so every foreach shares one cursor. A second enumeration continues
            // from where the first stopped, unless Reset is called.
            return this;
        }

        #endregion

        #region IEnumerator Members
        /** \brief Current element
         * \returns PiItem
         */
        public virtual Object Current
        {
            get { return m_currentPiItem; }
        }

        /** \brief Reset - Current piece item = null
         */
        public virtual void Reset()
        {
            m_currentPiItem = null;
        }

        /** \brief moves the cursor to the next piece item
         * \return true if a piece item was found
         * \see
         */
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual unsafe bool MoveNext()
        {
            QP5S_PI_ITEM* nextItem;
            if (m_currentPiItem == null)
            {
                // The first call asks the iterator for its first match.
                nextItem = (QP5S_PI_ITEM*)Module1.QP5Proc16(5197, m_parent.Handle, 0, 0);
            }
            else
            {
                // Later calls pass the current item's handle to code 5198, as XPathIterEnumerator
                // does.
                nextItem = (QP5S_PI_ITEM*)Module1.QP5Proc16(5198, m_currentPiItem.Handle, 0, 0);
            }
            if (nextItem != null)
            {
                // A new wrapper is made for each item. Each one holds the iterator so the native
                // item stays reachable.
                m_currentPiItem = new PiItem(nextItem, m_parent);
                return true;
            }
            else
                return false;
        }

        #endregion

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // This only drops references. The XPathIter made by SelectItems is left for its
                // own finalizer to free.
                m_parent = null;
                m_currentPiItem = null;
            }
            else
            {
                try
                {
                    ReleaseOnFinalize();
                }
                finally
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources. 
            Dispose(true);

            // Tell the Garbage Collector that Finalize does not have to 
            // be called.
            GC.SuppressFinalize(this);
        }
    }
}
