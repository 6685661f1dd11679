/*
 * Reads and writes notes text, with a support flag and a menu caption.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlExtraNotes
	{
		string Read();
		void Write(string notes);
		string NotesDescription(ITrl trl);
		bool NotesSupported{get;}
		string NotesMenuCaption{get;}
	}
}
