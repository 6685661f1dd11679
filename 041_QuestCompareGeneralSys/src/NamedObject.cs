using System;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	///<summary> 
	/// This class is free implementation of INamedObject.
	/// You can instantiate NamedObject if you need an object that implements this interface
	/// and does not need any specific behaviour. 
	///</summary>
	public class NamedObject : INamedObject
	{
		///<summary> Private variable to store Name of the object. Always use Name property to access it.</summary>
		private string m_sName = String.Empty; 
		#region Constructors and Destructor
		///<summary> Parameterless constructor </summary>
		public NamedObject(){}
		///<summary> Constructor with setting initial name </summary>
		public NamedObject(string sName):this()
		{m_sName = sName;}
		#endregion
		#region Properties
		#region INamedObject Members
		///<summary>Name property, can be get or set</summary>
		public string Name
		{
			set{m_sName=value;}
			get{return m_sName;}
		}
		#endregion
		#endregion
	}
}
