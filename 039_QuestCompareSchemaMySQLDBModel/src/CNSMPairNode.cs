/*
 * Base pair node for compared MySQL objects. ScriptsDDL produces the create script for each side
 * that exists and appends both texts as one block pair to the compared documents. The block
 * carries a region label chosen by item type and flags chosen by compare status. ScriptAlter
 * builds a change as a drop followed by a create. GetSourceSchema climbs the parent chain to the
 * database node. A static table, filled in the static constructor, records the minimum server
 * version at which each storage engine supports each table feature, and IsEngineSupports reads it.
 */
using System;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	public class CNSMPairNode:Quest.Compare.Schema.Common.Pl.CNSPairNode
	{
		//Script synchronization DDL
		public override void ScriptsDDL
		(ICNSComparedDocs Docs, ICNSOffsetBlock_States StatesToAppend)
		{
			// A null document set means nothing is written; the method returns before any script
			// is built.
			if(Docs == null)
				return;
			string sSrc, sTarg, sDoc;
			// Picks the region label from the item type; types not listed here, such as tables,
			// get a null label.
			switch(ItemType)
			{
				case SQLObject.Function: sDoc = Settings.GetResString("DDL_Region_Function");
					break;
				case SQLObject.Procedure: sDoc = Settings.GetResString("DDL_Region_Procedure");
					break;
				case SQLObject.View: sDoc = Settings.GetResString("DDL_Region_View");
					break;
				case SQLObject.Index: sDoc = Settings.GetResString("DDL_Region_Indexes");
					break;
				case SQLObject.KeyCheck:
				case SQLObject.KeyForeign:
				case SQLObject.KeyPrimary: 
					sDoc = Settings.GetResString("DDL_Region_Constraints");
					break;
				case SQLObject.Trigger: sDoc = Settings.GetResString("DDL_Region_Trigger");
					break;
				case SQLObject.Permission: sDoc = Settings.GetResString("DDL_Region_Permissions");
					break;
				default: sDoc = null;
					break;
			}
			// The scripts are built in Sync mode. Each side gets a fresh block collection so that
			// offsets recorded for the source script are not mixed with the target's. Direction
			// false builds the source side and true builds the target side.
			IScriptBuilder scriptBuilder = new ScriptBuilder();
			scriptBuilder.GenerationMode = ScriptGenerationMode.Sync;
			scriptBuilder.Blocks = new CNSOffsetBlocks();
			// A missing side yields a null script for that side instead of calling ScriptCreate.
			if(Source != null)
			{
				scriptBuilder.Direction = false;
				sSrc = ScriptCreate(scriptBuilder);
			}
			else
				sSrc = null;
			scriptBuilder.Blocks = null;
			scriptBuilder.Blocks = new CNSOffsetBlocks();
			if(Target != null)
			{
				scriptBuilder.Direction = true;
				sTarg = ScriptCreate(scriptBuilder);
			}
			else
				sTarg = null;
			scriptBuilder.Blocks = null;
			// Changed adds DIFFERENT and Deleted adds EXTRASRC. Every other status, Equal and
			// Created included, adds EXTRATARGET. The caller's flags are added to both sides.
			ICNSOffsetBlock_States blockState = ICNSOffsetBlock_States.OB_SCRIPTTYPE_APPEND_TO_TYPE;
			switch(GetCompareStatus())
			{
				case CompareStatus.Changed: blockState |= ICNSOffsetBlock_States.OB_SCRIPT_DIFFERENT;
					break;
				case CompareStatus.Deleted: blockState |= ICNSOffsetBlock_States.OB_SCRIPT_EXTRASRC;
					break;
				default: blockState |= ICNSOffsetBlock_States.OB_SCRIPT_EXTRATARGET;
					break;
			}
			BlockLevel(ref sSrc, ref sTarg);
			Docs.AppendBlocks(ref sSrc, ref sTarg, Name, blockState | StatesToAppend, blockState | StatesToAppend, sDoc);
		}
		//Script for altering nodes
		public override string ScriptAlter(IScriptBuilder scriptBuilder)
		{
			// Equal pairs produce an empty string. Otherwise the drop and create scripts are
			// written into the same builder with a Checkpoint between them, and the caller's
			// BuildMode is restored afterwards.
			if(GetCompareStatus() != CompareStatus.Equal)
			{
				scriptBuilder.InitBuilder();
				ScriptBuildMode oldMode = scriptBuilder.BuildMode;
				scriptBuilder.BuildMode = ScriptBuildMode.Alter;
				ScriptDrop(scriptBuilder);
				scriptBuilder.Checkpoint();
				ScriptCreate(scriptBuilder);
				scriptBuilder.BuildMode = oldMode;
				return scriptBuilder.BuiltScript;
			}
			return string.Empty;
		}
		//Get source Schema
		public override ICNSNode GetSourceSchema(bool Direction)      
		{
			// Recurses up through the parents until it reaches the database pair and returns that
			// node's object for the given direction, or null if there is no database above.
			if(ItemType == SQLObject.DataBase)
				return GetSource(Direction);
			else if(Parent != null)
				return Parent.GetSourceSchema(Direction);
			return null;
		}
		//Servers support checker
		private static string[][] s_Supports;
		/// <summary>
		/// Each member's numeric value is a column index into s_Supports. There are nine members
		/// for nine columns per engine row, so reordering or adding members shifts or overflows the
		/// table.
		/// </summary>
		protected enum MySQLSuppotredFeature
		{
			PackKeys,
			CheckSum,
			RowFormt,
			AutoIncr,
			DelayKey,
			InsMethd,
			FKeys,
			FullTxtI,
			CharSet
		};
		/// <summary>
		/// An engine that SwitchEngine does not know gives -1 and counts as supporting every
		/// feature. A null cell means the feature is not supported. Otherwise the version must
		/// compare at or above the stored minimum: for InnoDB with FKeys the minimum is "3.23.44",
		/// while for MyISAM with FKeys the cell is null, so the result is false.
		/// </summary>
		protected static bool IsEngineSupports(ICNSVersion icnsVersion, 
			MySQLEngineType mysqlEngineType, MySQLSuppotredFeature feature)
		{
			int en = SwitchEngine(mysqlEngineType);
			if(en < 0)
				return true;
			int ft = (int)feature;
			string min = s_Supports[en][ft];
			if(min == null)
				return false;
			return icnsVersion.CompareTo(min) >= 0;
		}
		/// <summary>
		/// Creates eleven rows of nine null cells, one row per engine index from SwitchEngine.
		/// Cells that are never set mean the feature is not supported. Of the ones set, FKeys is
		/// set only for InnoDB and FullTxtI only for MyISAM. PackKeys and DelayKey are set for
		/// MyISAM and InnoDB, and AutoIncr for MyISAM, InnoDB and MEMORY. CheckSum, RowFormt,
		/// InsMethd and CharSet are set for all eleven engines.
		/// </summary>
		static CNSMPairNode()
		{
			s_Supports = new string[11][]{new string[9], new string[9], new string[9], new string[9], 
										  new string[9], new string[9], new string[9], new string[9], 
										  new string[9], new string[9], new string[9]};
			s_Supports[SwitchEngine(MySQLEngineType.MyISAM)][(int)MySQLSuppotredFeature.PackKeys] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.MyISAM)][(int)MySQLSuppotredFeature.CheckSum] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.MyISAM)][(int)MySQLSuppotredFeature.RowFormt] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.MyISAM)][(int)MySQLSuppotredFeature.AutoIncr] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.MyISAM)][(int)MySQLSuppotredFeature.DelayKey] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.MyISAM)][(int)MySQLSuppotredFeature.InsMethd] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.MyISAM)][(int)MySQLSuppotredFeature.FullTxtI] = "3.23.23";
			s_Supports[SwitchEngine(MySQLEngineType.MyISAM)][(int)MySQLSuppotredFeature.CharSet] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.InnoDB)][(int)MySQLSuppotredFeature.PackKeys] = "5.07";
			s_Supports[SwitchEngine(MySQLEngineType.InnoDB)][(int)MySQLSuppotredFeature.CheckSum] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.InnoDB)][(int)MySQLSuppotredFeature.RowFormt] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.InnoDB)][(int)MySQLSuppotredFeature.AutoIncr] = "5.0.3";
			s_Supports[SwitchEngine(MySQLEngineType.InnoDB)][(int)MySQLSuppotredFeature.DelayKey] = "5.07";
			s_Supports[SwitchEngine(MySQLEngineType.InnoDB)][(int)MySQLSuppotredFeature.InsMethd] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.InnoDB)][(int)MySQLSuppotredFeature.FKeys] = "3.23.44";
			s_Supports[SwitchEngine(MySQLEngineType.InnoDB)][(int)MySQLSuppotredFeature.CharSet] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.MEMORY)][(int)MySQLSuppotredFeature.CheckSum] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.MEMORY)][(int)MySQLSuppotredFeature.RowFormt] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.MEMORY)][(int)MySQLSuppotredFeature.AutoIncr] = "4.1";
			s_Supports[SwitchEngine(MySQLEngineType.MEMORY)][(int)MySQLSuppotredFeature.InsMethd] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.MEMORY)][(int)MySQLSuppotredFeature.CharSet] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.MERGE)][(int)MySQLSuppotredFeature.CheckSum] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.MERGE)][(int)MySQLSuppotredFeature.RowFormt] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.MERGE)][(int)MySQLSuppotredFeature.InsMethd] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.MERGE)][(int)MySQLSuppotredFeature.CharSet] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.ARCHIVE)][(int)MySQLSuppotredFeature.CheckSum] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.ARCHIVE)][(int)MySQLSuppotredFeature.RowFormt] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.ARCHIVE)][(int)MySQLSuppotredFeature.InsMethd] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.ARCHIVE)][(int)MySQLSuppotredFeature.CharSet] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.BDB)][(int)MySQLSuppotredFeature.CheckSum] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.BDB)][(int)MySQLSuppotredFeature.RowFormt] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.BDB)][(int)MySQLSuppotredFeature.InsMethd] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.BDB)][(int)MySQLSuppotredFeature.CharSet] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.CSV)][(int)MySQLSuppotredFeature.CheckSum] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.CSV)][(int)MySQLSuppotredFeature.RowFormt] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.CSV)][(int)MySQLSuppotredFeature.InsMethd] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.CSV)][(int)MySQLSuppotredFeature.CharSet] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.EXAMPLE)][(int)MySQLSuppotredFeature.CheckSum] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.EXAMPLE)][(int)MySQLSuppotredFeature.RowFormt] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.EXAMPLE)][(int)MySQLSuppotredFeature.InsMethd] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.EXAMPLE)][(int)MySQLSuppotredFeature.CharSet] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.FEDERATED)][(int)MySQLSuppotredFeature.CheckSum] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.FEDERATED)][(int)MySQLSuppotredFeature.RowFormt] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.FEDERATED)][(int)MySQLSuppotredFeature.InsMethd] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.FEDERATED)][(int)MySQLSuppotredFeature.CharSet] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.ISAM)][(int)MySQLSuppotredFeature.CheckSum] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.ISAM)][(int)MySQLSuppotredFeature.RowFormt] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.ISAM)][(int)MySQLSuppotredFeature.InsMethd] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.ISAM)][(int)MySQLSuppotredFeature.CharSet] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.NDBCLUSTER)][(int)MySQLSuppotredFeature.CheckSum] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.NDBCLUSTER)][(int)MySQLSuppotredFeature.RowFormt] = "3.23";
			s_Supports[SwitchEngine(MySQLEngineType.NDBCLUSTER)][(int)MySQLSuppotredFeature.InsMethd] = "4.0";
			s_Supports[SwitchEngine(MySQLEngineType.NDBCLUSTER)][(int)MySQLSuppotredFeature.CharSet] = "4.0";
		}
		/// <summary>
		/// Maps the eleven known engines to rows 0 to 10 and any other engine to -1. The row count
		/// in the static constructor depends on this range.
		/// </summary>
		private static int SwitchEngine(MySQLEngineType mysqlEngineTyp)
		{
			switch(mysqlEngineTyp)
			{
				case MySQLEngineType.MyISAM:
					return 0;
				case MySQLEngineType.InnoDB:
					return 1;
				case MySQLEngineType.MEMORY:
					return 2;
				case MySQLEngineType.MERGE:
					return 3;
				case MySQLEngineType.ARCHIVE:
					return 4;
				case MySQLEngineType.BDB:
					return 5;
				case MySQLEngineType.CSV:
					return 6;
				case MySQLEngineType.EXAMPLE:
					return 7;
				case MySQLEngineType.FEDERATED:
					return 8;
				case MySQLEngineType.ISAM:
					return 9;
				case MySQLEngineType.NDBCLUSTER:
					return 10;
				default:
					return -1;
			}
		}
		public CNSMPairNode():base(){}
	}
}
