/*
 * Holds one help entry as three strings (link, file name and description), filled by the
 * constructor through the property setters and changeable afterwards.
 */
namespace Quest.Compare.General.UI.Help
{
	public class HelpItem
	{
		private string m_HTMLLink;
		public string HTMLLink
		{
			get {return m_HTMLLink;}
			set
			{
				if (m_HTMLLink != value)
					m_HTMLLink = value;
			}
		}
	
		private string m_FileName;
		public string FileName
		{
			get { return m_FileName;}
			set
			{
				if (m_FileName != value)
					m_FileName = value;
			}
		}

		private string m_Description;
		public string Description
		{
			get { return m_Description;}
			set
			{
				if (m_Description != value)
					m_Description = value;
			}
		}

		/// <summary>
		/// Null arguments are stored as given; nothing is checked.
		/// </summary>
		public HelpItem(string link, string file, string description)
		{
			HTMLLink = link;
			FileName = file;
			Description = description;
		}
	}
}
