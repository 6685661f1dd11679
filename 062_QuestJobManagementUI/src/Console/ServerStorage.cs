/*
 * Pairs a server with a scheduler resource, stores two integer positions set by the caller, and
 * works out how far the server clock is from this machine's clock.
 */
using System;


namespace Quest.JobManagement.UI.Console
{
	/// <summary>
	/// Summary description for ServerStorage.
	/// </summary>
	public class ServerStorage
	{
		private IServer m_server;
		private DevExpress.XtraScheduler.Resource m_resource;
		private int m_left;
		private int m_right;
		private int m_deltaHour;

		public ServerStorage(IServer server, DevExpress.XtraScheduler.Resource resource)
		{
			m_server = server;
			m_resource = resource;
		}

		public IServer Server
		{
			get{ return m_server;}
		}
		public DevExpress.XtraScheduler.Resource Resource
		{
			get{ return m_resource;}
		}
		public int Left
		{
			set{ m_left = value;}
			get{ return m_left;}
		}
		public int Right
		{
			set{ m_right = value;}
			get{ return m_right;}
		}
		/// <summary>
		/// Each read asks the server to refresh its time first, then subtracts local time: a server
		/// at 10:05 and a local clock at 10:00 give 5.0, and a lagging server gives a negative
		/// value.
		/// </summary>
		public double DeltaMinutes
		{
			get
			{
				m_server.RefreshServerDateTime();
				return (m_server.ServerDateTime - DateTime.Now).TotalMinutes;
			}
		}
	}
}
