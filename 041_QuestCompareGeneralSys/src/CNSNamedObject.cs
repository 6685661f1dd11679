using System;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	/// <summary>
	/// Class is used as the base class for CNS classes (Registry, File system)
	/// </summary>
	[Serializable]
	public class CNSNamedObject : ICNSNamedObject
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CNSNamedObject()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="sObjectName">name of the object (file, key, hive etc)</param>
		public CNSNamedObject(string sObjectName) : this()
		{
			// Assigned through the virtual property, so a derived override runs here, before the
			// derived constructor body.
			this.Name = sObjectName;
		}

		#region Properties
		/// <summary>
		/// Name of the client object (file, key, hive etc)
		/// </summary>
		virtual public string Name { get => this.m_sName; set => this.m_sName = value; }

		/// <summary>
		/// Friendly name of the client object (usually the same as the Name)
		/// </summary>
		virtual public string FriendlyName { get => Name; }

		/// <summary>
		/// is the object marked as be already sucessfully created
		/// </summary>
		public bool Filled { get => this.m_bFilled; set => this.m_bFilled = value; }
		#endregion

		#region methods
		/// <summary>
		/// makes refreshin when using in memory exsiting object, but actual disk object has been changed
		/// </summary>
		virtual public void Refresh()
		{
			// Only clears the flag; Name is kept and reloading is left to code that checks Filled.
			this.Filled = false;
		}
		#endregion

		private string m_sName;

		/// <summary>
		/// Defaults to false, so new objects start unfilled.
		/// </summary>
		private bool m_bFilled;


	}
}
