/*
 * Wraps a PieceList so its pieces can be enumerated as IParsable; each piece is cast as it is
 * yielded, so a piece that is not IParsable throws during enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using Quest.QP5;

namespace Quest.Toad.Parser
{
	/// <summary>
	/// Read-only view of a chunk's pieces as IParsable.
	/// </summary>
	public class ParserPieceList : IEnumerable<IParsable>
	{
		private readonly PieceList pieceList;

		public ParserPieceList(PieceList pieceList)
		{
			this.pieceList = pieceList;
		}

		public IEnumerator<IParsable> GetEnumerator()
		{
			foreach (object piece in pieceList)
			{
				yield return (IParsable)piece;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
