namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// What an editor line holds when it is part of a difference: the difference's number and
	/// its mask (the kind of change and the block flags).
	/// </summary>
	internal sealed class DiffData
	{
		public readonly int diffIndex;
		public readonly int differenceMaskt;

		public DiffData(int diffIndex, int differenceMaskt)
		{
			this.diffIndex = diffIndex;
			this.differenceMaskt = differenceMaskt;
		}
	}
}
