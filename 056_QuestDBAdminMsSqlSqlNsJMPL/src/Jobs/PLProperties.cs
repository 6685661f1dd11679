using System;
using System.Drawing;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep;

using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs
{
	/**Данные о шаге задания*/

    //<summary>
    //		Holds Step Properties		
    //</summary>
    public class StepForJob : IComparable
    {		
		#region Others
		//step name
        private string m_Name;
		public string Name
		{
			get{return m_Name;}
			set{m_Name = value;}
		}

		//step type
        private string m_Type;
		public string Type
		{
			get{return m_Type;}
			set{m_Type = value;}
		}

		//step number
        private int m_Number;
		public int Number
		{
			get{return m_Number;}
			set{m_Number = value;}
		}

		//action on success
        private string m_OnSuccess;
		public string OnSuccess
		{
			get{return m_OnSuccess;}
			set{m_OnSuccess = value;}
		}

		//action on failure
        private string m_OnFalture;
		public string OnFalture
		{
			get{return m_OnFalture;}
			set{m_OnFalture = value;}
		}

        /// <summary>
        /// Orders steps by Number. The argument must be a StepForJob: anything else makes the cast
        /// yield null and the call throws NullReferenceException.
        /// </summary>
        public int CompareTo(Object obj)
        {
            return this.Number.CompareTo((obj as StepForJob).Number);
        }

		//step picture
        private Image m_Pic;
		public Image Picture
		{
			get{return m_Pic;}
			set{m_Pic = value;}
		}

		//link to property of step for editing
        private JobStep.JobStep m_LinkToStep;
		public JobStep.JobStep LinkToStep
		{
			get{return m_LinkToStep;}
			set{m_LinkToStep = value;}
		}

		//unique key
        private int m_UniqKey;
		public int UniqKey
		{
			get{return m_UniqKey;}
			set{m_UniqKey = value;}
		}

		//step to go to on success
        private int m_GotoStepSucc;
		public int GotoStepSucc
		{
			get{return m_GotoStepSucc;}
			set{m_GotoStepSucc = value;}
		}

		//step to go to on failure
        private int m_GotoStepFail;
		public int GotoStepFail
		{
			get{return m_GotoStepFail;}
			set{m_GotoStepFail = value;}
		}

		//action type on success
        private JOBSTEPACTION_TYPE m_OnSuccActionType;
		public Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE OnSuccActionType
		{
			get{return m_OnSuccActionType;}
			set{m_OnSuccActionType = value;}
		}

		//action type on failure
        private JOBSTEPACTION_TYPE m_OnFaltureActionType;
		public Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE OnFaltureActionType
		{
			get	{return m_OnFaltureActionType;}
			set	{m_OnFaltureActionType = value;}
		}
		#endregion
    };
        
    //<summary>
    //		Holds Name of Category for Job		
    //</summary>
    public class JobNameInCategory
    {	
		#region Others
		//category name
        private string m_Name;
		public string Name
		{
			get{return m_Name;}
			set{m_Name = value;}
		}
		#endregion
    };
        
    //<summary>
    //		Holds Job Schedule		
    //</summary>
	public class ScheduleForJob : System.IComparable
	{
		#region
		//schedule id
        private string m_ID;
		public string Id
		{
			get{return m_ID;}
			set{m_ID = value;}
		}

		//schedule name
        private string m_Name;
		public string Name
		{
			get{return m_Name;}
			set{m_Name = value;}
		}

		//schedule status
        private string m_Enabled;
		/// <summary>
		/// Kept as a display string rather than a bool, so callers compare text to test the status.
		/// </summary>
		public string Enabled
		{
			get{return m_Enabled;}
			set{m_Enabled = value;}
		}

		//schedule description
        private string m_Discription;
		public string Discription
		{
			get{return m_Discription;}
			set{m_Discription = value;}
		}

		//ref. to schedule
        private ScheduleADOProperties m_LinkToSchedule;
		public ScheduleADOProperties LinkToSchedule
		{
			get{return m_LinkToSchedule;}
			set{m_LinkToSchedule = value;}
		}

        /// <summary>
        /// Orders schedules by the name on their LinkToSchedule, not by the Name property, so both
        /// objects need LinkToSchedule set or the compare throws. A non-ScheduleForJob argument
        /// throws InvalidCastException.
        /// </summary>
        public int CompareTo(Object obj)
        {
            ScheduleADOProperties SecondSched = ((ScheduleForJob)obj).LinkToSchedule;
            return this.m_LinkToSchedule.ScheduleName.CompareTo(SecondSched.ScheduleName);
        }
		#endregion
	};

    //<summary>
    //		Holds Properties of Job Alert		
    //</summary>
    public class AlertForJob
    {
            
        #region Others
        //alert name
        private string m_Name;
		public string Name
		{
			get{return m_Name;}
			set{m_Name = value;}
		}

		//status
        private string m_Enabled;
		public string Enabled
		{
			get{return m_Enabled;}
			set{m_Enabled = value;}
		}

		//Type
        private string m_Type;
		public string Type
		{
			get{return m_Type;}
			set{m_Type = value;}
		}

		//alert id
        private int m_ID;
		public int Id
		{
			get{return m_ID;}
			set{m_ID = value;}
		}
		#endregion
    };
        
    //<summary>
    //		Holds Category Properties for Job		
    //</summary>
    public class CategoryForJob
    {
            
        #region Others
        //category name
        private string m_Category;
		public string Category
		{
			get{return m_Category;}
			set{m_Category = value;}
		}

        //jobname
        private string m_Job;
		public string Job
		{
			get{return m_Job;}
			set{m_Job = value;}
		}
		#endregion
    };
        
    //<summary>
    //		Holds Information about History		
    //</summary>
    public class HistoryForJob
    {
        
        #region Others
		//id
		public string Id
		{
			get;
			set;
		}

        //jobname
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        //start at
        private string m_RunAt;
		public string RunAt
		{
			get{return m_RunAt;}
			set{m_RunAt = value;}
		}

		//result
        private string m_Result;
		public string Result
		{
			get{return m_Result;}
			set{m_Result = value;}
		}

		//notification
        private string m_Notification;
		public string Notification
		{
			get{return m_Notification;}
			set{m_Notification = value;}
		}

        //outcome status
        private JOBOUTCOME_TYPE m_Status = JOBOUTCOME_TYPE.Unknown;

        public JOBOUTCOME_TYPE Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }

		//picture
        private Image m_Picture;
		public System.Drawing.Image Picture
		{
			get{return m_Picture;}
			set{m_Picture = value;}
		}

		//message
        private string m_Message;
		public string Message
		{
			get{return m_Message;}
			set{m_Message = value;}
		}

		//result
        private bool m_OK;
		public bool Ok
		{
			get{return m_OK;}
			set{m_OK = value;}
		}

		//Picture index in ImageList
        private int m_PictureIndex;
		public int PictureIndex
		{
			get{return m_PictureIndex;}
			set{m_PictureIndex = value;}
		}


		//Duration String in format HH:MM:SS
        private string m_Durstring;
		public string DurString
		{
			get{return m_Durstring;}
			set{m_Durstring = value;}
		}
		#endregion
    }

    //<summary>
    //		Holds Properties of Cycle		
    //</summary>
      
    /**Колличество вершин и ребер в цикле*/        
    public class CycleForJob
    {
        
        #region Others
        //Count of peaks
        private int m_peak;
		/// <summary>
		/// Peak counts the vertices of a cycle and Edge counts its edges.
		/// </summary>
		public int Peak
		{
			get{return m_peak;}
			set{m_peak = value;}
		}

		//Count of edges
        private int m_edge;
		public int Edge
		{
			get{return m_edge;}
			set{m_edge = value;}
		}
		#endregion
    };
        

    //<summary>
    //		Holds Error Properties		
    //</summary>
    public class ErrorForJob
    {
        #region Others
		//First StepID
        private int m_FirstStepID;
		public int FirstStepId
		{
			get{return m_FirstStepID;}
			set{m_FirstStepID = value;}
		}

		//Second StepID
        private int m_SecondStepID;
		public int SecondStepId
		{
			get{return m_SecondStepID;}
			set{m_SecondStepID = value;}
		}

		//name of first step
        private string m_FistStepName;
		public string FistStepName
		{
			get{return m_FistStepName;}
			set{m_FistStepName = value;}
		}

		//name of second step
        private string m_SecondStepName;
		public string SecondStepName
		{
			get{return m_SecondStepName;}
			set{m_SecondStepName = value;}
		}
		#endregion
    };
        

    //<summary>
    //		Holds Information for ProgressBar		
    //</summary>
    public class ProgBarEventArgs : System.EventArgs
    {
        
        #region Others
        /// <summary>
        /// The position is fixed at construction and CurPos has no setter, so a handler cannot
        /// change it.
        /// </summary>
        public ProgBarEventArgs(int CurPos)
		{
			m_curpos = CurPos;
		}
		int m_curpos;

		public int CurPos
		{
			get{return m_curpos;}
		}
		#endregion
    };
}
