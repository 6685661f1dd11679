/*
 * Represents a matched pair of source and target columns, decides whether they differ and exposes
 * their permission pairs as children. GetCompareStatus caches its result in m_CompareStatus and is
 * tuned by PlSettings options for default values, column position and permissions. Fill builds the
 * permission pairs that GetItems returns and that the permission check reads; DDL scripting is
 * handed to the parent node.
 */
using System;
using System.Collections;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	public class CNSMPairColumn:CNSMPairNode , IDCPairColumn
	{
		public override SQLObject ItemType
		{
			get
			{
				return SQLObject.Column;
			}
		}

		public override string FullName
		{
			get
			{
				// Qualifies the column with its parent's full name, e.g. parent db.t1 and column
				// id give db.t1.id; the setter ignores assignments.
				return ((IFullNamedObject) Parent).FullName + "." + Name;
			}
			set
			{
			}
		}

		public override CompareStatus GetCompareStatus()
		{
			// Any status other than Unknown is returned as cached without comparing again.
			if (m_CompareStatus != CompareStatus.Unknown)
				return m_CompareStatus;

			if(Source == null)
				return m_CompareStatus = CompareStatus.Missing;

			if(Target == null)
				return m_CompareStatus = CompareStatus.Extra;

			CNSMColumn sourceColumn = (CNSMColumn) Source;
			CNSMColumn targetColumn	= (CNSMColumn) Target;

			ICNSPlSettings settings = RootManager.PlSettings;
			// Checks stop at the first difference, in this order: datatype and nullability,
			// defaults and extra, position, then permissions.
			if (sourceColumn.Datatype != targetColumn.Datatype ||
				sourceColumn.IsNullable != targetColumn.IsNullable)
				return m_CompareStatus = CompareStatus.Different;


			// With the option on, auto_increment is removed before comparing Extra, and a default
			// facing auto_increment is tolerated only when null, empty or 0. Example: source Extra
			// auto_increment against target Extra empty with default 5 gives Different; with
			// default 0 it passes on. Extra is dereferenced on both columns here, so it must not
			// be null.
			if (settings.GetBoolean(PlOptionIdx.IgnoreDefaultValues ))
			{
				if(sourceColumn.Extra.Replace("auto_increment", "") != targetColumn.Extra.Replace("auto_increment", ""))
					return m_CompareStatus = CompareStatus.Different;
				if(sourceColumn.Extra.IndexOf("auto_increment")>=0
					&& targetColumn.DataDefault != null && targetColumn.DataDefault != "" && targetColumn.DataDefault != "0" )
					return m_CompareStatus = CompareStatus.Different;
				if(targetColumn.Extra.IndexOf("auto_increment")>=0
					&& sourceColumn.DataDefault != null && sourceColumn.DataDefault != "" && sourceColumn.DataDefault != "0" )
					return m_CompareStatus = CompareStatus.Different;
			}
			else
				if (sourceColumn.DataDefault != targetColumn.DataDefault || sourceColumn.Extra != targetColumn.Extra)
				    return m_CompareStatus = CompareStatus.Different;


			if (!settings.GetBoolean(PlOptionIdx.IgnoreColumnPos))
				if (sourceColumn.Order != targetColumn.Order)
					return m_CompareStatus = CompareStatus.Different;

			// Any permission pair status other than Same marks the column Different.
			if (!settings.GetBoolean(PlOptionIdx.IgnorePermissions))
				if (Permissions.GetCompareStatus()!=CompareStatus.Same)
					return m_CompareStatus = CompareStatus.Different;

			return m_CompareStatus = CompareStatus.Same;
		}

		public override ICNSItemsList GetItems()
		{
			ICNSItemsList items = new CNSItemsList();
			items.Add(Permissions);
			return items;
		}

		public override void Fill()
		{
			CNSMColumn src = (CNSMColumn) Source;
			CNSMColumn tgt = (CNSMColumn) Target;
			// A missing column contributes a null permission collection instead of being
			// dereferenced.
			FillPairColl(typeof(CNSMPairPermission), Permissions, src == null ? null : src.Permissions, tgt == null ? null : tgt.Permissions, false);
		}


		public override void ScriptsDDL(ICNSComparedDocs Docs)
		{
			Parent.ScriptsDDL(Docs);
		}

		public override string GetFriendlyName(bool bNoExtensions)
		{
			string sRet = Name;
			if (bNoExtensions)
				return sRet;
			// A null resource string counts as no type. Example: INT on one side only gives id (
			// INT ); INT against BIGINT gives id ( INT <> BIGINT ); equal types appear once.
			string s1 = Source == null ? null : Settings.GetResString("MySqlDatatype_" + ((CNSMColumn) Source).XType);
			string s2 = Target == null ? null : Settings.GetResString("MySqlDatatype_" + ((CNSMColumn) Target).XType);
			if (((s1 != null) ^ (s2 != null)))
				sRet += string.Format(" ( {0} )", s1 == null ? s2 : s1);
			else
				if (s1 != null && s2 != null)
				{
					if (s1 != s2)
						sRet += string.Format(" ( {0} <> {1} )", s1, s2);
					else
						sRet += string.Format(" ( {0} )", s1);
				}
			return sRet;
		}

		public override ArrayList GetSyncMessages(bool Direction)
		{
			ArrayList arrSyncMessages = new ArrayList();
			CNSMColumn sourceColumn = (CNSMColumn) GetSource(Direction);
			CNSMColumn targetColumn = (CNSMColumn) GetTarget(Direction);

			try
			{
				// Any exception while checking is swallowed, leaving the list empty.
				if(RootManager.PlSettings.GetBoolean(PlOptionIdx.HasAutoIncrement) &&
					targetColumn != null && targetColumn.Extra.IndexOf("auto_increment")>=0)
					arrSyncMessages.Add(new CNSMSyncMessage(MySyncMsgId.ExcludedAutoIncrement, new string[]{targetColumn.Parent.NameQuoted, targetColumn.NameQuoted}));
			}
			catch(Exception)
			{
			}

			return arrSyncMessages;
		}
	}
}
