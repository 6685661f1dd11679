namespace Quest.QP5 {
	using System;
	using System.Runtime.InteropServices;
	using Microsoft.Win32.SafeHandles;
	using System.Xml;

	/// <summary>
	/// Chunk level object
	/// </summary>
	public class Chunk : IDisposable,  IParsable
	{
		/// <summary>
		/// Native chunk handle. Dispose frees it and sets it to null, after which every member
		/// passes null to native code.
		/// </summary>
		private unsafe QP5S_CHUNK* m_chunk;
		/// <summary>
		/// Keeps the owning list reachable while this chunk is alive, because the native chunk
		/// belongs to that list's data.
		/// </summary>
		private ChunkList m_parent;

        internal unsafe Chunk(QP5S_CHUNK* chunk, ChunkList parent)
        {
            m_chunk = chunk;
            m_parent = parent;
        }

        /// <summary>
        /// Parse the chunk
        /// </summary>
        /// <returns>False if parse failed</returns>
        public unsafe bool Parse()
        {
            int s;
            // Parse can fail for chunks such as elements that were never started. Check
            // CanBeParsed first if unsure.
            if (Module1.QP5Proc16(5336, (void*)m_chunk, 0, 0) == 0) {
                s = 0;
            } else {
                s = 1;
            }
            return (byte)s != 0;
        }

        /// <summary>
        /// Whether to concatenate <BODY> and <EPILOG> contents for ease of use in text
        /// NORMAL_PARSEINFOVERSION: Never concatenate (default)
        /// COMPATIBLE_PARSEINFOVERSION: Concatentate for some Ids (ID_IDREF etc)
        /// CONSISTENT_PARSEINFOVERSION: Always concatenate
        ///
        /// QP6 should always be created with CONSISTENT_PARSEINFOVERSION
        /// QP5 and QP4 should be created with NORMAL_PARSEINFOVERSION. You can change if you wish, if, for example,
        /// your existing code uses ID_IDREF
        ///
        /// Changing is 'expensive' as parse is invalidated! It is, currently, only valid on chunk not chunklist. If you want to change
        /// it regularly without losing much parse, set pieces via Chunk.setTree
        ///
        /// Note - this is only relevant to C/C++
        /// </summary>
        public unsafe ParseInfoVersion ParseInfoVersion
        {
            get { return (ParseInfoVersion)Module1.QP5Proc16(5260, (void*)m_chunk, 0, 0); }
            // The setter drops the native success result. Use SetParseInfoVersion to find out
            // whether the change was accepted. Either way, the existing parse is invalidated.
            set { Module1.QP5Proc16(5312, (void*)m_chunk, (int)value, 0); }
        }

        /// <summary>
        /// Whether to concatenate &lt;BODY&gt; and &lt;EPILOG&gt; contents for ease of use in text
        /// UNIFIED_PARSEINFOVERSION: Never concatenate (default)
        /// COMPATIBLE_PARSEINFOVERSION: Concatentate for some Ids (ID_IDREF etc)
        /// CONSISTENT_PARSEINFOVERSION: Always concatenate
        ///
        /// QP6 should always be created with CONSISTENT_PARSEINFOVERSION
        /// QP5 and QP4 should be created with NORMAL_PARSEINFOVERSION. You can change if you wish, if, for example,
        /// your existing code uses ID_IDREF
        /// </summary>
        public unsafe bool SetParseInfoVersion(ParseInfoVersion version)
        {
            int s;
            if (Module1.QP5Proc16(5312, (void*)m_chunk, (int)version, 0) == 0) {
                s = 0;
            } else {
                s = 1;
            }
            return (byte)s != 0;
        }

        public virtual unsafe XmlDocument ParseInfo(ParseInfoFlag flags)
        {
            string s;
            XmlDocument t;
            ushort* v;
            IntPtr @as;
            void* by = (void*)m_chunk;
            v = Module1.QP5Proc16(5313, by, (int)flags, 0);
            if (!((nint)v != -1))
            {
                s = "";
            }
            else
            {
                @as = new System.IntPtr((void*)v);
                s = Marshal.PtrToStringUni(@as);
            }
            // Empty output, whether from failure (-1) or an empty string, returns null. LoadXml is
            // only called on non-empty text and throws if that text is malformed.
            if (s.Length > 0)
            {
                t = new System.Xml.XmlDocument();
                t.LoadXml(s);
                return t;
            }
            return null;
        }

        public virtual unsafe string ParseInfoAsString(ParseInfoFlag flags)
        {
            ushort* s;
            IntPtr t;
            void* v = (void*)m_chunk;
            s = Module1.QP5Proc16(5313, v, (int)flags, 0);
            if (!((nint)s != -1)) {
                return "";
            }
            t = new System.IntPtr((void*)s);
            return Marshal.PtrToStringUni(t);
        }

        public virtual unsafe bool WriteParseInfoIntoHandle(ParseInfoFlag flags, SafeFileHandle file_handle)
        {
            IntPtr s = file_handle.DangerousGetHandle();
            int t;
            // The handle is truncated to 32 bits. The caller keeps ownership of the file and must
            // keep it open during the call.
            if (Module1.QP5Proc16(5271, (void*)m_chunk, (int)flags, s.ToInt32()) == 0) {
                t = 0;
            } else {
                t = 1;
            }
            return (byte)t != 0;
        }

        public unsafe string FormattedText(Formatter formatter)
        {
            ushort* s;
            IntPtr t;
            void* v;
            // The formatter is passed as an int handle in the same slot where FormattedText()
            // passes 0 and OldFormattedText passes 1.
            int @as = (int)formatter.Handle;
            v = (void*)m_chunk;
            s = Module1.QP5Proc16(5314, v, @as, 0);
            if (!((nint)s != -1))
            {
                return "";
            }
            t = new System.IntPtr((void*)s);
            return Marshal.PtrToStringUni(t);
        }

        public unsafe string FormattedText()
        {
            ushort* s;
            IntPtr t;
            void* v = (void*)m_chunk;
            // Passing 0 in the formatter slot asks for default formatting.
            s = Module1.QP5Proc16(5314, v, 0, 0);
            if (!((nint)s != -1)) {
                return "";
            }
            t = new System.IntPtr((void*)s);
            return Marshal.PtrToStringUni(t);
        }

        /// <summary>
        /// This is an alternative internal formatting algorithm.
        /// All it does is print contents of SYMBOL chunks as &amp;symbol instead of the
        /// UTF-32*10 multiple character representations prefered by XML
        ///
        /// It is not recommended that you use this! It exists purely for lecacy reasons,
        /// to help any transition between QP4 and QP5. The simple presentation in previous
        /// release helped some things (XSL?) process %foo; and &amp;bar; as if the same.
        /// If your code does this it is better to use joinDTD (and say, explicitly
        /// write DTD IDs into your queries, rather than hope the char ref bundling
        /// is enough to compirmentalize domains
        /// </summary>
        /// <returns></returns>
        public unsafe string OldFormattedText()
        {
            ushort* s;
            IntPtr t;
            void* v = (void*)m_chunk;
            // Passing 1 in the formatter slot selects the legacy formatting described above.
            s = Module1.QP5Proc16(5314, v, 1, 0);
            if (!((nint)s != -1)) {
                return "";
            }
            t = new System.IntPtr((void*)s);
            return Marshal.PtrToStringUni(t);
        }

        public unsafe XmlDocument ChunkXml()
        {
            string s;
            XmlDocument t;
            ushort* v;
            IntPtr @as;
            void* by = (void*)m_chunk;
            v = Module1.QP5Proc16(5345, by, 0, 0);
            if (!((nint)v != -1))
            {
                s = "";
            }
            else
            {
                @as = new System.IntPtr((void*)v);
                s = Marshal.PtrToStringUni(@as);
            }
            if (s.Length > 0)
            {
                t = new System.Xml.XmlDocument();
                t.LoadXml(s);
                return t;
            }
            return null;
        }

        public unsafe string ChunkXmlAsString()
        {
            ushort* s;
            IntPtr t;
            void* v = (void*)m_chunk;
            s = Module1.QP5Proc16(5345, v, 0, 0);
            if (!((nint)s != -1))
            {
                return "";
            }
            t = new System.IntPtr((void*)s);
            return Marshal.PtrToStringUni(t);
        }

        /// <summary>
        /// Compares this with another chunk using collation rules for this chunk's language
        /// </summary>
        /// <param name="chunk">Chunk to be compared with</param>
        /// <param name="flags">Use collation functions</param>
        /// <returns></returns>
        public unsafe bool ComparesWithSql(Chunk chunk, SqlCompareFlag flags)
        {
            int s;
            // A null chunk argument throws NullReferenceException. Any nonzero native result is
            // treated as a match.
            if (Module1.QP5Proc16(5378, (void*)m_chunk, chunk.m_chunk, (int)flags) == 0) {
                s = 0;
            } else {
                s = 1;
            }
            return (byte)s != 0;
        }

        /// <summary>
        /// Compares this with a string using collation rules for this chunk's language
        /// </summary>
        /// <param name="text">String to be compared with</param>
        /// <param name="flags">Use collation functions</param>
        /// <returns></returns>
        public unsafe bool ComparesWithSql(string text, SqlCompareFlag flags)
        {
            ushort* s;
            IntPtr t;
            void* v = (void*)m_chunk;
            // The text is marshalled to unmanaged UTF-16 and freed right after the call. If text
            // is null, a zero pointer is passed.
            t = Marshal.StringToHGlobalUni(text);
            s = (ushort*)t.ToPointer();
            int u = Module1.QP5Proc16(5374, v, s, (int)flags);
            Marshal.FreeHGlobal(t);
            int by;
            if (u == 0) {
                by = 0;
            } else {
                by = 1;
            }
            return (byte)by != 0;
        }

		//! Used in XML exports etc
		public virtual unsafe string Text {
			get {
				ushort* s;
				IntPtr t;
				void* v = (void*)m_chunk;
				s = Module1.QP5Proc16(5321, v, 0, 0);
                if (!((nint)s != -1))
                {
                    return "";
                }
                t = new System.IntPtr((void*)s);
                return Marshal.PtrToStringUni(t);
			}
		}
		//! Arg to certain elements/processing instructions
		public unsafe string Terminator {
			get {
				ushort* s;
				IntPtr t;
				void* v = (void*)m_chunk;
				s = Module1.QP5Proc16(5332, v, 0, 0);
                if (!((nint)s != -1))
                {
                    return "";
                }
                t = new System.IntPtr((void*)s);
                return Marshal.PtrToStringUni(t);
			}
		}
		//! What Chunk type entirely represents this chunk
		public virtual unsafe ChunkTypes ChunkType {
			get {
				return (ChunkTypes)Module1.QP5Proc16(5315, (void*)m_chunk, 0, 0);
			}
		}
        //! Content of chunk
        //! Note that an END_CHUNKTYPE could have either a ELEMENT_CONTENTTYPE or a REMARK_CONTENTTYPE
        public unsafe ChunkTypes ContentType
        {
            get
            {
                return (ChunkTypes)Module1.QP5Proc16(5315, (void*)m_chunk, 0, 0);
            }
        }
        //! (Pass in to ParseXML etc). ChunkType that would be used to parse the inside of this chunk/element.
        //! Only ELEMENT_CHUNKTYPE chunks have a subtype. Calls to this function on other
        //! chunk types will return CHARDATA_CHUNKTYPE
        public virtual unsafe ChunkTypes ChunkSubtype {
			get {
				return (ChunkTypes)Module1.QP5Proc16(5326, (void*)m_chunk, 0, 0);
			}
		}
		//! Used for PI_CHUNKTYPE, ELEMENT_CHUNKTYPE and ENTITY_CHUNKTYPE
		public virtual unsafe string Name {
			get {
				ushort* s;
				IntPtr t;
				void* v = (void*)m_chunk;
				s = Module1.QP5Proc16(5333, v, 0, 0);
                if (!((nint)s != -1))
                {
                    return "";
                }
                t = new System.IntPtr((void*)s);
                return Marshal.PtrToStringUni(t);
			}
		}
		//! Language of chunk
		public unsafe Language Language {
			get {
				return (Language)Module1.QP5Proc16(5324, (void*)m_chunk, 0, 0);
			}
		}
		//! Line of chunk or -1 if not known
		public virtual unsafe int Line {
			get {
				return Module1.QP5Proc16(5341, (void*)m_chunk, 0, 0);
			}
		}
		//! Column of chunk or -1 if not known
		public virtual unsafe int Column {
			get {
				return Module1.QP5Proc16(5342, (void*)m_chunk, 0, 0);
			}
		}
		//! Offset of file the chunk is from or -1 if not known
		public virtual unsafe int Offset {
			get {
				return Module1.QP5Proc16(5343, (void*)m_chunk, 0, 0);
			}
		}
		//! Size of chunk
		public virtual unsafe int Size {
			get {
				return Module1.QP5Proc16(5344, (void*)m_chunk, 0, 0);
			}
		}
		//! List of messages associated with this chunk. Owned by this class - do not Dispose()
		public MessageList Messages {
			get {
				// Creates a new wrapper on every access, so two reads give different objects over
				// the same native messages.
				return new ChunkMessageList(this);
			}
		}
		//! How many messages associated with this chunk
		public unsafe int MessageCount {
			get {
				// Read live from native code, so the count may change after Parse.
				return Module1.QP5Proc16(5337, (void*)m_chunk, 0, 0);
			}
		}
		//! Does the message list associated with this chunk include any errors
		public unsafe bool HasErrorMessages {
			get {
				int s;
				if (Module1.QP5Proc16(5425, (void*)m_chunk, 0, 0) == 0) {
					s = 0;
				} else {
					s = 1;
				}
				return (byte)s != 0;
			}
		}
		//! Would a parse request succeed?
		//! You can check this if you are not sure of the potential validity of the chunk - typically, the chunk
		//! may be an element that was never started in which case an attempt to parse could fail
		public unsafe bool CanBeParsed {
			get {
				int s;
				if (Module1.QP5Proc16(5397, (void*)m_chunk, 0, 0) == 0) {
					s = 0;
				} else {
					s = 1;
				}
				return (byte)s != 0;
			}
		}
		//! Piece count (0 until parsed)
		public unsafe int PieceCount {
			get {
				return Module1.QP5Proc16(5331, (void*)m_chunk, 0, 0);
			}
		}
		//! Owned by this class - do not Dispose()
		public PieceList Pieces {
			get {
				// Creates a new PieceList on every access, each with its own cursor starting
				// before the first piece.
				return new PieceList(this);
			}
		}

		/// <summary>
		///  Searches a chunk for all pieces that match supplied piece with collation rules for chunk set in language
		/// </summary>
		/// <param name="piece">Pattern to search for</param>
		/// <param name="flags">Search flags</param>
		/// <returns>List iterator</returns>
        public unsafe SqlMatchingPieceList SqlMatchingPieces(Piece piece, SqlSearchFlag flags)
        {
            QP5S_PIECE* s;
            // The first match seeds the list, and a null result (no match) returns null instead of
            // an empty list. The seed piece has no parent.
            s = Module1.QP5Proc16(5377, (void*)m_chunk, piece.m_piece, (int)flags);
            if (s != null) {
                return new SqlMatchingPieceList(new Piece(s, null), this);
            }
            return null;
        }

        /// <summary>
        /// Searches a chunk for all pieces that match supplied chunk with collation rules for chunk set in language
        /// </summary>
        /// <param name="chunk">Pattern to search for</param>
        /// <param name="flags">Search flags</param>
        /// <returns>List iterator</returns>
        public unsafe SqlMatchingPieceList SqlMatchingPieces(Chunk chunk, SqlSearchFlag flags)
        {
            QP5S_PIECE* s;
            s = Module1.QP5Proc16(5376, (void*)m_chunk, chunk.m_chunk, (int)flags);
            if (s != null) {
                return new SqlMatchingPieceList(new Piece(s, null), this);
            }
            return null;
        }

        /// <summary>
        /// Searches a chunk for all pieces that match supplied string with collation rules for chunk set in language
        /// </summary>
        /// <param name="text">Pattern to search for</param>
        /// <param name="flags">Search flags</param>
        /// <returns>List iterator</returns>
        public unsafe SqlMatchingPieceList SqlMatchingPieces(string text, SqlSearchFlag flags)
        {
            int s;
            ushort* t;
            IntPtr v;
            void* @as;
            @as = (void*)m_chunk;
            v = Marshal.StringToHGlobalUni(text);
            t = (ushort*)v.ToPointer();
            // The native result is an int cast to a piece pointer, which only holds for 32-bit
            // pointers. Zero means no match and returns null.
            s = Module1.QP5Proc16(5375, @as, t, (int)flags);
            // Freed only after the native call returns, so the search can read the pattern but
            // must not keep it.
            Marshal.FreeHGlobal(v);
            if (s != 0) {
                return new SqlMatchingPieceList(new Piece((QP5S_PIECE*)s, null), this);
            }
            return null;
        }

        /// <summary>
        /// Searches a chunk for all pieces that match supplied string with collation rules for chunk set in language
        /// </summary>
        /// <param name="text">Pattern to search for</param>
        /// <param name="flags">Search flags</param>
        /// <returns>Snippet list</returns>
        public unsafe SqlMatchingSnippetList SqlMatchingSnippets(string text, SqlSearchFlag flags)
        {
            int s;
            ushort* t;
            IntPtr v;
            void* @as;
            @as = (void*)m_chunk;
            v = Marshal.StringToHGlobalUni(text);
            t = (ushort*)v.ToPointer();
            // Zero means no snippet matched, and null is returned in that case.
            s = Module1.QP5Proc16(5395, @as, t, (int)flags);
            Marshal.FreeHGlobal(v);
            if (s != 0) {
                return new SqlMatchingSnippetList(new Snippet((QP5S_SNIPPET*)s));
            }
            return null;
        }

        public unsafe PiItem SelectSingleItem(string XPathExpr)
        {
            XPathIter s = new XPathIter(XPathExpr, this);
            // Passes the first result from the iterator's handle, and passes the iterator too so
            // it stays alive for the item.
            return new PiItem(Module1.QP5Proc16(5197, (void*)s.Handle, 0, 0), s);
        }

        public PiItemList SelectItems(string XPathExpr)
        {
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

        public unsafe QP5S_CHUNK* Handle
        {
            get { return m_chunk; }
        }

        /// <summary>
        /// Only a disposing call frees the native chunk, and the null check makes a repeated
        /// Dispose do nothing. On the finalizer path only the parent reference is dropped. There is
        /// no finalizer in this class.
        /// </summary>
        protected virtual unsafe void Dispose(bool s)
        {
            if (s) {
                QP5S_CHUNK* t = m_chunk;
                if (t != null) {
                    // Frees the native chunk. Pieces from this chunk still hold raw pointers into
                    // it and must not be used afterwards.
                    Module1.QP5Proc16(5305, (void*)t, 0, 0);
                    m_chunk = null;
                }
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
