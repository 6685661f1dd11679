namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// Images of the select all / none / invert buttons of the object list editors; the image list
	/// holds none for them, so the buttons show their tool tips only (-1: no image).
	/// </summary>
	public enum ImageName
	{
		SelectAll = -1,
		SelectNone = -1,
		InvertSelection = -1
	}
}
