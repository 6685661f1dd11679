/*
 * Wraps native XPath objects and XPath iterators over piece items, pieces and chunks. An XPathObj
 * is created with or without a PiItem, and tagged expressions are added to it. An XPathIter is
 * created from a PiItem, Piece or Chunk together with either an XPathObj or a plain expression
 * string. Enumerating an XPathIter fetches the first item with code 5197 on the iterator handle,
 * then each further item with code 5198 on the previous item's handle, reading one item ahead.
 * Each class releases its own native handle (5193 for objects, 5194 for iterators) from Dispose or
 * the finalizer and nulls it so the release is not repeated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Quest.QP5
{
    public class XPathObj : IDisposable
    {

        /// <summary>
        /// Native XPath object handle; null once released.
        /// </summary>
        private unsafe QP5S_XPATHOBJ* m_object;
        ~XPathObj()
        {
            Dispose(false);
        }

        /// <summary>
        /// Finalizer path: releases with code 5193 and clears the field, so a later Dispose finds
        /// null and skips the release.
        /// </summary>
        private unsafe void ReleaseOnFinalize()
        {
            QP5S_XPATHOBJ* local_m_object = m_object;
            if (local_m_object != null)
            {
                Module1.QP5Proc16(5193, local_m_object, 0, 0);
                m_object = null;
            }
        }

        /** \brief ctor with piece item
        */
        public unsafe XPathObj(PiItem piItem)
        {
            // piItem must not be null, because its Handle is read before the call; that handle is
            // the only argument to code 5904.
            m_object = (QP5S_XPATHOBJ*)Module1.QP5Proc16(5904, piItem.Handle, 0, 0);
        }

        /** \brief ctor without piece item
        */
        public unsafe XPathObj(Shell parent)
        {
            // Creates the object with code 5900 and no arguments, the same call as the
            // parameterless constructor.
            m_object = (QP5S_XPATHOBJ*)Module1.QP5Proc16(5900, 0, 0, 0);
        }

        /** \brief ctor without parents
        */
        public unsafe XPathObj()
        {
            m_object = (QP5S_XPATHOBJ*)Module1.QP5Proc16(5900, 0, 0, 0);
        }

        private unsafe void ReleaseOnDispose()
        {
            QP5S_XPATHOBJ* local_m_object = m_object;
            if (local_m_object != null)
            {
                Module1.QP5Proc16(5193, local_m_object, 0, 0);
                m_object = null;
            }
        }


        /// <summary>
        /// Returns the same pointer as Handle; the XPathIter constructors that take an XPathObj
        /// read this property.
        /// </summary>
        unsafe public QP5S_XPATHOBJ* XPathObject
        {
            get { return m_object; }
        }

        /**
        * \param XPathExpr xpath expression
        * \param tag expression id
        */
        public unsafe void CompileAndAddXPathExpr(String XPathExpr, int tag)
        {
            ushort* c_xpab;
            IntPtr l_xpab;
            // The expression is copied to an unmanaged UTF-16 buffer that is freed right after the
            // call, so it only has to live for that call. The tag goes in as the third argument.
            l_xpab = Marshal.StringToHGlobalUni(XPathExpr);
            c_xpab = (ushort*)l_xpab.ToPointer();
            // The call's result replaces c_xpab and is compared with the same -1 "no text"
            // sentinel that the string getters use.
            c_xpab = (ushort*)Module1.QP5Proc16(5903, this.m_object, c_xpab, tag);
            Marshal.FreeHGlobal(l_xpab);
            if (c_xpab != (ushort*)(-1))
            {
                IntPtr tmp_string = new IntPtr(c_xpab);
                Marshal.PtrToStringUni(tmp_string);
                return;
            }
            return;
        }

        public MessageList Messages
        {
            // Each read builds a new XPathObjMessageList over this object.
            get { return new XPathObjMessageList(this); }
        }


        public unsafe int MessageCount
        {
            get
            {
                // The count comes from code 5905 on the object handle.
                return Module1.QP5Proc16(5905, this.m_object, 0, 0);
            }
        }

        public unsafe bool HasErrorMessages
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                int retval;
                // Any nonzero result from code 5906 counts as having errors.
                retval = Module1.QP5Proc16(5906, this.m_object, 0, 0);
                return (retval != 0);
            }
        }

        public unsafe QP5S_XPATHOBJ* Handle
        {
            get { return m_object; }
        }


        /// <summary>
        /// disposing is true from Dispose(): the handle is released with 5193 and nulled, so
        /// repeated calls do nothing. false is the finalizer path through ReleaseOnFinalize, with
        /// GC.SuppressFinalize in a finally so it runs even if the release throws.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Free managed resources & call Dispose on
                //   member variables ...
                unsafe
                {
                    QP5S_XPATHOBJ* local_m_object = this.m_object;
                    if (local_m_object != null)
                    {
                        Module1.QP5Proc16(5193, this.m_object, 0, 0);
                        m_object = null;
                    }
                }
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

    /// <summary>
    /// An enumeratable type of xpath iterator object (XPathIter).
    /// </summary>
    public class XPathIter : IEnumerable, IDisposable
    {
        /// <summary>
        /// The XPathObj this iterator was built from. Holding the reference keeps that object
        /// reachable, and so not finalized, for as long as the iterator is reachable. It is null
        /// for iterators built from an expression string.
        /// </summary>
        private XPathObj m_parent;
        /// <summary>
        /// Native iterator handle, also read by XPathIterEnumerator and PiItemList; null after
        /// release.
        /// </summary>
        unsafe private QP5S_XPATHITER* m_iter;

        ~XPathIter()
        {
            Dispose(false);
        }

        /// <summary>
        /// Finalizer path: releases with code 5194 and clears the field.
        /// </summary>
        private unsafe void ReleaseOnFinalize()
        {
            QP5S_XPATHITER* local_m_iter = m_iter;
            if (local_m_iter != null)
            {
                Module1.QP5Proc16(5194, local_m_iter, 0, 0);
                m_iter = null;
            }
        }

        private unsafe void ReleaseOnDispose()
        {
            QP5S_XPATHITER* local_m_iter = m_iter;
            if (local_m_iter != null)
            {
                Module1.QP5Proc16(5194, local_m_iter, 0, 0);
                m_iter = null;
            }
        }

        /**
         * \param parent xpath parent
         * \param piItem piece item
        */
        public unsafe XPathIter(XPathObj parent, PiItem piItem)
        {
            m_parent = parent;
            // Code 5205 on the item handle, with the compiled object as the second argument.
            m_iter = (QP5S_XPATHITER*)Module1.QP5Proc16(5205, piItem.Handle, parent.XPathObject, 0);
        }

        /**
         * 
         * \param parent xpath parent
         * \param piece piece
        */

        public unsafe XPathIter(XPathObj parent, Piece piece)
        {
            m_parent = parent;
            QP5S_PIECE* tmp = piece.m_piece;
            // piece.m_piece is read directly. Code 5226 plays the role for pieces that 5205 plays
            // for piece items.
            m_iter = (QP5S_XPATHITER*)Module1.QP5Proc16(5226, tmp, parent.XPathObject, 0);
        }

        /**
         * 
         * \param parent xpath parent
         * \param chunk chunk
        */
        public unsafe XPathIter(XPathObj parent, Chunk chunk)
        {
            m_parent = parent;
            // Chunk counterpart, using code 5196 on the chunk handle.
            m_iter = (QP5S_XPATHITER*)Module1.QP5Proc16(5196, chunk.Handle, parent.XPathObject, 0);
        }

        /**
        * 
        * \param XPathExpr xpath expression
        * \param piItem piece item
        */
        public unsafe XPathIter(String XPathExpr, PiItem piItem)
        {
            m_parent = null;
            int tmphandle;
            ushort* unmanagedString;
            IntPtr m_unmanagedString;
            m_unmanagedString = Marshal.StringToHGlobalUni(XPathExpr);
            unmanagedString = (ushort*)m_unmanagedString.ToPointer();
            // Same code 5205 as the XPathObj overload, but the second argument is the expression
            // text instead of a compiled object. The buffer is freed right after the call returns,
            // so it is valid only during that call.
            tmphandle = Module1.QP5Proc16(5205, piItem.Handle, unmanagedString, 0);
            Marshal.FreeHGlobal(m_unmanagedString);
            m_iter = (QP5S_XPATHITER*)tmphandle;
        }

        /**
         * 
         * \param XPathExpr xpath expression
         * \param piece piece
        */
        public unsafe XPathIter(String XPathExpr, Piece piece)
        {
            m_parent = null;
            int tmphandle;
            ushort* unmanagedString;
            IntPtr m_unmanagedString;
            QP5S_PIECE* tmpParent = piece.m_piece;
            m_unmanagedString = Marshal.StringToHGlobalUni(XPathExpr);
            unmanagedString = (ushort*)m_unmanagedString.ToPointer();
            // Piece counterpart with code 5226, reading piece.m_piece directly as the XPathObj
            // overload does.
            tmphandle = Module1.QP5Proc16(5226, tmpParent, unmanagedString, 0);
            Marshal.FreeHGlobal(m_unmanagedString);
            m_iter = (QP5S_XPATHITER*)tmphandle;
        }

        /**
         * 
         * \param XPathExpr xpath expression
         * \param chunk chunk
        */
        public unsafe XPathIter(String XPathExpr, Chunk chunk)
        {
            m_parent = null;
            int tmphandle;
            ushort* unmanagedString;
            IntPtr m_unmanagedString;
            m_unmanagedString = Marshal.StringToHGlobalUni(XPathExpr);
            unmanagedString = (ushort*)m_unmanagedString.ToPointer();
            // Chunk counterpart with code 5196, with the same buffer lifetime.
            tmphandle = Module1.QP5Proc16(5196, chunk.Handle, unmanagedString, 0);
            Marshal.FreeHGlobal(m_unmanagedString);
            m_iter = (QP5S_XPATHITER*)tmphandle;
        }

        public XPathIterMessageList Messages
        {
            // Each read builds a new XPathIterMessageList over this iterator.
            get { return new XPathIterMessageList(this); }
        }


        public unsafe int MessageCount
        {
            get
            {
                return Module1.QP5Proc16(5907, this.m_iter, 0, 0);
            }
        }

        public unsafe bool HasErrorMessages
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                int retval;
                // Error state uses code 5199, while MessageCount uses 5907.
                retval = Module1.QP5Proc16(5199, this.m_iter, 0, 0);
                return (retval != 0);
            }
        }


        public unsafe bool Disposed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // True after Dispose, and also when creation returned zero, since both leave the
                // handle null.
                return ((void*)this.m_iter == null);
            }
        }

        public virtual unsafe IEnumerator GetEnumerator()
        {
            // Each call creates a fresh enumerator. It holds a copy of the current handle, taken
            // at this moment, and a reference to this iterator, which it passes to every PiItem it
            // creates as that item's parent.
            return new XPathIterEnumerator(this.m_iter, this);
        }

        public unsafe QP5S_XPATHITER* Handle
        {
            get { return m_iter; }
        }


        /// <summary>
        /// disposing is true from Dispose(): the handle is released with 5194 and nulled. false is
        /// the finalizer path through ReleaseOnFinalize.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Free managed resources & call Dispose on
                //   member variables ...
                unsafe
                {
                    QP5S_XPATHITER* local_m_iter = this.m_iter;
                    if (local_m_iter != null)
                    {
                        Module1.QP5Proc16(5194, this.m_iter, 0, 0);
                        m_iter = null;
                    }
                }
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

        /// <summary>
        /// Customizable enumerator for xpath iterators.
        /// </summary>
        private class XPathIterEnumerator : IEnumerator
        {
            private XPathIter m_parent;
            unsafe private QP5S_XPATHITER* m_iter;
            private PiItem m_currentPiItem;
            /// <summary>
            /// Handle fetched one step ahead of the current item; null means the current item is
            /// the last one.
            /// </summary>
            unsafe private QP5S_PI_ITEM* m_nextPiItemHandle;

            public unsafe XPathIterEnumerator(QP5S_XPATHITER* iterator, XPathIter parent)
            {
                m_parent = parent;
                m_iter = iterator;
                m_currentPiItem = null;
                m_nextPiItemHandle = null;
            }

            #region IEnumerator Members

            /// <summary>
            /// null before the first successful MoveNext and after Reset.
            /// </summary>
            public virtual object Current
            {
                get { return m_currentPiItem; }
            }

            public virtual void Reset()
            {
                // Only the current item is cleared. Because MoveNext tests m_currentPiItem first,
                // the next MoveNext starts again with code 5197 and fetches a new look-ahead.
                m_currentPiItem = null;
            }

            [return: MarshalAs(UnmanagedType.U1)]
            public virtual unsafe bool MoveNext()
            {
                QP5S_PI_ITEM* nextItem;

                // Get next item and update
                if (m_currentPiItem == null)
                {
                    // Trace for items A then B: the first call gets A from 5197, looks ahead with
                    // 5198(A) to B and returns true. The second call moves to B, looks ahead with
                    // 5198(B), gets null and returns true. The third call finds both current and
                    // look-ahead set up as done and returns false.
                    nextItem = (QP5S_PI_ITEM*)Module1.QP5Proc16(5197, m_iter, 0, 0);
                    if (nextItem == null)
                        return false;
                    m_currentPiItem = new PiItem(nextItem, m_parent);
                    // The next handle is fetched right away from the new current item, so the end
                    // of the sequence is known one call early.
                    m_nextPiItemHandle = (QP5S_PI_ITEM*)Module1.QP5Proc16(5198, m_currentPiItem.Handle, 0, 0);
                    return true;
                }
                else if (m_nextPiItemHandle != null)
                {
                    // The look-ahead becomes the current item, and the following handle is fetched
                    // from it in the same way.
                    nextItem = m_nextPiItemHandle;
                    m_currentPiItem = new PiItem(nextItem, m_parent);
                    m_nextPiItemHandle = (QP5S_PI_ITEM*)Module1.QP5Proc16(5198, m_currentPiItem.Handle, 0, 0);
                    return true;
                }
                else
                    return false;
            }
            #endregion
        }
    }
}
