/*
 * Wraps message records from qp5.dll in managed objects. Every getter passes a numeric selector
 * and the raw message pointer to NativeMethods.QP5Proc16, then turns the result into a string,
 * enum, integer or XmlDocument. The three list classes each act as their own enumerator. Each one
 * gets the first message from its parent's handle, then walks the native chain one successor at a
 * time and wraps each pointer in a new Message. Dispose here only clears managed references and
 * never releases anything native.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Collections;




namespace Quest.QP5
{
	/// <summary>
	/// Holds a native message pointer and the list that produced it. Each property queries the
	/// native side again on every read, so nothing is cached.
	/// </summary>
	public class Message : IDisposable
	{
		unsafe private QP5S_MESSAGE* m_message;
		private MessageList m_parent;

		/// <summary>
		/// The shown callers are the list MoveNext methods, and they only pass a nonzero pointer;
		/// the pointer is stored without any check.
		/// </summary>
		unsafe internal Message(QP5S_MESSAGE* message, MessageList parent)
		{
			m_message = message;
			m_parent = parent;
		}

		unsafe public QP5S_MESSAGE* Handle {
		    get {
			return m_message;
		    }
		}

		unsafe public string Text {
		    get {
			void* intPtr = m_message;
			IntPtr textPtr = new IntPtr((void*)NativeMethods.QP5Proc16(5402, intPtr, 0, 0));
			// A result of -1 means no text and becomes an empty string. Any other value, zero
			// included, goes to PtrToStringUni, which reads a null-terminated UTF-16 string and
			// returns null for IntPtr.Zero.
			if( !(textPtr != new IntPtr(-1)) )
			{
				return "";
			}
			return Marshal.PtrToStringUni(textPtr);
		    }
		}


		unsafe public string TextOneLine {
		    get {
			void* intPtr = m_message;
			IntPtr textPtr = new IntPtr((void*)NativeMethods.QP5Proc16(5412, intPtr, 0, 0));
			if( !(textPtr != new IntPtr(-1)) )
			{
				return "";
			}
			return Marshal.PtrToStringUni(textPtr);
		    }
		}


		unsafe public Severity Severity {
		    get {
			QP5S_MESSAGE* messasge = m_message;
			int tmp = NativeMethods.QP5Proc16(5415, messasge, 0, 0);
			// The cast does no range check, so a native value outside the defined Severity members
			// comes back as an unnamed enum value.
			return ((Severity) tmp);
		    }
		}


		unsafe public MessageType Type {
		    get {
			QP5S_MESSAGE* messasge = m_message;
			int tmp = NativeMethods.QP5Proc16(5421, messasge, 0, 0);
			return ((MessageType) tmp);
		    }
		}

		/// <summary>
		/// The position getters return the native integer unchanged, with none of the -1 handling
		/// the string getters use.
		/// </summary>
		unsafe public int Line {
		    get {
			return NativeMethods.QP5Proc16(5403, m_message, 0, 0);
		    }
		}

		unsafe public int Column {
		    get {
			return NativeMethods.QP5Proc16(5404, m_message, 0, 0);
		    }
		}

		unsafe public int Offset {
		    get {
			return NativeMethods.QP5Proc16(5405, m_message, 0, 0);
		    }
		}

		unsafe public int EndingLine {
		    get {
			return NativeMethods.QP5Proc16(5422, m_message, 0, 0);
		    }
		}

		unsafe public int EndingColumn {
		    get {
			return NativeMethods.QP5Proc16(5423, m_message, 0, 0);
		    }
		}

		unsafe public int EndingOffset {
		    get {
			return NativeMethods.QP5Proc16(5424, m_message, 0, 0);
		    }
		}

		unsafe public string Token {
		    get {
			void* intPtr = m_message;
			IntPtr textPtr = new IntPtr((void*)NativeMethods.QP5Proc16(5416, intPtr, 0, 0));
			if( !(textPtr != new IntPtr(-1)) )
			{
				return "";
			}
			return Marshal.PtrToStringUni(textPtr);
		    }
		}

		unsafe public string ExpectedTokens {
		    get {
			void* intPtr = m_message;
			IntPtr textPtr = new IntPtr((void*)NativeMethods.QP5Proc16(5413, intPtr, 0, 0));
			if( !(textPtr != new IntPtr(-1)) )
			{
				return "";
			}
			return Marshal.PtrToStringUni(textPtr);
		    }
		}

		/// <summary>
		/// Uses the same selector as ExpectedTokensXmlAsString and parses the result. An empty or
		/// -1 result gives an empty XmlDocument with no DocumentElement, and malformed text makes
		/// LoadXml throw XmlException.
		/// </summary>
		unsafe public XmlDocument ExpectedTokensXml()
		{
			void* intPtr = m_message;
			IntPtr textPtr = new IntPtr((void*)NativeMethods.QP5Proc16(5414, intPtr, 0, 0));
			string tokensXmlString = (textPtr == new IntPtr(-1) ? "" : Marshal.PtrToStringUni(textPtr));
			XmlDocument xdoc = new System.Xml.XmlDocument();
			// With no resolver, the parser does not fetch external DTDs or entities that the
			// returned text refers to.
			xdoc.XmlResolver = null;
			if (tokensXmlString.Length > 0) 
				xdoc.LoadXml(tokensXmlString);
			return xdoc;
		}

		unsafe public string ExpectedTokensXmlAsString()
		{
			void* intPtr = m_message;
			IntPtr textPtr = new IntPtr((void*)NativeMethods.QP5Proc16(5414, intPtr, 0, 0));
			if( !(textPtr != new IntPtr(-1)) )
			{
				return "";
			}
			return Marshal.PtrToStringUni(textPtr);
		}


		// Protected implementation of Dispose pattern.
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Both branches only clear the parent reference and leave the native message pointer
			// alone.
			if (disposing) {
				// Free your own state (managed objects).

				m_parent = null;
			} else {
				// Set large fields to null.
				m_parent = null;
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Enumerates a chunk's messages. The list is also its own enumerator, so every loop over the
	/// same instance shares one cursor.
	/// </summary>
	public class ChunkMessageList : MessageList, IDisposable
	{
		private Chunk m_parent;
		private Message m_currentMessage;

		private void ___dtor_Quest_QP5_ChunkMessageList()
		{
			m_parent = null;
			m_currentMessage = null;
		}

		internal ChunkMessageList(Chunk parent)
		{
			m_parent = parent;
			m_currentMessage = null;
		}

		/// <summary>
		/// Returns this, so a second foreach continues from the shared cursor unless Reset is
		/// called first.
		/// </summary>
		public virtual IEnumerator GetEnumerator()
		{
			return this;
		}

		/// <summary>
		/// Null before the first MoveNext and after Reset.
		/// </summary>
		public virtual object Current {
		    get {
			return m_currentMessage;
		    }
		}

		/// <summary>
		/// Reads the count from the parent, so it does not depend on where the cursor is.
		/// </summary>
		public virtual int Count {
		    get {
			return m_parent.MessageCount;
		    }
		}

		/// <summary>
		/// Clearing the cursor makes the next MoveNext fetch the first message from the parent
		/// again.
		/// </summary>
		public virtual void Reset()
		{
			m_currentMessage = null;

		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public virtual bool MoveNext()
		{
			// With no current message, the parent-level selector fetches the first message;
			// otherwise the current message's pointer is asked for its successor. A zero result
			// makes MoveNext return false, Current keeps the last message, and a later call
			// repeats the same successor query.
			int p = (m_currentMessage == null ? NativeMethods.QP5Proc16(5308, m_parent.Handle, 0, 0) : NativeMethods.QP5Proc16(5401, m_currentMessage.Handle, 0, 0));
			if (p != 0) {
				// Each step allocates a new Message, and earlier wrappers are neither reused nor
				// disposed.
				m_currentMessage = new Message((QP5S_MESSAGE*)p, this);
				return true;
			} else {
				return false;
			}

		}

		// Protected implementation of Dispose pattern.
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Both branches only drop references, and nothing native is released.
			if (disposing) {
				// Free your own state (managed objects).

				m_parent = null;
				m_currentMessage = null;
			} else {
				// Set large fields to null.
				___dtor_Quest_QP5_ChunkMessageList();
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Same cursor logic as ChunkMessageList, but the first message comes from an XPathIter handle
	/// through its own selector.
	/// </summary>
	public class XPathIterMessageList : MessageList, IDisposable
	{
		private XPathIter m_parent;
		private Message m_currentMessage;

		private void ___dtor_Quest_QP5_XPathIterMessageList()
		{
			m_parent = null;
			m_currentMessage = null;
		}

		internal XPathIterMessageList(XPathIter parent)
		{
			m_parent = parent;
			m_currentMessage = null;
		}

		public virtual IEnumerator GetEnumerator()
		{
			return this;
		}

		public virtual object Current {
		    get {
			return m_currentMessage;
		    }
		}

		public virtual int Count {
		    get {
			return m_parent.MessageCount;
		    }
		}

		public virtual void Reset()
		{
			m_currentMessage = null;

		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public virtual bool MoveNext()
		{
			// Only the selector for the first message differs from the chunk list; advancing uses
			// the same successor selector on the message.
			int p = (m_currentMessage == null ? NativeMethods.QP5Proc16(5207, m_parent.Handle, 0, 0) : NativeMethods.QP5Proc16(5401, m_currentMessage.Handle, 0, 0));
			if (p != 0) {
				m_currentMessage = new Message((QP5S_MESSAGE*)p, this);
				return true;
			} else {
				return false;
			}

		}

		// Protected implementation of Dispose pattern.
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing) {
				// Free your own state (managed objects).

				m_parent = null;
				m_currentMessage = null;
			} else {
				// Set large fields to null.
				___dtor_Quest_QP5_XPathIterMessageList();
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}



	/// <summary>
	/// Same cursor logic again, with an XPathObj as the parent.
	/// </summary>
	public class XPathObjMessageList : MessageList, IDisposable
	{
		private XPathObj m_parent;
		private Message m_currentMessage;

		private void ___dtor_Quest_QP5_XPathObjMessageList()
		{
			m_parent = null;
			m_currentMessage = null;
		}

		internal XPathObjMessageList(XPathObj parent)
		{
			m_parent = parent;
			m_currentMessage = null;
		}

		public virtual IEnumerator GetEnumerator()
		{
			return this;
		}

		public virtual object Current {
		    get {
			return m_currentMessage;
		    }
		}

		public virtual int Count {
		    get {
			return m_parent.MessageCount;
		    }
		}

		public virtual void Reset()
		{
			m_currentMessage = null;

		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public virtual bool MoveNext()
		{
			// Takes the first message from the XPathObj handle; the successor call is the same one
			// the other lists use.
			int p = (m_currentMessage == null ? NativeMethods.QP5Proc16(5902, m_parent.Handle, 0, 0) : NativeMethods.QP5Proc16(5401, m_currentMessage.Handle, 0, 0));
			if (p != 0) {
				m_currentMessage = new Message((QP5S_MESSAGE*)p, this);
				return true;
			} else {
				return false;
			}

		}

		// Protected implementation of Dispose pattern.
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// As in the other lists, disposal leaves the native chain alone and only clears the
			// parent and the cursor.
			if (disposing) {
				// Free your own state (managed objects).

				m_parent = null;
				m_currentMessage = null;
			} else {
				// Set large fields to null.
				___dtor_Quest_QP5_XPathObjMessageList();
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}


}
