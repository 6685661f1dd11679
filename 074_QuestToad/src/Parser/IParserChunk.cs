/*
 * A parseable, disposable piece of text that can be parsed and that exposes its pieces, messages,
 * errors, terminator and formatted text.
 */
using System;
using System.Collections.Generic;

namespace Quest.Toad.Parser
{
	public interface IParserChunk : Quest.QP5.IParsable, IDisposable
	{
		int PieceCount {get;}
		IEnumerable<Quest.QP5.IParsable> Pieces {get;}
		bool CanBeParsed {get;}
		bool Parse();
		IEnumerable<IParserMessage> Messages {get;}
		int MessageCount {get;}
		bool HasErrorMessages {get;}
		string Terminator {get;}
		string FormattedText();
	}

}
