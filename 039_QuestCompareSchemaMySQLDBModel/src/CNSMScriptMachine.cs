/*
 * Builds a MySQL synchronization script from the pairs under a root database pair, and runs such a
 * script against one side's connection. Generate calls InitVariables to set the direction fields,
 * then FillDependentObjectsList fills per-step lists. FirstStep seeds them with checked,
 * non-identical pairs, PassCollection repeatedly pulls in referenced objects until nothing new
 * appears, and LastStep orders views and gathers foreign keys. GenerateScript then asks each pair
 * to script itself into one shared ScriptBuilder and arranges the output into ordered blocks.
 * InitVariables must run before any list is filled, because every later step reads the direction
 * fields it sets.
 */
using System;
using System.Collections;
using System.Data;
using Devart.Data.MySql;
using System.Text;
using System.Text.RegularExpressions;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;


namespace Quest.Compare.Schema.MySQL.DBModel
{
	public class CNSMScriptMachine
	{
		/// <summary>
		/// The constructor guarantees that the root pair is a CNSMPairDatabase, which the casts in
		/// PassCollection and AddDepObjects rely on.
		/// </summary>
		private ICNSRootManager m_iRootManager;
		/// <summary>
		/// Holds one SortedList per Steps value, keyed by pair FullName with PairWithFlag values,
		/// so each step is scripted in key order and a name appears at most once per step.
		/// </summary>
		private SortedList[] m_arSteps;

		/// <summary>
		/// Holds the direction passed to Generate or GetDependentObjectsList; it is compared with
		/// Settings.SOURCE_TO_TARGET and passed to GetSource and GetTarget.
		/// </summary>
		private bool m_bDirection;

		/// <summary>
		/// Both statuses are derived from the direction in InitVariables; m_csRemoved marks pairs
		/// whose object is to be dropped rather than created or altered.
		/// </summary>
		private CompareStatus m_csAdded;
		private CompareStatus m_csRemoved;

		/// <summary>
		/// Views in dependency order, rebuilt by LastStep; GenerateScript iterates this list, not
		/// the Views step list.
		/// </summary>
		private ArrayList m_arrUpdateViewsInRightSequence;

		// the Pair with flag!
		private class PairWithFlag
		{
			/// <summary>
			/// Flag becomes true once PassCollection has expanded this pair's dependencies, so each
			/// pair is expanded only once however many passes run.
			/// </summary>
			private ICNSPairNode m_mPairNode;
			private bool m_bFlag;
			public PairWithFlag(ICNSPairNode mPairNode)
			{
				m_mPairNode = mPairNode;
				m_bFlag = false;
			}
			public ICNSPairNode PairNode {get{return m_mPairNode;}}
			public bool Flag {get {return m_bFlag;} set {m_bFlag = value;}}
		}

		#region Constructor

		/// <summary>
		/// Rejects a null manager and a root pair that is missing or not a database pair. m_arSteps
		/// stays null until the first fill.
		/// </summary>
		public CNSMScriptMachine(ICNSRootManager iRootManager)
		{
			if(iRootManager == null) 
				throw new ArgumentNullException("iRootManager", Settings.GetResString("WrongParametersInCNSMScriptMachineConstructor"));

			if(iRootManager.GetRootPair() == null || (!(iRootManager.GetRootPair() is CNSMPairDatabase)))
				throw new System.ApplicationException(Settings.GetResString("RootPairNotExistsOrHasWrongFormat"));

			m_iRootManager = iRootManager;

		}

		#endregion


		/// <summary>
		/// The integer values index m_arSteps. The shown code fills only the Tables, Procedures,
		/// Functions, Views, Triggers and FKeysFrom lists, so the rest stay empty.
		/// </summary>
		private enum Steps : int 
		{
			Users = 0,
			Roles = 1,
			FKeysFrom = 2,
			Triggers = 3,
			Procedures = 4,
			Functions = 5,
			DependsDrop = 6,
			DependsRestore = 7,
			Tables = 8,
			Types = 9,
			Views = 10,
			Rules = 11,
			Defaults = 12,
			BindRules = 13,
			BindDefaults = 14,
			UnbindRules = 15,
			UnbindDefaults = 16,
			Statistics = 17,
		}

		#region Basic funcions

		// set values to member variables, describende the transformation direction
		private void InitVariables(bool Direction)
		{
			// Example: with Direction equal to SOURCE_TO_TARGET, added is AddedToTarget and
			// removed is AddedToSource; the other direction swaps them.
			m_bDirection = Direction ;
			m_csAdded   = (m_bDirection == Settings.SOURCE_TO_TARGET ? CompareStatus.AddedToTarget   : CompareStatus.AddedToSource);
			m_csRemoved = (m_bDirection == Settings.SOURCE_TO_TARGET ? CompareStatus.AddedToSource : CompareStatus.AddedToTarget  );
		}

