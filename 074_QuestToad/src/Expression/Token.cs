namespace Quest.Toad.Expression
{
	/// <summary>
	/// A token of an expression: its kind and text; the evaluator sets the precedence of operators
	/// and, for an opening bracket, the text of its closing bracket.
	/// </summary>
	public sealed class Token
	{
		private TokenType type;
		private readonly string value;

		public Token(TokenType type, string value)
		{
			this.type = type;
			this.value = value;
		}

		public TokenType Type
		{
			get { return type; }
		}

		public string Value
		{
			get { return value; }
		}

		public string GroupEnd { get; set; }

		public int Precedence { get; set; }

		public void SetTokenType(TokenType newType)
		{
			type = newType;
		}

		public override string ToString()
		{
			return value;
		}
	}
}
