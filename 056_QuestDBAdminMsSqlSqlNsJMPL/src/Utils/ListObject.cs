/*
 * Holds a name with an optional integer id and owner. ToString returns the name, so list controls
 * display it.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	/// <summary>
	/// Summary description for ListObjects.
	/// </summary>
	public class ListObject
	{
		private string name;
		private int id;
		private string owner;

		public ListObject(string name, int id, string owner)
		{
			this.name = name;
			this.id = id;
			this.owner = owner;
		}

        /// <summary>
        /// Owner stays null.
        /// </summary>
        public ListObject(string name, int id)
        {
            this.name = name;
            this.id = id;

        }

		/// <summary>
		/// Marks the missing id with -1 and leaves owner null.
		/// </summary>
		public ListObject(string name )
		{
			this.name = name;
			this.id = -1;
		}

		public string Name 
		{ 
			get { return name;}
		}
		public string Owner
		{
			get { return owner;}
		}
		public int ID { get { return id;} }
		
		// overrided in order to put class in listbox :(
		public override string ToString()
		{
			return name;
		}
	}
}