		/// <summary>
		/// Runs the same collection as Generate without scripting. Items come out grouped as
		/// tables, procedures, functions, views and triggers, each group in FullName order;
		/// FKeysFrom entries and the view sequence are not returned.
		/// </summary>
		public ArrayList GetDependentObjectsList(bool Direction)
		{
			InitVariables(Direction);
			FillDependentObjectsList();

			ArrayList arrList = new ArrayList();
			int[] depSeq = {(int)Steps.Tables, (int)Steps.Procedures, (int)Steps.Functions, (int)Steps.Views, (int)Steps.Triggers};
			foreach(int indx in depSeq)
			{
				foreach(PairWithFlag pWF in m_arSteps[indx].Values)
				{
					CNSDepListItem listItem = new CNSDepListItem();
					listItem.PairNode = pWF.PairNode;
					arrList.Add(listItem);
				}
			}
			return arrList;
		}

		/// <summary>
		/// The progress object is checked before any state changes. It receives caption and message
		/// updates and is handed on to GenerateScript.
		/// </summary>
		public TreeSyncScript Generate(bool Direction, PLProgress plProgress)
		{

			if(plProgress == null)
				throw new System.ArgumentNullException("plProgress");

			plProgress.Caption = Settings.GetResString("Progress_cap_ScriptGeneration");
			plProgress.Message = Settings.GetResString("Progress_msg_Init");

			InitVariables(Direction);

			plProgress.Message = Settings.GetResString("Progress_msg_GettingDependentObjects");
			FillDependentObjectsList();
			
			// Forces a full collection, including finalizers, between building the lists and
			// scripting.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.Collect();

			plProgress.Message = Settings.GetResString("Progress_msg_Generate");
			TreeSyncScript tsScript = GenerateScript(plProgress);

			return tsScript;

		}

		/// <summary>
		/// The lists are allocated once and cleared on later calls, so results from an earlier
		/// direction never leak into a new run. The order of the three steps matters because
		/// LastStep needs the final Tables and Views lists.
		/// </summary>
		private void FillDependentObjectsList()
		{
			if(m_arSteps == null)
			{
				m_arSteps = new SortedList[20];
				for (int i=0; i<m_arSteps.Length; i++)
					m_arSteps[i] = new SortedList();
			}
			else
			{
				for (int i=0; i<m_arSteps.Length; i++)
					m_arSteps[i].Clear();
			}

			// 1. take all non-identicals
			FirstStep();

			// 2. take dependence objects, 3. take all dependence, while success
			PassCollection();

			//7. the last step
			LastStep();

		}

		// -- PASS 1 --
		// get all non-identicals to Steps' lists
		private void FirstStep()
		{
			// Only checked, non-identical pairs whose type maps to a step are taken. A repeated
			// FullName within one step would make SortedList.Add throw.
			foreach (ICNSPairTreeCollection pTreeCol in m_iRootManager.GetRootPair().GetItems())
				foreach(ICNSPairNode pairNode in pTreeCol)
					if(pairNode.GetCheckStatus() == CheckStatus.Checked && pairNode.GetCompareStatus() != CompareStatus.Identical && SQLObjectToStepNum(pairNode.ItemType) >= 0)
						m_arSteps[SQLObjectToStepNum(pairNode.ItemType)].Add(pairNode.FullName, new PairWithFlag(pairNode));
		}

		/// <summary>
		/// Maps the five scriptable object types to their step indices; every other type yields -1,
		/// which FirstStep filters out.
		/// </summary>
		private static int SQLObjectToStepNum(SQLObject objType)
		{
			switch (objType)
			{
				case SQLObject.Function :
					return (int)Steps.Functions;
				case SQLObject.Procedure :
					return (int)Steps.Procedures;
				case SQLObject.View :
					return (int)Steps.Views;
				case SQLObject.Table :
					return (int)Steps.Tables;
				case SQLObject.Trigger :
					return (int)Steps.Triggers;
				
				default :
					return -1;
			}
		}

