/*
 * Loads one SQL Server Agent job from msdb into in-memory lists of steps, schedules, alerts,
 * owners, operators and history, lets the editing methods change those lists, and turns the result
 * back into a single T-SQL batch. ReadJobProperties, or ReadNewJobProperties for a blank job, must
 * run first, because they create the step, schedule and alert lists and the Save* hashtables that
 * every later call depends on. Editing methods such as RemoveStep, MoveStep, ChangeStepOptins and
 * RemoveSchedule keep step numbers, jump targets, the start step and their display labels
 * consistent, and record removals in the Save* tables. GenerateScript reads all of this state and
 * wraps every change in one transaction with a rollback path, SaveChanges runs that batch, and
 * FindWarnings checks the step graph for unreachable steps and cycles. Long operations report
 * progress through the ProgressBarMoving event.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.Common.Sys;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL
{
	/// <summary>
	/// Summary description for JobPropertiesPL.
	/// </summary>
	public class JobPropertiesPL
	{
		#region Properties

		private string	m_ServerFullName;
		private int		m_ServerVersion;
		string			m_ServerTrueName;
		string			m_Name;
		/// <summary>
		/// Holds the job name as last read. ReadJobProperties sets it equal to m_Name.
		/// </summary>
		string			m_OldName = string.Empty;
		string			m_Owner;
		string			m_Discr;
		string			m_Sourse;
		string			m_Created;
		string			m_LastMod;
		/// <summary>
		/// The last run is kept as the integer date and time pair from sp_help_job columns 19 and
		/// 20. A date of 0 makes LastEx return the "None" resource text instead of a converted
		/// date.
		/// </summary>
		int				m_LastExDate;
		int				m_LastExTime;
		string			m_Category;
		string[]		m_Categories;
		bool			m_Enabled;
		string[]		m_WhenJob;
		ArrayList		m_OwnersArray = null;
		CategoryForJob	m_Cat = null;
		/// <summary>
		/// Holds one CategoryForJob per job on the server, refilled on every read.
		/// GetJobsInCategory searches this list.
		/// </summary>
		ArrayList		m_JobsAndCat = null;
		string			m_jobID;
		StepForJob		m_curStep = null;
		/// <summary>
		/// Holds StepForJob entries. The editing methods keep each Number equal to its 1-based
		/// position, so code throughout this class finds a step by number through m_Steps[number -
		/// 1], and each step's LinkToStep.ID is kept equal to its Number.
		/// </summary>
		ArrayList		m_Steps = null;
		/// <summary>
		/// Display label of the start step in the form "[id]: name". It is rebuilt whenever the
		/// start ID or the start step's name changes.
		/// </summary>
		string m_StartStep;
		/// <summary>
		/// 1-based number of the start step, or 0 when the job has no steps.
		/// </summary>
		int				m_StartStepID;
		ArrayList		m_ForStepArray = null;
		/// <summary>
		/// Holds id and name pairs for the steps. On read it is handed to each JobStep as an array,
		/// and RefreshStepInfo and AddNewToStepInfo rebuild or shift it.
		/// </summary>
		ArrayList		m_JobStepInfo = null;
		/// <summary>
		/// Comma-separated IDs of steps whose JobStep reported SpecifiedDatabaseNotFound during the
		/// last read, for example "2, 5". It stays empty when no step is affected.
		/// </summary>
		string			m_Chsteps_names = String.Empty;
		/// <summary>
		/// This field, m_RemServers, m_SubSys and m_UsrList are set through their properties and
		/// passed unchanged to every JobStep built during a read. ReadNewJobProperties sets all
		/// four to null.
		/// </summary>
		string[]		m_Stepdatabases;
		string[]		m_RemServers;
		ArrayList		m_SubSys;
		Hashtable		m_UsrList;
		/// <summary>
		/// Start step ID as it was read from the server. GenerateScript compares it with
		/// m_StartStepID to decide whether to emit a start-step update.
		/// </summary>
		int				m_oldStartSId;
		/// <summary>
		/// Becomes false when Connect fails, so that DisConnect in the catch blocks does not try to
		/// close a connection that never opened.
		/// </summary>
		bool			m_ConnOK = true;
		string			m_oldOwner;
		/// <summary>
		/// Each schedule's LinkToSchedule.indexInArray is kept equal to its index in this list by
		/// RemoveSchedule and ChangeScheduleOptions.
		/// </summary>
		System.Collections.Generic.List<ScheduleForJob> m_ScheduleArray = null;
		ScheduleForJob	m_Schedule = null;
		AlertForJob		m_Alert = null;
		ArrayList		m_AlertsArray = null;
		ArrayList		m_OperatorsNames = null;

		string		m_EmailString;
		string		m_PageString;
		string		m_NetString;
		string		m_LogString;
		string		m_DelJobString;

		string		m_EMailOperatorNme;
		string		m_NetOperatorName;
		string		m_PageOperatorName;

		string		m_JobPath;
		string		m_ServerName;

		HistoryForJob	m_JobHistory = null;
		ArrayList		m_HistoryArray = null;

		/// <summary>
		/// Pending notification edits, keyed as GenerateScript reads them: "L" event log level, "D"
		/// delete level, "EO"/"EA" email operator and level, "NO"/"NA" net send operator and level,
		/// and "PO"/"PA" pager operator and level. Level values are m_WhenJob labels, which
		/// ActionToInt turns into numbers.
		/// </summary>
		Hashtable	m_SaveNotification = null;
		Hashtable	m_SaveAlerts = null;
		/// <summary>
		/// Pending general edits: "N" new name, "E" enabled flag as bool, "D" description and "C"
		/// category.
		/// </summary>
		Hashtable	m_SaveGeneral = null;
		/// <summary>
		/// Maps the names of removed steps to their old numbers. Any entry makes GenerateScript
		/// delete and recreate every step of the job.
		/// </summary>
		Hashtable	m_SaveSteps = null;
		/// <summary>
		/// Names of schedules that already exist on the server and were removed here.
		/// GenerateScript emits one sp_delete_jobschedule for each name.
		/// </summary>
		Hashtable	m_SaveSchedule = null;
		/// <summary>
		/// This field and m_WarUnreachSteps are the outputs of FindWarnings: cycle pairs as
		/// ErrorForJob entries, and unreachable steps keyed by step number.
		/// </summary>
		ArrayList	m_WarCycles = null;
		Hashtable	m_WarUnreachSteps = null;
		/// <summary>
		/// Adjacency matrix built by FindWarnings, where [i, j] is 1 when step i+1 can pass control
		/// to step j+1.
		/// </summary>
		int[,]		m_StpArr = null;

		#region Methods for access to properties
		public string ServerFullName
		{
			get { return m_ServerFullName; }
			set { m_ServerFullName = value; }
		}

		public int ServerVersion
		{
			get	{ return m_ServerVersion; }
			set	{ m_ServerVersion = value; }
		}

		public string Name
		{
			get{ return m_Name; }
			set{ m_Name = value; }
		}

		public string Owner
		{
			get{ return m_Owner; }
			set{ m_Owner = value; }
		}

		public string Discr
		{
			get{ return m_Discr; }
			set{ m_Discr = value; }
		}

		public string Sourse
		{
			get{ return m_Sourse; }
			set{ m_Sourse = value; }
		}

		/// <summary>
		/// Converts the stored server date text through DateTimeFormat on each read, and returns
		/// the literal "*none" when nothing has been loaded.
		/// </summary>
		public string Created{
			get{
					if(m_Created!=null)
					{
						return DateTimeFormat.DMODateStringToDateTimeString(m_Created);
					}
					else
					{
						return "*none";
					}
				}
		}

		public string LastMod{
			get	{
					if(m_LastMod!=null)
					{
						return DateTimeFormat.DMODateStringToDateTimeString(m_LastMod);
					}
					else
					{
						return "*none";
					}
				}

		}

		/// <summary>
		/// Combines the integer date and time read from sp_help_job into a DateTime string. A date
		/// of 0 means there is no last run.
		/// </summary>
		public string LastEx{
			get	{

					if(m_LastExDate != 0)
					{
						return DateTimeFormat.IntDateTimeToDateTime(m_LastExDate, m_LastExTime).ToString();
					}
					else
					{
						return GetCurName("None");
					}
				}

		}

		public string Category
		{
			get	{ return m_Category; }
			set	{ m_Category = value; }
		}

		public string[] Categories
		{
			get	{ return m_Categories; }
			set	{ m_Categories = value; }
		}

		public bool Enabled
		{
			get	{ return m_Enabled; }
			set	{ m_Enabled = value; }
		}

		public ArrayList OwnersArray
		{
			get	{ return m_OwnersArray; }
			set	{ m_OwnersArray = value; }
		}

		public string EMailOperatorNme
		{
			get	{ return m_EMailOperatorNme; }
			set	{ m_EMailOperatorNme = value; }
		}

		public string NetOperatorName
		{
			get	{ return m_NetOperatorName; }
			set	{ m_NetOperatorName = value; }
		}

		public string PageOperatorName
		{
			get	{ return m_PageOperatorName; }
			set	{ m_PageOperatorName = value; }
		}

		public string JobId
		{
			get{ return m_jobID; }
			set{ m_jobID = value; }
		}

		public ArrayList StepsArray
		{
			get{ return m_Steps; }
			set{ m_Steps = value; }
		}

		public string StartStep
		{
			get	{ return m_StartStep; }
			set	{ m_StartStep = value; }
		}

		public int StartStepId
		{
			get	 { return m_StartStepID; }
			set	 { m_StartStepID = value; }
		}

		public ArrayList ForStepArray
		{
			get	{ return m_ForStepArray; }
			set	{ m_ForStepArray = value; }
		}

		public ArrayList JobStepInfo
		{
			get{ return m_JobStepInfo; }
			set{ m_JobStepInfo = value; }
		}

		public string[] Stepdatabases
		{
			get{ return m_Stepdatabases; }
			set{ m_Stepdatabases = value; }
		}

		public string[] RemServers
		{
			get{ return	m_RemServers; }
			set{ m_RemServers = value; }
		}

		public ArrayList SubSys
		{
			get	{ return m_SubSys; }
			set	{ m_SubSys = value; }
		}

		public Hashtable UsrList
		{
			get	{ return m_UsrList; }
			set	{ m_UsrList = value; }
			
		}

		public string OldOwner
		{
			get	{ return m_oldOwner; }
			set	{ m_oldOwner = value; }
		}

		public string Chsteps_names
		{
			get	{ return m_Chsteps_names; }
			set	{ m_Chsteps_names = value; }
		}

		public System.Collections.Generic.List<Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs.ScheduleForJob> ScheduleArray
		{
			get{ return m_ScheduleArray; }
			set{ m_ScheduleArray = value; }
		}

		/// <summary>
		/// Passing null as the excluded schedule makes GetScheduleNames return the name of every
		/// schedule in the list.
		/// </summary>
		public string[] CollShedules
		{
			get	{ return GetScheduleNames(null); }
		}

		public string[] CollSchDiscriptions
		{
			get	{ return GetScheduleDescription(null); }
		}

		public ArrayList AlertsArray
		{
			get{ return m_AlertsArray; }
			set{ m_AlertsArray = value; }
		}

		public string[] WhenJob
		{
			get	{ return m_WhenJob; }
			set	{ m_WhenJob = value; }
		}

		public ArrayList OperatorsNames
		{
			get{ return m_OperatorsNames; }
			set{ m_OperatorsNames = value; }
		}

		public string EmailString
		{
			get	{ return m_EmailString; }
			set	{ m_EmailString = value; }
		}

		public string PageString
		{
			get	{ return m_PageString; }
			set	{ m_PageString = value; }
		}

		public string NetString
		{
			get	{ return m_NetString; }
			set	{ m_NetString = value; }
		}

		public string LogString
		{
			get	{ return m_LogString; }
			set	{ m_LogString = value; }
		}

		public string DelJobString
		{
			get	{ return m_DelJobString; }
			set	{ m_DelJobString = value; }
		}

		public string JobPath
		{
			get	{ return m_JobPath; }
			set	{ m_JobPath = value; }
		}

		public string ServerName
		{
			get	{ return m_ServerName; }
			set	{ m_ServerName = value; }
		}

		public ArrayList HistoryArray
		{
			get	{ return m_HistoryArray; }
			set	{ m_HistoryArray = value; }
		}

		public Hashtable SaveNotification
		{
			get	{ return m_SaveNotification; }
			set	{ m_SaveNotification = value; }
		}

		public Hashtable SaveAlerts
		{
			get	{ return m_SaveAlerts; }
			set	{ m_SaveAlerts = value; }
		}

		public Hashtable SaveGeneral
		{
			get	{ return m_SaveGeneral; }
			set	{ m_SaveGeneral = value; }
		}

		public Hashtable SaveSteps
		{
			get	{ return m_SaveSteps; }
			set	{ m_SaveSteps = value; }
		}

		public Hashtable SaveSchedule
		{
			get	{ return m_SaveSchedule; }
			set	{ m_SaveSchedule = value; }
		}

		public ArrayList WarCycles
		{
			get	{ return m_WarCycles; }
			set	{ m_WarCycles = value; }
		}

		public Hashtable WarUnreachSteps
		{
			get{ return m_WarUnreachSteps; }
			set{ m_WarUnreachSteps = value; }
		}
		#endregion
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public JobPropertiesPL()
		{
		}

		/// <summary>
		/// Method used with resources
		/// </summary>
		private string GetCurName(string m_Param)
		{
			// Looks up a display string in the Job resource set. The action labels built here are
			// also compared by ActionToInt, so both sides must come from the same lookup.
			return Settings.Resource.Job.GetResString(m_Param);
		}
	
		/// <summary>
		/// Method used with logs resources
		/// </summary>
		private string GetCurNameLog(string m_Param)
		{
			return Settings.Resource.JobLog.GetResString(m_Param);
		}

		/// <summary>
		/// Method used for logging 
		/// </summary>
		private void InformLog(string m_pName)
		{
			// Log messages are resource keys from the JobLog set, written with a fixed source
			// text.
			Settings.Logger.Write(GetCurNameLog(m_pName),SeverityLevels.Information,"Job properties PL");
		}

		/// <summary>
		/// Method used for error logging
		/// </summary>
		private void ErrorLog(string m_pName,Exception m_ex)
		{		
			// Only the exception message is appended to the resolved log text, not the stack
			// trace.
			Settings.Logger.Write(GetCurNameLog(m_pName) +" .Exception: " + m_ex.Message ,SeverityLevels.Error,"Job properties PL");
		}

					#region Methods

		/// <summary>
		/// Connects to the server and sets connection var
		/// </summary>
		private void Connect(SqlConnection connection)
		{
			// Records the outcome in m_ConnOK before rethrowing, so that the callers' catch blocks
			// can call DisConnect unconditionally.
			try
			{
				ADOHelper.Connect(connection);

				InformLog("Connect");

				m_ConnOK = true;
			}
			catch(Exception)
			{
				m_ConnOK = false;
				throw;
			}
		}

		/// <summary>
		/// Disconnects from the server and sets connection var
		/// </summary>
		private void DisConnect(SqlConnection connection)
		{
			// Does nothing after a failed Connect, so a connection that never opened is not
			// closed.
			if (m_ConnOK) 
			{
				ADOHelper.Disconnect(connection);
				InformLog("DisConnect");
			}
		}

		/// <summary>
		/// Returns all jobs owned by a category
		/// </summary>
		public ArrayList GetJobsInCategory(string CategoryName)
		{
			// Compares category names without regard to case by lowering both sides, and skips
			// entries whose job name is null. It depends on m_JobsAndCat, which only a read fills.
			ArrayList goodJobs = new ArrayList();
			foreach (CategoryForJob nextCJ in m_JobsAndCat)
			{
				if (nextCJ.Category.ToLower() == CategoryName.ToLower() && nextCJ.Job != null)
				{
					goodJobs.Add(nextCJ.Job);
				}
			}
			return goodJobs;
		}
	
		/// <summary>
		/// Remove the given step from this job
		/// </summary>
		public void RemoveStep(StepForJob CurrentStep)
		{
			try
			{	
				//Removing step record
				InformLog("DeleteStep");

				// Keeps the removed step's old number, because the start step and all later steps
				// are adjusted relative to it after removal.
				int		m_OldNumber = CurrentStep.Number;

				// Removes by reference, so CurrentStep must be the instance held in m_Steps.
				m_Steps.Remove(CurrentStep);

				// Records each removed step's name once, with its old number. Any entry here makes
				// GenerateScript rewrite all steps.
				if (!m_SaveSteps.Contains(CurrentStep.Name))
				{	
					m_SaveSteps.Add(CurrentStep.Name,CurrentStep.Number);
				}
			
				//Finding StartStepId
				if (m_StartStepID == CurrentStep.Number)
				{
					// When the start step itself is removed, the first remaining step becomes the
					// start. If no steps remain, the start ID becomes 0 and the label becomes
					// empty.
					if (m_Steps.Count > 0)
					{
						m_StartStep = ((StepForJob)m_Steps[0]).Name;
						m_StartStep = string.Format("[{0}]: {1}", 1, m_StartStep);
						m_StartStepID = 1;
					}
					else
					{
						m_StartStepID = 0;
						m_StartStep = string.Empty;
					}
				}

				// The start ID moves up by one when the start step comes after the removed one.
				if (m_StartStepID > m_OldNumber)
				{
					// Example: with four steps, start 3 and step 2 removed, the start becomes 2
					// and its label is read from m_Steps[1], which after the removal holds the
					// former step 3.
					m_StartStepID -= 1;
					m_StartStep = string.Format("[{0}]: {1}", m_StartStepID, ((StepForJob)m_Steps[m_StartStepID - 1]).Name);
				}

				//Renumber steps after the removed one
				for(int iStep = 0; iStep < m_Steps.Count; iStep ++)
				{
					// Every step numbered after the removed one moves down by one, so numbers
					// again match positions 1..Count.
					if (((StepForJob)m_Steps[iStep]).Number > m_OldNumber)
					{
						((StepForJob)m_Steps[iStep]).Number -= 1;
					}

					// Jump targets are not recomputed. Every GotoStep action in the job is reset
					// instead, failure to QuitWithFailure (JobFinishAction2) and success to
					// GotoNextStep (JobFinishAction3), because the numbers they pointed at may
					// have shifted.
					if (((StepForJob)m_Steps[iStep]).OnFaltureActionType == JOBSTEPACTION_TYPE.GotoStep)
					{
						((StepForJob)m_Steps[iStep]).OnFaltureActionType = JOBSTEPACTION_TYPE.QuitWithFailure;
						((StepForJob)m_Steps[iStep]).OnFalture			 = GetCurName("JobFinishAction2");
					}

					if (((StepForJob)m_Steps[iStep]).OnSuccActionType == JOBSTEPACTION_TYPE.GotoStep)
					{
						((StepForJob)m_Steps[iStep]).OnSuccActionType = JOBSTEPACTION_TYPE.GotoNextStep;
						((StepForJob)m_Steps[iStep]).OnSuccess		  = GetCurName("JobFinishAction3");
					}

					//Changing info spinners
					StepForJob		item	 = (StepForJob)m_Steps[iStep];
					// Copies the new number and actions into the linked JobStep, so the objects
					// later used for scripting and FindWarnings agree with the list.
					JobStep.JobStep linkTo	 = item.LinkToStep;

					linkTo.ID				 = item.Number;
					linkTo.OnFail			 = item.OnFaltureActionType;
					linkTo.OnSuccess		 = item.OnSuccActionType;
				}
			}
			catch(Exception e)
			{
				// The list may already be partly updated when the exception is rethrown.
				ErrorLog("DeleteStep",e);
				throw;
			}
		}

		/// <summary>
		/// Change steps place
		/// </summary>
		/// <param name="StepToMove">Item to move</param>
		/// <param name="StepToReplase">Item to replace StepToMove</param>
		public void MoveStep(StepForJob StepToMove,StepForJob StepToReplase)
		{
			try
			{
				//Moving steps record
				InformLog("ChangeStepProp");

				//Saving named step information
				StepForJob tempStepForMove = new StepForJob(); 

				// The two steps swap content but not Number or UniqKey, so both objects stay at
				// their positions while their names, types, actions, jump targets and linked
				// JobStep objects exchange places. The snapshot holds StepToMove's content during
				// the three-way swap.
				tempStepForMove.Name = StepToMove.Name;
				tempStepForMove.OnFalture = StepToMove.OnFalture;
				tempStepForMove.OnSuccess = StepToMove.OnSuccess;
				tempStepForMove.Type = StepToMove.Type;
				tempStepForMove.OnFaltureActionType = StepToMove.OnFaltureActionType;
				tempStepForMove.OnSuccActionType = StepToMove.OnSuccActionType;
				tempStepForMove.GotoStepSucc = StepToMove.GotoStepSucc;
				tempStepForMove.GotoStepFail = StepToMove.GotoStepFail;
				tempStepForMove.LinkToStep = StepToMove.LinkToStep;

				//Save the step we will replace
				StepToMove.Name		 = StepToReplase.Name;
				StepToMove.OnFalture = StepToReplase.OnFalture;
				StepToMove.OnSuccess = StepToReplase.OnSuccess;
				StepToMove.Type = StepToReplase.Type;
				StepToMove.OnFaltureActionType = StepToReplase.OnFaltureActionType;
				StepToMove.OnSuccActionType = StepToReplase.OnSuccActionType;
				StepToMove.GotoStepSucc = StepToReplase.GotoStepSucc;
				StepToMove.GotoStepFail = StepToReplase.GotoStepFail;
				StepToMove.LinkToStep = StepToReplase.LinkToStep;

				StepToReplase.Name = tempStepForMove.Name;
				StepToReplase.OnFalture = tempStepForMove.OnFalture;
				StepToReplase.OnSuccess = tempStepForMove.OnSuccess;
				StepToReplase.Type = tempStepForMove.Type;
				StepToReplase.OnFaltureActionType = tempStepForMove.OnFaltureActionType;
				StepToReplase.OnSuccActionType = tempStepForMove.OnSuccActionType;
				StepToReplase.GotoStepSucc = tempStepForMove.GotoStepSucc;
				StepToReplase.GotoStepFail = tempStepForMove.GotoStepFail;
				StepToReplase.LinkToStep = tempStepForMove.LinkToStep;

				//StartStepId change
				if (StepToReplase.Number == m_StartStepID)
				{
					// The start step follows its content. If the start was at StepToReplase's
					// position, that content now lives in StepToMove, so the start ID takes
					// StepToMove's number, and the reverse holds as well.
					m_StartStepID = StepToMove.Number;
					m_StartStep = string.Format("[{0}]: {1}",m_StartStepID,StepToMove.Name);
				}
				else if (StepToMove.Number == m_StartStepID)
				{
					m_StartStepID = StepToReplase.Number;
					m_StartStep = string.Format("[{0}]: {1}",m_StartStepID,StepToReplase.Name);
				}

				//Moving step Info spinners
				StepToReplase.LinkToStep.ID = StepToReplase.Number;
				// The JobStep objects were swapped with the content, so each one takes the number
				// of the position that now holds it.
				StepToMove.LinkToStep.ID = StepToMove.Number;

				//OnSucc OnFail action changed
				for (int nextstep = 0; nextstep < m_Steps.Count; nextstep++)
				{
					// Redirects every jump that pointed at either position. Example: when steps 2
					// and 3 are swapped, a step that jumped to 2 on failure now jumps to 3, and
					// its label uses the name now stored at 3, which is the same content it
					// targeted before.
					StepForJob CurrentStep = (StepForJob)m_Steps[nextstep];
					if (CurrentStep.OnFaltureActionType == JOBSTEPACTION_TYPE.GotoStep)
					{
						if (CurrentStep.GotoStepFail == StepToMove.Number)
						{
							CurrentStep.GotoStepFail = StepToReplase.Number;
							CurrentStep.LinkToStep.FailStep = CurrentStep.GotoStepFail;
							CurrentStep.OnFalture = GetCurName("JobFinishAction4") + " [" + CurrentStep.GotoStepFail + "] " + StepToReplase.Name;
						}
						else if (CurrentStep.GotoStepFail == StepToReplase.Number)
						{
							CurrentStep.GotoStepFail = StepToMove.Number;
							CurrentStep.LinkToStep.FailStep = CurrentStep.GotoStepFail;
							CurrentStep.OnFalture = GetCurName("JobFinishAction4") + " [" + CurrentStep.GotoStepFail + "] " + StepToMove.Name;
						}
					}

					if (CurrentStep.OnSuccActionType == JOBSTEPACTION_TYPE.GotoStep)
					{
						if (CurrentStep.GotoStepSucc == StepToReplase.Number)
						{
							CurrentStep.GotoStepSucc = StepToMove.Number;
							CurrentStep.LinkToStep.SuccessStep = CurrentStep.GotoStepSucc;
							CurrentStep.OnSuccess = GetCurName("JobFinishAction4") + " [" + CurrentStep.GotoStepSucc + "] " + StepToMove.Name;
						}
						else if (CurrentStep.GotoStepSucc == StepToMove.Number)
						{
							CurrentStep.GotoStepSucc = StepToReplase.Number;
							CurrentStep.LinkToStep.SuccessStep = CurrentStep.GotoStepSucc;
							CurrentStep.OnSuccess = GetCurName("JobFinishAction4") + " [" + CurrentStep.GotoStepSucc + "] " + StepToReplase.Name;
						}
					}
				}
			}
			catch(Exception e)
			{
				ErrorLog("MoveStep",e);
				throw;
			}
		}

		/// <summary>
		/// Change properties of this step
		/// </summary>
		/// <param name="CurrentPLJobStep">JobStep clone object</param>
		public void ChangeStepOptins(JobStep.JobStep CurrentPLJobStep,StepForJob CurrentStep,bool IsNewStep,int CurrentStepID)
		{
			try
			{
				//Rewriting step record
				InformLog("ChangeStepProp");

				//Adding step to steps collection
				if (IsNewStep)
				{
					// A new step is built around the given JobStep and takes CurrentStepID as its
					// number.
					CurrentStep = new StepForJob();
					CurrentStep.LinkToStep = CurrentPLJobStep;
					CurrentStep.Number = CurrentStepID;

					if (CurrentStepID > 0)
					{
						// The start step moves down with an insert at or before its position. Its label is
						// read at index (new ID - 2) because the list has not been shifted yet.
						if (m_StartStepID >= CurrentStepID && m_StartStep != null)
						{
							m_StartStepID ++;
							m_StartStep = string.Format("[{0}]: {1}", m_StartStepID, ((StepForJob)m_Steps[m_StartStepID - 2]).Name);
						}
						
						// Example: inserting at 2 into a four-step list renumbers steps 2, 3 and 4
						// to 3, 4 and 5, and their JobStep IDs with them. The new step then goes
						// in at index 1 with number 2.
						for (int iStep = CurrentStepID - 1; iStep < m_Steps.Count; iStep ++)
						{
							((StepForJob)m_Steps[iStep]).Number += 1;
							((StepForJob)m_Steps[iStep]).LinkToStep.ID += 1;							
						}
						
						m_Steps.Insert(CurrentStepID - 1, CurrentStep);
						
						// After the insert, every jump aimed at CurrentStepID or later moves up by
						// one. Its label is rebuilt from the step now at index target - 1.
						for (int iStep = 0; iStep < m_Steps.Count; iStep ++)
						{
							if (((StepForJob)m_Steps[iStep]).OnFaltureActionType == JOBSTEPACTION_TYPE.GotoStep && ((StepForJob)m_Steps[iStep]).GotoStepFail >= CurrentStepID)
							{
								((StepForJob)m_Steps[iStep]).GotoStepFail += 1;
								((StepForJob)m_Steps[iStep]).LinkToStep.FailStep += 1;
								((StepForJob)m_Steps[iStep]).OnFalture = GetCurName("JobFinishAction4") + " [" + ((StepForJob)m_Steps[iStep]).GotoStepFail + "] " + ((StepForJob)m_Steps[((StepForJob)m_Steps[iStep]).GotoStepFail - 1]).Name;
							}

							if (((StepForJob)m_Steps[iStep]).OnSuccActionType == JOBSTEPACTION_TYPE.GotoStep && ((StepForJob)m_Steps[iStep]).GotoStepSucc >= CurrentStepID)
							{
								((StepForJob)m_Steps[iStep]).GotoStepSucc += 1;
								((StepForJob)m_Steps[iStep]).LinkToStep.SuccessStep += 1;
								((StepForJob)m_Steps[iStep]).OnSuccess = GetCurName("JobFinishAction4") + " [" + ((StepForJob)m_Steps[iStep]).GotoStepSucc + "] " + ((StepForJob)m_Steps[((StepForJob)m_Steps[iStep]).GotoStepSucc - 1]).Name;
							}
						}
					}
					else
					{
						// With a CurrentStepID of 0 or less the step is appended at the end, and
						// its Number stays as passed.
						m_Steps.Add(CurrentStep);
					}

					// A job's first step becomes its start step. The label is rebuilt below once
					// the name has been copied from the JobStep.
					if (m_Steps.Count == 1)
					{
						m_StartStepID = 1;
						m_StartStep = string.Format("[{0}]: {1}", 1, CurrentStep.Name);
					}
				}

				//Finding all changes between stepG class and JobStep class and refreshing item in liststep
				CurrentStep.OnFaltureActionType = CurrentPLJobStep.OnFail;
				// The JobStep is the source of truth here. The StepForJob display fields are
				// overwritten from it, for both a new step and an existing step edited in place.
				CurrentStep.OnSuccActionType = CurrentPLJobStep.OnSuccess;

				CurrentStep.GotoStepFail = CurrentPLJobStep.FailStep;
				CurrentStep.GotoStepSucc = CurrentPLJobStep.SuccessStep;
	
				CurrentStep.Name = CurrentPLJobStep.Name;

				//Change starting step name
				if (CurrentStep.Number == m_StartStepID)
				{
					m_StartStep = string.Format("[{0}]: {1}", m_StartStepID, CurrentStep.Name);
				}

				//Writing Main info about this step
				string PrType = CurrentPLJobStep.Type;
				string type;
				
				// Shows the localized subsystem name when a "SubSystem" + type resource exists,
				// and the raw subsystem text otherwise.
				if (Settings.Resource.JobStep.CheckResStringExists("SubSystem" + PrType))
				{
					type = Settings.Resource.JobStep.GetResString("SubSystem" + PrType);
				}
				else
				{
					type = PrType;
				}
				
				CurrentStep.Type = type;

				//Getting strings for actions
				string[] FinishCommands = new string[4];
				int iComIter;

				// Fills FinishCommands with JobFinishAction1..4, which the switches below use for
				// QuitWithSuccess, QuitWithFailure, GotoNextStep and the GotoStep prefix.
				for(iComIter = 0; iComIter < 3; iComIter ++)
				{
					FinishCommands[iComIter] = GetCurName("JobFinishAction" + (iComIter + 1).ToString());
				}

				FinishCommands[3] = GetCurName("JobFinishAction4");

				// A GotoStep label reads "prefix [n] name" with the name taken from m_Steps[n -
				// 1], so the target must lie in 1..Count. Any other action value leaves the label
				// unchanged.
				switch(CurrentPLJobStep.OnSuccess)
				{
					case JOBSTEPACTION_TYPE.QuitWithSuccess:
						CurrentStep.OnSuccess = FinishCommands[0];
						break;
					case JOBSTEPACTION_TYPE.QuitWithFailure:
						CurrentStep.OnSuccess = FinishCommands[1];
						break;
					case JOBSTEPACTION_TYPE.GotoNextStep:
						CurrentStep.OnSuccess = FinishCommands[2];
						break;
					case JOBSTEPACTION_TYPE.GotoStep:
						CurrentStep.OnSuccess = FinishCommands[3] + " [" + CurrentPLJobStep.SuccessStep + "] " + ((StepForJob)m_Steps[CurrentPLJobStep.SuccessStep - 1]).Name;
						break;
				}

				switch(CurrentPLJobStep.OnFail)
				{
					case JOBSTEPACTION_TYPE.QuitWithSuccess:
						CurrentStep.OnFalture = FinishCommands[0];
						break;
					case JOBSTEPACTION_TYPE.QuitWithFailure:
						CurrentStep.OnFalture = FinishCommands[1];
						break;
					case JOBSTEPACTION_TYPE.GotoNextStep:
						CurrentStep.OnFalture = FinishCommands[2];
						break;
					case JOBSTEPACTION_TYPE.GotoStep:
						CurrentStep.OnFalture = FinishCommands[3] + " [" +	CurrentPLJobStep.FailStep + "] " + ((StepForJob)m_Steps[CurrentPLJobStep.FailStep - 1]).Name;
						break;
				}
			}
			catch (Exception e)
			{
				ErrorLog("ChangeStepProp",e);
				throw;
			}
		}

		/// <summary>
		/// Refreshes m_JobStepInfo
		/// </summary>
		public void RefreshStepInfo()
		{	
			// Rebuilds the list from scratch in m_Steps order, which discards earlier entries,
			// including placeholders added by AddNewToStepInfo.
			m_JobStepInfo = new ArrayList();

			foreach (StepForJob CurrentStep in m_Steps)
			{
				JobStepInfo m_TempJobInfo = new JobStepInfo();

				m_TempJobInfo.StepID	= CurrentStep.Number;
				m_TempJobInfo.StepName	= CurrentStep.Name;
				m_JobStepInfo.Add(m_TempJobInfo);
			}
		}

		/// <summary>
		/// Add new step to steps info
		/// </summary>
		public void AddNewToStepInfo(int NewNumber)
		{
			try
			{
				//Adding step info record
				InformLog("AddNestInf");

				// Shifts the IDs of all entries from the insert position on. Example: IDs 1, 2, 3
				// with NewNumber 2 become 1, 3, 4, and the placeholder then gives 1, 2, 3, 4.
				for(int iStep = NewNumber - 1; iStep < m_JobStepInfo.Count; iStep ++)
				{
					JobStepInfo m_TempJobInfo = new JobStepInfo();

					m_TempJobInfo.StepID   =  ((JobStepInfo)m_JobStepInfo[iStep]).StepID + 1;
					m_TempJobInfo.StepName = ((JobStepInfo)m_JobStepInfo[iStep]).StepName;

					// Each entry is replaced by a new object at the same index instead of being
					// changed in place.
					m_JobStepInfo.Remove(((JobStepInfo)m_JobStepInfo[iStep]));
					m_JobStepInfo.Insert(iStep, m_TempJobInfo);
				}

				JobStepInfo m_JobInfo = new JobStepInfo();
				
				m_JobInfo.StepID = NewNumber;
				m_JobInfo.StepName = string.Empty;

				// The placeholder has an empty name until the step list is refreshed.
				m_JobStepInfo.Insert(NewNumber - 1, m_JobInfo);
			}
			catch(Exception e)
			{
				ErrorLog("AddNestInf",e);
				throw;
			}
		}

		/// <summary>
		/// Checking last step for quit or next action on failture
		/// </summary>
		public bool FailActionLastStepOK()
		{
			// Reads the action from the linked JobStep, not from the StepForJob. A GotoNextStep on
			// the last step has no next step to go to, so it fails the check. An empty job passes.
			if (m_Steps.Count > 0)
			{
				StepForJob lastStep = (StepForJob)m_Steps[m_Steps.Count - 1];

				JobStep.JobStep linkToLast = lastStep.LinkToStep;

				if (linkToLast.OnFail == JOBSTEPACTION_TYPE.GotoNextStep)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else
			{
				return true;
			}

		}

		/// <summary>
		/// Checking last step for quit or next action on success
		/// </summary>
		public bool SuccActionLastStepOK()
		{
			// Same check as FailActionLastStepOK, but for the success action.
			if (m_Steps.Count > 0)
			{
				StepForJob lastStep = (StepForJob)m_Steps[m_Steps.Count - 1];

				JobStep.JobStep linkToLast = lastStep.LinkToStep;

				if (linkToLast.OnSuccess == JOBSTEPACTION_TYPE.GotoNextStep)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else
			{
				return true;
			}

		}

		/// <summary>
		/// Set next step to type of quit
		/// </summary>
		public void SetLastStepTypeQuit()
		{
			// Replaces GotoNextStep on the last step, failure with QuitWithFailure and success
			// with QuitWithSuccess. Both the JobStep and the StepForJob display fields are
			// updated, so the two checks above then pass.
			if (m_Steps.Count > 0)
			{
				StepForJob lastStep = (StepForJob)m_Steps[m_Steps.Count - 1];

				JobStep.JobStep linkToLast = lastStep.LinkToStep;

				if (linkToLast.OnFail == JOBSTEPACTION_TYPE.GotoNextStep)
				{
					linkToLast.OnFail			  = JOBSTEPACTION_TYPE.QuitWithFailure;
					lastStep.OnFaltureActionType  = JOBSTEPACTION_TYPE.QuitWithFailure;
					lastStep.OnFalture = GetCurName("JobFinishAction2");
				}

				if (linkToLast.OnSuccess == JOBSTEPACTION_TYPE.GotoNextStep)
				{
					linkToLast.OnSuccess		  = JOBSTEPACTION_TYPE.QuitWithSuccess;
					lastStep.OnSuccActionType	  = JOBSTEPACTION_TYPE.QuitWithSuccess;
					lastStep.OnSuccess = GetCurName("JobFinishAction1");
				}
			}
		}

		/// <summary>
		/// Removes from job alert record
		/// </summary>
		public void RemoveAlert(AlertForJob CurrentAlert)
		{
			// Only drops the entry from the list. m_SaveAlerts is not touched here.
			m_AlertsArray.Remove(CurrentAlert);
		}

		/// <summary>
		/// Removes from job schedule record
		/// </summary>
		public void RemoveSchedule(ScheduleForJob CurrentSchedule)
		{

			// A schedule that already exists on the server is recorded once by name for deletion
			// in the script. A schedule added in this session is only dropped from the list.
			if (!CurrentSchedule.LinkToSchedule.IsNewSchedule && 
				!m_SaveSchedule.Contains(CurrentSchedule.LinkToSchedule.ScheduleName))
			{
				m_SaveSchedule.Add(CurrentSchedule.LinkToSchedule.ScheduleName, true);
			}

			//Removing from array
			m_ScheduleArray.Remove(CurrentSchedule);
			
			//Changing index of each element
			for(int iSch = 0; iSch < m_ScheduleArray.Count; iSch ++)
			{
				((ScheduleForJob)m_ScheduleArray[iSch]).LinkToSchedule.indexInArray = iSch;
			}
		}

		/// <summary>
		/// Changing options of this schedule. All modifications happend with schedules adding
		/// </summary>
		public void ChangeScheduleOptions(ScheduleForJob CurrentSchedule)
		{
			//Changing name
			CurrentSchedule.Name = CurrentSchedule.LinkToSchedule.ScheduleName;

			//Changing schedule discription
			CurrentSchedule.Discription = CurrentSchedule.LinkToSchedule.Description();

			//Changing enable status
			if (CurrentSchedule.LinkToSchedule.Enabled)
			{
				CurrentSchedule.Enabled = GetCurName("Yes");
			}
			else
			{
				CurrentSchedule.Enabled = GetCurName("No");
			}

			//Changing Id
			if (CurrentSchedule.LinkToSchedule.IsNewSchedule)
			{	
				// A new schedule is added to the list once, with a resource placeholder as its Id.
				// Later calls for the same instance only refresh it.
				if (!m_ScheduleArray.Contains(CurrentSchedule))
				{
					CurrentSchedule.Id = GetCurName("NewSchedID");
					m_ScheduleArray.Add(CurrentSchedule);
				}
			}

			//Refreshing in all Schedules names and discriptions
			for (int iSch = 0; iSch < m_ScheduleArray.Count; iSch ++)
			{
				// Reuses the parameter variable to walk the whole list. Each schedule gets the
				// names and descriptions of all the other schedules, and its index.
				CurrentSchedule = (ScheduleForJob)m_ScheduleArray[iSch];

				CurrentSchedule.LinkToSchedule.ExistedSchedulesNames = GetScheduleNames(CurrentSchedule);
				CurrentSchedule.LinkToSchedule.ExistedDescriptions	 = GetScheduleDescription(CurrentSchedule);
				CurrentSchedule.LinkToSchedule.indexInArray = iSch;
			}
		}

		/// <summary>
		/// Returns all names of schedules except given one
		/// </summary>
		/// <param name="exclude">Schedule that will be ommitted</param>
		private string[] GetScheduleNames(ScheduleForJob exclude)
		{
			// The exclusion compares references, so only that exact instance is skipped, never
			// another schedule with the same name. A null exclude skips nothing.
			System.Collections.Generic.List<String> schedules = new System.Collections.Generic.List<String>();

			foreach(ScheduleForJob nextSchedule in m_ScheduleArray)
			{
				if ((object)exclude != (object)nextSchedule)
				{
					schedules.Add(nextSchedule.LinkToSchedule.ScheduleName);
				}
			}

			return schedules.ToArray();
		}
	
		/// <summary>
		/// Returns all descriptions of schedules except given one
		/// </summary>
		/// <param name="exclude">Schedule that will be ommitted</param>
		private string[] GetScheduleDescription(ScheduleForJob exclude)
		{
			System.Collections.Generic.List<String> schedules = new System.Collections.Generic.List<String>();

			foreach(ScheduleForJob nextSchedule in m_ScheduleArray)
			{
				if ((object)exclude != (object)nextSchedule)
				{
					schedules.Add(nextSchedule.LinkToSchedule.Description());
				}
			}

			return schedules.ToArray();
		}
	
		/// <summary>
		/// This method reads history for this job 
		/// </summary>
		public void ReadJobHistory(SqlConnection connection, string JobName)
		{
            // Connects through Connect, so a failed connection sets m_ConnOK and the catch block
            // skips DisConnect.
            SqlDataReader SQLreader = null;
			try
			{
				InformLog("ReadHistory");
				Connect(connection);

				//Creating collection for history
				m_HistoryArray = new ArrayList();

				string m_Succ = GetCurName("Succ");
				string m_Fail = GetCurName("Fail");
				
				string mailString;
				string sendString;
				string pageString;

				// The job name passes through ScriptFormat.TextFieldsReplaceQuotes before it is
				// placed inside N'...' in the command text.
				string m_SQLCommand = string.Format("EXECUTE msdb.dbo.sp_help_jobhistory @job_name=N'{0}', @mode = N'SEM'", ScriptFormat.TextFieldsReplaceQuotes(JobName));

				//Reading all history for this job
				SQLreader = ADOHelper.ExecuteReader(connection, m_SQLCommand);
                                
				while (SQLreader.Read())
				{
					//Step information blocks
					m_JobHistory = new HistoryForJob();

					// Every row starts from these defaults, so a field that the later reads leave
					// alone still has a value.
					m_JobHistory.Id = "0";
					m_JobHistory.Name = "";
					m_JobHistory.Notification = "";
					m_JobHistory.Message = "";
					m_JobHistory.Ok = false;
					m_JobHistory.PictureIndex = 0;
					m_JobHistory.Result = "";
					m_JobHistory.RunAt = "";
					
                    int pos;
					// The step_id column may be missing from the result. A negative ordinal leaves
					// the Id empty instead of throwing.
					pos = ADOHelper.GetFieldOrdinal(SQLreader, "step_id");

                    if (pos >= 0)
                    {
                        m_JobHistory.Id = SQLreader.GetInt32(pos).ToString();
                    }
                    else
                    {
                        m_JobHistory.Id = string.Empty;
                    }

					m_JobHistory.Name = SQLreader.IsDBNull(
						SQLreader.GetOrdinal("step_name"))? 
						null : SQLreader.GetString(
						SQLreader.GetOrdinal("step_name"));

					// Only Succeeded counts as success. Every other run_status value is shown with
					// the failure text and Ok false.
					m_JobHistory.Status =
						(JOBOUTCOME_TYPE)ADOHelper.ReadInt(SQLreader, "run_status");

					if (m_JobHistory.Status == JOBOUTCOME_TYPE.Succeeded)
					{
						m_JobHistory.Result = m_Succ;
						m_JobHistory.Ok = true;
					}
					else
					{
						m_JobHistory.Result = m_Fail;
						m_JobHistory.Ok = false;
					}

					int rundate = ADOHelper.ReadInt(SQLreader, "run_date");
					int runtime = ADOHelper.ReadInt(SQLreader, "run_time");
					int rundur  = ADOHelper.ReadInt(SQLreader, "run_duration");

					// run_date and run_time are integers combined into a DateTime, and
					// run_duration becomes a TimeSpan through DateTimeFormat.
					m_JobHistory.RunAt = DateTimeFormat.IntDateTimeToDateTime(rundate, runtime).ToString();
					m_JobHistory.DurString = DateTimeFormat.IntTimeToTimeSpan(rundur).ToString();
					

					m_JobHistory.Message = SQLreader.IsDBNull(
						SQLreader.GetOrdinal("message")) ? 
						null : SQLreader.GetString(
						SQLreader.GetOrdinal("message"));
					m_JobHistory.PictureIndex = 0;

					//Making picture index
					if (!SQLreader.IsDBNull(SQLreader.GetOrdinal("operator_emailed")))
					{
						mailString = 
							SQLreader.GetString(
							SQLreader.GetOrdinal("operator_emailed"));
					}
					else
					{
						mailString = null;
					}

					// The net-send operator column is looked up under a second name when the first
					// one is absent.
					pos = ADOHelper.GetFieldOrdinal(SQLreader, "operator_netsent");
					if (pos == -1)
					{
						pos = ADOHelper.GetFieldOrdinal(SQLreader, "operator_netsentname");
					}
					if (!SQLreader.IsDBNull(pos))
					{
						sendString = 
							SQLreader.GetString(pos);
					}
					else
					{
						sendString = null;
					}

					if (!SQLreader.IsDBNull(SQLreader.GetOrdinal("operator_paged")))
					{
						pageString = 
							SQLreader.GetString(
							SQLreader.GetOrdinal("operator_paged"));
					}
					else
					{
						pageString = null;
					}

					// Each operator name that is present gets its resource label and a trailing
					// semicolon.
					if (mailString != null)
					{
						mailString = string.Format("{0} {1};",
							mailString, GetCurName("NMail"));
					}
					if (sendString != null)
					{
						sendString = string.Format("{0} {1};",
							sendString,	GetCurName("NSend"));
					}
					if (pageString != null)
					{
						pageString = string.Format("{0} {1};",
							pageString, GetCurName("NPage"));
					}

					// PictureIndex encodes which operators were notified: 0 none, 1 mail, 2 net
					// send, 3 page, 4 mail and net send, 5 mail and page, 6 net send and page, 7
					// all three.
					if (mailString == null)
					{
						if (sendString == null)
						{
							if (pageString != null)
							{
								m_JobHistory.PictureIndex = 3;
							}
							else
							{
								m_JobHistory.PictureIndex = 0;
							}
						}
						else
						{
							if (pageString != null)
							{
								m_JobHistory.PictureIndex = 6;
							}
							else
							{
								m_JobHistory.PictureIndex = 2;
							}
						}
					}
					else
					{
						if (sendString == null)
						{
							if (pageString != null)
							{
								m_JobHistory.PictureIndex = 5;
							}
							else
							{
								m_JobHistory.PictureIndex = 1;
							}
						}
						else
						{
							if (pageString != null)
							{
								m_JobHistory.PictureIndex = 7;
							}
							else
							{
								m_JobHistory.PictureIndex = 4;
							}
						}
					}

					// Joins the parts in mail, net send, page order, and null parts add nothing.
					// Example: only a mailed operator gives "name <NMail text>;".
					mailString += sendString + pageString;

					if (mailString == null)
					{
						mailString = string.Empty;
					}

					m_JobHistory.Notification = mailString;

					//writing history to collections of all history
					m_HistoryArray.Add(m_JobHistory);
				}

				DisConnect(connection);

			}
			catch(Exception e)
			{
				ErrorLog("ReadHistory",e);
				DisConnect(connection);
				throw;
			}
		}

		/// <summary>
		/// Transforms from SQL command set variable to string
		/// </summary>
		private string LevelToSctring(JOBSTEP_COMPLETION_TYPE m_type)
		{
			// Maps a completion level to its resource label. Any other value returns null.
			string returnString = null;

			switch (m_type) 
			{
				case JOBSTEP_COMPLETION_TYPE.Always:
					returnString = GetCurName("WCompl");
					break;
				case JOBSTEP_COMPLETION_TYPE.Failure:
					returnString = GetCurName("WFail");
					break;
				case JOBSTEP_COMPLETION_TYPE.Success:
					returnString = GetCurName("WSucc");
					break;
			}
			return returnString;
		}

		/// <summary>
		/// This method clears all collection and read job info from server
		/// </summary>
		public bool RefresJobProperties(SqlConnection connection, string JobName)
		{
			// Clears the lists the previous read created, so this must follow a successful read.
			// ReadJobProperties then replaces the lists anyway.
			m_OwnersArray.Clear();
			m_Steps.Clear();
			m_AlertsArray.Clear();
			m_ScheduleArray.Clear();

			bool returnValue = ReadJobProperties(connection, JobName);

			return returnValue;
		}

		/// <summary>
		/// Method that reads all information fron current job
		/// </summary>
		/// <param name="JobName"></param>
		/// <returns></returns>
		public bool ReadJobProperties(SqlConnection connection, string JobName)
		{
			// Reset before the step loop collects the IDs of steps whose database was not found.
			m_Chsteps_names = string.Empty;

			SqlDataReader m_DAreader = null;

			try
			{
				InformLog("ReadData");

				// New Save* tables discard any pending edits from a previous session.
				m_SaveNotification = new Hashtable();
				m_SaveAlerts = new Hashtable();
				m_SaveGeneral = new Hashtable();
				m_SaveSteps = new Hashtable();
				m_SaveSchedule = new Hashtable();

				ProgressBarMove(new ProgBarEventArgs(1));

				//m_WhenJob initialisation
				m_WhenJob = new string[3];
				// The order of these labels fixes the numbers ActionToInt returns: 1 success, 2
				// failure, 3 completion.
				m_WhenJob[0] = GetCurName("WSucc");
				m_WhenJob[1] = GetCurName("WFail");
				m_WhenJob[2] = GetCurName("WCompl");

				ProgressBarMove(new ProgBarEventArgs(3));

				Connect(connection);

				ProgressBarMove(new ProgBarEventArgs(10));

				m_ServerTrueName = ADOHelper.GetServerName(connection);
				
				ShareProperties m_ServerProperties = new ShareProperties(connection);

				m_ServerVersion	  = m_ServerProperties.MajorVersion;
				// The version string is stored first. m_ServerName then becomes "true name
				// (version)" and m_ServerFullName gets the "Server - " prefix.
				m_ServerFullName  = m_ServerProperties.ProductVersion;
				m_ServerName = m_ServerTrueName + " (" + m_ServerFullName + ")";
				m_ServerFullName = "Server - " + m_ServerName;

				//This class is used in my properties of name changing 
				m_JobsAndCat = new ArrayList();
                // Category names come from column 2, and null values are kept as null entries.
                m_DAreader = ADOHelper.ExecuteReader(connection, "msdb..sp_help_category");

 				System.Collections.Generic.List<string> all_cat = new System.Collections.Generic.List<string>();

				while (m_DAreader.Read())
				{
					all_cat.Add(m_DAreader.IsDBNull(2) ? null : m_DAreader.GetString(2));
				}
				
				m_Categories = all_cat.ToArray();
				m_DAreader.Close();
				m_DAreader = null;
				// sp_help_job with no arguments lists every job, paired with its category in
				// column 6 and its name in column 2.
				m_DAreader = ADOHelper.ExecuteReader(connection, "msdb..sp_help_job");

				while (m_DAreader.Read())
				{
					m_Cat = new CategoryForJob();

					m_Cat.Category = m_DAreader.IsDBNull(6)?	null : m_DAreader.GetString(6);
					m_Cat.Job =		 m_DAreader.IsDBNull(2)?	null : m_DAreader.GetString(2);
                    
					m_JobsAndCat.Add(m_Cat);
				}

				m_DAreader.Close();
				m_DAreader = null;

				m_SubSys = new ArrayList();
				
				// The same procedure with a job name returns this job in its first result set. No
				// row raises an exception built from the JVN and DNE resources, which the outer
				// catch logs and rethrows.
				m_DAreader = ADOHelper.ExecuteReader(connection, string.Format("msdb..sp_help_job @job_name=N'{0}'", ScriptFormat.TextFieldsReplaceQuotes(JobName)));

				if (!m_DAreader.Read())
				{
					Exception ex = new Exception(GetCurName("JVN") 
                        + " '" + JobName + "' " 
                        + GetCurName("DNE"));

					throw ex;
				}

				ProgressBarMove(new ProgBarEventArgs(12));

				//Filling properties
				m_Name			= m_DAreader.IsDBNull(2)? null :	m_DAreader.GetString(2);
				m_OldName		= m_Name;
				// The job_id GUID is stored as 32 hex digits with the hyphens removed.
				// GenerateScript cuts it back into 8-4-4-4-12 groups.
				m_jobID			= m_DAreader.GetGuid(0).ToString().Replace("-", string.Empty);
				m_Owner			= m_DAreader.IsDBNull(7)? null :	m_DAreader.GetString(7);
				m_Discr			= m_DAreader.IsDBNull(4)? null :	m_DAreader.GetString(4);
				// Dates are kept as DateTime.ToString text and converted again by the Created and
				// LastMod getters.
				m_LastMod		= m_DAreader.GetDateTime(17).ToString();
				m_Created		= m_DAreader.GetDateTime(16).ToString();
				m_LastExDate	= m_DAreader.GetInt32(19);
				m_LastExTime	= m_DAreader.GetInt32(20);
				m_Category		= m_DAreader.IsDBNull(6)? null :	m_DAreader.GetString(6);
				// The enabled column is a byte, and only 1 counts as enabled.
				m_Enabled		= (m_DAreader.GetByte(3) == 1);
				m_oldOwner		= m_Owner;
				m_Sourse		= m_DAreader.IsDBNull(1)? null : m_DAreader.GetString(1);
				m_StartStepID   = m_DAreader.GetInt32(5);

				// Each notification level column is cast to JOBSTEP_COMPLETION_TYPE and shown as
				// its label. Unmatched values become null.
				m_LogString		= LevelToSctring((JOBSTEP_COMPLETION_TYPE)
					m_DAreader.GetInt32(8));

				m_DelJobString	= LevelToSctring((JOBSTEP_COMPLETION_TYPE)
					m_DAreader.GetInt32(15));

				m_PageString	= LevelToSctring((JOBSTEP_COMPLETION_TYPE)
					m_DAreader.GetInt32(11));
				m_EmailString	= LevelToSctring((JOBSTEP_COMPLETION_TYPE)
					m_DAreader.GetInt32(9));
				m_NetString		= LevelToSctring((JOBSTEP_COMPLETION_TYPE)
					m_DAreader.GetInt32(10));

				m_EMailOperatorNme = m_DAreader.IsDBNull(12)? null : m_DAreader.GetString(12);
				m_NetOperatorName  = m_DAreader.IsDBNull(13)? null : m_DAreader.GetString(13);
				m_PageOperatorName = m_DAreader.IsDBNull(14)? null : m_DAreader.GetString(14);

				//Reading schedules information
				m_DAreader.NextResult();
				// With the call before it, this moves the reader to the third result set. Its rows
				// are read as schedules: column 0 id, 1 name, 2 enabled flag.
				m_DAreader.NextResult();

				m_ScheduleArray = new System.Collections.Generic.List<ScheduleForJob>();
				
				while (m_DAreader.Read())
				{
					m_Schedule = new ScheduleForJob();
					m_Schedule.Name = m_DAreader.IsDBNull(1) ? null : m_DAreader.GetString(1);
					m_Schedule.Id = m_DAreader.GetInt32(0).ToString();
					if (m_DAreader.GetInt32(2) == 1)
					{
						m_Schedule.Enabled = GetCurName("Yes");
					}
					else
					{
						m_Schedule.Enabled = GetCurName("No");
					}
					m_ScheduleArray.Add(m_Schedule);
				}

				m_DAreader.Close();
				m_DAreader = null;
				
				ProgressBarMove(new ProgBarEventArgs(15));

				//Reading operators comboboxes information
				m_OwnersArray = new ArrayList();
				
				// Logins from ADOHelper.GetLogins fill the owner choices. Only their names are
				// kept.
				foreach (ListObject nextObject in ADOHelper.GetLogins(connection, true, true, false))
				{
					m_OwnersArray.Add(nextObject.Name);
				}

				ProgressBarMove(new ProgBarEventArgs(20));

				//Reading StepInformation

				m_JobStepInfo = new ArrayList();
				m_Steps = new ArrayList();
				// The start ID as read is remembered so that GenerateScript can tell whether it
				// changed.
				m_oldStartSId = m_StartStepID;

				// Reads step rows: column 0 number, 1 name, 2 subsystem, 6 and 7 the success
				// action and target, 8 and 9 the failure action and target.
				m_DAreader = ADOHelper.ExecuteReader(connection, string.Format("msdb..sp_help_jobstep @job_name=N'{0}'", ScriptFormat.TextFieldsReplaceQuotes(JobName)));

				while (m_DAreader.Read())
				{
					//Step information blocks

					m_curStep = new StepForJob();
					JobStepInfo m_TempJobInfo;
					m_TempJobInfo = new JobStepInfo();
				
					// UniqKey is the step's position in read order.
					m_curStep.UniqKey = m_Steps.Count;
					m_curStep.Number = m_DAreader.GetInt32(0);
					m_curStep.Name			   = m_DAreader.IsDBNull(1)? null : m_DAreader.GetString(1);
					
					
					if (m_curStep.Name == null)
					{
						m_curStep.Name = string.Empty;
					}
				
					// The JobStep is built after all rows are read, because each one needs the
					// complete step info array.
					m_curStep.LinkToStep = null;							//Reading LinkToStep step will be in PL.Jobstep.JobStep
					m_curStep.OnSuccActionType =  (JOBSTEPACTION_TYPE)
						m_DAreader.GetByte(6);
					m_curStep.GotoStepSucc	   =  (m_DAreader.GetInt32(7));
					m_curStep.OnFaltureActionType = (JOBSTEPACTION_TYPE)
						m_DAreader.GetByte(8);
					m_curStep.GotoStepFail	   =  (m_DAreader.GetInt32(9));

					m_TempJobInfo.StepID	   =  m_DAreader.GetInt32(0);
					m_TempJobInfo.StepName	   =  m_DAreader.IsDBNull(1)? null : m_DAreader.GetString(1);
					
					string prType = m_DAreader.IsDBNull(2) ? null : m_DAreader.GetString(2);
					string type;

					if (Settings.Resource.JobStep.CheckResStringExists("SubSystem" + prType))
					{
						type = Settings.Resource.JobStep.GetResString("SubSystem" + prType);
					}
					else
					{
						type = prType;
					}

					m_curStep.Type =  type;

					//Getting Action strings
					string[] FinishCommands = new string[4];
					int iComIter;

					for(iComIter = 0; iComIter < 3; iComIter ++)
					{
						FinishCommands[iComIter] = GetCurName("JobFinishAction" + (iComIter + 1).ToString());
					}
	
					FinishCommands[3] = GetCurName("JobFinishAction4");
				
					// GotoStep labels are left for the second pass, because the target step's name
					// may not have been read yet.
					switch(m_curStep.OnSuccActionType)
					{
						case JOBSTEPACTION_TYPE.QuitWithSuccess:
							m_curStep.OnSuccess = FinishCommands[0];
							break;
						case JOBSTEPACTION_TYPE.QuitWithFailure:
							m_curStep.OnSuccess = FinishCommands[1];
							break;
						case JOBSTEPACTION_TYPE.GotoNextStep:
							m_curStep.OnSuccess = FinishCommands[2];
							break;
					}

					switch(m_curStep.OnFaltureActionType)
					{
						case JOBSTEPACTION_TYPE.QuitWithSuccess:
							m_curStep.OnFalture = FinishCommands[0];
							break;
						case JOBSTEPACTION_TYPE.QuitWithFailure:
							m_curStep.OnFalture = FinishCommands[1];
							break;
						case JOBSTEPACTION_TYPE.GotoNextStep:
							m_curStep.OnFalture = FinishCommands[2];
							break;
					}

					m_Steps.Add(m_curStep);
					m_JobStepInfo.Add(m_TempJobInfo);
				}
				//Correcting steps names
				foreach (StepForJob CurrentStep in m_Steps)
				{
					// The target is matched by Number, not by index. A target with no matching
					// step leaves the label unset.
					if (CurrentStep.OnSuccActionType == JOBSTEPACTION_TYPE.GotoStep)
					{
						foreach (StepForJob loopStep in m_Steps)
						{
							if (loopStep.Number == CurrentStep.GotoStepSucc)
							{
								CurrentStep.OnSuccess = GetCurName("JobFinishAction4") + " [" + CurrentStep.GotoStepSucc + "] " + loopStep.Name;
								break;
							}
						}
					}

					if (CurrentStep.OnFaltureActionType == JOBSTEPACTION_TYPE.GotoStep)
					{
						foreach (StepForJob loopStep in m_Steps)
						{
							if (loopStep.Number == CurrentStep.GotoStepFail)
							{
								CurrentStep.OnFalture = GetCurName("JobFinishAction4") + " [" + CurrentStep.GotoStepFail + "] " + loopStep.Name;
								break;
							}
						}
					}

					if (m_StartStepID == CurrentStep.Number)
					{
						m_StartStep = CurrentStep.Name;
						m_StartStep = string.Format("[{0}]: {1}", m_StartStepID, m_StartStep);
					}
 				}

				m_DAreader.Close();
				m_DAreader = null;

				//Reading steps
				for (int nextstep = 0; nextstep < m_Steps.Count; nextstep ++)
				{
					// Both branches build the JobStep with the same arguments, each given the full
					// JobStepInfo array and the lookup lists currently held by this object.
					if (nextstep == 0)
					{
						((StepForJob)m_Steps[nextstep]).LinkToStep = new JobStep.JobStep(connection, JobName, JobId, 
							((StepForJob)m_Steps[nextstep]).Name,
							((StepForJob)m_Steps[nextstep]).Number,
							(JobStep.JobStepInfo[])m_JobStepInfo.ToArray(typeof(JobStep.JobStepInfo)),
							m_Stepdatabases, 
							m_RemServers,
							m_SubSys,
							m_UsrList);
					}
					else
					{
						((StepForJob)m_Steps[nextstep]).LinkToStep = new JobStep.JobStep(connection, JobName, JobId, 
							((StepForJob)m_Steps[nextstep]).Name,
							((StepForJob)m_Steps[nextstep]).Number,
							(JobStep.JobStepInfo[])m_JobStepInfo.ToArray(typeof(JobStep.JobStepInfo)),
							m_Stepdatabases, 
							m_RemServers,
							m_SubSys,
							m_UsrList);
					}
						
					
					// Collects the IDs of affected steps, joined with ", ".
					if (((StepForJob)m_Steps[nextstep]).LinkToStep.SpecifiedDatabaseNotFound)
					{
						if (m_Chsteps_names == String.Empty)
						{
							m_Chsteps_names += ((StepForJob)m_Steps[nextstep]).LinkToStep.ID;
						}
						else
						{
							m_Chsteps_names += ", " + ((StepForJob)m_Steps[nextstep]).LinkToStep.ID;
						}
					}
				}
				// ArrayList.Sort orders the steps through the StepForJob comparison.
				m_Steps.Sort();				
				
				ProgressBarMove(new ProgBarEventArgs(40));

				//Refreshing schedule strings
				for (int nextindex = 0; nextindex < m_ScheduleArray.Count; nextindex ++)
				{
					// -1 marks an Id that is not an integer. The parse error is swallowed, and the
					// schedule is then looked up by name.
					int scheduleId = -1;

					try
					{
						scheduleId = int.Parse(m_ScheduleArray[nextindex].Id);
					}
					catch
					{
					}

					ScheduleADOProperties proper;

					if (scheduleId == -1)
					{
						proper = new ScheduleADOProperties(connection, 
							m_ScheduleArray[nextindex].Name, 
							false, 
							JobName, 
							null, 
							false,
							null);
					}
					else
					{
						proper = new ScheduleADOProperties(connection, 
							scheduleId, 
							false, 
							JobName, 
							null, 
							false,
							null);
					}

					m_ScheduleArray[nextindex].LinkToSchedule = proper;

					m_ScheduleArray[nextindex].Discription = proper.Description();
				}

				//Adding information for link to schedule
				for (int iSch = 0; iSch < m_ScheduleArray.Count; iSch ++)
				{
					// Each schedule's properties receive the names and descriptions of the other
					// schedules, and its index in the list.
					ScheduleADOProperties proper = ((ScheduleForJob)m_ScheduleArray[iSch]).LinkToSchedule;
				
					proper.ExistedSchedulesNames = GetScheduleNames((ScheduleForJob)m_ScheduleArray[iSch]);
					proper.ExistedDescriptions = GetScheduleDescription((ScheduleForJob)m_ScheduleArray[iSch]);
					proper.indexInArray = iSch;
				}

				ProgressBarMove(new ProgBarEventArgs(60));

				//Getting alert information
				m_AlertsArray = new ArrayList();
                // Reads every alert and keeps only those whose column 21 equals the job name
                // exactly, including case.
                m_DAreader = ADOHelper.ExecuteReader(connection, "msdb..sp_help_alert");

				while (m_DAreader.Read())
				{
					if (!m_DAreader.IsDBNull(21) && m_DAreader.GetString(21) == JobName)
					{
						m_Alert = new AlertForJob();
						m_Alert.Name = m_DAreader.IsDBNull(1) ? null : m_DAreader.GetString(1);
						m_Alert.Id = m_DAreader.GetInt32(0);
						if (m_DAreader.GetByte(7) == 1)
						{
							m_Alert.Enabled = GetCurName("Yes");
						}
						else
						{
							m_Alert.Enabled = GetCurName("No");
						}

						// A null column 24 marks an event alert, and any value marks a performance
						// alert.
						if (m_DAreader.IsDBNull(24))
						{
							m_Alert.Type = GetCurName("typeEvent");
						}
						else
						{
							m_Alert.Type = GetCurName("typePerformance");
						}

						m_AlertsArray.Add(m_Alert);
					}
				}

				m_DAreader.Close();
				m_DAreader = null;

				ProgressBarMove(new ProgBarEventArgs(80));
				
				//Getting operators information
				m_OperatorsNames = new ArrayList();

				// The first entry is the "NewOper" resource text. If the operator list fails, the
				// error is logged and the method returns false with everything else already
				// loaded.
				try
				{
					//Adding new One
					m_OperatorsNames.Add(GetCurName("NewOper"));

					foreach (ListObject nextObject in ADOHelper.ListOperators(connection))
					{
						m_OperatorsNames.Add(nextObject.Name);
					}
				}
				catch(Exception e)
				{
					ErrorLog("ReadData",e);
					return false;
				}			

				ProgressBarMove(new ProgBarEventArgs(95));
				DisConnect(connection);
				ProgressBarMove(new ProgBarEventArgs(99));
				return true;

			}
			catch(Exception e)
			{
                // Closes any open reader before logging, disconnecting and rethrowing.
                if (m_DAreader != null)
                {
                    m_DAreader.Close();
                }
				ErrorLog("ReadData",e);
				DisConnect(connection);
				throw;
			}
		}

		/// <summary>
		/// Seting new job without reading existing (fake)
		/// </summary>
		/// <returns></returns>
		public bool ReadNewJobProperties(SqlConnection connection)
		{
			try
			{
				bool result = true;

				InformLog("ReadNewData");

				// Fresh Save* tables, so a new job starts with no pending edits.
				m_SaveNotification = new Hashtable();
				m_SaveAlerts = new Hashtable();
				m_SaveGeneral = new Hashtable();
				m_SaveSteps = new Hashtable();
				m_SaveSchedule = new Hashtable();

				SqlDataReader SQLreader;

				Connect(connection);

				ProgressBarMove(new ProgBarEventArgs(1));

				m_Steps = new ArrayList();
				m_AlertsArray = new ArrayList();
				m_ScheduleArray = new System.Collections.Generic.List<ScheduleForJob>();
			
				m_WhenJob = new string[3];
				m_WhenJob[0] = GetCurName("WSucc");
				m_WhenJob[1] = GetCurName("WFail");
				m_WhenJob[2] = GetCurName("WCompl");

				ProgressBarMove(new ProgBarEventArgs(20));

				m_ServerTrueName = ADOHelper.GetServerName(connection);
				
				ShareProperties m_ServerProperties = new ShareProperties(connection);

				m_ServerVersion  = m_ServerProperties.MajorVersion;
				m_ServerFullName = m_ServerProperties.ProductVersion;
				m_ServerName = m_ServerTrueName + " (" + m_ServerFullName + ")";
				m_ServerFullName = "Server - " + m_ServerName;

				//This class is used in my properties of name changing 
				m_JobsAndCat = new ArrayList();
                SQLreader = ADOHelper.ExecuteReader(connection, "msdb..sp_help_job");

				while (SQLreader.Read())
				{
					m_Cat = new CategoryForJob();

					m_Cat.Category = SQLreader.IsDBNull(6) ? null : SQLreader.GetString(6);
					m_Cat.Job =      SQLreader.IsDBNull(2)? null : SQLreader.GetString(2);
                    
					m_JobsAndCat.Add(m_Cat);
				}

				SQLreader.Close();
				SQLreader = null;

				ProgressBarMove(new ProgBarEventArgs(40));
                // Category names come from column 2, as in ReadJobProperties, but without a null
                // check.
                SQLreader = ADOHelper.ExecuteReader(connection, "msdb..sp_help_category");

				System.Collections.Generic.List<string> all_cat = new System.Collections.Generic.List<string>();

				while (SQLreader.Read())
				{
					all_cat.Add(SQLreader.GetString(2));
				}
				
				m_Categories = all_cat.ToArray();

				SQLreader.Close();
				SQLreader = null;

				//Reading operators comboboxes information
				m_OwnersArray = new ArrayList();
				
				foreach (ListObject nextObject in ADOHelper.GetLogins(connection, true, true, false))
				{
					m_OwnersArray.Add(nextObject.Name);
				}
				ProgressBarMove(new ProgBarEventArgs(60));

				//Getting operators information
				m_OperatorsNames = new ArrayList();

				try
				{
					//Adding new One
					m_OperatorsNames.Add(GetCurName("NewOper"));

					foreach (ListObject nextObject in ADOHelper.ListOperators(connection))
					{
						m_OperatorsNames.Add(nextObject.Name);
					}

					//Filling Notification level

					m_LogString		= LevelToSctring(JOBSTEP_COMPLETION_TYPE.Failure);
				}
				catch(Exception e)
				{
					ErrorLog("ReadNewData",e);
					result = false;
				}			
				
				ProgressBarMove(new ProgBarEventArgs(80));

				//Filling step blocks, sub system dbs and remote servers
				m_RemServers = null;
				m_JobStepInfo = null;
				m_Stepdatabases = null;
				m_SubSys = null;
				m_UsrList = null;

				ProgressBarMove(new ProgBarEventArgs(85));

				// The first category in the list becomes the default.
				if (m_Categories.Length > 0)
				{
					m_Category = m_Categories[0];
				}

				if (m_OwnersArray.Count > 0)
				{
					// The owner defaults to the connection's current user, but only when the login
					// list is not empty.
					m_Owner = ADOHelper.GetUserName(connection);
				}

				// The job ID stays empty. GenerateScript reads m_jobID only for existing jobs.
				m_jobID = String.Empty;
				m_Name = String.Empty;
				m_Enabled = true;

				ProgressBarMove(new ProgBarEventArgs(90));

				// Clears the collections and tables through their properties, leaving the new job
				// with no steps, alerts or schedules and a start step of 0.
				AlertsArray.Clear();
				SaveAlerts.Clear();
				StartStep = string.Empty;
				StepsArray.Clear();
				StartStepId = 0;
				ScheduleArray.Clear();
				SaveGeneral.Clear();
				SaveNotification.Clear();
				SaveSteps.Clear();

				DisConnect(connection);
				ProgressBarMove(new ProgBarEventArgs(99));

				// false means only the operator list failed to load.
				return result;

			}
			catch(Exception e)
			{
				ErrorLog("ReadNewData",e);
				DisConnect(connection);
				throw;
			}
		}
		/// <summary>
		/// Change alert string to alert action int value
		/// </summary>
		private int ActionToInt(string CurrentAction)
		{
			// Turns a level label back into its number by comparing it with m_WhenJob. Example:
			// the failure label gives 2. Text that matches no label gives 0.
			if (CurrentAction == m_WhenJob[0]) //Succes
			{
				return 1;
			}

			if (CurrentAction == m_WhenJob[1]) //Failture
			{
				return 2;
			}

			if (CurrentAction == m_WhenJob[2]) //Completion
			{
				return 3;
			}

			return 0;
		}

		/// <summary>
		/// Generating script for adding new job or changing existing one
		/// </summary>
		/// <param name="IsNewJob">true - for new job, false for existing</param>
		public string GenerateScript(bool IsNewJob)
		{
			ArrayList m_SortedScheduleArray = new ArrayList();

			ProgressBarMove(new ProgBarEventArgs(1));

			InformLog("GenerateScr");
            
			try
			{
				string m_returnString = null;

				// Used as the @job_id value in sp_update_alert for alerts whose m_SaveAlerts entry
				// is false.
				string m_jobIDBin = "0x00000000000000000000000000000000";
			
				//Generating script for changing general properties
				string m_GeneralScript;

				string m_GeneralString = string.Empty;
		
				if(!IsNewJob)
				{
					ProgressBarMove(new ProgBarEventArgs(5));

					// An existing job's ID is rebuilt into a uniqueidentifier literal from the 32
					// stored hex digits. A shorter m_jobID makes Substring throw.
					m_GeneralScript = "BEGIN TRANSACTION" + Settings.ScriptNewLine
						+ "DECLARE @JobID BINARY(16)" + Settings.ScriptNewLine
                        + "DECLARE @ReturnCode INT " + Settings.ScriptNewLine
						+ "SELECT @ReturnCode = 0 " + Settings.ScriptNewLine   
                        + String.Format(
                          "SELECT @JobID = CAST('{0}-{1}-{2}-{3}-{4}' AS uniqueidentifier)",
                          m_jobID.Substring(0,8),
                          m_jobID.Substring(8,4),
                          m_jobID.Substring(12, 4),
                          m_jobID.Substring(16, 4),
                          m_jobID.Substring(20, 12)
                          )
                        + Settings.ScriptNewLine;

					// With no general or notification edits, the update only sets the owner. The
					// owner parameter is sent for every existing job.
					if(m_SaveNotification.Count == 0 && m_SaveGeneral.Count == 0)
					{
						m_GeneralString = string.Format(
							"EXECUTE @ReturnCode = msdb.dbo.sp_update_job "
							+"@job_id = @JobID, "
							+"@automatic_post = 0 , @owner_login_name = N'{0}'",
                            ScriptFormat.TextFieldsReplaceQuotes(
							m_Owner)) + Settings.ScriptNewLine;
					}
					else
					{
						// The changed parameters are appended to this same EXECUTE statement,
						// which ends with the newline added after them.
						m_GeneralString = string.Format(
							"EXECUTE @ReturnCode = msdb.dbo.sp_update_job "
							+"@job_id = @JobID, "
							+"@automatic_post = 0 , @owner_login_name = N'{0}'",
                            ScriptFormat.TextFieldsReplaceQuotes(
							m_Owner));


						string m_ChangesString = string.Empty;

						ProgressBarMove(new ProgBarEventArgs(10));
						// Only the keys that are present in the Save* tables become parameters, so
						// unchanged properties are left as they are on the server.
						if(m_SaveGeneral.Contains("N"))
						{
							m_ChangesString += string.Format(
								", @new_name = N'{0}'",
                                ScriptFormat.TextFieldsReplaceQuotes(
								(string)m_SaveGeneral["N"]));
						}

						if(m_SaveGeneral.Contains("E"))
						{
							if ((bool)m_SaveGeneral["E"])
							{
								m_ChangesString += string.Format(", @enabled = {0}", 1);
							}
							else
							{
								m_ChangesString += string.Format(", @enabled = {0}", 0);
							}
						}

						if(m_SaveGeneral.Contains("D"))
						{
							m_ChangesString += string.Format(
								", @description = N'{0}'",
                                ScriptFormat.TextFieldsReplaceQuotes(
								(string)m_SaveGeneral["D"]));
						}
						
						if(m_SaveGeneral.Contains("C"))
						{
							m_ChangesString += string.Format(
								", @category_name = N'{0}'",
                                ScriptFormat.TextFieldsReplaceQuotes((string)
								m_SaveGeneral["C"].ToString()));
						}

						ProgressBarMove(new ProgBarEventArgs(20));
						if(m_SaveNotification.Contains("L"))
						{
							m_ChangesString += string.Format(
								", @notify_level_eventlog = {0}",
								ActionToInt((string)m_SaveNotification["L"]));
						}
						
						if(m_SaveNotification.Contains("D"))
						{
							m_ChangesString += string.Format(
								", @delete_level= {0}",
								ActionToInt((string)m_SaveNotification["D"]));
						}

						// An empty "EO" clears both the email level and the operator. "EO" with
						// "EA" sets both, "EO" alone sets only the operator, and "EA" alone sets
						// only the level. Net send and page follow the same rules.
						if (m_SaveNotification.Contains("EO"))
						{
							if ((string)m_SaveNotification["EO"] == "")
							{
								m_ChangesString += String.Format(", @notify_level_email = 0");
								m_ChangesString += String.Format(", @notify_email_operator_name = N''");
							}
							else if (m_SaveNotification.Contains("EA"))
							{
								m_ChangesString += string.Format(
									", @notify_level_email = {0}", 
									ActionToInt((string)m_SaveNotification["EA"]));
								
								m_ChangesString += string.Format(
									", @notify_email_operator_name = N'{0}'", 
                                    ScriptFormat.TextFieldsReplaceQuotes(
										(string)m_SaveNotification["EO"]));
							}
							else
							{
								m_ChangesString += string.Format(
									", @notify_email_operator_name = N'{0}'",
                                    ScriptFormat.TextFieldsReplaceQuotes(
									(string)m_SaveNotification["EO"]));
							}
						}
						else
						{
							if (m_SaveNotification.Contains("EA"))
							{
								m_ChangesString += string.Format(
									", @notify_level_email = {0}", 
									ActionToInt((string)m_SaveNotification["EA"]));
							}
						}

						if (m_SaveNotification.Contains("NO"))
						{
							if ((string)m_SaveNotification["NO"] == "")
							{
								m_ChangesString += String.Format(", @notify_level_netsend = 0");
								m_ChangesString += String.Format(", @notify_netsend_operator_name = N''");
							}
							else if (m_SaveNotification.Contains("NA"))
							{
								m_ChangesString += string.Format(
									", @notify_level_netsend = {0}", 
									ActionToInt((string)
									m_SaveNotification["NA"]));
								
								m_ChangesString += string.Format(
									", @notify_netsend_operator_name = N'{0}'", 
                                    ScriptFormat.TextFieldsReplaceQuotes(
										(string)m_SaveNotification["NO"]));
							}
							else
							{
								m_ChangesString += string.Format(
									", @notify_netsend_operator_name = N'{0}'",
                                    ScriptFormat.TextFieldsReplaceQuotes(
									(string)m_SaveNotification["NO"]));
							}
						}
						else
						{
							if (m_SaveNotification.Contains("NA"))
							{
								m_ChangesString += string.Format(
									", @notify_level_netsend = {0}", 
									ActionToInt((string)m_SaveNotification["NA"]));
							}
						}

						if (m_SaveNotification.Contains("PO"))
						{
							if ((string)m_SaveNotification["PO"] == "")
							{
								m_ChangesString += String.Format(", @notify_level_page = 0");
								m_ChangesString += String.Format(", @notify_page_operator_name = N''");
							}
							else if (m_SaveNotification.Contains("PA"))
							{
								m_ChangesString += string.Format(
									", @notify_level_page = {0}", 
									ActionToInt((string)m_SaveNotification["PA"]));
								
								m_ChangesString += string.Format(
									", @notify_page_operator_name = N'{0}'", 
                                    ScriptFormat.TextFieldsReplaceQuotes(
										(string)m_SaveNotification["PO"]));
							}
							else
							{
								m_ChangesString += string.Format(
									", @notify_page_operator_name = N'{0}'",
                                    ScriptFormat.TextFieldsReplaceQuotes((string)
									m_SaveNotification["PO"]));
							}
						}
						else
						{
							if (m_SaveNotification.Contains("PA"))
							{
								m_ChangesString += string.Format(
									", @notify_level_page = {0}", 
									ActionToInt((string)
									m_SaveNotification["PA"]));
							}
						}

						ProgressBarMove(new ProgBarEventArgs(30));

						m_GeneralString += m_ChangesString + Settings.ScriptNewLine;
					}
				}
				else
				{
					ProgressBarMove(new ProgBarEventArgs(5));

					// The EXECUTE is left open, so each ", @param" piece below becomes one of its
					// arguments until the newline at the end.
					m_GeneralScript = "BEGIN TRANSACTION" + Settings.ScriptNewLine
						+ "DECLARE @JobID BINARY(16)" + Settings.ScriptNewLine
                        + "DECLARE @ReturnCode INT " + Settings.ScriptNewLine
						+ "SELECT @ReturnCode = 0 " + Settings.ScriptNewLine  
						+ "EXECUTE @ReturnCode = msdb.dbo.sp_add_job @job_id = @JobID OUTPUT ";

					m_GeneralString = string.Empty;

					ProgressBarMove(new ProgBarEventArgs(10));
					
					if (m_SaveGeneral.Contains("N"))
					{
						m_GeneralString += string.Format(
							", @job_name = N'{0}'",
                            ScriptFormat.TextFieldsReplaceQuotes(
							(string)m_SaveGeneral["N"]));
					}
					
					// A new job is enabled unless it is explicitly disabled.
					if (m_SaveGeneral.Contains("E"))
					{
						if ((bool)m_SaveGeneral["E"])
						{
							m_GeneralString += string.Format(", @enabled = {0}", 1);
						}
						else
						{
							m_GeneralString += string.Format(", @enabled = {0}", 0);
						}
					}
					else
					{
						m_GeneralString += string.Format(", @enabled = {0}", 1);
					}

					// The owner parameter is sent only when m_Owner differs from m_oldOwner.
					if (m_oldOwner != m_Owner)
					{
						m_GeneralString += string.Format(
							", @owner_login_name = N'{0}'", 
                            ScriptFormat.TextFieldsReplaceQuotes(
							m_Owner));
					}

					// The description and category fall back to the current field values when they
					// have no pending edit.
					if(m_SaveGeneral.Contains("D"))
					{
						m_GeneralString += string.Format(
							", @description = N'{0}'",
                            ScriptFormat.TextFieldsReplaceQuotes(
							(string)m_SaveGeneral["D"]));
					}
					else
					{
						m_GeneralString += string.Format(
							", @description = N'{0}'",
                            ScriptFormat.TextFieldsReplaceQuotes(m_Discr));
					}
					
					if(m_SaveGeneral.Contains("C"))
					{
						m_GeneralString += string.Format(
							", @category_name = N'{0}'",
                            ScriptFormat.TextFieldsReplaceQuotes((string)
							m_SaveGeneral["C"].ToString()));
					}
					else
					{
						m_GeneralString += string.Format(
							", @category_name = N'{0}'",
                            ScriptFormat.TextFieldsReplaceQuotes(m_Category));
					}

					ProgressBarMove(new ProgBarEventArgs(20));
					if(m_SaveNotification.Contains("L"))
					{
						m_GeneralString += string.Format(", @notify_level_eventlog = {0}",
							ActionToInt((string)m_SaveNotification["L"]));
					}
						
					if(m_SaveNotification.Contains("D"))
					{
						m_GeneralString += string.Format(", @delete_level= {0}",
							ActionToInt((string)m_SaveNotification["D"]));
					}

					if (m_SaveNotification.Contains("EO"))
					{
						if ((string)m_SaveNotification["EO"] == "")
						{
							m_GeneralString += String.Format(", @notify_level_email = 0");
							m_GeneralString += String.Format(", @notify_email_operator_name = N''");
						}
						else if (m_SaveNotification.Contains("EA"))
						{
							m_GeneralString += string.Format(", @notify_level_email = {0}", 
								ActionToInt((string)m_SaveNotification["EA"]));
								
							m_GeneralString += string.Format(", @notify_email_operator_name = N'{0}'", 
                                ScriptFormat.TextFieldsReplaceQuotes(
								(string)m_SaveNotification["EO"]));
						}
						else
						{
							m_GeneralString += string.Format(", @notify_email_operator_name = N'{0}'",
                                ScriptFormat.TextFieldsReplaceQuotes(
								(string)m_SaveNotification["EO"]));
						}
					}
					else
					{
						if (m_SaveNotification.Contains("EA"))
						{
							m_GeneralString += string.Format(", @notify_level_email = {0}", 
								ActionToInt((string)m_SaveNotification["EA"]));
						}
					}

					if (m_SaveNotification.Contains("NO"))
					{
						if ((string)m_SaveNotification["NO"] == "")
						{
							m_GeneralString += String.Format(", @notify_level_netsend = 0");
							m_GeneralString += String.Format(", @notify_netsend_operator_name = N''");
						}
						else if (m_SaveNotification.Contains("NA"))
						{
							m_GeneralString += string.Format(", @notify_level_netsend = {0}", 
								ActionToInt((string)
									m_SaveNotification["NA"]));
								
							m_GeneralString += string.Format(", @notify_netsend_operator_name = N'{0}'", 
                                ScriptFormat.TextFieldsReplaceQuotes(
								(string)m_SaveNotification["NO"]));
						}
						else
						{
							m_GeneralString += string.Format(", @notify_netsend_operator_name = N'{0}'",
                                ScriptFormat.TextFieldsReplaceQuotes(
								(string)m_SaveNotification["NO"]));
						}
					}
					else
					{
						if (m_SaveNotification.Contains("NA"))
						{
							m_GeneralString += string.Format(", @notify_level_netsend = {0}", 
								ActionToInt((string)m_SaveNotification["NA"]));
						}
					}

					if (m_SaveNotification.Contains("PO"))
					{
						if ((string)m_SaveNotification["PO"] == "")
						{
							m_GeneralString += String.Format(", @notify_level_page = 0");
							m_GeneralString += String.Format(", @notify_page_operator_name = N''");
						}
						else if (m_SaveNotification.Contains("PA"))
						{
							m_GeneralString += string.Format(", @notify_level_page = {0}", 
								ActionToInt((string)m_SaveNotification["PA"]));
								
							m_GeneralString += string.Format(", @notify_page_operator_name = N'{0}'",
                                ScriptFormat.TextFieldsReplaceQuotes(
								(string)m_SaveNotification["PO"]));
						}
						else
						{
							m_GeneralString += string.Format(", @notify_page_operator_name = N'{0}'", 
                                ScriptFormat.TextFieldsReplaceQuotes(
								(string)m_SaveNotification["PO"]));
						}
					}
					else
					{
						if (m_SaveNotification.Contains("PA"))
						{
							m_GeneralString += string.Format(", @notify_level_page = {0}", 
								ActionToInt((string)m_SaveNotification["PA"]));
						}
					}

					ProgressBarMove(new ProgBarEventArgs(30));

					m_GeneralString += Settings.ScriptNewLine;
				}
			
				// Placed before each later EXECUTE, so any error or non-zero return code jumps to
				// the rollback label.
				string m_ErrorCheckString = "IF (@@ERROR <> 0 OR @ReturnCode <> 0) GOTO QuitWithRollback" + Settings.ScriptNewLine;
				string m_ExecString		= "EXECUTE @ReturnCode = ";
				
				// Closing block: a final check, then a commit that jumps past the rollback, or a
				// rollback while a transaction is still open.
				string m_ReturnString = m_ErrorCheckString 
					+ "COMMIT TRANSACTION" + Settings.ScriptNewLine
					+ "GOTO   EndSave" + Settings.ScriptNewLine
					+ "QuitWithRollback:" + Settings.ScriptNewLine
					+ "IF (@@TRANCOUNT > 0) ROLLBACK TRANSACTION"  + Settings.ScriptNewLine
					+ "EndSave:";

				m_returnString = m_GeneralScript + m_GeneralString;

				ProgressBarMove(new ProgBarEventArgs(50));

				//Generating script for changing steps
				int RealLength = 0;

				// Counts the steps whose linked JobStep reports IsStepIDChanged.
				for (int nextstep = 0; nextstep < m_Steps.Count; nextstep ++)
				{
					if (((StepForJob)m_Steps[nextstep]).LinkToStep.IsStepIDChanged)
					{
						RealLength ++;
					}
				}

				string m_StepsStrings = string.Empty;

				// A new job, any removed step, or a changed count other than 2 leads to deleting
				// and recreating every step. Exactly two changed steps are handled as a swap, and
				// none as updates in place.
				if (((RealLength != 2) && RealLength > 0) || (IsNewJob || m_SaveSteps.Count > 0))
				{
					string m_checkString = null;
					
					//Deleting all steps and creating them again
					if(!IsNewJob)
					{
						// step_id 0 makes sp_delete_jobstep remove all steps of the job before
						// they are recreated.
						m_checkString = "msdb.dbo.sp_delete_jobstep @job_id = @JobID, @step_id = 0";
						m_StepsStrings += m_ErrorCheckString + m_ExecString + m_checkString + Settings.ScriptNewLine;
					}

					for (int nextstep = 0; nextstep < m_Steps.Count; nextstep ++)
					{
						// Each step scripts itself, and a null result adds nothing.
						m_checkString = 
							((StepForJob)m_Steps[nextstep]).LinkToStep.GenerateScript(false, true, string.Empty);

						if(m_checkString != null)
						{
							m_StepsStrings += m_ErrorCheckString + m_ExecString + m_checkString + Settings.ScriptNewLine;
						}
					}				

					// After the steps are recreated, the start step is always set again.
					m_checkString = string.Format("msdb.dbo.sp_update_job @job_id = @JobID, @start_step_id = {0}", m_StartStepID);
					m_StepsStrings += m_ErrorCheckString + m_ExecString + m_checkString + Settings.ScriptNewLine;

					m_returnString += m_StepsStrings;
				}
				else if (RealLength == 2)
				{
					string m_checkString = null;

					// The temporary name is six zero-padded digits from a time-seeded Random. For
					// example, 42 gives "Temporary Job Step Name 000042".
					Random m_ran = new Random((int)(DateTime.Now.Ticks));
					
					string m_rndStepName = 
						string.Format("Temporary Job Step Name {0}",
						m_ran.Next(999999).ToString("000000"));

					// Intersected steps, that should be swiched
					m_StepsStrings = string.Empty;
					int number1 = -1, number2 = -1;

					// Unchanged steps are scripted in place, and the positions of the first and
					// second changed steps are remembered.
					for (int nextstep = 0; nextstep < m_Steps.Count; nextstep ++)
					{
						if (((StepForJob)m_Steps[nextstep]).LinkToStep.IsStepIDChanged)
						{
							if (number1 != -1)
							{
								number2 = nextstep;
							}
							if (number1 == -1)
							{
								number1 = nextstep;
							}
						}
						else
						{
							m_checkString = 
								((StepForJob)m_Steps[nextstep]).LinkToStep.GenerateScript(false, false, string.Empty);

							if(m_checkString != null)
							{
								m_StepsStrings += m_ErrorCheckString + m_ExecString + m_checkString + Settings.ScriptNewLine;
							}
						}			
					}

					if ((number1 != -1) && (number2 != -1))
					{
						// The first changed step is written under the temporary name, then the
						// second step, then the first step gets its real name back. This keeps the
						// two names from colliding while they are exchanged.
						m_checkString = 
							((StepForJob)m_Steps[number1]).LinkToStep.GenerateScript(false, false, m_rndStepName);

						m_StepsStrings += m_ErrorCheckString + m_ExecString + m_checkString + Settings.ScriptNewLine;
					
						m_checkString = 
							((StepForJob)m_Steps[number2]).LinkToStep.GenerateScript(false, false, string.Empty);

						m_StepsStrings += m_ErrorCheckString + m_ExecString + m_checkString + Settings.ScriptNewLine;

						m_StepsStrings += m_ErrorCheckString + m_ExecString;
							

						m_StepsStrings += string.Format("msdb.dbo.sp_update_jobstep @job_id = @JobID, @step_id = {0}, @step_name = N'{1}'",
							((StepForJob)m_Steps[number1]).Number,
                            ScriptFormat.TextFieldsReplaceQuotes(
							((StepForJob)m_Steps[number1]).Name));

						m_StepsStrings += Settings.ScriptNewLine;


						//If start step ID was sitched also we need to update it
						if ((m_StartStepID == ((StepForJob)m_Steps[number1]).Number) && (m_oldStartSId != m_StartStepID))
						{
							// The start ID is sent only when it moved and now points at one of the
							// two exchanged steps.
							m_checkString = string.Format("msdb.dbo.sp_update_job @job_id = @JobID, @start_step_id = {0}", m_StartStepID);
							
							m_StepsStrings += m_ErrorCheckString + m_ExecString + m_checkString + Settings.ScriptNewLine;
						}

						if ((m_StartStepID == ((StepForJob)m_Steps[number2]).Number) && (m_oldStartSId != m_StartStepID))
						{
							m_checkString = string.Format("msdb.dbo.sp_update_job @job_id = @JobID, @start_step_id = {0}", m_StartStepID);
							
							m_StepsStrings += m_ErrorCheckString + m_ExecString + m_checkString + Settings.ScriptNewLine;
						}

					}
					m_returnString += m_StepsStrings;
				}
				else if (RealLength == 0)
				{
					// Reached only for an existing job with no removed steps and no changed IDs.
					// Each step is updated in place.
					m_StepsStrings = string.Empty;
					string m_checkString = string.Empty;

					for (int nextstep = 0; nextstep < m_Steps.Count; nextstep ++)
					{
						m_checkString = ((StepForJob)m_Steps[nextstep]).LinkToStep.GenerateScript(false, false, string.Empty);

						if(m_checkString != null)
						{
							m_StepsStrings += m_ErrorCheckString + m_ExecString + m_checkString + Settings.ScriptNewLine;
						}			
					}

					//If start step ID was sitched
					if (m_StartStepID != m_oldStartSId)
					{		
						m_checkString = string.Format("msdb.dbo.sp_update_job @job_id = @JobID, @start_step_id = {0}", m_StartStepID);

						m_StepsStrings += m_ErrorCheckString + m_ExecString + m_checkString + Settings.ScriptNewLine;
					}
			

					m_returnString += m_StepsStrings;
				}
				
				//Updating start step when only it was changed
				if (m_SaveSteps.Count == 1 
					&& m_SaveSteps.Contains("Start_S")
					&& m_StepsStrings.IndexOf("msdb.dbo.sp_update_job @job_id = @JobID, @start_step_id") < 0)
				{
					string m_checkStringChangeStep = string.Format("msdb.dbo.sp_update_job @job_id = @JobID, @start_step_id = {0}", m_StartStepID);
					m_StepsStrings = m_ErrorCheckString + m_ExecString + m_checkStringChangeStep + Settings.ScriptNewLine;

					m_returnString += m_StepsStrings;
				}

				ProgressBarMove(new ProgBarEventArgs(70));
				//Generating infoserver record script
				if (IsNewJob)
				{
					// A new job is registered on this server under the name read through
					// ADOHelper.GetServerName.
					m_returnString += m_ErrorCheckString + m_ExecString + 
						"msdb.dbo.sp_add_jobserver @job_id = @JobID, "
						+ "@server_name = N'" 
                        + ScriptFormat.TextFieldsReplaceQuotes(
                        m_ServerTrueName) + "', @automatic_post = 0";
					m_returnString += Settings.ScriptNewLine;
				}

				ProgressBarMove(new ProgBarEventArgs(80));

				//Adding schedule to sorted array
				for (int iSch = 0; iSch < m_ScheduleArray.Count; iSch ++)
				{
					// Schedules are copied into an ArrayList, so they can be sorted without
					// reordering m_ScheduleArray and its index bookkeeping.
					m_SortedScheduleArray.Add(m_ScheduleArray[iSch]);
				}
				
				m_SortedScheduleArray.Sort();
				
				//Generating script for removing unneeded schedules (removed and dissapplyied)
				foreach (string m_removingName in m_SaveSchedule.Keys)
				{
					// Deletions run before any schedule script, so a removed schedule and a new
					// one with the same name do not meet.
					m_returnString += m_ErrorCheckString + m_ExecString +
						string.Format("msdb.dbo.sp_delete_jobschedule @job_id = @JobID, @name = N'{0}'",
                        ScriptFormat.TextFieldsReplaceQuotes(m_removingName));
					m_returnString += Settings.ScriptNewLine;
				}

				//Generating schedule scripts
				for (int iSch = 0; iSch < m_SortedScheduleArray.Count; iSch ++)
				{
					ScheduleADOProperties loop = ((ScheduleForJob)m_SortedScheduleArray[iSch]).LinkToSchedule;
					// A schedule with nothing to change returns null or empty text and is skipped.
					string s = loop.GenerateScript(false);
					if (s != null && s != string.Empty)
					{
						m_returnString += m_ErrorCheckString + m_ExecString + 
							s;
						m_returnString += Settings.ScriptNewLine;
					}
				}

				// For an existing job, the bool picks the @job_id value. For a new job, every
				// listed alert is attached with @JobID.
				if (m_SaveAlerts.Count > 0)
				{
					string m_AlertsString = null;

					foreach (string m_OperName in m_SaveAlerts.Keys)
					{
						if (!IsNewJob)
						{
							if((bool)m_SaveAlerts[m_OperName] == false) 
							{
								m_AlertsString += m_ErrorCheckString;
								m_AlertsString += m_ExecString + 
									string.Format("msdb.dbo.sp_update_alert @name = N'{0}', @job_id = {1}", 
                                    ScriptFormat.TextFieldsReplaceQuotes(
									m_OperName), 
									m_jobIDBin);
								m_AlertsString += Settings.ScriptNewLine;
							}
							else
							{
								m_AlertsString += m_ErrorCheckString;
								m_AlertsString += m_ExecString + 
									string.Format("msdb.dbo.sp_update_alert @name = N'{0}', @job_id = @JobID",
                                    ScriptFormat.TextFieldsReplaceQuotes(m_OperName));
								m_AlertsString += Settings.ScriptNewLine;
							}
						}
						else
						{
							m_AlertsString += m_ErrorCheckString;
							m_AlertsString += m_ExecString + 
								string.Format("msdb.dbo.sp_update_alert @name = N'{0}', @job_id = @JobID",
                                ScriptFormat.TextFieldsReplaceQuotes(m_OperName));
							m_AlertsString += Settings.ScriptNewLine;
						}
					}

					m_returnString += m_AlertsString;
				}

				ProgressBarMove(new ProgBarEventArgs(99));

				// The closing block always ends the batch, even when no change produced a
				// statement.
				m_returnString += m_ReturnString;

				return m_returnString;
			}
			catch(Exception e)
			{
				ErrorLog("GenerateScr",e);
				throw;
			}
		}

		/// <summary>
		/// Saving all changes
		/// </summary>
		public void SaveChanges(SqlConnection connection, bool IsNewJob)
		{	
			try
			{
				// The script is built before connecting, and the whole batch then runs as a single
				// command.
				string m_outPutStr = GenerateScript(IsNewJob);
				Connect(connection);
				ADOHelper.ExecuteNonQuery(connection, m_outPutStr);
				ProgressBarMove(new ProgBarEventArgs(95));
				DisConnect(connection);
				ProgressBarMove(new ProgBarEventArgs(99));
			}
			catch(Exception e)
			{
				ErrorLog("Save",e);
				DisConnect(connection);
				throw;
			}

		}

		/// <summary>
		/// This method searches for warnings in job
		/// </summary>
		public bool FindWarnings()
		{
			try
			{
				InformLog("FindWarnings");

				bool result = true;

				m_WarCycles = new ArrayList();
				m_WarUnreachSteps = new Hashtable();

				// n-by-n matrix for n steps, where [i, j] = 1 when step i+1 can pass control to
				// step j+1.
				m_StpArr = new int[m_Steps.Count, m_Steps.Count];

				//Initing m_StpArr
				for (int nextStep = 0; nextStep < m_Steps.Count; nextStep ++)
				{
					StepForJob nextJobStep = (StepForJob)m_Steps[nextStep];
					JobStep.JobStep nextPLJobStep = nextJobStep.LinkToStep;

					//On fail action
					if (nextPLJobStep.OnFail == JOBSTEPACTION_TYPE.GotoStep)
					{
						// The target number indexes column target - 1, so it must lie in 1..n.
						m_StpArr[nextStep, nextPLJobStep.FailStep - 1] = 1;
					}
					else if (nextPLJobStep.OnFail == JOBSTEPACTION_TYPE.GotoNextStep)
					{
						// GotoNextStep on the last step, whose ID equals the count, adds no edge.
						if (nextPLJobStep.ID < m_Steps.Count)
						{
							m_StpArr[nextStep, nextStep + 1] = 1;
						}
					}
					else
					{
						m_StpArr[nextStep, 0] = 0;
					}

					//On success Action
					if (nextPLJobStep.OnSuccess == JOBSTEPACTION_TYPE.GotoStep)
					{
						m_StpArr[nextStep, nextPLJobStep.SuccessStep - 1] = 1;
					}
					else if (nextPLJobStep.OnSuccess == JOBSTEPACTION_TYPE.GotoNextStep)
					{
						if (nextPLJobStep.ID < m_Steps.Count)
						{
							m_StpArr[nextStep, nextStep + 1] = 1;
						}
					}
				}

				//Get reachability matrix
				int[,] reachArr = MatrixHelper.GetReachabilityMatrix(m_StpArr);

				//Parsing matrix and make conclusion
				for (int nextStep = 0; nextStep < reachArr.GetLength(0); nextStep ++)
				{
					// Reads the start step's row of the reachability matrix, so m_StartStepID must
					// lie in 1..n. Example: three steps with start 1 and step 1 quitting on both
					// outcomes leaves steps 2 and 3 recorded as unreachable.
					if (reachArr[m_StartStepID - 1, nextStep] == 0 && m_StartStepID - 1 != nextStep)
					{
						m_WarUnreachSteps.Add(((StepForJob)m_Steps[nextStep]).Number, ((StepForJob)m_Steps[nextStep]).Name);
						result = false;
					}				
				}

				for (int StartCheck = 1; StartCheck <= m_StpArr.GetLength(0); StartCheck ++)
				{
					// The start argument is 1-based. Each result is an int array of 0-based step
					// indices.
					ArrayList mListExceptions = MatrixHelper.SearchForCircles(m_StpArr, StartCheck);

					for (int nextStep = 0; nextStep < mListExceptions.Count; nextStep ++)
					{
						int[] step = mListExceptions[nextStep] as int[];
						ErrorForJob m_Error = new ErrorForJob();

						m_Error.FirstStepId = step[0] + 1;
						// A one-element result is a step that jumps to itself, reported with the
						// same step as both members of the pair.
						m_Error.SecondStepId = (step.Length > 1 ? step[1] : step[0]) + 1;

						m_Error.SecondStepName = ((StepForJob)m_Steps[m_Error.SecondStepId - 1]).Name;
						m_Error.FistStepName   = ((StepForJob)m_Steps[m_Error.FirstStepId - 1]).Name;

						m_WarCycles.Add(m_Error); 
						result = false;
					}
				}

				//Search for warnings about quit on failture and success of last step
				if (!WarUnreachSteps.Contains(m_Steps.Count))
				{
					// The last-step checks run only when the last step is reachable. The
					// unreachable table is keyed by Number, which equals Count for the last step.
					if (!FailActionLastStepOK())
					{
						result = false;
					}

					if (!SuccActionLastStepOK())
					{
						result = false;
					}
				}

				return result;
			}
			catch(Exception e)
			{
				ErrorLog("FindWarnings",e);
				throw;
			}
		}

		/// <summary>
		/// Raised with increasing progress values during reads, script generation and saving.
		/// </summary>
		public event ProgBarHandler ProgressBarMoving;
		protected virtual void ProgressBarMove(ProgBarEventArgs e)
		{
			// Nothing is raised when no handler is attached.
			if (ProgressBarMoving != null)
				ProgressBarMoving(e);
		}

		#endregion
	}
}
