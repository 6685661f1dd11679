namespace Quest.QP5 {
	using System;
	using System.Runtime.InteropServices;
	using Microsoft.Win32.SafeHandles;
	using System.Xml;

	/// <summary>
	/// A piece of a chunk
	/// </summary>
	public class Piece : IParsable, IDisposable

	{
		/// <summary>
		/// Raw native piece pointer; every property and method below passes it to the native
		/// engine, so it must stay valid while this object is in use. Dispose never releases it.
		/// </summary>
		public unsafe QP5S_PIECE* m_piece;
		/// <summary>
		/// Holds whatever object produced this piece (a PieceList, or null for search results) so
		/// that owner is kept reachable while the piece is used.
		/// </summary>
		public object m_parent;

        internal unsafe Piece(QP5S_PIECE* piece, object parent)
        {
            m_piece = piece;
            m_parent = parent;
        }

        public virtual unsafe XmlDocument ParseInfo(ParseInfoFlag flags)
        {
            ushort* s;
            IntPtr t;
            void* by = (void*)m_piece;
            // A result of -1 marks failure, so it yields null rather than an exception. A
            // non-failing result is read as a null-terminated UTF-16 string.
            s = Module1.QP5Proc16(5713, by, (int)flags, 0);
            if (!((nint)s != -1))
            {
                return null;
            }
            t = new System.IntPtr((void*)s);
            var v = Marshal.PtrToStringUni(t);
            // An empty string also yields null, so callers see the same result for "no info" and
            // for failure. LoadXml would throw on empty input.
            if (v.Length == 0)
            {
                return null;
            }
            var w = new System.Xml.XmlDocument();
            // Throws XmlException if the native text is not well-formed XML. ParseInfoAsString
            // returns the same text without this check.
            w.LoadXml(v);
            return w;
        }

        public virtual unsafe string ParseInfoAsString(ParseInfoFlag flags)
        {
            ushort* s;
            IntPtr t;
            void* v = (void*)m_piece;
            s = Module1.QP5Proc16(5713, v, (int)flags, 0);
            // Failure gives an empty string here, unlike ParseInfo, which gives null.
            if (!((nint)s != -1))
            {
                return "";
            }
            t = new System.IntPtr((void*)s);
            return Marshal.PtrToStringUni(t);
        }

        public virtual unsafe bool WriteParseInfoIntoHandle(ParseInfoFlag flags, SafeFileHandle file_handle)
        {
            // The raw OS handle is truncated to 32 bits by ToInt32, and the SafeFileHandle is
            // neither ref-counted nor closed here. The caller keeps ownership and must keep it
            // open during the call.
            IntPtr s = file_handle.DangerousGetHandle();
            int t;
            if (Module1.QP5Proc16(5272, (void*)m_piece, (int)flags, s.ToInt32()) == 0) {
                t = 0;
            } else {
                t = 1;
            }
            // Any nonzero native result maps to true.
            return (byte)t != 0;
        }

        public unsafe XmlDocument PieceXml()
        {
            ushort* s;
            IntPtr t;
            void* by = (void*)m_piece;
            // Same failure and empty handling as ParseInfo, but with a different native call and
            // no flags.
            s = Module1.QP5Proc16(5745, by, 0, 0);
            if (!((nint)s != -1))
            {
                return null;
            }
            t = new System.IntPtr((void*)s);
            var v = Marshal.PtrToStringUni(t);
            if (v.Length == 0)
            {
                return null;
            }
            var w = new System.Xml.XmlDocument();
            w.LoadXml(v);
            return w;
        }

        public unsafe string PieceXmlAsString()
        {
            ushort* s;
            IntPtr t;
            void* v = (void*)m_piece;
            s = Module1.QP5Proc16(5745, v, 0, 0);
            if (!((nint)s != -1)) {
                return "";
            }
            t = new System.IntPtr((void*)s);
            return Marshal.PtrToStringUni(t);
        }

		//! Used in XML exports etc
		public virtual unsafe string Text {
			get {
				ushort* s;
				IntPtr t;
				void* v = (void*)m_piece;
				// Failure (-1) gives an empty string, so an empty Text does not tell you whether
				// the call failed.
				s = Module1.QP5Proc16(5721, v, 0, 0);
                if (!((nint)s != -1))
                {
                    return "";
                }
                t = new System.IntPtr((void*)s);
                return Marshal.PtrToStringUni(t);
			}
		}
		//! What Chunk type is associated with Parsed info tree
		public virtual unsafe ChunkTypes ChunkType {
			get {
				// Same native call as ContentType, so the two properties always return the same
				// value for a piece.
				return (ChunkTypes)Module1.QP5Proc16(5703, (void*)m_piece, 0, 0);
			}
		}
		//! Content of piece
		public unsafe ChunkTypes ContentType {
			get {
				return (ChunkTypes)Module1.QP5Proc16(5703, (void*)m_piece, 0, 0);
			}
		}
		//! What Chunk as subtype is associated with Parsed info tree
		public virtual unsafe ChunkTypes ChunkSubtype {
			get {
				return (ChunkTypes)Module1.QP5Proc16(5707, (void*)m_piece, 0, 0);
			}
		}
		//! Used for ELEMENT_PIECE
		public virtual unsafe string Name {
			get {
				ushort* s;
				IntPtr t;
				void* v = (void*)m_piece;
				s = Module1.QP5Proc16(5733, v, 0, 0);
                if (!((nint)s != -1))
                {
                    return "";
                }
                t = new System.IntPtr((void*)s);
                return Marshal.PtrToStringUni(t);
			}
		}
		//! Line of chunk (or piece as appropriate) or -1 if not known
		public virtual unsafe int Line {
			get {
				// Returned unchanged from native code, so -1 comes through as-is when the position
				// is unknown.
				return Module1.QP5Proc16(5741, (void*)m_piece, 0, 0);
			}
		}
		//! Column of chunk (or piece as appropriate) or -1 if not known
		public virtual unsafe int Column {
			get {
				return Module1.QP5Proc16(5742, (void*)m_piece, 0, 0);
			}
		}
		//! Offset of source chunk (or piece as appropriate) or -1 if not known
		public virtual unsafe int Offset {
			get {
				return Module1.QP5Proc16(5743, (void*)m_piece, 0, 0);
			}
		}
		//! Size of piece. Not valid for chunks with no text, ie NONE_CHUNKTYPE and ELEMENT_CHUNKTYPE. Use Chunk::size() with those.
		public virtual unsafe int Size {
			get {
				return Module1.QP5Proc16(5744, (void*)m_piece, 0, 0);
			}
		}

		/// <summary>
		/// Compares this with another piece using collation rules for this chunk's language
		/// </summary>
		/// <param name="piece">Piece to be compared with</param>
		/// <param name="flags">Use collation functions</param>
		/// <returns></returns>
        public unsafe bool ComparesWithSql(Piece piece, SqlCompareFlag flags)
        {
            int s;
            // Passes the other piece's raw pointer directly. A null argument throws
            // NullReferenceException before any native call.
            if (Module1.QP5Proc16(5775, (void*)m_piece, piece.m_piece, (int)flags) == 0) {
                s = 0;
            } else {
                s = 1;
            }
            return (byte)s != 0;
        }

        /// <summary>
        /// Compares this's text with a string using collation rules for this piece's language
        /// </summary>
        /// <param name="text">String to be compared with's text</param>
        /// <param name="flags">Use collation functions</param>
        /// <returns></returns>
        public unsafe bool ComparesWithSql(string text, SqlCompareFlag flags)
        {
            ushort* s;
            IntPtr t;
            void* v = (void*)m_piece;
            // The string is copied into unmanaged memory as null-terminated UTF-16 and freed right
            // after the call. The native side must not keep the pointer.
            t = Marshal.StringToHGlobalUni(text);
            s = (ushort*)t.ToPointer();
            int u = Module1.QP5Proc16(5774, v, s, (int)flags);
            Marshal.FreeHGlobal(t);
            int by;
            if (u == 0) {
                by = 0;
            } else {
                by = 1;
            }
            return (byte)by != 0;
        }


        public unsafe PiItem SelectSingleItem(string XPathExpr)
        {
            XPathIter s = new XPathIter(XPathExpr, this);
            // The iterator is handed to PiItem so it outlives this call, because the item's data
            // comes from that iterator's handle.
            return new PiItem(Module1.QP5Proc16(5197, (void*)s.Handle, 0, 0), s);
        }

        public PiItemList SelectItems(string XPathExpr)
        {
            // Each call compiles a new iterator from the expression. For repeated queries,
            // CreateXPathIterator(XPathObj) reuses a precompiled expression.
            return new PiItemList(new XPathIter(XPathExpr, this));
        }

        /// <summary>
        /// Creates an XPath iter from a pre-compiled xpath expression. This can be more efficient on chunk/chunklists
        /// where the same expression is used to query many chunks/chunklist - but note you must track xpath expressions
        /// yourself in this case, creating a chunk independent xpath expression each time
        /// </summary>
        /// <param name="XPathObj">An xpath expression as created by new XPathExpr.....</param>
        /// <returns></returns>
        public XPathIter CreateXPathIterator(XPathObj XPathObj)
        {
            return new XPathIter(XPathObj, this);
        }

        /// <summary>
        /// Creates an XPath iter from an expression - use this method if you are just selecting items from just one chunk
        /// </summary>
        /// <param name="XPathExpr">XPath expression. If used on a chunk, remember that the '.' char is relative to whole chunk</param>
        /// <returns></returns>
        public XPathIter CreateXPathIterator(string XPathExpr)
        {
            return new XPathIter(XPathExpr, this);
        }

        public unsafe QP5S_PIECE* Handle
        {
            get { return m_piece; }
        }

        public object Parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        /// <summary>
        /// Both branches only drop the parent reference. The native piece is never freed here,
        /// which leaves its lifetime to the chunk that owns it.
        /// </summary>
        protected virtual void Dispose(bool s)
        {
            if (s) {
                m_parent = null;
            } else {
                m_parent = null;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }
    }
}
