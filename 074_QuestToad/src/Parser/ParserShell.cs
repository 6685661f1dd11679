using System.Collections.Generic;
using Quest.QP5;

namespace Quest.Toad.Parser
{
	/// <summary>
	/// An IParser over a QP5 shell: the text is split into the shell's chunks. Without a
	/// connection, CreateParser gives a parser of the default language.
	/// </summary>
	public class ParserShell : IParser
	{
		private static bool systemMessageSet;
		private readonly Shell shell;

		public ParserShell(Shell shell)
		{
			this.shell = shell;
		}

		/// <summary>The language of the parser used where no connection gives one.</summary>
		public static Quest.QP5.Language QP5DefaultLanguage
		{
			get { return Quest.QP5.Language.MySQL; }
		}

		/// <summary>A parser of the default language.</summary>
		public static IParser CreateParser
		{
			get
			{
				Shell.Init(0);
				SetQp5SystemMessage();
				return new ParserShell(new Shell(QP5DefaultLanguage));
			}
		}

		/// <summary>Tells the engine, once, that its messages are for this product.</summary>
		public static void SetQp5SystemMessage()
		{
			if (systemMessageSet)
			{
				return;
			}
			systemMessageSet = true;
			new Shell(QP5DefaultLanguage).SetProductExtensions(ProductExtensions.Toad);
		}

		/// <summary>The text's statements; none for a text without any (the shell gives no list then).</summary>
		public IEnumerable<IParserChunk> Chunks(string text)
		{
			ChunkList chunks = shell.Chunks(text);
			if (chunks == null)
			{
				yield break;
			}
			foreach (Chunk chunk in chunks)
			{
				yield return new ParserChunk(chunk);
			}
		}

		public string Language
		{
			get { return shell.Language.ToString(); }
		}
	}
}
