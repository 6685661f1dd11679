using Quest.Toad.Editor.Indicators;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// Marks the text of a navigator node (a statement or block) in the editor.
	/// </summary>
	public class NavigatorIndicator : CommonIndicator
	{
		new public static string NameKey = "NavigatorIndicator";

		public NavigatorIndicator()
			: base(NameKey)
		{
		}

		public NavigatorIndicator(string name)
			: base(name)
		{
		}

		public override string LayerKey
		{
			get { return NameKey; }
		}
	}
}
