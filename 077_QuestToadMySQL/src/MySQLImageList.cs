namespace Quest.Toad.MySQL
{
	/// <summary>
	/// Images of MySQL tables by storage engine (indexes in the global image list; MyISAM, the
	/// default engine, has the plain table image).
	/// </summary>
	internal static class MySQLImageList
	{
		public const int MyISAM = 111;
		public const int InnoDB = 446;
		public const int Merge = 462;
		public const int BDB = 418;
		public const int Falcon = 855;
		public const int Heap = 454;
		public const int ISAM = 491;
		public const int Memory = 492;
		public const int NDB = 693;
		public const int ARCHIVE = 523;
	}
}