		// -- PASS 3 --
		// continue to take and process dependence objects until empty collection
		private bool PassCollection()
		{
			// AddToList returns true when it adds, so bOk stays true only if no loop added
			// anything. Any addition triggers a recursive pass, which repeats until a pass adds
			// nothing. Count is re-read on each iteration, and an insertion into a SortedList can
			// shift entries under index i. An unflagged entry missed this way is still picked up
			// by the next pass, because bOk is then false.
			bool bOk = true;

			// step 0 - process the Table KeysForeign collection
			for(int i = 0; i < m_arSteps[(int)Steps.Tables].Count; i++)
			{
				PairWithFlag pairF = (PairWithFlag)m_arSteps[(int)Steps.Tables].GetByIndex(i);
				if(!pairF.Flag) 
				{
					if(	!m_iRootManager.PlSettings.GetBoolean(PlOptionIdx.WithoutForeignKeys))
					{
						foreach(CNSMPairConstraint pairCnstr in ((CNSMPairTable)pairF.PairNode).KeysForeign)
						{
							if(pairCnstr.GetCompareStatus() != m_csRemoved)
							{
								// The referenced table is found by the RefName of the target-side
								// constraint in the root database's Tables; a null result is
								// skipped.
								CNSMPairTable pTable = (CNSMPairTable)((CNSMPairDatabase)m_iRootManager.GetRootPair()).Tables[((CNSMConstraint)pairCnstr.GetTarget(m_bDirection)).RefName];
								if(pTable != null && pTable.GetCompareStatus() != CompareStatus.Identical)
									bOk &= !AddToList(Steps.Tables, pTable);
							}
						}
					}
					pairF.Flag = true;
				}
			}

			// Step 1 - take all dependence objects - Functions
			for(int i = 0; i < m_arSteps[(int)Steps.Functions].Count; i++)
			{
				PairWithFlag pairF = (PairWithFlag)m_arSteps[(int)Steps.Functions].GetByIndex(i);
				if(!pairF.Flag) 
				{
					bOk &= !AddDepObjects(pairF.PairNode);
					pairF.Flag = true;
				}
			}

			// Step 2 - take all dependence objects - Procedures
			for(int i = 0; i < m_arSteps[(int)Steps.Procedures].Count; i++)
			{
				PairWithFlag pairF = (PairWithFlag)m_arSteps[(int)Steps.Procedures].GetByIndex(i);
				if(!pairF.Flag) 
				{
					bOk &= !AddDepObjects(pairF.PairNode);
					pairF.Flag = true;
				}
			}

			// Step 3 - take all dependence objects - Views
			for(int i = 0; i < m_arSteps[(int)Steps.Views].Count; i++)
			{
				PairWithFlag pairF = (PairWithFlag)m_arSteps[(int)Steps.Views].GetByIndex(i);
				if(!pairF.Flag) 
				{
					bOk &= !AddDepObjects(pairF.PairNode);
					pairF.Flag = true;
				}
			}

			// Step 4 - take all dependence objects - Triggers
			for(int i = 0; i < m_arSteps[(int)Steps.Triggers].Count; i++)
			{
				PairWithFlag pairF = (PairWithFlag)m_arSteps[(int)Steps.Triggers].GetByIndex(i);
				if(!pairF.Flag) 
				{
					bOk &= !AddDepObjects(pairF.PairNode);
					pairF.Flag = true;
				}
			}

			if(!bOk)
				PassCollection();


			return bOk;
		}

		/// <summary>
		/// Returns true only when the pair was newly added; a pair whose FullName is already in
		/// that step's list is left alone.
		/// </summary>
		private bool AddToList(Steps step, ICNSPairNode iPairNode)
		{
			if(IsInList(step, iPairNode))
				return false;
			m_arSteps[(int)step].Add(iPairNode.FullName, new PairWithFlag(iPairNode));
			return true;
		}

		/// <summary>
		/// The name-based overload lets LastStep test for a table by its FullName without holding
		/// its pair.
		/// </summary>
		private bool IsInList(Steps step, string Name)
		{
			return m_arSteps[(int)step].ContainsKey(Name);
		}

		private bool IsInList(Steps step, ICNSPairNode iPairNode)
		{
			return m_arSteps[(int)step].ContainsKey(iPairNode.FullName);
		}

		/// <summary>
		/// Reads the References of the target-side node for the current direction, and finds each
		/// referenced table, function, procedure or view in the root database by FullName. Unlike
		/// the foreign-key step there is no Identical check, so referenced objects are added
		/// whatever their compare status. Column and trigger references add nothing. The result is
		/// false when anything new was added.
		/// </summary>
		private bool AddDepObjects(ICNSPairNode iPairNode)
		{
			bool bOk = true;
			// FUNCTIONS -> TABLES!!!
			CNSMNode node = (CNSMNode)iPairNode.GetTarget(m_bDirection);
			if(node != null && node.References != null)
			{
				foreach(ICNSNode iNode in node.References)
				{
					switch(iNode.ItemType)
					{
						case SQLObject.Table:
							bOk &= !AddToList(Steps.Tables, (ICNSPairNode)((CNSMPairDatabase)m_iRootManager.GetRootPair()).Tables[iNode.FullName]);
							break;
						case SQLObject.Function:
							bOk &= !AddToList(Steps.Functions, (ICNSPairNode)((CNSMPairDatabase)m_iRootManager.GetRootPair()).Functions[iNode.FullName]);
							break;
						case SQLObject.Procedure:
							bOk &= !AddToList(Steps.Procedures, (ICNSPairNode)((CNSMPairDatabase)m_iRootManager.GetRootPair()).Procedures[iNode.FullName]);
							break;
						case SQLObject.View:
							bOk &= !AddToList(Steps.Views, (ICNSPairNode)((CNSMPairDatabase)m_iRootManager.GetRootPair()).Views[iNode.FullName]);
							break;
						case SQLObject.Column:
							break;
						case SQLObject.Trigger:
							break;
					}
				}
			}
			return bOk;
		}

