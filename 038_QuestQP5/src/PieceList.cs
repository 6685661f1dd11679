namespace Quest.QP5 {
	using System;
	using System.Collections;

	/// <summary>
	/// Collection of Pieces associated with a chunk
	/// </summary>
	public class PieceList : IEnumerable, IEnumerator, IDisposable
	{
		private Chunk m_parent;
		private Piece m_currentPiece;

        internal PieceList(Chunk parent)
        {
            m_parent = parent;
            m_currentPiece = null;
        }

        /// <summary>
        /// Returns itself, so every foreach over the same list shares one cursor; the cursor is
        /// rewound, so each new enumeration starts from the first piece.
        /// </summary>
        public virtual IEnumerator GetEnumerator()
        {
            m_currentPiece = null;
            return this;
        }

        /// <summary>
        /// Number of pieces in this list
        /// </summary>
        public int Count
        {
            // Reads the count live from the chunk, so it is 0 until the chunk is parsed.
            get { return m_parent.PieceCount; }
        }

        /// <summary>
        /// Can be used on DTD chunk
        /// </summary>
        public virtual object Current
        {
            get { return m_currentPiece; }
        }

        public virtual void Reset()
        {
            m_currentPiece = null;
        }

        /// <summary>
        /// Can be used on DTD chunk
        /// </summary>
        /// <returns></returns>
        public virtual unsafe bool MoveNext()
        {
            int s;
            Piece t = m_currentPiece;
            if (t == null) {
                // With no current piece it asks for the chunk's first piece. Otherwise it asks for
                // the piece after the current one. A zero result ends the enumeration.
                s = Module1.QP5Proc16(5330, (void*)m_parent.Handle, 0, 0);
            } else {
                QP5S_PIECE* v = t.m_piece;
                s = Module1.QP5Proc16(5701, (void*)v, 0, 0);
            }
            if (s != 0) {
                // The native result is an int cast to a pointer, which only holds for 32-bit
                // pointers. The list is set as the parent so the piece keeps it reachable.
                m_currentPiece = new Piece((QP5S_PIECE*)s, this);
                return true;
            }
            return false;
        }

		/// <summary>
		/// Releases no native memory. It only drops references; foreach disposes the list, so
		/// Dispose() keeps the parent and the list can be enumerated again.
		/// </summary>
		protected virtual void Dispose(bool s)
		{
			if (s) {
			    m_currentPiece = null;
			    return;
			}
			m_parent = null;
			m_currentPiece = null;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
