/*
 * Holds the settings of one job schedule in a SQL Server Agent-style catalog, and moves them
 * between the server, XML and copies. The constructors that take a connection and an existing
 * schedule load it: LoadInitData opens the connection if asked, InitCurrentSchedule runs
 * msdb..sp_help_jobschedule and maps one result row onto the base-class properties, and then the
 * connection is closed again. ExecuteScript and ExecuteSchedule go the other way: they send the
 * SQL that the base class generates back over the same connection. ToXml, FromXml and Clone copy
 * the settings without touching the server.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using System.Data;
using System.Data.SqlClient;

using Quest.JobManagement;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.JobCreateAutomatically;


namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties
{
	#region Schedule class
	/// <summary>
	/// Defines the schedule properties
	/// </summary>
	[Serializable]
	public class ScheduleADOProperties : SchedulePropertiesBase
	{

		#region constructors
		/// <summary>
		/// Identifies the schedule by name within the job. With NeedConnection false, the caller's
		/// connection is used in whatever state it is in.
		/// </summary>
		public ScheduleADOProperties(SqlConnection connection, string JobScheduleName, bool isNewSchedule, string JobName, string JobID, bool NeedConnection, string[] ExistedSchedulesNames)
			: base(JobScheduleName, isNewSchedule, JobName, JobID, ExistedSchedulesNames)
		{		
			con = connection;
			LoadInitData(NeedConnection);
		}

        public ScheduleADOProperties(SqlConnection connection, int JobScheduleID, bool isNewSchedule, string JobName, string JobID, bool NeedConnection, string[] ExistedSchedulesNames)
            : base(JobScheduleID, isNewSchedule, JobName, JobID, ExistedSchedulesNames)
        {
            con = connection;
            LoadInitData(NeedConnection);
        }


		/// <summary>
		/// Passes false, so this constructor never opens the connection itself, even when the base
		/// class reads an existing schedule.
		/// </summary>
		public ScheduleADOProperties(SqlConnection connection, string SQLCommand)
			: base(SQLCommand)
		{
			con = connection;
			LoadInitData(false);
		}

		/// <summary>
		/// Only applies defaults and reads nothing from the server, so the connection is stored but
		/// left unused until a script is executed.
		/// </summary>
		public ScheduleADOProperties(SqlConnection connection, string scheduleName, bool isNewSchedule)
			: base(scheduleName, isNewSchedule)
		{
			con = connection;
			SetDefaults();
			
		}

		/// <summary>
		/// Needed by XmlSerializer in FromXml and by Clone; con stays null here, so Connection
		/// returns null until a connecting constructor is used.
		/// </summary>
		public ScheduleADOProperties()
			: base(string.Empty, true)
		{
			SetDefaults();		
		}
		
		public ScheduleADOProperties(string scheduleName, bool isNewSchedule)
			: base(scheduleName, isNewSchedule)
		{
			SetDefaults();
		}
		#endregion
	

		#region Private methods
		/// <summary>
		/// loads the initial data;
		/// will establish the connection if NeedConnection == true
		/// </summary>
		/// <param name="NeedConnection"></param>
		private void LoadInitData(bool NeedConnection)
		{
			// The same flag guards both Connect and Disconnect, so a connection opened here is
			// closed here, and a connection the caller supplied is left as it was.
			if (NeedConnection)
				Connect();

			InitCurrentSchedule();
			
			if (NeedConnection)
				Disconnect();
		}
		
		/// <summary>
		/// initializes the current schedule
		/// </summary>
		private void InitCurrentSchedule()
		{
			SqlDataReader sdreader=null;

			try
			{
				if (!IsNewSchedule) 
				{
					InformLog("InitSchedule");

					try
					{
						// The job is chosen by id only when JobName is null or empty; otherwise by
						// name. For example, JobName "Nightly" and ScheduleName "S1" give exec
						// msdb..sp_help_jobschedule @job_name=N'Nightly', @schedule_name = N'S1'.
						string sql = string.Format("exec msdb..sp_help_jobschedule");

                        if (string.IsNullOrEmpty(JobName))
                        {
                            sql += string.Format(" @job_id=N'{0}'", m_JobID);
                        }
                        else
                        {
                            sql += string.Format(" @job_name=N'{0}'", ScriptFormat.TextFieldsReplaceQuotes( JobName ));
                        }

						// When looking up by ID, no schedule-name filter is sent, so every
						// schedule of the job comes back and the loop below picks the row whose
						// first column equals JobScheduleID.
						if (!m_ByID) 
						{
							sql += string.Format(", @schedule_name = N'{0}'", ScriptFormat.TextFieldsReplaceQuotes( ScheduleName ));
						}

						//read the info
						sdreader = ADOHelper.ExecuteReader(con, sql);

						while (sdreader.Read())
						{			
							// By name, the first row is taken; by ID, rows are skipped until the
							// IDs match. If nothing matches, the properties keep their prior
							// values.
							if (!m_ByID || sdreader.GetInt32(0) == JobScheduleID)
							{
								ScheduleName = sdreader.GetString(1);
								Enabled = (sdreader.GetInt32(2) == 1) ? true : false;
	
								//set frequency type enum value
								try
								{
									// A zero frequency type, or a value GetInt32 cannot read (the
									// catch), falls back to Weekly.
									int ft = sdreader.GetInt32(3);
									if (ft == 0)
										FrequencyType = ScheduleFrequencyType.Weekly;
									else
										FrequencyType = (ScheduleFrequencyType)ft;
								}
								catch
								{
									FrequencyType = ScheduleFrequencyType.Weekly;
								}

								
								JobScheduleID = sdreader.GetInt32(0);
								m_ActiveStartDate = sdreader.GetInt32(9);
								// An active start date equal to the integer form of
								// DateTime.MaxValue is replaced by today's date in the same
								// integer form.
								if (m_ActiveStartDate == DateTimeFormat.DateTimeToIntDate( DateTime.MaxValue ))
									m_ActiveStartDate = DateTimeFormat.DateTimeToIntDate( DateTime.Now );

								m_ActiveEndDate = sdreader.GetInt32(10);
								m_ActiveStartTimeOfDay = sdreader.GetInt32(11);
								m_ActiveEndTimeOfDay = sdreader.GetInt32(12);

								// Zero interval, recurrence factor and relative interval are each
								// raised to 1, so later script generation never sees a zero for
								// them.
								FrequencyInterval = sdreader.GetInt32(4);
								if ( FrequencyInterval == 0 )
									FrequencyInterval = 1;
								FrequencyRecurrenceFactor = sdreader.GetInt32(8);
								if ( FrequencyRecurrenceFactor == 0 )
									FrequencyRecurrenceFactor = 1;

								FrequencyRelativeInterval = sdreader.GetInt32(7);
								if ( FrequencyRelativeInterval == 0 )
									FrequencyRelativeInterval = 1;

								//set freq subday type enum value
								try
								{
									int ft = sdreader.GetInt32(5);
									if (ft == 0)
										FrequencySubDay = ScheduleFrequencySubDay.Once;
									else
										FrequencySubDay = (ScheduleFrequencySubDay)sdreader.GetInt32(5);
								}
								catch
								{
									FrequencySubDay = ScheduleFrequencySubDay.Once;
								}

								FrequencySubDayInterval = sdreader.GetInt32(6);
								// A zero sub-day interval becomes 1 only for Minute and Hour
								// units; for other units zero is kept.
								if ( FrequencySubDayInterval == 0
									&& ( FrequencySubDay == ScheduleFrequencySubDay.Minute || FrequencySubDay == ScheduleFrequencySubDay.Hour ) )
									FrequencySubDayInterval = 1;

								// Stops after the first accepted row, so later rows never
								// overwrite it.
								break;
							} //if
						}//while
						sdreader.Close();
					}
					catch (Exception ex)
					{
						if (sdreader!=null) sdreader.Close();
						ErrorLog("errInitSchedule", ex);					
						throw;
					}				
				}	//if

				InformLog("readProps");
		
				// Only one of the two start-date pairs comes from the server. For a recurring
				// schedule, the one-time pair is set to now and one hour later; for a one-time
				// schedule, the recurring pair is set to today. This runs for new schedules too,
				// using whatever FrequencyType the base class set.
				if (FrequencyType != ScheduleFrequencyType.OneTime) 
				{
					m_OneTimeStartDate = DateTime.Now;
					m_OneTimeStartTime = DateTime.Now.AddHours(1);
					m_RecurringStartDate = ActiveStartDate;
					m_RecurringStartTime = ActiveStartTimeOfDay;
				}
				else 
				{
					m_OneTimeStartDate = ActiveStartDate;
					m_OneTimeStartTime = ActiveStartTimeOfDay;
					m_RecurringStartDate = DateTime.Now;
					// Midnight of today, built from the current year, month and day.
					m_RecurringStartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,  0 , 0, 0);
				}

				SetDefaults();
			}
			catch (Exception ex)
			{		
				ErrorLog("errInitSchedule", ex);
				throw;		
			}
		}
		#endregion

		#region public methods
		public override void ExecuteSchedule()
		{
			// Skipped only when m_JobName is exactly the empty string. The generated job script
			// wraps m_SQLCommand together with the schedule script from GenerateScript(false).
			if (m_JobName != "") 
			{
				try
				{
					Connect();

					string sql = JobCreateAutomatically.JobCreateAutomatically.GenerateSQLScript(
                                                ADOHelper.GetServerName( con ),
						m_JobName,
						m_SQLCommand, 
						GenerateScript(false)
						);

					ADOHelper.ExecuteNonQuery(con, sql);

					Disconnect();
				}
				catch ( Exception ex )
				{
					ErrorLog("errExecuteSchedule", ex);
					throw;
				}
			}
		}
		
		private void Connect()
		{
			ADOHelper.Connect(con);
		}

		private void Disconnect()
		{
			ADOHelper.Disconnect(con);
		}

		public override void ExecuteScript()
		{
			// Tracks whether Connect ran, so the catch disconnects only a connection this method
			// opened before rethrowing.
			bool connected = false;
			try
			{
				string sql = GenerateScript(true);
				// A script that is empty or only whitespace is not sent, and no connection is
				// opened.
				if (sql.Trim() != string.Empty) //should not be empty
				{
					Connect();
					connected = true;
							
					ADOHelper.ExecuteNonQuery(con, sql);
							
					Disconnect();
				}
			}
			catch 
			{
				if (connected) Disconnect();
				throw;
			}
		}

		/// <summary>
		/// serialize object to Xml file
		/// </summary>
		/// <param name="obj">Object for serialization </param>
		/// <returns></returns>
		public static string ToXml(ScheduleADOProperties obj)
		{
			using (StringWriter sw = new StringWriter())
			{
				// Uses the runtime type of obj, so a derived instance is serialized with its own
				// members. Only public read/write members are written, so the get-only Connection
				// is not.
				XmlSerializer xsClient = new XmlSerializer(obj.GetType());
				xsClient.Serialize(sw, obj);
				return sw.ToString();
			}
		}

		public string ToXml()
		{
			return ToXml(this);
		}

		/// <summary>
		/// Deserialize from Xml file to ScheduleProperties object
		/// </summary>
		/// <param name="obj">Xml file for deserialization</param>
		/// <returns></returns>
		public static ScheduleADOProperties FromXml(string obj)
		{
			using (StringReader sw = new StringReader(obj))
			{
				// The result comes from the parameterless constructor plus property setters, so it
				// has no connection.
				XmlSerializer xsClient = new XmlSerializer(typeof(ScheduleADOProperties));
				ScheduleADOProperties retValue = (ScheduleADOProperties)xsClient.Deserialize(sw);
				return retValue;
			}
		}

		/// <summary>
		/// to realise deep clonning for ScheduleProperties class
		/// </summary>
		/// <returns>clonned object</returns>
		public ScheduleADOProperties Clone()
		{
			// Copies the schedule timing, name, enabled flag and the existing-name lists, then
			// calls SetDefaults last, after every value is in place.
			ScheduleADOProperties retValue = new ScheduleADOProperties();
			retValue.ActiveEndDate = this.ActiveEndDate;
			retValue.ActiveEndTimeOfDay = this.ActiveEndTimeOfDay;
			retValue.ActiveStartDate = this.ActiveStartDate;
			retValue.ActiveStartTimeOfDay = this.ActiveStartTimeOfDay;
			// The clone shares the same SqlConnection object rather than opening its own.
			retValue.con = this.con;
			retValue.Enabled = this.Enabled;
			retValue.ExistedDescriptions = this.ExistedDescriptions;
			retValue.ExistedSchedulesNames = this.ExistedSchedulesNames;
			retValue.FrequencyInterval = this.FrequencyInterval;
			retValue.FrequencyRecurrenceFactor = this.FrequencyRecurrenceFactor;
			retValue.FrequencyRelativeInterval = this.FrequencyRelativeInterval;
			retValue.FrequencySubDay = this.FrequencySubDay;
			retValue.FrequencySubDayInterval = this.FrequencySubDayInterval;
			retValue.FrequencyType = this.FrequencyType;
			retValue.OneTimeStartDate = this.OneTimeStartDate;
			retValue.OneTimeStartTime = this.OneTimeStartTime;
			retValue.RecurringStartDate = this.RecurringStartDate;
			retValue.RecurringStartTime = this.RecurringStartTime;
			retValue.ScheduleName = this.ScheduleName;
			// The copy is always marked as new, and JobScheduleID and the job identity are not
			// copied, so it describes a schedule yet to be created.
			retValue.IsNewSchedule = true;
            retValue.SetDefaults();
			return retValue;
		}		

		#endregion

		#region fields
		/// <summary>
		/// Set by the connecting constructors and by Clone; Connect, Disconnect and every reader or
		/// command in this class use it.
		/// </summary>
		SqlConnection con;
		#endregion
		#region properties
		/// <summary>
		/// get and return ADO Connection
		/// </summary>
		public SqlConnection Connection
		{
			get
			{
				return con;
			}
		}
		#endregion
	}
	#endregion
}
