namespace Quest.Toad.Gui.Confirmations
{
	/// <summary>
	/// Parameter of type help for MessageDialog or Confirmations system
	/// HelpFile is taken from Toad help file, should be defined globaly
	/// </summary>
	public class ConfHelp: ConfParam
	{
		private string helpTopic;
		private string helpFile;

		public string HelpFile { get { return helpFile; } }
		public string HelpTopic { get { return helpTopic; } }

		/// <summary>
		/// Takes default Toad help file
		/// </summary>
		/// <param name="helpTopic">help topic</param>
		public ConfHelp(string helpTopic)
		{
			// The help file stays null here, meaning the default help file is used.
			this.helpTopic=helpTopic;
		}

		/// <summary>
		/// Allows usage of other help file
		/// </summary>
		/// <param name="helpTopic">help topic</param>
		/// <param name="helpFile">help file</param>
		public ConfHelp(string helpTopic, string helpFile)
		{
			this.helpTopic=helpTopic;
			this.helpFile=helpFile;
		}
	}
}
