using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Text conversions of the saved query document: SQL is kept encoded inside its CDATA section,
	/// and object locations are keys of the persistent cache.
	/// </summary>
	internal static class StringExtensions
	{
		public static string Encode(this string text)
		{
			return TrlParser.Encode(text);
		}

		public static string Decode(this string text)
		{
			return TrlParser.Decode(text);
		}

		public static string PrepareForSelectParameter(this string location)
		{
			return Global.PrepareForSelectParameter(location);
		}
	}
}
