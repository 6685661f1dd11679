using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Editor.Indicators;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Marks text that acts as a link; LinkObject is what the link leads to.
	/// </summary>
	public class LinkIndicator : HighlightingStyleSpanIndicator, IIndicatorKey
	{
		new public static string NameKey = "LinkIndicator";

		private readonly object linkObject;

		public LinkIndicator(HighlightingStyle style, object linkObject)
			: base(NameKey, style)
		{
			this.linkObject = linkObject;
		}

		public object LinkObject
		{
			get { return linkObject; }
		}

		public string LayerKey
		{
			get { return NameKey; }
		}
	}
}
