namespace Quest.Toad.Db
{
	/// <summary>The images output messages are shown with, by kind (indexes in the global image list).</summary>
	public static class ToadErrorCode
	{
		public const int DatabaseError = 330;
	}
}
