namespace Quest.Toad.Debugger
{
	/// <summary>
	/// An expression watched while debugging, in the context (locals, parameters, globals or all)
	/// and call stack level it is evaluated in (-1: the current one).
	/// </summary>
	public class Watch
	{
		private string name;
		private readonly ContextType contextType;

		public Watch(string name)
			: this(ContextType.Automatic, -1, name)
		{
		}

		public Watch(ContextType contextType, string name)
			: this(contextType, -1, name)
		{
		}

		public Watch(ContextType contextType, int contextLevel, string name)
		{
			this.contextType = contextType;
			this.ContextLevel = contextLevel;
			this.name = name;
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public ContextType ContextType
		{
			get { return contextType; }
		}

		public int ContextLevel { get; set; }

		/// <summary>Whether identifiers in the expression are resolved through the debugger.</summary>
		public bool EvaluateIdentifiers { get; set; }

		/// <summary>Whether the watch is in the debugger's watch list.</summary>
		public bool Added { get; set; }

		public object Tag { get; set; }

		public override string ToString()
		{
			return name;
		}
	}
}