		/// <summary>
		/// Returns an empty string when the WithoutCompatibilityNotes option is set or there are no
		/// messages. Otherwise each message becomes a comment line of the form "type: message",
		/// with the type's label taken from resources.
		/// </summary>
		private string PrintWarnings(ICNSPairNode iPairNode)
		{
			if(m_iRootManager.PlSettings.GetBoolean(PlOptionIdx.WithoutCompatibilityNotes))
				return String.Empty;

			string sWarnings = string.Empty;
			ArrayList arrWarnings = iPairNode.GetSyncMessages(m_bDirection);
			if(arrWarnings == null || arrWarnings.Count == 0)
				return String.Empty;

			foreach(ICNSSyncMessage iWarning in arrWarnings)
				sWarnings += this.PrintSQL(string.Format("{0}: {1}", Settings.GetResString("SyncMessageType_" + iWarning.Type.ToString()), iWarning.Message));

			return sWarnings;
		}

		/// <summary>
		/// The header resource is formatted with the pair's name and the current local time; the
		/// WithoutHeaders option or a missing name suppresses it.
		/// </summary>
		private string PrintHeader(ICNSPairNode iPairNode)
		{
			if(iPairNode == null || iPairNode.Name == null || m_iRootManager.PlSettings.GetBoolean(PlOptionIdx.WithoutHeaders))
				return String.Empty;

			return string.Format(Settings.GetResString("PrintSQL_Header_Line"), iPairNode.Name, DateTime.Now.ToString ());
			}

		/// <summary>
		/// Example: "it's" becomes "-- it''s" followed by Settings.s_sCrLf. Null or empty text
		/// yields an empty string.
		/// </summary>
		private string PrintSQL(string Text)
		{
			if(Text == null || Text == string.Empty)
				return String.Empty;

			return "-- " + Text.Replace("'", "''")+ Settings.s_sCrLf;
			}

		//--------------------- LastStep -------------------

		

		private void LastStep()
		{
			// Orders views so that referenced views come first. Views are visited in name order.
			// If a view is already in the sequence (bHasProblems), each referenced view is moved
			// or inserted just before it; otherwise unlisted references are appended first and the
			// view after them. Example: A refs B and B refs C. Visiting A gives [B,A]; visiting B
			// inserts C before B, giving [C,B,A]; C is already listed and is not added again.
			m_arrUpdateViewsInRightSequence = new ArrayList();
			
			foreach(PairWithFlag pwFlag in m_arSteps[(int)Steps.Views].Values)
			{
				if(pwFlag.PairNode.GetCompareStatus() != m_csRemoved)
				{
					bool bHasProblems = m_arrUpdateViewsInRightSequence.Contains(pwFlag);
					// Only references that are views present in the Views step list take part; the
					// SortedList indexer returns null for a missing key, and those entries are
					// skipped.
					foreach(CNSMNode viewDependency in ((CNSMNode)pwFlag.PairNode.GetTarget(m_bDirection)).References)
					{
						if(viewDependency.ItemType != SQLObject.View)
							continue;

						PairWithFlag byFlag = (PairWithFlag)m_arSteps[(int)Steps.Views][viewDependency.FullName];
						if(byFlag == null)
							continue;
						
						bool bIsDependencyListed = m_arrUpdateViewsInRightSequence.Contains(byFlag);
						
						if(bHasProblems)
						{
							if(bIsDependencyListed) 
							{
								if (m_arrUpdateViewsInRightSequence.IndexOf(pwFlag) < m_arrUpdateViewsInRightSequence.IndexOf(byFlag))
								{
									m_arrUpdateViewsInRightSequence.RemoveAt(m_arrUpdateViewsInRightSequence.IndexOf(byFlag));
									m_arrUpdateViewsInRightSequence.Insert(m_arrUpdateViewsInRightSequence.IndexOf(pwFlag), byFlag);
								}
							}
							else 
							{ 
								m_arrUpdateViewsInRightSequence.Insert(m_arrUpdateViewsInRightSequence.IndexOf(pwFlag), byFlag); 
							}
						}
						else 
						{
							if(!bIsDependencyListed)
								m_arrUpdateViewsInRightSequence.Add(byFlag);
						}
					}

					if(!bHasProblems) 
						m_arrUpdateViewsInRightSequence.Add(pwFlag);
				}
				else
				{
					// Views being removed are simply appended in name order, without dependency
					// ordering.
					m_arrUpdateViewsInRightSequence.Add(pwFlag);
				}
			}

			// Collects foreign keys on other tables that point at tables in the list. Keys whose
			// owning table is itself in the Tables list are left to that table's own foreign-key
			// scripting in GenerateScript. Any exception while reading one constraint is
			// swallowed, so that constraint is skipped.
			for(int i = 0; i < m_arSteps[(int)Steps.Tables].Count; i++)
			{
				CNSMPairTable pTable = (CNSMPairTable)((PairWithFlag)m_arSteps[(int)Steps.Tables].GetByIndex(i)).PairNode;
				CNSMTable tblSource = (CNSMTable)pTable.GetSource(m_bDirection);
				if(tblSource != null)
				{
					foreach(CNSMPairConstraint arcSrc in pTable.FKeysFrom)
					{
						try
						{
							CNSMConstraint fKeyFrom = (CNSMConstraint)arcSrc.GetSource(m_bDirection);

							if(fKeyFrom != null && !IsInList(Steps.Tables, fKeyFrom.Parent.FullName))
								AddToList(Steps.FKeysFrom, arcSrc);
						}
						catch{}
					}
				}
			}
		}

