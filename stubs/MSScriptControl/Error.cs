// Stand-in for the Microsoft Script Control's Error object: the last script error.
namespace MSScriptControl
{
	public class Error
	{
		public int Number { get; set; }
		public string Source { get; set; }
		public string Description { get; set; }
		public int Line { get; set; }
		public string Text { get; set; }
	}
}
