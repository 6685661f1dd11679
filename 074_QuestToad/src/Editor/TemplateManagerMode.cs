namespace Quest.Toad.Editor
{
	/// <summary>What the user's file of a TemplateManager holds.</summary>
	public enum TemplateManagerMode
	{
		/// <summary>Only the user's additions, read over the shipped templates.</summary>
		Merge,
		/// <summary>The whole set of templates, read in place of the shipped ones.</summary>
		Copy
	}
}
