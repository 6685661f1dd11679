namespace Quest.Compare.Schema.Common.Pl {
    using System;
    using System.Collections;
    using Quest.Compare.General.SysInterfaces;
    using Quest.Compare.Schema.Common.PlInterfaces;
    
    /// <summary>
    /// Base class for any database server Script machine.
    /// </summary>
    public class CNSScriptMachine {
        
        #region Protected members
        
        /// <summary>
        /// Root manager.
        /// </summary>
        protected ICNSRootManager m_iRootManager;
        
        /// <summary>
        /// Array of collections for each engine object type.
        /// </summary>
        protected SortedList[] m_arSteps;
        
        /// <summary>
        /// Direction of merge.
        /// </summary>
        protected bool m_bDirection;
        
        /// <summary>
        /// Compare status for added on current direction items.
        /// </summary>
        protected CompareStatus m_csAdded;
        
        /// <summary>
        /// Compare status for removed on current direction items.
        /// </summary>
        protected CompareStatus m_csRemoved;

        #endregion
        
        #region .Ctor
        
        /// <summary>
        /// .Ctor for CNSScriptMachine.
        /// </summary>
        /// <param name="iRootManager">ICNSRootManager implementor.</param>
        public CNSScriptMachine(ICNSRootManager iRootManager) {
            
            if (iRootManager == null) {
                
                throw new ArgumentNullException("iRootManager");
                
            }
            
            m_iRootManager = iRootManager;
            
        }

        #endregion
        

        #region Protected methods
        
        /// <summary>
        /// Gets array of steps which will be used in GetDependentObjectsList method.
        /// </summary>
        protected virtual int[] StepsToGetDependentObjectsList {
            
            get {
                
                return new int[] {};
                
            }
            
        }
        
        /// <summary>
        /// Gets array of steps which should be passed calling PassCollection().
        /// </summary>
        protected virtual int[][] StepsPassToGetDependencies {
            
            get {
                
                return new int[][] {};
                                
            }
            
        }
        
        /// <summary>
        /// Gets array of steps which should be passed calling PassCollection() to have ability for use ReferencedBy list when recreating (if necessary).
        /// </summary>
        protected virtual int[] StepsPassToGetDependenciesRecreate {
            
            get {
                
                return new int[] {};

            }

        }

        /// <summary>
        /// Initialize internal variables.
        /// </summary>
        /// <param name="Direction">The multi-scheme direction.</param>
        protected virtual void InitVariables(bool Direction) {
            
            m_bDirection = Direction;
            // When Direction is false, items that exist only on the left count as added and items
            // that exist only on the right count as removed. When Direction is true, the two
            // statuses are swapped.
            m_csAdded = (m_bDirection == false) ? CompareStatus.ELEMENT_LEFT_ONLY : CompareStatus.ELEMENT_RIGHT_ONLY;
            m_csRemoved = (m_bDirection == false) ? CompareStatus.ELEMENT_RIGHT_ONLY : CompareStatus.ELEMENT_LEFT_ONLY;
        }
        
        /// <summary>
        /// Gets list of CNSDepListItem with objects and dependencies.
        /// </summary>
        /// <param name="Direction">The direction from which to conduct the script. If false from left registered schemas to the right one, otherwise from the right registered schemas to the left one.</param>
        /// <returns>ArrayList of CNSDepListItem.</returns>
        public virtual ArrayList GetDependentObjectsList(bool Direction) {
            
            // Each call resets the direction and rebuilds every step list, so results from an
            // earlier run are discarded.
            InitVariables(Direction);
            FillDependentObjectsList();
            
            ArrayList alRet = new ArrayList();
            CNSDepListItem depItem;
            
            // Only the steps listed by the subclass are returned. With the base empty array, the
            // result is always an empty list.
            foreach (int iDep in StepsToGetDependentObjectsList) {
                
                foreach (PairWithFlag pairF in m_arSteps[iDep].Values) {
                    
                    depItem = new CNSDepListItem();
                    depItem.PairNode = pairF.PairNode;
                    alRet.Add(depItem);
                    
                }
                
            }
            
            return alRet;
            
        }
        
        /// <summary>
        /// Generates Script.
        /// </summary>
        /// <param name="Direction">The direction from which to conduct the script. If false from left registered schemas to the right one, otherwise from the right registered schemas to the left one.</param>
        /// <param name="plProgress">PLProgress instance to track progress during this function.</param>
        /// <returns>TreeSyncScript containing SQL for Source and Target.</returns>
        public virtual TreeSyncScript Generate(bool Direction, PLProgress plProgress) {
            
            // A progress object is required, because it is written to before any work starts.
            if (plProgress == null) {
                
                throw new ArgumentNullException("plProgress");
                
            }
            
            plProgress.Caption = PLHelperCommonPL.PLLogger.GetResString("Progress_cap_ScriptGeneration");
            plProgress.Message = PLHelperCommonPL.PLLogger.GetResString("Progress_msg_Init");
            InitVariables(Direction);
            
            plProgress.Message = PLHelperCommonPL.PLLogger.GetResString("Progress_msg_GettingDependentObjects");
            FillDependentObjectsList();
            
            ///////////////////////// GC
            GC.Collect();
            // The first collection queues finalizable objects. Waiting lets their finalizers run,
            // and the second collection then frees what those finalizers released before scripting
            // begins.
            GC.WaitForPendingFinalizers();
            GC.Collect();
            /////////////////////////


            plProgress.Message = PLHelperCommonPL.PLLogger.GetResString("Progress_msg_Generate");
            return GenerateScript(plProgress);
            
        }
        
        /// <summary>
        /// Fills DependentObjectsList.
        /// </summary>
        protected virtual void FillDependentObjectsList() {
            
            // The array is built once with 25 lists and reused on later runs, where each list is
            // only cleared. Index 0 (Steps.Unknown) and indices above Steps.TablesRecreate (17)
            // stay empty unless a subclass fills them, so any step number a subclass uses must
            // stay below 25.
            if (m_arSteps == null) {
                
                m_arSteps = new SortedList[25];
                
                for (int i = 0; i < m_arSteps.Length; i++) {
                    
                    m_arSteps[i] = new SortedList();
                    
                }
                
            }
            else {
                
                for (int i = 0; i < m_arSteps.Length; i++) {
                    
                    m_arSteps[i].Clear();
                    
                }
                
            }
                    
            FirstStep();
            
            // When the NoObjectsDependencies option is set, objects reached through dependencies
            // are not added. Only the checked objects from FirstStep are kept.
            if (!m_iRootManager.PlSettings.GetBoolean(PlOptionIdx.NoObjectsDependencies)) {
                
                PassCollection();
                
            }
            
            LastStep();

        }
        
        /// <summary>
        /// Makes first step: fills own objects.
        /// </summary>
        protected virtual void FirstStep() {
            
            foreach (ICNSPairTreeCollection iRoot in m_iRootManager.GetRootPair().GetItems()) {
                
                foreach (ICNSPairNode iCollNode in iRoot) {
                    
                    // Only checked nodes that differ and whose type maps to a step are collected.
                    // The -1 returned by SwitchSQLObjectToStepNum means the type is not scripted
                    // by this machine.
                    if ((iCollNode.GetCheckStatus() != CheckStatus.CHECK_CHECKED) || (iCollNode.GetCompareStatus() == CompareStatus.ELEMENT_EQUAL) || (SwitchSQLObjectToStepNum(iCollNode.ItemType) < 0)){
    
                        continue;
                        
                    }
                    
                    // SortedList.Add throws an ArgumentException if FullName is already present in
                    // this step.
                    m_arSteps[SwitchSQLObjectToStepNum(iCollNode.ItemType)].Add(iCollNode.FullName, new PairWithFlag(iCollNode));
                    
                }
                
            }
            
        }
        
        /// <summary>
        /// Convert SQL object to SwitchSQLObjectToStepNum.
        /// </summary>
        /// <param name="objType">SQL Object.</param>
        /// <returns>Step number.</returns>
        protected virtual int SwitchSQLObjectToStepNum(SQLObject objType) {
            
            switch (objType) {
                
                case SQLObject.TABLE:
                    return (int)Steps.Tables;
                    
                case SQLObject.VIEW:
                    return (int)Steps.Views;
                    
                case SQLObject.TRIGGER:
                    return (int)Steps.Triggers;
                    
                case SQLObject.INDEX:
                    return (int)Steps.Indexes;
                    
                case SQLObject.FUNCTION:
                    return (int)Steps.Functions;
                    
                case SQLObject.PROCEDURE:
                    return (int)Steps.Procedures;
                    
                case SQLObject.PACKAGE:
                    return (int)Steps.Packages;
                    
                case SQLObject.SEQUENCE:
                    return (int)Steps.Sequences;
                    
                case SQLObject.CLUSTER:
                    return (int)Steps.Clusters;
                    
                case SQLObject.JOB:
                    return (int)Steps.Jobs;
                    
                case SQLObject.DATATYPE_DISTINCT:
                    return (int)Steps.DatatypesDistinct;
                    
                case SQLObject.DATATYPE_STRUCTURED:
                    return (int)Steps.DatatypesStructured;
                    
                case SQLObject.DATATYPE_COLLECTION:
                    return (int)Steps.DatatypesCollection;
                    
                case SQLObject.DIMENSION:
                    return (int)Steps.Dimensions;
                    
                case SQLObject.SYNONYM:
                    return (int)Steps.Aliases;
                    
                default:
                    return -1;
                    
            }
            
        }
                    
        /// <summary>
        /// Passes collection for getting dependencies.
        /// </summary>
        /// <returns>true if pass was done, false if collection modified during pass.</returns>
        protected virtual bool PassCollection() {
            
            bool bRetValue = true;
            
            for (int i = 0; i < StepsPassToGetDependencies.Length; i++) {
                    
                // Each entry is a pair: element 0 is the step index and element 1 is a flag. A
                // non-zero flag passes true as bForRecreate to AddRefObjects. For example, {
                // (int)Steps.Tables, 1 } passes the Tables list in recreate mode.
                int iStep = StepsPassToGetDependencies[i][0];
                bool bPassFullBranch = Convert.ToBoolean(StepsPassToGetDependencies[i][1]);
                
                // Count is read again on every iteration, so entries that AddRefObjects adds to
                // this same step during the loop are also visited. A SortedList keeps its keys in
                // order, so a new key can land before index j and shift entries that were already
                // visited.
                for (int j = 0; j < m_arSteps[iStep].Count; j++) {
                    
                    PairWithFlag pairWF = (PairWithFlag)m_arSteps[iStep].GetByIndex(j);
                    
                    if (pairWF.Processed == true) {
                        
                        continue;
                        
                    }
                    
                    // Objects that need no alter, and that are not flagged for reference altering,
                    // are marked done without collecting their references.
                    if ((pairWF.PairNode.RecreateNeedToAlter(m_bDirection) == false) && (!pairWF.RecreateNeedToAlterReferences)) {
                        
                        pairWF.Processed = true;
                        continue;
                        
                    }
                    
                    bRetValue &= AddRefObjects(pairWF.PairNode, bPassFullBranch);

                    pairWF.Processed = true;
                    
                }
                
            }
            
            // When any AddRefObjects call returns false, the whole pass runs again. Entries
            // already marked Processed are skipped, so only objects added since the last pass get
            // handled. The recursion ends only once a full pass returns true for every entry.
            if (!bRetValue) {
                
                PassCollection();
                
            }
            
            return bRetValue;
            
        }
        
        /// <summary>
        /// Add referencing (affect ReferencedBy) objects to the list.
        /// </summary>
        /// <param name="iPairNode">Pair node for which to get refs objects.</param>
        /// <param name="bForRecreate">False - change references, True - delete and then create references.</param>
        /// <returns>should collection be repassed</returns>
        protected virtual bool AddRefObjects(ICNSPairNode iPairNode, bool bForRecreate) {
            
            return true;
            
        }
        
        /// <summary>
        /// Gets Steps value for appropriate object type.
        /// </summary>
        /// <param name="sqlobjType">SQL obj type.</param>
        /// <param name="bForRecreate">True if recreate step.</param>
        /// <returns></returns>
        protected virtual Steps GetStepBySQLObject(SQLObject sqlobjType, bool bForRecreate) {
            
            // Unlike SwitchSQLObjectToStepNum, this method maps FKEY and recreated tables.
            // Unmapped types return Steps.Unknown, which points to list 0.
            switch (sqlobjType) {
                
                case SQLObject.TABLE:
                    if (!bForRecreate)
                        return Steps.Tables;
                    else
                        return Steps.TablesRecreate;
                    
                case SQLObject.INDEX:
                    return Steps.Indexes;
                    
                case SQLObject.FUNCTION:
                    return Steps.Functions;
                    
                case SQLObject.PROCEDURE:
                    return Steps.Procedures;
                    
                case SQLObject.TRIGGER:
                    return Steps.Triggers;
                    
                case SQLObject.VIEW:
                    return Steps.Views;
                    
                case SQLObject.FKEY:
                    return Steps.FKeysFrom;
                    
                case SQLObject.SEQUENCE:
                    return Steps.Sequences;
                    
                default:
                    return Steps.Unknown;
                    
            }
            
        }
                    
        /// <summary>
        /// Makes final step. Checks for inherited items and bring its to source items if parents are checked as source item.
        /// </summary>
        protected virtual void LastStep() {
            
        }
        
        /// <summary>
        /// Makes script on all collected objects.
        /// </summary>
        /// <param name="plProgress">PLProgress instance to track scripting progress.</param>
        /// <returns>TreeSyncScript containing created SQL for Source and Target.</returns>
        protected virtual TreeSyncScript GenerateScript(PLProgress plProgress) {
            
            return null;
            
        }
        
        /// <summary>
        /// Scripts objects.
        /// </summary>
        /// <param name="iCollection">Collection of objects wich have to be generated scripts.</param>
        /// <param name="alDrop">Drop script.</param>
        /// <param name="alCreate">Create script.</param>
        /// <param name="alUpdate">Update script.</param>
        /// <param name="plProgress">PLProgress instance to track scripting progress.</param>
        protected virtual void ProcessStep(ICollection iCollection, ArrayList alDrop, ArrayList alCreate, ArrayList alUpdate, PLProgress plProgress, IScriptBuilder scriptBuilder) {
            
            if (iCollection != null) {
            
                // Drop, create and update are scripted in that order through the same builder.
                // BuiltScriptArray is read right after each call, so each list receives only the
                // output of that call.
                foreach (PairWithFlag pairF in iCollection) {
                    try {
                        
                        pairF.PairNode.ScriptDrop(scriptBuilder);
                        AddScript(alDrop, pairF, scriptBuilder.BuiltScriptArray);
                        pairF.PairNode.ScriptCreate(scriptBuilder);
                        AddScript(alCreate, pairF, scriptBuilder.BuiltScriptArray);
                        pairF.PairNode.Script(scriptBuilder);
                        AddScript(alUpdate, pairF, scriptBuilder.BuiltScriptArray);
                        
                    }
                    catch (Exception ex) {

                        PLHelperCommonPL.PLLogger.LogErrorRes("Log__ScriptingError", new object[] {pairF.PairNode.Name});
                        PLHelperCommonPL.PLLogger.LogException(ex);
                        
                    }
                    
                    // Progress advances once per object, whether scripting it succeeded or failed.
                    plProgress.DoStep();
                    
                }
                
            }
            
        }
        
        /// <summary>
        /// Logs progress step message. On rolling scripting should be overriden.
        /// </summary>
        /// <param name="plProgress">PLProgress instance to track scripting progress.</param>
        /// <param name="indSteps">Step for what do this.</param>
        protected virtual void ProgressCallbackScr(PLProgress plProgress, Steps indSteps) {
            
            // The message and log keys are built from the step name, so each Steps member needs
            // matching "Progress_msg_Scri_" and "Log__Scri_" resources.
            plProgress.Message = PLHelperCommonPL.PLLogger.GetResString("Progress_msg_Scri_" + indSteps.ToString());
            PLHelperCommonPL.PLLogger.LogInfoRes("Log__Scri_" + indSteps.ToString());
            
        }
        
        /// <summary>
        /// Scripts certain step.
        /// </summary>
        /// <param name="indSteps">Step for scripting.</param>
        /// <param name="alDrop">Drop script.</param>
        /// <param name="alCreate">Create script.</param>
        /// <param name="alUpdate">Update script.</param>
        /// <param name="plProgress">PLProgress instance to track scripting progress.</param>
        /// <param name="scriptBuilder">Script builder for conducting the script</param>
        protected virtual void ProcessStep(Steps indSteps, ArrayList alDrop, ArrayList alCreate, ArrayList alUpdate, PLProgress plProgress, IScriptBuilder scriptBuilder) {
            
            // Steps with no collected objects produce no progress message and no script.
            if (m_arSteps[(int)indSteps].Count > 0) {

                ProgressCallbackScr(plProgress, indSteps);                
                ProcessStep(m_arSteps[(int)indSteps].Values, alDrop, alCreate, alUpdate, plProgress, scriptBuilder);
                
            }
            
        }
        
        /// <summary>
        /// Adds script in specific place of some array list (if it has a place to be).
        /// </summary>
        /// <param name="iList">Array list for adding.</param>
        /// <param name="pairF">Pair node with flag.</param>
        /// <param name="arScript">Script to add.</param>
        protected virtual void AddScript(IList iList, PairWithFlag pairF, string[] arScript) {
            
            if ((iList == null) || (pairF == null) || (pairF.PairNode == null) || (arScript == null) || (arScript.Length == 0)) {
                
                return;
                
            }

            // The header is later inserted at the count taken before adding, so it appears
            // directly above this object's lines.
            int iScrInd = iList.Count;
            bool bAdd = false;
            
            for (int i = 0; i < arScript.Length; i++) {

                // Null and empty fragments are dropped. When every fragment is empty, no header is
                // written either.
                if (arScript[i] != null && arScript[i] != String.Empty) {
                    iList.Add(arScript[i]);
                    bAdd = true;
                }
                
            }
            
            // PrintHeader and PrintWarnings may each return an empty string, so the inserted entry
            // can be empty.
            if (bAdd)
                iList.Insert(iScrInd, PrintHeader(pairF.PairNode) + PrintWarnings(pairF.PairNode));
            
        }
        
        /// <summary>
        /// Adds script in specific place of some array list (if it has a place to be).
        /// </summary>
        /// <param name="iList"></param>
        /// <param name="pairF"></param>
        /// <param name="sScript"></param>
        protected virtual void AddScript(IList iList, PairWithFlag pairF, string sScript) {
            
            AddScript(iList, pairF, new string[]{sScript});
            
        }
        
        /// <summary>
        /// Flags used in CNSScriptMachine.
        /// </summary>
        /// <remarks>Used as binary flags, so could be combined.</remarks>
        [Flags] protected enum StepAction {
            
            /// <summary>
            /// Objects go to drop;
            /// </summary>
            Drop = 1,
            
            /// <summary>
            /// Objects go to create
            /// </summary>
            Create = 2,
            
            /// <summary>
            /// Objects go to update
            /// </summary>
            Update = 4
            
        };
        
        /// <summary>
        /// Press steps for generic database.
        /// </summary>
        protected enum Steps {
            
            /// <summary>
            /// These values index m_arSteps, so they must stay below the array length of 25.
            /// </summary>
            Unknown = 0,
                        
            Tables,                 // 1
            Views,                  // 2
            Triggers,               // 3
            Indexes,                // 4
            Functions,              // 5
            Procedures,             // 6
            Packages,               // 7
            Sequences,              // 8
            Clusters,               // 9
            Jobs,                   // 10
            DatatypesDistinct,      // 11
            DatatypesStructured,    // 12
            DatatypesCollection,    // 13
            Dimensions,             // 14
            Aliases,                // 15
            FKeysFrom,              // 16
            TablesRecreate          // 17
            
        };

        #endregion
        
        #region
        
        /// <summary>
        /// Class for associating PairNode with script generation flag.
        /// </summary>
        protected class PairWithFlag {
            
            private ICNSPairNode m_iPairNode;
            private bool m_bProcessed = false;

            private bool m_bRecreateNeedToAlterReferences = false;
            
            /// <summary>
            /// .Ctor for PairWithFlag class.
            /// </summary>
            /// <param name="iPairNode"></param>
            public PairWithFlag(ICNSPairNode iPairNode) {
            
                if (iPairNode == null) {
                    
                    throw new ArgumentNullException("iPairNode");
                    
                }
            
                m_iPairNode = iPairNode;
                
            }
            
            /// <summary>
            /// Gets PairNode.
            /// </summary>
            public ICNSPairNode PairNode {
            
                get {
                    
                    return m_iPairNode;
                    
                }
                
            }

            /// <summary>
            /// Is PairNode processed or not.
            /// </summary>
            public bool Processed {
                
                get {
                    
                    return m_bProcessed;
                    
                }
                
                set {
                    
                    m_bProcessed = value;
                    
                }
                
            }
            

            public bool RecreateNeedToAlterReferences {
                
                get {
                    
                    return m_bRecreateNeedToAlterReferences;
                    
                }
                
                set {
                    
                    m_bRecreateNeedToAlterReferences = value;
                    
                }
                
            }
                        
        }
        #endregion

        #region Private members
        private void AssembleOrderedLists(out ArrayList CreateList, out ArrayList DropList, Steps[] steps, SQLObject[] sqlObjects) {
            CreateList = new ArrayList();
            DropList = new ArrayList();
            
            Hashtable htNotOrderedObjects = new Hashtable();
            ArrayList alTypes = new ArrayList();
            alTypes.AddRange(sqlObjects);
            
            foreach (Steps s in steps) {
            
                // When the same Name appears in several steps, only the first occurrence in the
                // order of steps is kept.
                foreach (PairWithFlag pairF in m_arSteps[(int)s].Values){
                
                    if (!htNotOrderedObjects.ContainsKey(pairF.PairNode.Name))
                        htNotOrderedObjects.Add(pairF.PairNode.Name, pairF);
                
                }
                
            }
            
            // Every collected object is offered to both the create list and the drop list. Objects
            // already placed through an earlier recursion are skipped inside AddInOrderedList.
            foreach (PairWithFlag pairF in htNotOrderedObjects.Values) {
            
                AddInOrderedList(pairF, ref CreateList, ref htNotOrderedObjects, ref alTypes, false);
                AddInOrderedList(pairF, ref DropList, ref htNotOrderedObjects, ref alTypes, true);
            
            }
            
            return;
        }
        
        /// <summary>
        /// Add PairNode with dependents and parents for insertion to orderered list.
        /// </summary>
        protected virtual void AddInOrderedList(PairWithFlag pairF, ref ArrayList alOrderedList, ref Hashtable htNotOrderedObjects, ref ArrayList alTypes, bool bIsDropList) {
            
            // The sentinel means no object that references this one has been placed yet. For the
            // drop list it is -1, which later inserts at the front. For the create list it is
            // Int32.MaxValue, which later appends at the end.
            int iPosition = (bIsDropList) ? (-1) : Int32.MaxValue;
            
            if (alOrderedList.Contains(pairF))
                return;
                
            // An object that exists only on the added side has nothing to drop, and one that
            // exists only on the removed side has nothing to create, so each is kept out of that
            // list.
            CompareStatus compStatus = (bIsDropList)? m_csAdded : m_csRemoved;
            
            if (pairF.PairNode.GetCompareStatus() == compStatus)
                return;
              
            // Drop ordering follows the source node's references and create ordering follows the
            // target node's references, because each list acts on the schema that holds those
            // objects.
            CNSNode nodeBaseObj = (bIsDropList) ? (CNSNode)pairF.PairNode.GetSource(m_bDirection) : (CNSNode)pairF.PairNode.GetTarget(m_bDirection);

            // Only hard references to collected objects of the allowed types are considered. The
            // drop list takes the largest index among the referencing objects already placed, and
            // the create list takes the smallest.
            foreach (ICNSReference iRef in nodeBaseObj.ReferencedBy) {
                
                if (iRef.ReferenceType != SchemaReferenceType.SCH_REF_HARD)
                    continue;
                
                if (iRef.RefObject == null) {
                
                    continue;
                
                }
                
                if (!alTypes.Contains(((ICNSNamedItem)iRef.RefObject).ItemType)) {
                    
                    continue;
                    
                }

                PairWithFlag iRefObject = (PairWithFlag)htNotOrderedObjects[((CNSNode)iRef.RefObject).Mask];
                
                if ((iRefObject != null) && (alOrderedList.Contains(iRefObject))) {
                    
                    if (bIsDropList) {
                        if (iPosition < alOrderedList.IndexOf(iRefObject))
                            iPosition = alOrderedList.IndexOf(iRefObject);
                    }
                    else {
                        if (iPosition > alOrderedList.IndexOf(iRefObject))
                            iPosition = alOrderedList.IndexOf(iRefObject);
                    }                    
                    
                }
                
            }
            
            // In the drop list the object goes after every object that references it, so
            // dependents are dropped first. In the create list it goes before the first object
            // that references it, so it is created before them. For example, if referencing
            // objects sit at indices 2 and 5, a drop insert goes at 6 and a create insert goes at
            // 2.
            if (bIsDropList) {
                if (iPosition == -1)
                    alOrderedList.Insert(0, pairF);
                else
                    alOrderedList.Insert(iPosition + 1, pairF);
            }
            else {
                if (iPosition == Int32.MaxValue)
                    alOrderedList.Add(pairF);
                else
                    alOrderedList.Insert(iPosition, pairF);
            }
            
            // After placing this object, the objects it references are placed recursively, which
            // fills in the rest of its dependency chain. The Contains checks, here and at the top
            // of the method, stop the recursion from re-adding an object already in the list.
            foreach (ICNSReference iRef in nodeBaseObj.References) {
            
                if (iRef.ReferenceType != SchemaReferenceType.SCH_REF_HARD)
                    continue;
            
                if (iRef.RefObject == null) {
                
                    continue;
                
                }

                if (!alTypes.Contains(((ICNSNamedItem)iRef.RefObject).ItemType)) {
                    
                    continue;
                    
                }
                
                PairWithFlag iRefObject = (PairWithFlag)htNotOrderedObjects[((CNSNode)iRef.RefObject).Mask];
                
                if ((iRefObject != null) && (!alOrderedList.Contains(iRefObject)))
                    AddInOrderedList(iRefObject, ref alOrderedList, ref htNotOrderedObjects, ref alTypes, bIsDropList);
                
            }          

            return;
        }
        
        /// <summary>
        /// Returns false and adds nothing when the object is already in the step, so callers can
        /// tell whether a new entry was made.
        /// </summary>
        protected virtual bool AddToList(Steps step, ICNSPairNode iPairNode) {
            
            if (IsInList(step, (INamedObject)iPairNode))
                return false;
                
            m_arSteps[(int)step].Add(iPairNode.FullName, new PairWithFlag(iPairNode));
            
            return true;
        }
        
        protected virtual bool IsInList(Steps step, PairWithFlag pairWF) {
            
            return IsInList(step, (INamedObject)pairWF.PairNode);
            
        }
        
        protected virtual bool IsInList(Steps step, INamedObject inamedObj) {
            
            // The lookup uses the pair node's FullName as the key, or the Name for other objects.
            return m_arSteps[(int)step].ContainsKey((inamedObj is ICNSPairNode) ? ((ICNSPairNode)inamedObj).FullName : inamedObj.Name);
            
        }
        
        /// <summary>
        /// Invalid target objects are moved to the end of the list while the order of the rest is
        /// kept. After a removal, i and iCount both step back, so the element that shifted into
        /// slot i is checked next and the moved items are not checked again. For example, [A, B*,
        /// C] becomes [A, C, B*], then C at index 1 is checked and the loop stops at iCount 2.
        /// </summary>
        protected virtual void MoveInvalidToEnd(ref ArrayList alCreateList) {
            
            int iCount = alCreateList.Count;
            
            for (int i = 0; i < iCount; i++) {
                
                PairWithFlag pairF = (PairWithFlag)alCreateList[i];
                if (pairF.PairNode.GetTarget(m_bDirection) is ICNSValid && ((ICNSValid)pairF.PairNode.GetTarget(m_bDirection)).IsInvalid) {
                    alCreateList.RemoveAt(i);
                    alCreateList.Add(pairF);
                    --i;
                    --iCount;
                }
           
            }
            
        }
        #endregion
        
        #region Scripting with script functions
        
        /// <summary>
        /// Get warning string.
        /// </summary>
        /// <param name="iPairNode">Pair node.</param>
        /// <returns>Created warning string. Empty string if none.</returns>
        protected virtual string PrintWarnings(ICNSPairNode iPairNode) {
            
            return String.Empty;
            
        }
        
        /// <summary>
        /// Get header string.
        /// </summary>
        /// <param name="iPairNode">Pair node.</param>
        /// <returns>Created header text.</returns>
        protected virtual string PrintHeader(ICNSPairNode iPairNode) {
            
            // With comments suppressed, or with no name to show, no header is written.
            if ((iPairNode == null) || (iPairNode.Name == null) || (m_iRootManager.PlSettings.GetBoolean(PlOptionIdx.SuppressComments))) {
                
                return String.Empty;
                
            }
            
            return String.Format(PLHelperCommonPL.PLLogger.GetResString("PrintSQL_Header_Line"), iPairNode.GetFriendlyName(true).TrimEnd(), System.DateTime.Now.ToString());
            
        }
        
        /// <summary>
        /// Prints region header.
        /// </summary>
        /// <param name="sRegionHeader">Header text.</param>
        /// <returns>Formated text.</returns>
        protected virtual string PrintRegionHeader(string sRegionHeader) {
            
            if ((sRegionHeader == null) || (sRegionHeader.Length == 0) || (m_iRootManager.PlSettings.GetBoolean(PlOptionIdx.SuppressComments))) {
                
                return String.Empty;
                
            }
            
            string sComment = sRegionHeader.Replace("*/", "* /");
            
            // The frame is at least 60 characters wide and widens to fit longer text. For example,
            // a 20-character header gets (60-20)/2 = 20 leading spaces, between lines of 59
            // asterisks.
            int width = 60;
            if (width < sComment.Length) width = sComment.Length;
            
            return String.Format("\r\n/" + new string('*', width - 1) + "\r\n{0}\r\n" + new string('*', width - 1) + "/\r\n",
                new string(' ', ((width - sComment.Length) / 2)) + sComment);
                
        }
        
        /// <summary>
        /// Adds comment about beginnig of each separated part of the whole script.
        /// </summary>
        /// <param name="alDrop">Drop script.</param>
        /// <param name="alCreate">Insert script.</param>
        /// <param name="alUpdate">Update script.</param>
        /// <param name="indStep">Curent step.</param>
        protected virtual void InsertRegionHeaders(ArrayList alDrop, ArrayList alCreate, ArrayList alUpdate, Steps indStep) {
            
            // A region header is added only to lists that already have content, so empty sections
            // get no banner.
            if ((alDrop != null) && (alDrop.Count > 0)) {
                
                // The resource keys are built from enum names, such as "Hdr__Drop" and
                // "Hdr__Tables", so renaming an enum member also requires renaming its resource.
                alDrop.Insert(0, PrintRegionHeader(String.Format(PLHelperCommonPL.PLLogger.GetResString("Hdr__" + StepAction.Drop), PLHelperCommonPL.PLLogger.GetResString("Hdr__" + indStep))));
            
            }
            
            if ((alCreate != null) && (alCreate.Count > 0)) {
                
                alCreate.Insert(0, PrintRegionHeader(String.Format(PLHelperCommonPL.PLLogger.GetResString("Hdr__" + StepAction.Create), PLHelperCommonPL.PLLogger.GetResString("Hdr__" + indStep))));
                
            }
            
            if ((alUpdate != null) && (alUpdate.Count > 0)) {
            
                alUpdate.Insert(0, PrintRegionHeader(String.Format(PLHelperCommonPL.PLLogger.GetResString("Hdr__" + StepAction.Update), PLHelperCommonPL.PLLogger.GetResString("Hdr__" + indStep))));
                
            }
            
        }
        
        /// <summary>
        /// Makes SQL comment.
        /// </summary>
        /// <param name="Text"></param>
        /// <returns></returns>
        protected virtual string PrintSQL(string Text) {
                    
            if ((Text == null) || (Text == String.Empty)) {
                
                return String.Empty;
                
            }
            
            // Single quotes are doubled, and line breaks become spaces, so the text stays on one
            // "--" comment line.
            return String.Format("-- {0}\r\n", Text.Replace("'", "''").Replace('\r', ' ').Replace('\n', ' '));
            
        }
        #endregion
        
    }
    
}
