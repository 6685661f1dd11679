using System;
using System.Collections;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Interface of a CNS pair node for comparison operations
    /// </summary>
    public interface ICNSPairNode : ICNSNamedItem, IDisposable
    {
        /// <summary>
        /// Pair of a source and a target node with a check state and a compare state.
        /// </summary>
        bool CanCheck();
        CheckStatus GetCheckStatus();
        void SetCheckStatus(CheckStatus chStatus);

        ICNSNode Source { get; set;}
        /// <summary>
        /// The Direction overloads swap which side counts as the source, so scripts can run either
        /// way.
        /// </summary>
        ICNSNode GetSource(bool Direction);

        ICNSNode Target { get; set;}
        ICNSNode GetTarget(bool Direction);

        ICNSVersion GetSourceServerVersion(bool Direction);
        ICNSVersion GetTargetServerVersion(bool Direction);

        ICNSNode GetSourceSchema(bool Direction);
        ICNSNode GetTargetSchema(bool Direction);
       
        //Access method to TreeNode parent
        ICNSPairNode Parent { get; set; }
        /// <summary>
        /// Get collection with items for this node.
        /// </summary>
        /// <returns>CNSItemsCollection</returns>
        ICNSItemsList GetItems();

        /// <summary>
        /// The messages depend on the sync direction.
        /// </summary>
        ArrayList GetSyncMessages(bool Direction);

        string GetFriendlyName();
        string GetFriendlyName(bool bNoExtensions);
        
        /// <summary>
        /// Loads the pair's children for lazy expansion.
        /// </summary>
        void Fill();

        //Object that owns this Pair
        /// <summary>
        /// This is a RootManager object for this item.
        /// </summary>
        ICNSRootManager RootManager { get; set; }
        /// <summary>
        /// Check to see that dependecies allows to perform DDL Create operation.
        /// </summary>
        /// <returns>bool</returns>
        bool RecreateNeedToAlter(bool Direction);
        /// <summary>
        /// This function will generate script for differences in DB source and target
        /// </summary>
        void ScriptsDDL(out string SourceScript, out string TargetScript);

        void ScriptsDDL(ICNSComparedDocs Docs);

        string Script(IScriptBuilder scriptBuilder);
        string ScriptCreate(IScriptBuilder scriptBuilder);
        string ScriptDrop(IScriptBuilder scriptBuilder);
        string ScriptAlter(IScriptBuilder scriptBuilder);

        IDCAdditionalObject DCObject { get; set; }

        /// <summary>
        /// Includes the state of the children. Use GetCompareStatusCurrentOnly for this pair alone.
        /// </summary>
        CompareStatus GetCompareStatus();
        void ClearCompareStatus();

        /// <summary>
        /// Get pair node's compare status only with current pair object (without parent pairs)
        /// </summary>
        /// <returns>Compare status</returns>
        CompareStatus GetCompareStatusCurrentOnly();
    }
}
