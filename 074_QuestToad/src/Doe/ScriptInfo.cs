using System;
using System.Text;
using System.Xml;

namespace Quest.Toad.Doe
{
	/// <summary>
	/// What an object editor would run: the statements of each object change, and the errors
	/// that keep them from running.
	/// </summary>
	public class ScriptInfo
	{
		private readonly ScriptErrorCollection errors = new ScriptErrorCollection();
		private readonly NotificationInfoCollection notificationInfo = new NotificationInfoCollection();

		public ScriptErrorCollection Errors
		{
			get { return errors; }
		}

		public NotificationInfoCollection NotificationInfo
		{
			get { return notificationInfo; }
		}

		/// <summary>Adds the other script's object changes and errors after these.</summary>
		public void Append(ScriptInfo other)
		{
			notificationInfo.AddRange(other.NotificationInfo);
			errors.AddRange(other.Errors);
		}

		/// <summary>The statements, each ended by ";" on a line of its own.</summary>
		public override string ToString()
		{
			StringBuilder script = new StringBuilder();
			foreach (NotificationInfo info in notificationInfo)
			{
				string statement = info.CommandStatement;
				if (string.IsNullOrEmpty(statement) || statement.Trim().Length == 0)
					continue;
				statement = statement.Trim();
				script.Append(statement);
				if (!statement.EndsWith(";"))
					script.Append(';');
				script.AppendLine();
			}
			return script.ToString();
		}

		/// <summary>
		/// The object data of a change: a comment element, added to the given document or to a
		/// new one.
		/// </summary>
		public static XmlElement CreateCommentXML(XmlDocument document, string comment)
		{
			if (document == null)
				document = new XmlDocument();
			XmlElement element = document.CreateElement("Comment");
			element.InnerText = comment ?? string.Empty;
			return element;
		}

		/// <summary>Names, in a comment element, the file the change was read from.</summary>
		public static void CreateFilenameXML(XmlElement comment, string fileName)
		{
			comment.SetAttribute("FileName", fileName);
		}
	}
}
