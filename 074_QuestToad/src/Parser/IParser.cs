/*
 * A parser that splits text into chunks and reports its language.
 */
using System.Collections.Generic;

namespace Quest.Toad.Parser
{
	public interface IParser
	{
		IEnumerable<IParserChunk> Chunks(string text);
		string Language {get;}
	}
}
