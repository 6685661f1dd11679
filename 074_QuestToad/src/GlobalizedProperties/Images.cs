namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// Images of Global.ImageList that the property grid shows: Filters on the filter tab (the
	/// filter image of Filter.ToadImages).
	/// </summary>
	public enum Images
	{
		Filters = 139
	}
}
