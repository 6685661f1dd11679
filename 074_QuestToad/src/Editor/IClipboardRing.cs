namespace Quest.Toad.Editor
{
	/// <summary>
	/// A control that can paste the texts of the clipboard ring in turn.
	/// </summary>
	public interface IClipboardRing
	{
		bool CanCycleClipboardRing { get; }

		void DoCycleClipboardRing();

		void DoCycleClipboardRingReverse();
	}
}
