/*
 * Adapts a Chunk to the IParserChunk interface by forwarding each property and method to the
 * wrapped instance. Pieces and Messages build new wrapper lists around the chunk's collections on
 * every read, and Dispose releases the wrapped chunk itself.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32.SafeHandles;
using Quest.QP5;

namespace Quest.Toad.Parser
{
	#pragma warning disable 1591

	public class ParserChunk : IParserChunk
	{
		/// <summary>
		/// Set once in the constructor without a check, so a null chunk only fails when a member is
		/// first used.
		/// </summary>
		private readonly Chunk chunk;

		public ParserChunk(Chunk chunk)
		{
			this.chunk = chunk;
		}

		#region IParserChunk Members

		public Chunk Chunk { get { return chunk; } }

		public System.Xml.XmlDocument ParseInfo(ParseInfoFlag info)
		{
			return chunk.ParseInfo(info);
		}

		public string ParseInfoAsString(ParseInfoFlag info)
		{
			return chunk.ParseInfoAsString(info);
		}

		public bool WriteParseInfoIntoHandle( ParseInfoFlag flags, SafeFileHandle file_handle )
		{
			return chunk.WriteParseInfoIntoHandle(flags, file_handle);
		}

		public int Size { get { return chunk.Size; } }

		public int Offset { get { return chunk.Offset; } }

		public int Column { get { return chunk.Column; } }

		public int Line { get { return chunk.Line; } }

		public ChunkTypes ChunkSubtype { get { return chunk.ChunkSubtype; } }

		public ChunkTypes ChunkType { get { return chunk.ChunkType; } }

		public string Name { get { return chunk.Name; } }

		public string Text { get { return chunk.Text; } }

		public int PieceCount { get { return chunk.PieceCount; } }

		public IEnumerable<IParsable> Pieces {
			get {
				// A fresh wrapper is built on each read to expose the chunk's pieces as IParsable.
				return new ParserPieceList(chunk.Pieces);
			}
		}
		
		public bool CanBeParsed
		{
			get { return chunk.CanBeParsed; }
		}

		public bool Parse()
		{
			return chunk.Parse();
		}

		public IEnumerable<IParserMessage> Messages {
			get {
				// Same pattern as Pieces: a new ChunkMessageList around the chunk's messages on
				// every read.
				return	new ChunkMessageList(chunk.Messages);
			}
		}

		public int MessageCount { get { return chunk.MessageCount; } }

		public bool HasErrorMessages { get { return chunk.HasErrorMessages; } }

		public string Terminator { get { return chunk.Terminator; } }

		public string FormattedText()
		{
			return chunk.FormattedText();
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			// This wrapper owns the chunk, so the chunk is unusable through any reference after
			// this call.
			chunk.Dispose();
		}
		#endregion
	}
}
