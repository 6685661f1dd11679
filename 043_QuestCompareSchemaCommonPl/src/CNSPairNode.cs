/*
 * Pairs one source schema node with one target schema node so the two can be compared, scripted
 * and shown side by side. Item type, compare status, server version, schema and root manager come
 * from whichever side exists, and fall back to the parent chain when a side is null. The parent is
 * kept as an ID in the shared owner collection, and FillPairColl with NewPairNode builds child
 * pairs in that same collection. Script picks create, alter or drop from the sides present in the
 * builder's direction, and ScriptsDDL renders both sides into compared-document blocks.
 * TreeSyncScript holds an ordered list of named blocks, and each block joins its text partitions
 * into one string.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.Sys;

namespace Quest.Compare.Schema.Common.Pl
{
    public class CNSPairNode : CNSNamedCollection.Element, ICNSPairNode
    {
        /// <summary>
        /// Parent is stored as its ID in the owner collection, not as a reference; -1 means no
        /// parent, and GetPairNode turns it back into a node.
        /// </summary>
        private int m_nParentIdx																					= -1;
        /// <summary>
        /// Holds the source-side node; a null Node means the object is absent on that side, which
        /// drives compare status and scripting.
        /// </summary>
        private CNSLinkHolder m_Source																						= new CNSLinkHolder();
        private CNSLinkHolder m_Target																						= new CNSLinkHolder();
        private CheckStatus m_chStatus;

        /// <summary>
        /// Created on first read of Permissions and disposed in Dispose when it exists.
        /// </summary>
        private ICNSPairTreeCollection m_icnsopaircolPermissions;

        /// <summary>
        /// The base version returns a new empty list on every call.
        /// </summary>
        public virtual ICNSItemsList GetItems()
        {
            return new CNSItemsList();
        }

        #region Properties
        /// <summary>
        /// Created on first access with this node as owner, sharing this node's owner collection
        /// and typed as TablePermissions.
        /// </summary>
        public virtual ICNSPairTreeCollection Permissions
        {
            get
            {
                if(m_icnsopaircolPermissions == null)
                {
                    m_icnsopaircolPermissions																			= new CNSPairTreeCollection(this, "Permissions", GetOwnerCollection(), SQLObject.TablePermissions);
                }

            return m_icnsopaircolPermissions;
            }

        }

        public string GetFriendlyName()
        {
            return GetFriendlyName(false);
        }

        /// <summary>
        /// The base version ignores bNoExtensions and returns Name.
        /// </summary>
        public virtual string GetFriendlyName(bool bNoExtensions)
        {
            return Name;
        }
        /// <summary>
        /// The setter stores the parent's ID, and the getter looks it up in this node's own owner
        /// collection, so a parent must belong to the same collection as its child.
        /// </summary>
        public virtual ICNSPairNode Parent
        {
            set
            {
                m_nParentIdx																						= SetPairNode( value);
            }
            get
            {
                return GetPairNode( m_nParentIdx);
            }
        }

        public ICNSNode Source
        {
            set
            {
                m_Source.Node																						= value;
            }
            get
            {
                return (ICNSNode)m_Source.Node;
            }
        }

        /// <summary>
        /// Direction true gives Source and false gives Target; GetTarget is the mirror, so
        /// GetSource(d) equals GetTarget(!d).
        /// </summary>
        public ICNSNode GetSource( bool Direction)
        {
            if(!Direction)
            {
                return Target;
            }
            else
            {
                return Source;
            }
        }

        public ICNSNode Target
        {
            set
            {
                m_Target.Node																						= value;
            }
            get
            {
                return (ICNSNode)m_Target.Node;
            }
        }
        public ICNSNode GetTarget(bool Direction)
        {
            if(!Direction)
            {
                return Source;
            }
            else
            {
                return Target;
            }
        }

        /// <summary>
        /// Uses the chosen side's own version when that node exists, otherwise climbs the parents;
        /// for example, a child with a null source side returns its parent's source version, and it
        /// returns null once the chain ends.
        /// </summary>
        public virtual ICNSVersion GetSourceServerVersion(bool Direction)
        {
            if(GetSource( Direction) != null)
            {
                return GetSource( Direction).ServerVersion;
            }
            if(Parent != null)
            {
                return Parent.GetSourceServerVersion( Direction);
            }
            return null;
        }
        /// <summary>
        /// The target version is simply the source version seen from the opposite direction.
        /// </summary>
        public virtual ICNSVersion GetTargetServerVersion(bool Direction)
        {
            return GetSourceServerVersion( !Direction);
        }

        public CheckStatus GetCheckStatus()
        {
            return m_chStatus;
        }

        public void SetCheckStatus(CheckStatus chStatus)
        {
            m_chStatus = chStatus;
        }

        public virtual bool CanCheck()
        {
            return true;
        }

        #endregion
        #region protected Methods
        /// <summary>
        /// A negative ID means no node; otherwise the ID indexes the owner collection.
        /// </summary>
        protected ICNSPairNode GetPairNode( int nIdx)
        {
            if(nIdx < 0)
            {
                return null;
            }
            return (ICNSPairNode)GetOwnerCollection()[ nIdx];
        }

        /// <summary>
        /// Null maps to -1 so that GetPairNode later returns null for it.
        /// </summary>
        protected int SetPairNode( ICNSPairNode mPairNode)
        {
            if(mPairNode == null)
            {
                return -1;
            }
            return ((ICNSNamedItem)mPairNode).GetID();
        }

        /// <summary>
        /// Appends two EndRegion block pairs, first a space marked as service data and then a line
        /// break marked as text; a side whose node is null passes null text, so only existing sides
        /// get content.
        /// </summary>
        protected virtual void BlockEndRegion( ICNSComparedDocs Docs)
        {
            if(Docs == null)
            {
                return ;
            }

            String sSource																				= Source == null ? null : " ";
            String sTarget																				= Target == null ? null : " ";

            Docs.AppendBlocks( ref sSource, ref sTarget, "EndRegion",
                                ICNSOffsetBlock_States.IdenticalName|ICNSOffsetBlock_States.IsServiceData,
                                ICNSOffsetBlock_States.IdenticalName|ICNSOffsetBlock_States.IsServiceData,
                                "EndRegion");

            sSource																						= Source == null ? null : "\r\n";
            sTarget																						= Target == null ? null : "\r\n";

            Docs.AppendBlocks( ref sSource, ref sTarget, "EndRegion",
                                ICNSOffsetBlock_States.IdenticalName|ICNSOffsetBlock_States.IsText,
                                ICNSOffsetBlock_States.IdenticalName|ICNSOffsetBlock_States.IsText,
                                "EndRegion");
        }
        /// <summary>
        /// Keys, indexes and constraints are scripted through their parent, so leveling needs both
        /// sides of the parent, and these types assume a non-null Parent; other types need both of
        /// their own sides. LevelBlocks runs only when that check passes.
        /// </summary>
        protected virtual void BlockLevel( ref String sSource, ref String sTarget)
        {
            switch(ItemType)
            {
                case SQLObject.Index:
                case SQLObject.ForeignKey:
                case SQLObject.PrimaryKey:
                case SQLObject.CheckConstraint:
                case SQLObject.UniqueConstraint:
                    if(Parent.Source == null || Parent.Target == null)
                    {
                        return;
                    }
                    break;
                default:
                    if(Source == null || Target == null)
                    {
                        return;
                    }
                    break;
            }
            TextWorker.LevelBlocks( ref sSource, ref sTarget);
        }
        
        #endregion
        #region public Methods
        /// <summary>
        /// Scripts this object.
        /// </summary>
        /// <param name="scriptBuilder">ScriptBuilder's instance</param>
        /// <returns>script</returns>

        public virtual string Script(IScriptBuilder scriptBuilder)
        {
            // The node that actually produces the script; it is replaced by Parent for the
            // sub-object types below.
            ICNSPairNode scriptNode = this;
            SQLObject pairNodeItemType = ItemType;

            // An unspecified pair type is taken from Source first, then from Target if still
            // unspecified.
            if (pairNodeItemType == SQLObject.Unspecified)
            {
                if(Source != null)
                {
                    pairNodeItemType = Source.ItemType;
                }
                if(pairNodeItemType == SQLObject.Unspecified &&
                    (Target != null))
                {
                    pairNodeItemType = Target.ItemType;
                }
            }

            // Keys, indexes and constraints, including bind-rule constraints, are scripted through
            // their parent; references, procedures, triggers and functions are scripted by this
            // node, the same as for any unlisted type.
            switch(pairNodeItemType)
            {
                case SQLObject.PrimaryKey:
                case SQLObject.Index:
                case SQLObject.ForeignKey:
                case SQLObject.CheckConstraint:
                case SQLObject.UniqueConstraint:
                case SQLObject.BindRuleConstraint:
                    scriptNode = Parent;
                    break;
                case SQLObject.Reference:
                case SQLObject.Procedure:
                case SQLObject.Trigger:
                case SQLObject.Function:
                    break;
            }

            // With no node on the builder's source side this scripts a create. With both sides it
            // scripts an alter only when the status is Different or SmartAlter is on, and
            // otherwise returns "". With only the source side it scripts a drop. For example,
            // Direction true with Source set and Target null ends in ScriptDrop.
            if(scriptNode.GetSource( scriptBuilder.Direction) == null)
            {
                return scriptNode.ScriptCreate(scriptBuilder);
            }
            else
            {
                if(scriptNode.GetTarget(scriptBuilder.Direction) != null)
                {
                    if(scriptNode.GetCompareStatus() == CompareStatus.Different || scriptBuilder.IsModifierPresent(ScriptModifier.SmartAlter))
                    {
                        return scriptNode.ScriptAlter(scriptBuilder);
                    }
                    return "";
                }
                else
                {
                    return scriptNode.ScriptDrop(scriptBuilder);
                }
            }
        }
        /// <summary>
        /// The base version returns an empty string, so a pair type without an override produces no
        /// create text.
        /// </summary>
        public virtual string ScriptCreate(IScriptBuilder scriptBuilder)
        {
            return string.Empty;
        }
        /// <summary>
        /// Resets the builder and then drops the node on GetSource's side, which must be a CNSNode.
        /// An item type of Procedure, for example, yields "DROP PROCEDURE " followed by the full
        /// name and ";".
        /// </summary>
        public virtual string ScriptDrop(IScriptBuilder scriptBuilder)
        {
            scriptBuilder.InitBuilder();
            CNSNode drpNode = (CNSNode)GetSource(	 scriptBuilder.Direction);
            if(drpNode == null)
            {
                return string.Empty;
            }
            scriptBuilder.BlockAppend(
                string.Format(
                "DROP {0} {1}",
                drpNode.ItemType.ToString().ToUpper(),
                drpNode.ScriptFullName()));
            scriptBuilder.BlockAppend(";");
            return scriptBuilder.BuiltScript;
        }
        /// <summary>
        /// An alter is a drop, a line break and a create whenever the status is not Identical;
        /// identical pairs give an empty string.
        /// </summary>
        public virtual string ScriptAlter(IScriptBuilder scriptBuilder)
        {
            string sScript																					= String.Empty;

            if(GetCompareStatus() != CompareStatus.Identical)
            {
                sScript += ScriptDrop(scriptBuilder);
                sScript += "\r\n";
                sScript += ScriptCreate(scriptBuilder);
            }
            return sScript;
        }
        /// <summary>
        /// Direction false scripts the Source side and true scripts the Target side, matching
        /// GetSource; a missing side yields "".
        /// </summary>
        public virtual void ScriptsDDL(out string SourceScript, out string TargetScript)
        {
            IScriptBuilder scriptBuilder = new ScriptBuilder();
            scriptBuilder.Direction = false;
            SourceScript = (Source == null) ? "" : ScriptCreate(scriptBuilder);
            scriptBuilder.Direction = true;
            TargetScript = (Target == null) ? "" : ScriptCreate(scriptBuilder);
        }
        public virtual void ScriptsDDL(ICNSComparedDocs Docs)
        {
            ScriptsDDL(Docs, ICNSOffsetBlock_States.None);
        }
        /// <summary>
        /// Type maps the item type to the section label passed to AppendBlocks, and unlisted types
        /// get null. Each present side is scripted in block mode, the status is folded into the
        /// block flags, and both texts are leveled before they are appended.
        /// </summary>
        public virtual void ScriptsDDL( ICNSComparedDocs Docs, ICNSOffsetBlock_States StatesToAppend)
        {
            if(Docs == null)
            {
                return ;
            }

            String DB																					= null;
            String DT																					= null;

            String Type																					= null;
            switch(ItemType)
            {
                case SQLObject.Function:
                    Type																				= "Function";
                    break;
                case SQLObject.Procedure:
                    Type																				= "Procedure";
                    break;
                case SQLObject.Index:
                    Type																				= "Indexes";
                    break;
                case SQLObject.PrimaryKey:
                case SQLObject.ForeignKey:
                    Type																				= "Constraints";
                    break;
                case SQLObject.CheckConstraint:
                    Type																				= "Constraints";
                    break;
                case SQLObject.Trigger:
                    Type																				= "Triggers";
                    break;
                case SQLObject.Permission:
                    Type																				= "Permissions";
                    break;
                default: 
                    Type																				= null;
                    break;
            }

            IScriptBuilder scriptBuilder = new ScriptBuilder();
            scriptBuilder.GenerationMode								= ScriptGenerationMode.ScriptBlocks;

            // Each side gets a fresh block list so that blocks from the source script do not mix
            // into the target script.
            scriptBuilder.Blocks										= new CNSOffsetBlocks();
            if(Source != null)
            {
                scriptBuilder.Direction									= false;
                DB															= ScriptCreate( scriptBuilder);
            }

            scriptBuilder.Blocks										= new CNSOffsetBlocks();
            if(Target != null)
            {
                scriptBuilder.Direction									= true;
                DT															= ScriptCreate( scriptBuilder);
            }

            scriptBuilder.Blocks										= null;
            // Every block is text, flagged Identical, Conflict for Different, or Target for any
            // other status such as a missing side.
            ICNSOffsetBlock_States bsStatus								= ICNSOffsetBlock_States.IsText;

            switch(GetCompareStatus())
            {
                case CompareStatus.Identical:
                    bsStatus											|= ICNSOffsetBlock_States.Identical;
                    break;
                case CompareStatus.Different:
                    bsStatus											|= ICNSOffsetBlock_States.Conflict;
                    break;
                default:
                    bsStatus											|= ICNSOffsetBlock_States.Target;
                    break;
            }

            // Leveling happens before the append so both sides line up in the compared documents.
            BlockLevel( ref DB, ref DT);
            Docs.AppendBlocks( ref DB, ref DT, Name, bsStatus | StatesToAppend, bsStatus | StatesToAppend, Type);
        }
        protected virtual string ScriptSchemaName( IScriptBuilder scriptBuilder)
        {
            // Uses the nearest Schema-typed ancestor on the side chosen by SchemaDirection, so a
            // node without one has no schema to name.
            return GetSourceSchema( scriptBuilder.SchemaDirection).Name;
        }
        /// <summary>
        /// The setter does nothing; the value is read from the parent chain, and a node without a
        /// parent returns null.
        /// </summary>
        public virtual ICNSRootManager RootManager
        {
            set {}
            get
            {
                if(Parent != null)
                    return Parent.RootManager;
                else
                    return null;
            }
        }

        /// <summary>
        /// The base version returns a new empty list.
        /// </summary>
        public virtual ArrayList GetSyncMessages(bool Direction)
        {
            return new ArrayList();
        }
        #endregion
        #region public Methods
        /// <summary>
        /// The setter is ignored, and the full name is just Name.
        /// </summary>
        public override String FullName
        {
            set
            {
            }
            get
            {
                return Name;
            }
        }
        /// <summary>
        /// Called by NewPairNode after Source, Target and Parent are set, so overrides can rely on
        /// them.
        /// </summary>
        public virtual void Fill()
        {
        }
        /// <summary>
        /// The base version asks for a recreate whenever the pair is not Identical; Direction is
        /// not used here.
        /// </summary>
        public virtual bool RecreateNeedToAlter( bool Direction)
        {
            if( GetCompareStatus() != CompareStatus.Identical)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Pairs children by Name or FullName, depending on bByFullName, and treats a null
        /// collection as empty. The first pass pairs every source child with its target match or
        /// null. The second adds only target children with no source match, so matched pairs are
        /// not added twice. For example, source {A,B} and target {B,C} give pairs A, B and C, and
        /// the collection becomes Different because A and C are one-sided.
        /// </summary>
        public virtual void FillPairColl( Type Type, ICNSPairTreeCollection mPairsCollection, 
            ICNSTreeCollection mTreecollSource, ICNSTreeCollection mTreecollTarget, bool bByFullName)
        {
            if(mTreecollSource == null)
            {
                mTreecollSource																			= new CNSTreeCollection();
            }
            if(mTreecollTarget == null)
            {
                mTreecollTarget																			= new CNSTreeCollection();
            }

            foreach (ICNSNode sourceChild in mTreecollSource)
            {
                ICNSNode onodeTarget = null;
                string sChildFullName = bByFullName ? sourceChild.FullName : sourceChild.Name;
                onodeTarget																				= (ICNSNode)mTreecollTarget[sChildFullName];
                // The pair takes the key used for matching as its name, while its full name is
                // always the child's FullName.
                ICNSPairNode mPairNode																	= NewPairNode(Type, sChildFullName, sourceChild.FullName, sourceChild,
                                                                                          onodeTarget);
                mPairsCollection.Add(mPairNode);

                if( mPairNode.GetCompareStatus() != CompareStatus.Identical)
                {
                    mPairsCollection.SetCompareStatus( CompareStatus.Different);
                }
            }

            foreach (ICNSNode targetChild in mTreecollTarget)
            {
                ICNSNode onodeSource = null;
                string sChildFullName = bByFullName ? targetChild.FullName : targetChild.Name;
                onodeSource = (ICNSNode)mTreecollSource[sChildFullName];
                if(onodeSource == null)
                {
                    ICNSPairNode mPairNode																= NewPairNode(Type, sChildFullName, targetChild.FullName, onodeSource,
                                                                                                                  targetChild);
                    mPairsCollection.Add(mPairNode);

                    if(mPairNode.GetCompareStatus() != CompareStatus.Identical)
                    {
                        mPairsCollection.SetCompareStatus(CompareStatus.Different);
                    }
                }
            }
        }
        /// <summary>
        /// The item is created in this node's owner collection, and CreateItem's result is used as
        /// the index to fetch it back. Sides and parent are set before Fill so that Fill sees them;
        /// a missing collection or a failed lookup throws ApplicationException.
        /// </summary>
        public virtual ICNSPairNode NewPairNode(Type Type, String sName, String sFullName, ICNSNode onodeSource, ICNSNode onodeTarget)
        {
            if(GetOwnerCollection() == null)
            {
                throw new ApplicationException("Owner collection cannot be null for new node creation.");
            }
            ICNSPairNode mPairNode																	    = (ICNSPairNode)GetOwnerCollection()[
                GetOwnerCollection().CreateItem(Type, sName, sFullName)];

            if(mPairNode == null)
            {
                throw new ApplicationException("New pair of nodes creation error.");
            }

            mPairNode.Source																		    = onodeSource;
            mPairNode.Target																		    = onodeTarget;
            mPairNode.Parent																		    = this;

            mPairNode.Fill();

            return mPairNode;
        }
        #endregion
        #region virtual properties
        /// <summary>
        /// A single present side, or two sides that agree, give that side's type; when the sides
        /// disagree or both are null, the stored base type is used.
        /// </summary>
        public override SQLObject ItemType
        {
            get
            {
                if(Source != null)
                {
                    if(Target != null)
                    {
                        if(Source.ItemType != Target.ItemType)
                        {
                            return base.ItemType;
                        }
                    }
                    return Source.ItemType;
                }

                if(Target != null)
                {
                    return Target.ItemType;
                }

                return base.ItemType;
            }
        }
        /// <summary>
        /// Created on first read of ReferencesTo as a ReferenceLink collection sharing the owner
        /// collection.
        /// </summary>
        protected ICNSPairTreeCollection m_icnsopaircolReferencesTo;
        protected ICNSPairTreeCollection m_icnsopaircolReferencedBy;
        public virtual ICNSPairTreeCollection ReferencesTo
        {
            get
            {
                if(m_icnsopaircolReferencesTo == null)
                    m_icnsopaircolReferencesTo											= new CNSPairTreeCollection(this, "References", GetOwnerCollection(), SQLObject.ReferenceLink, true);
                return m_icnsopaircolReferencesTo;
            }
        }
        public virtual ICNSPairTreeCollection ReferencedBy
        {
            get
            {
                if( m_icnsopaircolReferencedBy == null)
                    m_icnsopaircolReferencedBy											= new CNSPairTreeCollection( this, "ReferencedBy", GetOwnerCollection(), SQLObject.ReferenceLink, true);
                return m_icnsopaircolReferencedBy;
            }
        }
        #endregion
        #region static methods
        /// <summary>
        /// Direction true maps removal to TargetMissing and false to SourceMissing; CSAdded is the
        /// exact mirror.
        /// </summary>
        public static CompareStatus CSRemoved(bool Direction)
        {
            if(Direction)
            {
                return CompareStatus.TargetMissing;
            }
            else
            {
                return CompareStatus.SourceMissing;
            }
        }
        public static CompareStatus CSAdded(bool Direction)
        {
            if(Direction)
            {
                return CompareStatus.SourceMissing;
            }
            else
            {
                return CompareStatus.TargetMissing;
            }
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Levels the texts only when both sides exist and share an item type. After that, an empty
        /// text, or a null text on a side whose node exists, becomes a single space; for example, a
        /// null sSource with a null Source stays null, but "" always becomes " ".
        /// </summary>
        protected virtual void LevelAndFix( ref String sSource, ref String sTarget)
        {
            if(Source != null && Target != null)
            {
                if(Source.ItemType == Target.ItemType)
                {
                    BlockLevel( ref sSource, ref sTarget);
                }
            }
            if(sSource == null && Source != null || sSource == string.Empty)
            {
                sSource																			        = " ";
            }
            if(sTarget == null && Target != null || sTarget == string.Empty)
            {
                sTarget																			        = " ";
            }
        }
        #endregion

        #region protected Methods
        protected virtual ICNSOffsetBlock_States GetOffsetBlockCompareStatus( ref String sSource, ref String sTarget)
        {
            return GetOffsetBlockCompareStatus( ref sSource, ref sTarget, true);
        }
        /// <summary>
        /// Both texts null gives Identical and exactly one null gives Target. When both are present
        /// they are compared after trailing commas, spaces, CR and LF are trimmed, so "a, \r\n" and
        /// "a" are Identical. When the flag is false, each side's parent schema name is also
        /// removed before comparing.
        /// </summary>
        protected virtual ICNSOffsetBlock_States GetOffsetBlockCompareStatus( ref String sSource, ref String sTarget, bool bWithSchemaNameReplace)
        {
            if((sSource != null) || (sTarget != null))
            {
                if((sSource != null) && (sTarget != null))
                {
                    if(bWithSchemaNameReplace)
                    {
                        if(sSource.TrimEnd( ", \r\n".ToCharArray()) != sTarget.TrimEnd( ", \r\n".ToCharArray()))
                        {
                            return ICNSOffsetBlock_States.Conflict;
                        }
                    }
                    else
                    {
                        if(	sSource.TrimEnd( ", \r\n".ToCharArray()).Replace( Source.ParentSchema.Name, "")
                                !=	sTarget.TrimEnd( ", \r\n".ToCharArray()).Replace( Target.ParentSchema.Name, ""))
                        {
                            return ICNSOffsetBlock_States.Conflict;
                        }
                    }
                }
                else
                {
                    return ICNSOffsetBlock_States.Target;
                }
            }

            return ICNSOffsetBlock_States.Identical;
        }
        #endregion
        #region DCAdditionalObject
        /// <summary>
        /// The base version has no extra object, and the setter does nothing.
        /// </summary>
        public virtual IDCAdditionalObject DCObject
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        #endregion
        #region ToString
        public override string ToString()
        {
            return Name;
        }
        #endregion
        #region Schema related functions
        /// <summary>
        /// Climbs the parents to the first Schema-typed pair and returns that pair's node on the
        /// chosen side, or null when no such ancestor exists.
        /// </summary>
        public virtual ICNSNode GetSourceSchema( bool Direction)
        {
            if(ItemType == SQLObject.Schema)
            {
                return GetSource( Direction);
            }
            else if(Parent != null)
            {
                return Parent.GetSourceSchema( Direction);
            }
            return null;
        }
        public ICNSNode GetTargetSchema( bool Direction)
        {
            return GetSourceSchema( !Direction);
        }
        #endregion
        #region virtual Compare Status
        /// <summary>
        /// Cached status; Unknown means it has not been worked out yet, or it was cleared.
        /// </summary>
        protected CompareStatus m_CompareStatus										= CompareStatus.Unknown;
        /// <summary>
        /// The base rule goes only by which sides exist: no source gives SourceMissing, no target
        /// gives TargetMissing, and otherwise Identical. The result is cached until
        /// ClearCompareStatus.
        /// </summary>
        public virtual CompareStatus GetCompareStatus()
        {
            if(m_CompareStatus == CompareStatus.Unknown)
            {
                if(Source == null)
                {
                    return m_CompareStatus									= CompareStatus.SourceMissing;
                }
                else if(Target == null)
                {
                    return m_CompareStatus									= CompareStatus.TargetMissing;
                }
                else
                {
                    return m_CompareStatus									= CompareStatus.Identical;
                }
            }
            else
            {
                return m_CompareStatus;
            }
        }
        /// <summary>
        /// Triggers the virtual computation when nothing is cached, but returns the stored field,
        /// so it reports only what an override actually saved into m_CompareStatus.
        /// </summary>
        public virtual CompareStatus GetCompareStatusCurrentOnly()
        {
            if(m_CompareStatus == CompareStatus.Unknown)
            {
                GetCompareStatus();
            }
            return m_CompareStatus;
        }
        /// <summary>
        /// Forces the next GetCompareStatus to recompute from the current sides.
        /// </summary>
        public void ClearCompareStatus()
        {
            m_CompareStatus															= CompareStatus.Unknown;
        }
        #endregion
        #region Disposable
        /// <summary>
        /// Removes this pair from its owner collection when its ID is positive, then disposes the
        /// permissions collection if it was ever created.
        /// </summary>
        public virtual void Dispose()
        {
            if(GetOwnerCollection() != null && GetID() > 0)
            {
                GetOwnerCollection().Remove( GetID());
            }
            foreach(System.IDisposable idObject in new System.IDisposable[] {m_icnsopaircolPermissions})
            {
                if(idObject != null)
                {
                    idObject.Dispose();
                }
            }
        }
        #endregion
        #region utility functions

        /// <summary>
        /// One null text gives false and two null texts give true. Otherwise both texts are masked
        /// through the root manager's MasksManager, with true for source and false for target, and
        /// then compared using the IgnoreWhitespaces and IgnoreBrackets settings and the database
        /// type. RootManager must be a CNSRootManager.
        /// </summary>
        protected virtual bool TextsCompare(string sTextSource, string sTextTarget)
        {
            if((sTextSource == null) ^ (sTextTarget == null))
            {
                return false;
            }
            else if((sTextSource == null) && (sTextTarget == null))
            {
                return true;
            }
            else
            {
                ((CNSRootManager)RootManager).MasksManager.MaskText(ref sTextSource, true);
                ((CNSRootManager)RootManager).MasksManager.MaskText(ref sTextTarget, false);

                return CNSTextHelper.AreTexstsEquals(ref sTextSource, ref sTextTarget,
                    RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnoreWhitespaces), 
                    RootManager.PlSettings.GetBoolean(PlOptionIdx.IgnoreBrackets),
                    RootManager.DBType);
            }
        }
        protected String ConvertName(String sTextSource, bool Direction, SQLObject sqlType)
        {
            ((CNSRootManager)RootManager).MasksManager.ConvertName(ref sTextSource, Direction, sqlType);
            return sTextSource;
        }
        /// <summary>
        /// Same conversion as the overload above, but through ref, so the caller's variable also
        /// holds the converted name.
        /// </summary>
        protected String ConvertName(ref String sTextSource, bool Direction, SQLObject sqlType)
        {
            ((CNSRootManager)RootManager).MasksManager.ConvertName(ref sTextSource, Direction, sqlType);
            return sTextSource;
        }
        #endregion

        /// <summary>
        /// The default collection name is the enum member's name.
        /// </summary>
        protected virtual string GetCollectionName( SQLObject indCollType)
        {
            return indCollType.ToString();
        }
        /// <summary>
        /// The new collection shares this node's owner collection.
        /// </summary>
        protected virtual CNSPairTreeCollection NewCNSPairTreeCollection(SQLObject indCollType)
        {
            return NewCNSPairTreeCollection(indCollType, GetOwnerCollection());
        }
        protected virtual CNSPairTreeCollection NewCNSPairTreeCollection(SQLObject indCollType,
                                                    ICNSNamedCollection iNamedCollection)
        {
            return new CNSPairTreeCollection(this, GetCollectionName(indCollType), 
                                                    iNamedCollection, indCollType, true);
        }
    }
    /// <summary>
    /// Ordered list of named script blocks; Text joins the block texts in the order they were added
    /// and rebuilds the string on each read.
    /// </summary>
    public class TreeSyncScript : Quest.Compare.Schema.Common.PlInterfaces.ITreeSyncScript
    {
        private ArrayList m_alScript																	= new ArrayList();
        public ArrayList Blocks																		    { get {return m_alScript;}}
        public string Text
        {
            get
            {
                StringBuilder sbRet																	= new StringBuilder();
                if(m_alScript != null)
                {
                    foreach(TreeSyncScriptBlock tssbTmp in m_alScript)
                    {
                        sbRet.Append(tssbTmp.BlockText);
                    }
                }
                return sbRet.ToString();
            }
        }

        #region AddBlock
        /// <summary>
        /// Adds a block to the script structure
        /// </summary>
        /// <param name="sBlockName">block name</param>
        /// <param name="sBlockText">block text</param>

        public void AddBlock(string sBlockName, string sBlockText)
        {
            m_alScript.Add(new TreeSyncScriptBlock(sBlockName, sBlockText));
        }

        /// <summary>
        /// Adds a block to the script structure
        /// </summary>
        /// <param name="sBlockName">block name</param>
        /// <param name="alBlockText">block text</param>
        public void AddBlock(string sBlockName, ArrayList alBlockText)
        {
            m_alScript.Add(new TreeSyncScriptBlock(sBlockName, alBlockText));
        }

        #endregion AddBlock

        public override string ToString()
        {
            return Text;
        }
    }
    /// <summary>
    /// Holds a block's text as a list of string partitions, which BlockText joins on each read.
    /// </summary>
    public class TreeSyncScriptBlock
    {
        private string m_sBlockName;
        private ArrayList m_alPartitionsList															= new ArrayList();

        public TreeSyncScriptBlock()
        {
        }
        public TreeSyncScriptBlock(string sName)
        {
            m_sBlockName																				= sName;
        }
        /// <summary>
        /// Keeps the given list object itself, so later changes to that list show up in BlockText;
        /// a null list throws ArgumentNullException.
        /// </summary>
        public TreeSyncScriptBlock(string sName, ArrayList alText):this(sName)
        {
            if(alText == null)
            {
                throw new ArgumentNullException("alText");
            }
            m_alPartitionsList																			= alText;
        }
        /// <summary>
        /// Unlike Append, this adds the text even when it is null or empty.
        /// </summary>
        public TreeSyncScriptBlock(string sName, string sText):this(sName)
        {
            m_alPartitionsList.Add(sText);
        }

        #region public properties
        public string BlockName
        {
            get { return m_sBlockName; }
        }
        public string BlockText
        {
            get
            {
                StringBuilder sbRet																	= new StringBuilder();
                foreach(string sTmp in m_alPartitionsList)
                {
                    sbRet.Append(sTmp);
                }
                return sbRet.ToString();
            }
        }
        public ArrayList PartitionsList
        {
            get { return m_alPartitionsList; }
        }
        #endregion

        /// <summary>
        /// Null or empty text is skipped, so no empty partitions are added this way.
        /// </summary>
        public void Append(string text)
        {
            if(text != null && text.Length > 0)
            {
                m_alPartitionsList.Add(text);
            }
        }
        /// <summary>
        /// Searches the joined block text for the splitter outside commented regions, using the
        /// quote list, and returns CNSTextHelper's result; a null splitter throws.
        /// </summary>
        public SortedList Split(string sSplitter, ArrayList alQuotas)
        {
            if(sSplitter == null)
            {
                throw new ArgumentNullException("sSplitter");
            }
            String sBlockText																			= BlockText;
            return CNSTextHelper.FindNonCommented( ref sBlockText, sSplitter, alQuotas, false, false);
        }

        public override string ToString()
        {
            return BlockText;
        }
    }
}
