using System;
using Quest.Toad.Util;

namespace Quest.Toad.Expression
{
	/// <summary>
	/// An expression could not be evaluated; with a tokenizer, the message tells where.
	/// </summary>
	[Serializable]
	public class EvaluationException : Exception
	{
		public EvaluationException(string message)
			: base(message)
		{
		}

		public EvaluationException(ITokenizer tokenizer, string message)
			: base(Position(tokenizer, message))
		{
		}

		public EvaluationException(ITokenizer tokenizer, Exception innerException)
			: base(Position(tokenizer, innerException.Message), innerException)
		{
		}

		private static string Position(ITokenizer tokenizer, string message)
		{
			return Global.GetString(typeof(EvaluationException), "{0} (line {1}, column {2})", message, tokenizer.Line, tokenizer.Column);
		}
	}
}
