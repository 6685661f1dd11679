namespace Quest.Toad.Presentation
{
	/// <summary>
	/// Kinds of view that ViewFactory.CreateView makes.
	/// </summary>
	public enum ViewTypes
	{
		TrlShow,
		FilterEditor
	}
}
