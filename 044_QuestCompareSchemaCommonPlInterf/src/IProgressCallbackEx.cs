using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
	/// <summary>
	/// Summary description for IProgressCallbackEx.
	/// </summary>
	public interface IProgressCallbackEx : IProgressCallback
	{
		// Sets main text
		void SetMainText(string text);
		// Sets text in red
		void SetErrorText(string text);
		// Sets image index (index in image list)
		void SetIconId(int nIconId);
	}

}