		#endregion

		#region GenerateScriptSub



		/// <summary>
		/// One ScriptBuilder is reused for every object, so BuiltScript or BuiltScriptArray is read
		/// right after each scripting call, before the next call replaces it. Progress is
		/// initialised with the total count of all step lists.
		/// </summary>
		private TreeSyncScript GenerateScript(PLProgress plProgress)
		{
			plProgress.SetIndexInterval (0, 100);

			int iProgress = 0;
			for (int i=0; i<m_arSteps.Length; i++)
				iProgress += m_arSteps[i].Count;
			plProgress.Init (iProgress);

			IScriptBuilder iScript = new ScriptBuilder();
			iScript.GenerationMode = ScriptGenerationMode.WithDependent;
			iScript.Direction = m_bDirection;
			
			try
			{				
				// Every collected incoming foreign key is dropped, and recreated only when its
				// pair is not being removed. Drops go to arrDrop and creates to arrCreate, each
				// preceded by a comment naming the owning table.
				int i = (int)Steps.FKeysFrom;
				if(m_arSteps[i].Count > 0)
				{
					plProgress.Message = Settings.GetResString("Progress_msg_ScriptingForeignKeys");
					Settings.LogInfoRes("Log__ScriptingForeignKeys");
				}
				
				ArrayList arrDrop = new ArrayList();
				ArrayList arrCreate = new ArrayList();

				foreach(PairWithFlag pwF in m_arSteps[i].Values)
				{
					// drop the table FKeysFrom (references) - PART 0
					((ICNSPairNode)pwF.PairNode).ScriptDrop(iScript);
					if(iScript.BuiltScript != String.Empty)
					{
						arrDrop.Add(PrintSQL(string.Format(Settings.GetResString("PrintSQL_DropReferencedFKeys"), pwF.PairNode.Parent.FullName)));
						arrDrop.Add(iScript.BuiltScript);
					}
					// create
					if(pwF.PairNode.GetCompareStatus() != m_csRemoved)
					{
						((ICNSPairNode)pwF.PairNode).ScriptCreate(iScript);
						if(iScript.BuiltScript != String.Empty)
						{
							arrCreate.Add(PrintSQL(string.Format(Settings.GetResString("PrintSQL_RestoreReferencedFKeys"), pwF.PairNode.Parent.FullName)));
							arrCreate.Add(iScript.BuiltScript);
						}
					}
				}

				i = (int)Steps.Tables;
				if(m_arSteps[i].Count > 0)
				{
					plProgress.Message = Settings.GetResString("Progress_msg_ScriptingTables");
					Settings.LogInfoRes("Log__ScriptingTables");
				}

                ArrayList arrTablesDrop = new ArrayList();
                ArrayList arrTables = new ArrayList();
                // Each table's own foreign-key drops join arrDrop. Removed tables are scripted
                // into the drop-tables block. Other tables are scripted into the update block, and
                // their foreign keys are recreated in arrCreate.
                foreach(PairWithFlag pwF in m_arSteps[i].Values)
                {
                    // script pNode FKeysFrom
                    ((CNSMPairTable)pwF.PairNode).ScriptDropFKeys(iScript);
                    if(iScript.BuiltScript != String.Empty)
                        arrDrop.Add(iScript.BuiltScript);
                            
                    // drop Table
                    if (pwF.PairNode.GetCompareStatus() == m_csRemoved)
                    {
										((CNSMPairTable)pwF.PairNode).Script(iScript);
										AddScript(arrTablesDrop, pwF, iScript.BuiltScriptArray);
                    }
                    // ALTER || REBUILD Table
                    else
                    {
										((CNSMPairTable)pwF.PairNode).Script(iScript);
										AddScript(arrTables, pwF, iScript.BuiltScriptArray);
										((CNSMPairTable)pwF.PairNode).ScriptCreateFKeys(iScript);
                        if(iScript.BuiltScript != String.Empty)
                        {
                            arrCreate.Add(PrintSQL(string.Format(Settings.GetResString("PrintSQL_UpdateFKeysOf"), pwF.PairNode.FullName)));
                            arrCreate.Add(iScript.BuiltScript);
                        }
                    }

                    plProgress.DoStep();
                    
                }


				// 2 step - Functions //
				i = (int)Steps.Functions;
				if(m_arSteps[i].Count > 0)
				{
					plProgress.Message = Settings.GetResString("Progress_msg_ScriptingFunctions");
					Settings.LogInfoRes("Log__ScriptingFunctions");
				}

				ArrayList arrFunctions = new ArrayList();
				// Functions and procedures each get their Script output grouped under a header and
				// warnings by AddScript, in name order.
				foreach(PairWithFlag pwF in m_arSteps[i].Values)
				{
					// create
					((ICNSPairNode)pwF.PairNode).Script(iScript);
					AddScript(arrFunctions, pwF, iScript.BuiltScriptArray);
					plProgress.DoStep();
				}

				// 3 step - Procedures //
				i = (int)Steps.Procedures;
				if(m_arSteps[i].Count > 0)
				{
					plProgress.Message = Settings.GetResString("Progress_msg_ScriptingProcedures");
					Settings.LogInfoRes("Log__ScriptingProcedures");
				}

				ArrayList arrProcedures = new ArrayList();
				foreach(PairWithFlag pwF in m_arSteps[i].Values)
				{
					// create
					((ICNSPairNode)pwF.PairNode).Script(iScript);
					AddScript(arrProcedures, pwF, iScript.BuiltScriptArray);
					plProgress.DoStep();
				}

				// 4 step - Views //
				i = (int)Steps.Views; 
				if(m_arrUpdateViewsInRightSequence.Count > 0)
				{
					plProgress.Message = Settings.GetResString("Progress_msg_ScriptingViews");
					Settings.LogInfoRes("Log__ScriptingViews");
				}

				ArrayList arrViews = new ArrayList();
				// Uses the order built by LastStep so a view is scripted after the views it
				// references.
				foreach (PairWithFlag pwF in m_arrUpdateViewsInRightSequence)
				{
					// create
					((ICNSPairNode)pwF.PairNode).Script(iScript);
					AddScript(arrViews, pwF, iScript.BuiltScriptArray);
					plProgress.DoStep();
				}

				// step - Triggers //
				i = (int)Steps.Triggers;
				if(m_arSteps[i].Count > 0)
				{
					plProgress.Message = Settings.GetResString("Progress_msg_ScriptingTriggers");
					Settings.LogInfoRes("Log__ScriptingTriggers");
				}

				ArrayList arrTriggersDrop = new ArrayList();
				ArrayList arrTriggersCreate = new ArrayList(); 
				// A trigger is dropped when its source side exists and created when its target
				// side exists, so a trigger present on both sides is dropped in one block and
				// recreated in a later one.
				foreach(PairWithFlag pwF in m_arSteps[i].Values)
				{
					if (pwF.PairNode.GetSource(m_bDirection) != null)
					{
						((ICNSPairNode)pwF.PairNode).ScriptDrop(iScript);
						AddScript(arrTriggersDrop, pwF, iScript.BuiltScriptArray);
					}
					if (pwF.PairNode.GetTarget(m_bDirection) != null)
					{
						((ICNSPairNode)pwF.PairNode).ScriptCreate(iScript);
						AddScript(arrTriggersCreate, pwF, iScript.BuiltScriptArray);
					}
					plProgress.DoStep();
				}

				plProgress.Message = Settings.GetResString("Progress_msg_Finishing");

				// The header resource receives the current time and the source and target database
				// names for the direction, followed by a USE statement for the source-side
				// database.
				string sDropDBHeader = string.Format(Settings.GetResString("PrintSQL_Header"), DateTime.Now.ToString(), m_iRootManager.GetRootPair().GetSource(m_bDirection).Name, m_iRootManager.GetRootPair().GetTarget(m_bDirection).Name)  + 
					string.Format("USE `{0}`;", m_iRootManager.GetRootPair().GetSource(m_bDirection).Name)+ Settings.s_sCrLf + Settings.s_sCrLf;

				string sFooter = string.Empty;
				// With UseForeignKeyChecks set, the script opens with SET FOREIGN_KEY_CHECKS = 0
				// and the footer sets it back to 1.
				if(m_iRootManager.PlSettings.GetBoolean(PlOptionIdx.UseForeignKeyChecks))
				{
					sDropDBHeader += Settings.s_sCrLf + (string.Concat("SET FOREIGN_KEY_CHECKS = 0", Settings.s_sBlockEnd));
					sFooter += Settings.s_sCrLf + (string.Concat("SET FOREIGN_KEY_CHECKS = 1", Settings.s_sBlockEnd));
				}

				// Block order fixes execution order: header, drop foreign keys, drop triggers,
				// drop tables, update tables, functions, procedures, views, create triggers,
				// restore foreign keys, footer. Keys and triggers are thus removed before tables
				// change and restored after.
				TreeSyncScript tsScript = new TreeSyncScript();
				tsScript.AddBlock(null, sDropDBHeader);
				tsScript.AddBlock(Settings.GetResString("Exec_DroppingForeignKeys"), arrDrop);
				tsScript.AddBlock(Settings.GetResString("Exec_DroppingTriggers"), arrTriggersDrop);
				tsScript.AddBlock(Settings.GetResString("Exec_DroppingTables"), arrTablesDrop);
				tsScript.AddBlock(Settings.GetResString("Exec_UpdatingTables"), arrTables);
				tsScript.AddBlock(Settings.GetResString("Exec_UpdatingFunctions"), arrFunctions);
				tsScript.AddBlock(Settings.GetResString("Exec_UpdatingProcedures"), arrProcedures);
				tsScript.AddBlock(Settings.GetResString("Exec_UpdatingViews"), arrViews);
				tsScript.AddBlock(Settings.GetResString("Exec_UpdatingTriggers"), arrTriggersCreate);
				tsScript.AddBlock(Settings.GetResString("Exec_RestoringForeignKeys"), arrCreate);
				tsScript.AddBlock(null, sFooter);

				GC.Collect();
				GC.WaitForPendingFinalizers();
				GC.Collect();

				return (tsScript);
			}
			catch(System.Exception ex)
			{
				// Any failure is reported to the progress object and the log, then rethrown
				// wrapped in an ApplicationException that keeps the original as inner exception.
				plProgress.Message = Settings.GetResString("Progress_msg_GenerationError");
				plProgress.Description = string.Format(Settings.GetResString("Progress_Description_GenerationError"), ex.Message);
				Settings.LogException(ex);
				throw new ApplicationException(string.Format(Settings.GetResString("Progress_ThrowException_GenerationError"), ex.Message), ex);
			}
		}

