namespace Quest.Toad.Images.Enums
{
	/// <summary>Indexes of the MySQL glyphs in the global image list (its image names carry them).</summary>
	public enum ObjectType
	{
		MySQL_Server = 621,
		MySQL_Overlay = 532
	}
}
