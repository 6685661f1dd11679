/*
 * Produces the create and drop scripts of a view pair and works out its compare status.
 * ScriptCreate builds from the view on the target side of the builder's direction, and ScriptDrop
 * from the source side. Each resets the builder first and returns only what it appended.
 * GetCompareStatus caches its result in m_CompareStatus, so once the status is known it is
 * returned without comparing again.
 */
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	/// <summary>
	/// A pair of views. The view text keeps {0} where it named its own database.
	/// </summary>
	public class CNSMPairView:CNSMPairSchemaNode
	{
		//Script generating
		public override string ScriptCreate(IScriptBuilder scriptBuilder)
		{
			// Resetting first keeps text from an earlier script out of BuiltScript.
			scriptBuilder.InitBuilder();
			CNSMView view = (CNSMView)GetTarget(scriptBuilder.Direction);
			// With no view on that side, the script is empty and nothing is appended.
			if(view == null)
				return string.Empty;
			// In Sync mode the database name is taken from the opposite side to the view.
			string sDestDB = Parent.GetSource(scriptBuilder.GenerationMode != ScriptGenerationMode.Sync ?
				scriptBuilder.Direction : !scriptBuilder.Direction).NameQuoted;
			// The view text goes in as a format argument, so braces in it do not break the format.
			// Its {0} markers become the destination database. With database D and view V, the
			// text "SELECT * FROM {0}.t" becomes "CREATE VIEW D.V AS SELECT * FROM D.t".
			scriptBuilder.BlockAppend(string.Format("CREATE VIEW {0}.{1} AS {2}", sDestDB, view.NameQuoted,
				view.Text.Replace("{0}", sDestDB)));
			scriptBuilder.BlockAppend(Settings.s_sBlockEnd);
			return scriptBuilder.BuiltScript;
		}
		//Script deleting
		public override string ScriptDrop(IScriptBuilder scriptBuilder)
		{
			scriptBuilder.InitBuilder();
			CNSMView view = (CNSMView)GetSource(scriptBuilder.Direction);
			if(view == null)
				return string.Empty;
			// The drop always names the database of the direction's source side; the Sync-mode
			// swap used for create does not apply here.
			scriptBuilder.BlockAppend(string.Format("DROP VIEW {0}.{1}",
				Parent.GetSource(scriptBuilder.Direction).NameQuoted, view.NameQuoted));
			scriptBuilder.BlockAppend(Settings.s_sBlockEnd);
			return scriptBuilder.BuiltScript;
		}
		//Item type
		public override SQLObject ItemType
		{
			get
			{
				return SQLObject.View;
			}
		}
		public override CompareStatus GetCompareStatus()
		{
			// Any status other than Unknown is returned as cached, so changes to either side are
			// not seen until the status is reset.
			if(m_CompareStatus != CompareStatus.Unknown)
				return m_CompareStatus;
			if(Source == null)
				return m_CompareStatus = CompareStatus.Missing;
			if(Target == null)
				return m_CompareStatus = CompareStatus.Extra;
			// Both sides exist at this point, so the status depends only on whether the two view
			// texts compare equal.
			if(!TextsCompare(((CNSMView)Source).Text, ((CNSMView)Target).Text))
				return m_CompareStatus = CompareStatus.Different;
			return m_CompareStatus = CompareStatus.Same;
		}
	}
}
