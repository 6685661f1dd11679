/*
 * Extends the server contract with credential settings, task creation and loading a task from a
 * file. It also defines a list of such servers that can Save and Load itself.
 */
namespace Quest.JobManagement
{
	using System;
	using System.Collections.Generic;
    using System.Windows.Forms;
	public interface ISTServer:IServer
	{
		bool IsSavePwd {get; set;}
		bool UseCurrentCrd {get; set;}
		string Domain {get;set;}

		/// <summary>
		/// The four CreateTask overloads take the schedule either from an editor Control or from
		/// one start DateTime. Each comes with and without an explicit domain, user and password.
		/// </summary>
		void CreateTask(string taskName, Control schedEditor, string strCmd, string parameters, string workDir, string domain, string user, string password);
		void CreateTask(string taskName, Control schedEditor, string strCmd, string parameters, string workDir);
		void CreateTask(string taskName, DateTime startDateTime, string strCmd, string parameters, string workDir, string domain, string user, string password);
		void CreateTask(string taskName, DateTime startDateTime, string strCmd, string parameters, string workDir);
		bool CallCreateJobForm(string taskName, string strCmd, string parameters, string workDir);
		bool CallCreateJobForm(string taskName, string strCmd, string parameters, string workDir, DateTime date);
		Control GetSchedulerEditorControl();
		IRecurrenceScheduler GetRecurrenceScheduler();
		/// <summary>
		/// Builds an ISTJob from the file at the given path.
		/// </summary>
		ISTJob GetTaskFromFile(string strPath);
	}

	public interface ISTServerCol : IList<ISTServer>
	{
		System.Collections.IList List{get;}
		ISTServer this[string strName]{get;}
		void Save();
		void Load();
	}
}
