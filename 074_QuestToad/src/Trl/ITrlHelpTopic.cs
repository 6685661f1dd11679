/*
 * Names the help topic and the help file for an item.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlHelpTopic
	{
		string HelpTopic {get;}
		string HelpFile {get;}
	}

}