		/// <summary>
		/// Appends the non-empty parts, then inserts the header and warnings at the position of the
		/// first part. Example: a list of 3 items and parts {"", "A", null, "B"} gives A and B at 3
		/// and 4, then the header at 3. If every part is empty, nothing is added.
		/// </summary>
		private void AddScript(IList iList, PairWithFlag pairF, string[] arScript)
		{
			if(iList == null || pairF == null || pairF.PairNode == null || arScript == null || arScript.Length == 0)
				return;
			int index = iList.Count;
			bool set = false;

			for(int i=0; i<arScript.Length; i++)
			{
				if(arScript[i] != null && arScript[i] != String.Empty)
				{
					iList.Add(arScript[i]);
					set = true;
				}
			}	
			if(set)
				iList.Insert(index, PrintHeader(pairF.PairNode) + Environment.NewLine + PrintWarnings(pairF.PairNode));
		}
		
		#endregion


		#region ExecuteScript functions

		/// <summary>
		/// Runs on the source connection when Direction is SOURCE_TO_TARGET and on the target
		/// connection otherwise. Each partition of each block is executed in order. MySqlExceptions
		/// are collected and execution continues. Any other exception, including a thread abort,
		/// resets FOREIGN_KEY_CHECKS, disconnects and throws. The result concatenates the collected
		/// error texts, or is empty if there were none.
		/// </summary>
		public static string Execute(ICNSRootManager iRootManager, bool Direction, TreeSyncScript Script, ICommandProgress iProgress)
		{
			if(iRootManager == null)
				throw new System.ArgumentNullException("iRootManager");

			if(Script == null)
				throw new System.ArgumentNullException("Script");

			string sBlockTmp;
			ArrayList arExecErrors = new ArrayList();
			string sExecErrors = String.Empty;
			bool soFar_SoGood = true;

			ICNSConnection iConn = Direction == Settings.SOURCE_TO_TARGET ? 
				iRootManager.SourceServer.Connection : iRootManager.TargetServer.Connection; 

			PLProgress plProgress = new PLProgress(iRootManager);
			plProgress.Progress = iProgress;
			plProgress.SetIndexInterval (0, 100);
			plProgress.Caption = Settings.GetResString("Progress_cap_ScriptExecution");
			plProgress.Message = Settings.GetResString("Progress_msg_Init");

			// progress - step 1
			int iProgressMax = 0;
			// Progress counts one step per partition across all blocks; the finally clause below
			// steps even for skipped partitions.
			for(int j=0; j<Script.Blocks.Count; j++)
			{
				TreeSyncScriptBlock treeSyncScriptBlock = (TreeSyncScriptBlock)Script.Blocks[j];
				iProgressMax += treeSyncScriptBlock.PartitionsList.Count;
			}
			plProgress.Init (iProgressMax);
			// done

			for(int j=0; j<Script.Blocks.Count; j++)
			{
				TreeSyncScriptBlock block = (TreeSyncScriptBlock)Script.Blocks[j];
				// cut leading symbols
				char[] charsToTrim = {' ', ';', '\n', '\r'};

				// The alternatives match a line comment, a block comment, or a word followed by a
				// non-word character. The first match whose "match" group succeeded marks where
				// the command starts. Example: in "-- note\nDROP TABLE t" the comment is matched
				// first, then "DROP" at index 8.
				const string ANY_THING_BUT_NOT_IN_COMMENTS_AND_MATCH_FIRST = @"(?:--.*?(\n|\z))|(?:/\*.*?\*/)|((?<match>\w+)(?=\W))";
				Regex rgxMatchFirstCommandInSQL = new Regex( ANY_THING_BUT_NOT_IN_COMMENTS_AND_MATCH_FIRST, RegexOptions.Compiled | RegexOptions.Singleline );
				
				for(int i=0; i<block.PartitionsList.Count; i++)
				{
					// The first partition of a block sets the progress description and logs the
					// block name when it is not empty.
					if(i == 0)
					{
						plProgress.Description = block.BlockName;
						if(block.BlockName != null && block.BlockName != string.Empty)
							Settings.LogInfo(block.BlockName);
					}

					string sBlock = (string)block.PartitionsList[i];

					try
					{
						int index = -1;
						foreach(Match _m in rgxMatchFirstCommandInSQL.Matches(sBlock))
						{
							if(!_m.Groups["match"].Success)
								continue;
							index = _m.Groups["match"].Index;
							break;
						}

						// A partition holding only comments or no word yields no index and is
						// skipped, as is one left empty after trimming.
						if(index < 0)
							continue;

						// Leading comments and whitespace are cut off and trailing spaces,
						// semicolons and line breaks trimmed before execution.
						sBlockTmp = sBlock.Remove(0, index);
						sBlockTmp = sBlockTmp.TrimEnd(charsToTrim);

						if(sBlockTmp == string.Empty)
							continue;



						iConn.ExecuteNonQuery(ref sBlockTmp);
	
					}
					catch(Exception EX)
					{

						// Database errors are recorded with the failing partition text and logged,
						// and execution goes on with the next partition.
						if(EX is MySqlException && soFar_SoGood != false && !Settings.IsExceptionIsThreadAbortException(EX))	
						{
							arExecErrors.Add(String.Format(Settings.GetResString("Exec_MySqlException"), sBlock, EX.Message));
							Settings.LogErrorRes("Log__ExecutionError");
							Settings.LogInfo(Settings.GetResString("Log__ExecutionError_Command") + sBlock);
							Settings.LogException(EX, true);
						}
						else
						{
							// reset FOREIGN_KEY_CHECKS for mysql
							try
							{
								string sReset = string.Concat("SET FOREIGN_KEY_CHECKS = 1", Settings.s_sBlockEnd);
								iConn.ExecuteNonQuery(ref sReset);
							}
							catch{}
							Settings.LogErrorRes("Log__ExecutionError");
							Settings.LogInfo(Settings.GetResString("Log__ExecutionError_Command") + sBlock);
							Settings.LogException(EX);
							iConn.Disconnect();
							throw new ApplicationException(String.Format(Settings.GetResString("Progress_ThrowException_ExecutionError"), sBlock, EX.Message), EX);
						}
					}
					finally
					{
						plProgress.DoStep();
					}
				}
			}
			// The connection is closed after all blocks, and also on the fatal path above before
			// throwing.
			iConn.Disconnect();
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.Collect();

			if(arExecErrors.Count == 0)
				sExecErrors = String.Empty;
			else
			{
				sExecErrors = string.Empty;
				foreach(String line in arExecErrors)
					sExecErrors += line;
			}
			return (sExecErrors);
		}
		
