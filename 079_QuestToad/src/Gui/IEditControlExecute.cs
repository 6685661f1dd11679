/*
 * Edit controls that implement this can execute, given a file name.
 */
namespace Quest.Toad.Gui
{
    public interface IEditControlExecute
	{
		void DoExecute(string filename);
	}
}
