namespace Quest.Toad.Trl
{
	/// <summary>
	/// Returns a TrlCollection of items for the VC list.
	/// </summary>
	public interface ITrlVCObjectEnum
	{
		TrlCollection GetVCListTrls();
	}
}
