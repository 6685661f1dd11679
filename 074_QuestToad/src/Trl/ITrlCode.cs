/*
 * A code item that exposes its language and server text and checks for debug information.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlCode
	{
		string Language{get;}
		bool CanDebugInformation();
		string TextFromServer{get;}
	}
}
