namespace Quest.Toad.Editor
{
	/// <summary>
	/// A statement of the editor text: its offsets (unset: -1) and its text.
	/// </summary>
	public sealed class Statement
	{
		public int StartOffset = -1;
		public int EndOffset = -1;
		public string Text;
	}
}
