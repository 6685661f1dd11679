/*
 * Pairs a source and a target MySQL stored function for comparison and script generation, with
 * permission pairs as its children. Fill builds those permission pairs from both sides.
 * GetCompareStatus classifies the pair by presence and by body text, and caches the result.
 * ScriptsDDL writes the function block and then one block per permission into the compared
 * documents. ScriptCreate and ScriptDrop produce the SQL for one direction. GetSyncMessages
 * collects warnings about server version and missing grantees.
 */
using System;
using System.Collections;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	public class CNSMPairFunction:CNSMPairSchemaNode
	{
		//Script synchronization DDL
		public override void ScriptsDDL(ICNSComparedDocs Docs) 
		{
			// With no documents there is nothing to write into, so the method returns before
			// BeginUpdate. That keeps the BeginUpdate/EndUpdate calls paired.
			if(Docs == null)
				return;
			Docs.BeginUpdate();
			// The function's own block goes through the inherited ScriptsDDL with these extra
			// flags, and BlockEndRegion then closes its region.
			ICNSOffsetBlock_States blockState = ICNSOffsetBlock_States.OB_SCRIPTTYPE_APPEND_TO_TYPE |
				ICNSOffsetBlock_States.OB_SCRIPTTYPE_CHILD | ICNSOffsetBlock_States.Type;
			ScriptsDDL(Docs, blockState);
			BlockEndRegion(Docs);
			if(Permissions.Count > 0)
			{
				// Only the first permission block gets the Type flag. After each permission the
				// state is reset to CHILD alone, with EXCLUDE added again whenever the ExcludeDB
				// option is on.
				blockState = ICNSOffsetBlock_States.Type |
					ICNSOffsetBlock_States.OB_SCRIPTTYPE_CHILD;
				if(RootManager.PlSettings.GetBoolean(PlOptionIdx.ExcludeDB))
					blockState |= ICNSOffsetBlock_States.OB_SCRIPT_EXCLUDE;
				foreach(CNSPairNode pairPermission in Permissions)
				{
					pairPermission.ScriptsDDL(Docs, blockState);
					blockState = ICNSOffsetBlock_States.OB_SCRIPTTYPE_CHILD;
					if(RootManager.PlSettings.GetBoolean(PlOptionIdx.ExcludeDB))
						blockState |= ICNSOffsetBlock_States.OB_SCRIPT_EXCLUDE;
				}
				BlockEndRegion(Docs);
			}
			Docs.EndUpdate();
		}
		//Script generating
		public override string ScriptCreate(IScriptBuilder scriptBuilder)
		{
			scriptBuilder.InitBuilder();
			// If the function is absent on the side chosen by Direction, no script is produced.
			CNSMFunction nsmSrcFunction = (CNSMFunction)GetTarget(scriptBuilder.Direction);
			if(nsmSrcFunction == null)
				return string.Empty;
			// In Sync mode the database name comes from the opposite direction's side, and in
			// other modes from the same side. The function's stored Text is used as a format
			// string with that name as {0}, and the result is prefixed with "CREATE ".
			string sDestDB = ((INamedObject)Parent.GetSource
				(scriptBuilder.GenerationMode != ScriptGenerationMode.Sync ?
				scriptBuilder.Direction : !scriptBuilder.Direction)).Name;
			scriptBuilder.BlockAppend("CREATE " + String.Format(nsmSrcFunction.Text, sDestDB));
			scriptBuilder.BlockAppend(Settings.s_sBlockEnd);
			// Permission grants are scripted in Alter mode and only outside Sync mode, because
			// ScriptsDDL writes permissions as separate blocks. The mode is then set back to
			// Normal, not to whatever it was before.
			scriptBuilder.BuildMode = ScriptBuildMode.Alter;
			if(scriptBuilder.GenerationMode != ScriptGenerationMode.Sync)
				foreach(ICNSPairNode pairPermission in Permissions)
					pairPermission.ScriptCreate(scriptBuilder);
			scriptBuilder.BuildMode = ScriptBuildMode.Normal;
			return scriptBuilder.BuiltScript;
		}
		//Script deleting
		public override string ScriptDrop(IScriptBuilder scriptBuilder)
		{
			scriptBuilder.InitBuilder();
			CNSMFunction nsmSrcFunction = (CNSMFunction)GetSource(scriptBuilder.Direction);
			if(nsmSrcFunction == null)
				return string.Empty;
			// Gives, for example, "DROP FUNCTION db.fn" built from the quoted names of the
			// database and the function on the source side.
			string sSrcDB = Parent.GetSource(scriptBuilder.Direction).NameQuoted;
			scriptBuilder.BlockAppend(String.Format("DROP FUNCTION {0}.{1}", sSrcDB, 
				nsmSrcFunction.NameQuoted));
			scriptBuilder.BlockAppend(Settings.s_sBlockEnd);
			return scriptBuilder.BuiltScript;
		}
		//Item type
		public override SQLObject ItemType
		{
			get
			{
				return SQLObject.Function;
			}
		}
		//Get child items
		public override ICNSItemsList GetItems()
		{
			ICNSItemsList nsItemsList = new CNSItemsList();
			ICNSPlSettings plSettings = RootManager.PlSettings;
			// When the ExcludeDB option is set, permissions are not listed as children, so the
			// item list can be empty.
			if(!plSettings.GetBoolean(PlOptionIdx.ExcludeDB))
				nsItemsList.Add(Permissions);
			return nsItemsList;
		}
		//Fills in  the  target  item from the source  item by comparing
		//the attributes
		public override void Fill()
		{
			CNSMFunction nsmSrcFunction = (CNSMFunction)Source;
			CNSMFunction nsmTargFunction = (CNSMFunction)Target;
			// A side with no function passes null for its permission collection, so pairs are
			// built from the other side only.
			FillPairColl(typeof(CNSMPairPermission),Permissions,
				nsmSrcFunction == null ? null : nsmSrcFunction.Permissions,
				nsmTargFunction == null ? null : nsmTargFunction.Permissions, false);
		}
		//Check for the type of difference between items
		public override CompareStatus GetCompareStatus()
		{
			// Unknown means not yet computed; once set, the cached status is returned without
			// comparing again. If both sides are missing, Created is returned first. The body
			// check is an exact, case-sensitive string comparison of Text.
			if(m_CompareStatus != CompareStatus.Unknown)
				return m_CompareStatus;
			if(Source == null)
				return m_CompareStatus = CompareStatus.Created;
			if(Target == null)
				return m_CompareStatus = CompareStatus.Deleted;
			CNSMFunction nsmSrcFunction = (CNSMFunction)Source;
			CNSMFunction nsmTargFunction = (CNSMFunction)Target;
			if(nsmSrcFunction.Text != nsmTargFunction.Text)
				return m_CompareStatus = CompareStatus.Changed;
			return m_CompareStatus = CompareStatus.Equal;
		}
		//Check for  possible  problems while generating script for item
		public override ArrayList GetSyncMessages(bool Direction)
		{
			ArrayList aMessages = new ArrayList();
			CNSMFunction nsmSrcFunction = (CNSMFunction)GetSource(Direction);
			CNSMFunction nsmTargFunction = (CNSMFunction)GetTarget(Direction);
			// The server version is compared with "5"; any version ordered below it adds an
			// unsupported-function message.
			if(nsmTargFunction != null && GetSourceServerVersion(Direction).CompareTo("5") < 0)
				aMessages.Add(new CNSMSyncMessage(
					MySyncMsgId.NotSupportedStoredFunctionType, 
					nsmTargFunction.NameQuoted));
			if(nsmTargFunction != null)
			{
				// Any exception while checking permissions is swallowed, and the messages gathered
				// up to that point are still returned.
				try
				{
					// Holds the names of users already reported, so a grantee that is missing from
					// the database's ServerUsers is reported once even if it has several
					// permissions.
					ArrayList argNames = new ArrayList();
					foreach(ICNSPairNode pairPermission in Permissions)
					{
						CNSMPermission nsmTargPermission = (CNSMPermission)pairPermission.GetTarget(Direction);
						if(nsmTargPermission != null
							&& !((CNSMDatabase)Parent.GetSource(Direction)).ServerUsers.ContainsKey
							(nsmTargPermission.User.Name)
							&& !argNames.Contains(nsmTargPermission.User.Name))
						{
							aMessages.Add(new CNSMSyncMessage(
								MySyncMsgId.NotExistsGrantee, 
								Settings.GetResString(
								"SQLObject_" + nsmTargFunction.ItemType).ToLower(),
								nsmTargFunction.NameQuoted, nsmTargPermission.User.NameQuoted));
							argNames.Add(nsmTargPermission.User.Name);
						}
					}
				}
				catch{}
			}
			return aMessages;
		}
		public CNSMPairFunction():base(){}
	}
}
