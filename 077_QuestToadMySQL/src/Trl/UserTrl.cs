/*
 * Represents one MySQL user as a Trl node with properties, access and script children, and gets
 * its drop SQL from the user edit form.
 */
using System.Text;
using Quest.Toad.Trl;
using Quest.Toad.Db ;
using Quest.Toad.MySQL.Dov ;
using Quest.Toad;
using Quest.Toad.Util ;

namespace Quest.Toad.MySQL.Trl
{
	public sealed class UserTrl:ObjectTrl,ITrlDrop
	{
		public UserTrl(string trl,IConnection conn):base(trl,conn)
		{
			TrlParser trlParser=new TrlParser(trl) ;
			// Joins the object and schema parts of the path as object@schema, so object x with
			// schema y is named x@y.
			Name=trlParser.DatabaseObject+"@"+trlParser.Schema ;
			Description=Global.GetString(typeof(UserTrl),"User {0}",Name);
			ImageIndex=114;
		}

		public override TrlCollection GetTrls()
		{
			return new TrlCollection(new ITrl[]
				{new Dov.UserInfoViewControl.UserInfoTrl(Location+"/PROPERTIES",Connection),
				 new Dov.UserAccessViewControl.UserAccessTrl(Location+"/ACCESS",Connection),
				 ScriptViewControl.CreateUserTrl(Location+"/SCRIPT",Connection,Description)});
		}

		public string Source
		{
			get
			{
				// Builds a fresh script Trl on each read and returns its source text.
				return ScriptViewControl.Source(ScriptViewControl.CreateUserTrl(Location+"/SCRIPT",Connection,Description));
			}
		}

		#region ITrlDrop Members

		public string GetDropSql(object options)
		{
			return Doe.UserEditForm.GenerateDropUserSql(this);
		}

		public ITrl[] GetDropExtraTrls(object options)
		{
			// Returns null, so no extra Trls are listed for the drop.
			return null;
		}

		#endregion
	}
}