		#endregion


		#region Comparation!

		/// <summary>
		/// Delegates to CNSTextHelper with the MySQL dialect.
		/// </summary>
		public bool IsTexstsEqual(string sScript1, string sScript2)
		{
			bool bEquals = CNSTextHelper.AreTexstsEquals(sScript1, sScript2, false, false, DBInd.MySql);
			return bEquals;
		}

		public ArrayList GetQuotasList()
		{
			ArrayList arrQuotes = CNSTextHelper.GetQuotasList(DBInd.MySql);
			return arrQuotes;
		}

		/// <summary>
		/// Replaces only occurrences that CNSTextHelper.FindNonCommented reports, whose keys are
		/// ascending start positions. The text is rebuilt from the pieces between them. Example: "a
		/// x b x" with "x" found at 2 and 6 and replacement "Y" gives "a Y b Y". A null argument or
		/// a list that is not an ArrayList falls back to the MySQL quote list.
		/// </summary>
		public string ReplaceScript(string  sScript, string sToReplace, string sReplaceBy, IList ilstQuotas)
		{
			string sReturn = sScript;
			ArrayList arrQuotas = ilstQuotas as ArrayList;
			if(arrQuotas == null)
				arrQuotas = GetQuotasList();

			SortedList slstResults = CNSTextHelper.FindNonCommented(ref sScript, sToReplace, arrQuotas, false, false);
			if(slstResults.Count > 0)
			{
				StringBuilder sb = new StringBuilder(sScript.Length*2);
				int iStart = Int32.MinValue, iEnd = Int32.MinValue;
				for(int i = 0; i <= slstResults.Count; i++)
				{
					// Each piece starts just after the previous occurrence (or at 0) and ends at
					// the next occurrence (or at the end of the text). The last iteration, i equal
					// to Count, copies the tail without a replacement.
					iStart = (i == 0 ? 0 : ((int)slstResults.GetKey(i-1)) + sToReplace.Length);
					iEnd = (i == slstResults.Count ? sScript.Length : (int)slstResults.GetKey(i));
					sb.Append(sScript.Substring(iStart, iEnd - iStart));
					if(i<slstResults.Count)
						sb.Append(sReplaceBy);
				}
				sReturn = sb.ToString();
			}
			return sReturn;
		}
		#endregion
	}
}
