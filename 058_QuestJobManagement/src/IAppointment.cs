using System;


namespace Quest.JobManagement
{
	public interface IJMAppointment
	{
		/// <summary>
		/// Start time of appointment.
		/// </summary>
		DateTime Start {get; set;}
		/// <summary>
		/// Duration of appointment
		/// </summary>
		TimeSpan Duration {get; set;}
		string Subject {get; set;}
		bool IsSeries {get; set;}
	}

	/// <summary>
	/// Single run of a job shown on the calendar; Result holds whether it succeeded.
	/// </summary>
	public interface IJobExecute: IJMAppointment
	{
		bool Result { get; set; }
		IJobHistory Owner {get;}
		object Appointment { get; set; }
	}

}
