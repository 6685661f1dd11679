/*
 * Exposes a QP5 MessageList as a typed sequence of IParserMessage by wrapping its untyped
 * enumerator. Count is read straight from the underlying list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Quest.QP5;

namespace Quest.Toad.Parser
{
	public class ChunkMessageList : IEnumerable<IParserMessage>
	{
		private readonly MessageList messageList;

		public ChunkMessageList(MessageList messageList)
		{
			this.messageList = messageList;
		}

		public IEnumerator<IParserMessage> GetEnumerator()
		{
			return new ChunkMessageListEnumerator(messageList.GetEnumerator());
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public int Count
		{
			get { return messageList.Count; }
		}

		private class ChunkMessageListEnumerator : IEnumerator<IParserMessage>
		{
			private readonly IEnumerator messageEnumerator;

			public ChunkMessageListEnumerator(IEnumerator messageEnumerator)
			{
				this.messageEnumerator = messageEnumerator;
			}

			public void Dispose()
			{
				// A non-generic IEnumerator need not be disposable, so Dispose is passed on only
				// when the wrapped enumerator implements IDisposable.
				if (messageEnumerator is IDisposable)
					((IDisposable)messageEnumerator).Dispose();
			}

			public bool MoveNext()
			{
				return messageEnumerator.MoveNext();
			}

			public void Reset()
			{
				 messageEnumerator.Reset();
			}

			public IParserMessage Current
			{
				// Each read of Current builds a new ChunkMessage around the current element, so
				// two reads give two distinct wrapper objects. An element that is not a
				// QP5.Message makes the cast throw.
				get { return new ChunkMessage((QP5.Message)messageEnumerator.Current); }
			}

			object IEnumerator.Current
			{
				get { return new ChunkMessage((QP5.Message)messageEnumerator.Current); }
			}
		}
	}
}
