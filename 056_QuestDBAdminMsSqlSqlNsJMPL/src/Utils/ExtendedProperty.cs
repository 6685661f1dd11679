/*
 * Holds one extended property's name and value and reports its pending change. A property built
 * without arguments is Added. Otherwise State compares the current name and value with those given
 * to the constructor, with a rename taking precedence over an update, unless State was set
 * explicitly.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	/// <summary>
	/// Extended properties values holder
	/// </summary>
	public class ExtendedProperty
	{
		private string firstValue;
		private string firstName;
		PropertyState m_State;
		public string FirstName{get{return firstName;}}
		public PropertyState State
		{
			get
			{
				if (m_State==PropertyState.None)
				{
					if (nm!=firstName) return PropertyState.Renamed;
					if (val!=firstValue) return PropertyState.Updated;
					return PropertyState.None;
				}
				else
					return m_State;
			}
			set{m_State=value;}
		}
		private string nm;
		public string Name {get{return nm;} set{nm=value;}}
		private string val;
		public string Value{get{return val;} set{val=value;}}

		public ExtendedProperty(string Name,string Value)
		{
			nm=Name;
			val=Value;
			firstName=nm;
			firstValue=val;
			m_State=PropertyState.None;
		}
		public ExtendedProperty()
		{
			m_State=PropertyState.Added;
		}
	}
}
