using System;

namespace Quest.JobManagement.Events
{
	/// <summary>
	/// Event Agrs for change scheduler mode from script to form.
	/// </summary>
	public class ScriptEventArgs : EventArgs
	{
		/// <summary>
		/// Action is set only through the constructor or the setter; Script stays null until
		/// assigned.
		/// </summary>
		private ScriptAction m_action;
		private string m_script;

		/// <summary>
		/// Constructor for ScriptEditor
		/// </summary>
		/// <param name="Action">Action that is done in ScriptEditor.</param>
		public ScriptEventArgs(ScriptAction Action)
		{
			m_action = Action;
		}
		/// <summary>
		/// Gets/Sets action, that occurred.
		/// </summary>
		public ScriptAction Action
		{
 			get { return m_action; }
			set { m_action = value; }
		}

		/// <summary>
		/// Gets/Sets script of control.
		/// </summary>
		public string Script
		{
			get { return m_script; }
			set { m_script = value; }
		}
	}
}
