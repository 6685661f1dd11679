namespace Quest.QP5 {
	using System;
	using Microsoft.Win32.SafeHandles;
	using System.Collections;

	/// <summary>
	/// A list of chunks, usually the results of a run of a query
	/// </summary>
	public class ChunkList : IEnumerable, IDisposable
	{
		/// <summary>
		/// Native list handle. It is set to null once released, and Disposed reports that state.
		/// </summary>
		private unsafe QP5S_CHUNKLIST* m_chunkList;

        private unsafe void ReleaseChunkList()
        {
            QP5S_CHUNKLIST* s = m_chunkList;
            // The null check plus nulling the field makes a repeated release do nothing.
            if (s != null) {
                Module1.QP5Proc16(5202, (void*)s, 0, 0);
                m_chunkList = null;
            }
        }

        internal unsafe ChunkList(QP5S_CHUNKLIST* chunkList)
        {
            m_chunkList = chunkList;
        }

        public unsafe QP5S_CHUNKLIST* Handle
        {
            get { return m_chunkList; }
        }

        /// <summary>
        /// Whether to concatenate &lt;BODY&gt; and &lt;EPILOG&gt; contents for ease of use in text
        /// UNIFIED_PARSEINFOVERSION: Never concatenate (default)
        /// COMPATIBLE_PARSEINFOVERSION: Concatentate for some Ids (ID_IDREF etc)
        /// CONSISTENT_PARSEINFOVERSION: Always concatenate
        ///
        /// If you want to control each chunks version manually, you can with Chunk::setParseInfoVersion
        /// but if you want the same for all chunks then this global can be used. It is recommended using
        /// the global setting when possible
        /// </summary>
        public unsafe ParseInfoVersion ParseInfoVersion
        {
            get { return (ParseInfoVersion)Module1.QP5Proc16(5261, (void*)m_chunkList, 0, 0); }
            set { Module1.QP5Proc16(5221, (void*)m_chunkList, (int)value, 0); }
        }

        /// <summary>
        /// Whether to concatenate &lt;BODY&gt; and &lt;EPILOG&gt; contents for ease of use in text
        /// UNIFIED_PARSEINFOVERSION: Never concatenate (default)
        /// COMPATIBLE_PARSEINFOVERSION: Concatentate for some Ids (ID_IDREF etc)
        /// CONSISTENT_PARSEINFOVERSION: Always concatenate
        ///
        /// If you want to control each chunks version manually, you can with Chunk::setParseInfoVersion
        /// but if you want the same for all chunks then this global can be used. It is recommended using
        /// the global setting when possible
        /// </summary>
        public unsafe bool SetParseInfoVersion(ParseInfoVersion version)
        {
            int s;
            if (Module1.QP5Proc16(5221, (void*)m_chunkList, (int)version, 0) == 0) {
                s = 0;
            } else {
                s = 1;
            }
            return (byte)s != 0;
        }

        public string FormatterTag
        {
            // Always empty. It is not read from the native list.
            get { return ""; }
        }

        //! Language of file or -1 if unknown
        public unsafe Language Language
        {
            // Cast straight from the native result, so -1 (unknown) can appear as a value outside
            // the enum's named members.
            get { return (Language)Module1.QP5Proc16(5233, (void*)m_chunkList, 0, 0); }
        }

        //! Chunk count
        public unsafe int Count
        {
            get { return Module1.QP5Proc16(5234, (void*)m_chunkList, 0, 0); }
        }

        /// <summary>
        /// Can be used to stop a query being executed by query engine. This is not 100% safe
        /// and no guarantees can be made as to when the query actually stops due to the
        /// processing capabilities of some of the languages
        /// Use this for example if building a GUI with a cancel query button - call StartCancel()
        /// then when it actually is canceled after a StopCancel()
        /// Public Function int usage. If running under VB.Net (when provided)
        /// use the C# prototype instead
        /// </summary>
        public unsafe void StartCanceling()
        {
            // Only requests cancellation. Native code decides when, and whether, the running query
            // actually stops.
            Module1.QP5Proc16(5026, (void*)m_chunkList, 0, 0);
        }

        /// <summary>
        /// See startCanceling
        /// </summary>
        public unsafe void StopCanceling()
        {
            Module1.QP5Proc16(5027, (void*)m_chunkList, 0, 0);
        }

        /// <summary>
        /// Has the object been disposed (in which case any calls will be an error)
        /// </summary>
        public unsafe bool Disposed
        {
            get { return (byte)((nint)m_chunkList == 0 ? 1 : 0) != 0; }
        }

        /// <summary>
        /// Specialised IEnumerator - can be used multiple times concurrently. Use pointer arithmetic version
        /// if performance critical
        /// </summary>
        /// <returns></returns>
        public virtual unsafe IEnumerator GetEnumerator()
        {
            // Each call makes an independent enumerator with its own position, so several can run
            // at once. They all share this list's native handle, so none must be used after
            // Dispose.
            return new ChunkListEnumerator(m_chunkList, this);
        }

        protected virtual unsafe void Dispose(bool s)
        {
            if (s) {
                QP5S_CHUNKLIST* t = m_chunkList;
                if (t != null) {
                    // Both branches release the list the same way. Any Chunk enumerated from it
                    // keeps a raw pointer into the freed list.
                    Module1.QP5Proc16(5202, (void*)t, 0, 0);
                    m_chunkList = null;
                }
            } else {
                ReleaseChunkList();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }

        /// <summary>
        /// Gets the next handle as soon as a chunk becomes current, so a Chunk disposed during the
        /// loop has already given up its successor.
        /// </summary>
        private class ChunkListEnumerator : IEnumerator
        {
            private unsafe QP5S_CHUNKLIST* m_chunkList;
            private Chunk m_currentChunk;
            private unsafe QP5S_CHUNK* m_nextChunkHandle;
            private ChunkList m_parent;

            public unsafe ChunkListEnumerator(QP5S_CHUNKLIST* chunkList, ChunkList parent)
            {
                m_parent = parent;
                m_chunkList = chunkList;
                m_currentChunk = null;
                m_nextChunkHandle = null;
            }

            /// <summary>
            /// May be EndChunk. Cannot be null
            /// </summary>
            public virtual object Current
            {
                get { return m_currentChunk; }
            }

            public virtual void Reset()
            {
                // Clearing the current chunk makes the next MoveNext start again from the first
                // chunk. The prefetched handle is ignored until it is set again.
                m_currentChunk = null;
            }

            /// <summary>
            /// False if no more
            /// </summary>
            /// <returns></returns>
            public virtual unsafe bool MoveNext()
            {
                QP5S_CHUNK* s;
                if (m_currentChunk == null) {
                    // The first call, and the first call after Reset, gets the list's first chunk.
                    // Later calls use the successor fetched in the previous step.
                    s = Module1.QP5Proc16(5201, (void*)m_chunkList, 0, 0);
                } else {
                    s = m_nextChunkHandle;
                }
                if (s == null) {
                    return false;
                }
                // A new managed Chunk is made for every step, so the same native chunk can have
                // several wrappers. Disposing any of them frees it for all.
                Chunk t = new Chunk(s, m_parent);
                m_currentChunk = t;
                // A null successor here ends the enumeration on the next MoveNext.
                m_nextChunkHandle = Module1.QP5Proc16(5301, (void*)t.Handle, 0, 0);
                return true;
            }
        }
    }
}
