/*
 * Compares a source and target trigger by body text and scripts them as CREATE TRIGGER and DROP
 * TRIGGER statements. The create script takes the parent from the script direction, or from its
 * opposite in Sync mode, and substitutes its name into the stored trigger text. Fill builds a
 * child collection of trigger references, but GetItems returns an empty list, so those references
 * are not offered as items.
 */
using System;
using System.Collections;
using System.Data;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;
using Devart.Data.MySql;


namespace Quest.Compare.Schema.MySQL.DBModel
{
	public class CNSMPairTrigger:CNSMPairNode
	{
		/// <summary>
		/// Holds the Refs pair collection, created afresh by each Fill call.
		/// </summary>
		private ICNSPairTreeCollection m_icnsopaircolReferences;

		public override string ScriptCreate(IScriptBuilder scriptBuilder)
		{
			scriptBuilder.InitBuilder();
			CNSMTrigger trigger = (CNSMTrigger) GetTarget(scriptBuilder.Direction);
			if (trigger == null)
				return string.Empty;

			// IgnoreTriggers is honoured here only outside Sync mode.
			if (scriptBuilder.GenerationMode != ScriptGenerationMode.Sync)
				if (RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnoreTriggers))
					return string.Empty; 

			string sName = ((INamedObject)Parent.GetSource(scriptBuilder.GenerationMode!=ScriptGenerationMode.Sync?scriptBuilder.Direction
				: !scriptBuilder.Direction)).Name;

			// Example: BEFORE timing, INSERT event and table t give CREATE TRIGGER `name` followed
			// by BEFORE INSERT ON `t`, each line ending in CR LF.
			scriptBuilder.BlockAppend(string.Format("CREATE TRIGGER `{0}`\r\n",trigger.Name));
			scriptBuilder.BlockAppend(
				string.Format("  {0} {1} ON `{2}`\r\n",trigger.ActionTiming.ToString(),
								  trigger.EventManipulation.ToString(),
								  trigger.TableName));
			
			// Only the ROW orientation adds FOR EACH ROW; any other value adds nothing.
			if(trigger.ActionOrientation!=null)
				switch(trigger.ActionOrientation)
				{
					case "ROW":
						scriptBuilder.BlockAppend("  FOR EACH ROW\r\n");
						break;
				}
			// The text is a format string with {0} standing for the parent name, so any literal
			// brace must be doubled or string.Format throws FormatException.
			scriptBuilder.BlockAppend(string.Format(trigger.Text, sName));
			scriptBuilder.BlockAppend(Settings.s_sBlockEnd);

			return scriptBuilder.BuiltScript;
		}

		public override string ScriptDrop(IScriptBuilder scriptBuilder)
		{
			scriptBuilder.InitBuilder();
			CNSMTrigger src = (CNSMTrigger) GetSource(scriptBuilder.Direction);

			if (src == null)
				return string.Empty;

			// Unlike ScriptCreate, IgnoreTriggers suppresses the drop in every mode.
			if (RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnoreTriggers))
				return string.Empty;


			// The drop is qualified as parent.trigger using the parent from the same direction,
			// not the flipped one.
			string sName = Parent.GetSource(scriptBuilder.Direction).NameQuoted;

			scriptBuilder.BlockAppend(string.Format("DROP TRIGGER {0}.{1}",
				sName, src.NameQuoted));
			scriptBuilder.BlockAppend(Settings.s_sBlockEnd);
			return scriptBuilder.BuiltScript;

		}

		public override SQLObject ItemType
		{
			get
			{
				return SQLObject.Trigger;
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

			CNSMTrigger sourceTrigger = (CNSMTrigger) Source;
			CNSMTrigger targetTrigger = (CNSMTrigger) Target;
			// Only the body text is compared; timing, event and orientation do not affect the
			// status.
			if (sourceTrigger.Text != targetTrigger.Text)
				return m_CompareStatus = CompareStatus.Different;

			return m_CompareStatus = CompareStatus.Same;
		}

		public override ArrayList GetSyncMessages(bool Direction)
		{
			ArrayList arrSyncMessages = new ArrayList();
			CNSMTrigger sourceProcedure = (CNSMTrigger) GetSource(Direction);
			CNSMTrigger targetProcedure = (CNSMTrigger) GetTarget(Direction);

			// A server below version 5 warns that the trigger will be recreated as incompatible.
			if (targetProcedure!= null && GetSourceServerVersion(Direction).CompareTo("5") < 0)
				arrSyncMessages.Add(new CNSMSyncMessage(MySyncMsgId.RecreatingIncompatible, new string[]{targetProcedure.NameQuoted}));

			return arrSyncMessages;
		}

		public override void Fill()
		{
			// Reference pairs are created under the Refs name as TriggerRef items, with a null
			// collection for a missing side.
			m_icnsopaircolReferences = new CNSPairTreeCollection(this, "Refs", GetOwnerCollection(), SQLObject.TriggerRef);
			CNSMTrigger src = (CNSMTrigger) Source;
			CNSMTrigger tgt = (CNSMTrigger) Target;
			FillPairColl(typeof(CNSMPairNode), m_icnsopaircolReferences,
				src == null ? null : src.References, tgt == null ? null : tgt.References,
						 false);
		}

		public override ICNSItemsList GetItems()
		{
			ICNSItemsList items = new CNSItemsList();
			return items;
		}
	}
}
