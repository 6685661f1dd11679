/*
 * Compares and scripts one permission that exists on the source, the target or both. Level picks
 * which ancestor is named in the ON clause and whether a schema qualifies it, and both script
 * methods build that clause from the parent chain. ScriptCreate emits GRANT for the target side
 * and ScriptDrop emits REVOKE for the source side, each returning empty text when that side is
 * absent or permissions are ignored.
 */
using System;
using System.Data;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;
using Devart.Data.MySql;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	public class CNSMPairPermission:CNSMPairNode
	{
		public int Level
		{
			get
			{
				// Prefers the source permission and falls back to the target, so at least one side
				// must exist.
				return ((CNSMPermission)(Source != null ? Source : Target)).Level;
			}
		}

		public override string ScriptCreate(IScriptBuilder scriptBuilder)
		{
			scriptBuilder.InitBuilder();
			CNSMPermission permission = (CNSMPermission) GetTarget(scriptBuilder.Direction);
			if (permission == null) return string.Empty;
			// Outside Sync mode the IgnorePermissions option suppresses the grant; in Sync mode
			// the option is not consulted here.
			if (scriptBuilder.GenerationMode != ScriptGenerationMode.Sync)
				if (RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnorePermissions))
					return string.Empty; 

			// In Sync mode the schema is taken from the opposite direction.
			string sSchema = Parent.GetSourceSchema(scriptBuilder.GenerationMode!=ScriptGenerationMode.Sync?scriptBuilder.Direction
				: !scriptBuilder.Direction).NameQuoted;

			string sOn = string.Empty;
			// Example: level 1 with schema s and parent table t gives ON s.t; level 2 names the
			// grandparent instead; any other level leaves the clause empty.
			switch (permission.Level)
			{
				case 0:
					sOn = permission.Parent.NameQuoted;
					break;
				case 1:
					sOn = sSchema + "." + permission.Parent.NameQuoted;
					break;
				case 2:
					sOn = sSchema + "." + permission.Parent.Parent.NameQuoted;
					break;
			}
			string sPriv = permission.GetPermissionsList();
			// A permission with a blank privilege list produces no GRANT statement.
			if (sPriv.Trim() != string.Empty)
			{
				scriptBuilder.BlockAppend(string.Format("GRANT {0} ON {1} TO {2}",
					permission.GetPermissionsList(), sOn, permission.User.Name));
				scriptBuilder.BlockAppend(Settings.s_sBlockEnd);
			}
			return scriptBuilder.BuiltScript;
		}

		public override string ScriptDrop(IScriptBuilder scriptBuilder)
		{
			scriptBuilder.InitBuilder();
			CNSMPermission permission = (CNSMPermission) GetSource(scriptBuilder.Direction);
			if (permission == null)
				return string.Empty;

			// Unlike ScriptCreate, the ignore option applies in every generation mode.
			if (RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnorePermissions))
				return string.Empty;


			string sOn = string.Empty;
			// Here the qualifier comes from the permission's own ancestors rather than from
			// GetSourceSchema.
			switch (permission.Level)
			{
				case 0:
					sOn = permission.Parent.NameQuoted;
					break;
				case 1:
					sOn = permission.Parent.Parent.NameQuoted + "." + permission.Parent.NameQuoted;
					break;
				case 2:
					sOn = permission.Parent.Parent.Parent.NameQuoted + "." + permission.Parent.Parent.NameQuoted;
					break;
			}
			scriptBuilder.BlockAppend(string.Format("REVOKE {0} ON {1} FROM {2}",
				permission.GetPermissionsList(), sOn, permission.User.Name));
			scriptBuilder.BlockAppend(Settings.s_sBlockEnd);
			return scriptBuilder.BuiltScript;
		}

		protected override void BlockLevel(ref string sSource, ref string sTarget)
		{
			// Levels the text blocks only when the ancestor the permission hangs on exists on both
			// sides; level 0 and other levels always level them.
			switch (Level)
			{
				case 1:
					if (Parent.Source == null || Parent.Target == null)
						return;
					break;
				case 2:
					if (Parent.Parent.Source == null || Parent.Parent.Target == null)
						return;
					break;
			}
			TextWorker.LevelBlocks(ref sSource, ref sTarget);
		}

		public override SQLObject ItemType
		{
			get
			{
				return SQLObject.Permission;
			}
		}

		public override CompareStatus GetCompareStatus()
		{
			if (m_CompareStatus != CompareStatus.Unknown)
				return m_CompareStatus;

			if(Source == null)
				return m_CompareStatus = CompareStatus.Missing;

			if(Target == null)
				return m_CompareStatus = CompareStatus.Extra;

			CNSMPermission sourcePermission = (CNSMPermission) Source;
			CNSMPermission targetPermission = (CNSMPermission) Target;
			// Only PermissionsInd is compared between the two sides.
			if (sourcePermission.PermissionsInd != targetPermission.PermissionsInd)
				return m_CompareStatus = CompareStatus.Different;
			return m_CompareStatus = CompareStatus.Same;
		}

		public override void ScriptsDDL(ICNSComparedDocs Docs)
		{
			Parent.ScriptsDDL(Docs);
		}
	}
}
