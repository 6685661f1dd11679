/*
 * Builds a "used by" dependency tree for one ITrl in a ToadTreeList, fetching the dependents on a
 * BackgroundWorker and drawing the nodes when the worker completes. Initialize resets all shared
 * state and asks the subclass to register categories through AddRootCategory. It then starts the
 * worker and a 500 ms timer that shows a "Fetching data..." placeholder if the fetch is still
 * running. On completion it adds the root node and one child per category. Each dependent goes
 * under its category, inside a group node for its parser type. Subclasses supply the categories
 * and map each dependent to one of them with GetTrlCategory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.Trl;
using Quest.Toad.TreeList;
using Quest.Toad.Util;

// ReSharper disable once CheckNamespace
namespace Quest.Toad.Doe.Components
{
    public abstract class DropImpactController
    {
        #region Fields
        /// <summary>
        /// Maps category key to image index. The keys become the Tags of the category nodes, which
        /// FindRootCategoryNode matches against GetTrlCategory.
        /// </summary>
        private readonly Dictionary<string, int> rootCategories = new Dictionary<string, int>();
        /// <summary>
        /// For each category key, the parser types that already have a group node under that
        /// category.
        /// </summary>
        private readonly Dictionary<string, List<string>> rootCategoriesTypesTrlAdded = new Dictionary<string, List<string>>();
        /// <summary>
        /// Root node for each root TRL, keyed by its Location.
        /// </summary>
        private readonly Dictionary<string, TreeListNode> rootTrlNodes = new Dictionary<string, TreeListNode>();
        private ToadTreeList treeList;
        private BackgroundWorker asyncWorker;
        /// <summary>
        /// Location of the most recent Initialize request; completion ignores results for any other
        /// location.
        /// </summary>
        private string latestTrlLocation = string.Empty;
        private Timer timerFetchingData = new Timer(); 
        #endregion

        #region Methods

        protected abstract void FillRootCategories();
        protected abstract string GetTrlCategory(ITrl usedByTrl, ITrl trl);

        public void Initialize(ToadTreeList depTreeList, ITrl trl)
        {
            treeList = depTreeList;

            // Stops the previous request's timer before it can append a placeholder to the tree
            // being reset.
            timerFetchingData.Stop();

            latestTrlLocation = trl.Location;

            if (asyncWorker != null && asyncWorker.IsBusy)
            {
                // The cancelled worker's completion is also ignored, because asyncWorker is
                // replaced below and its sender no longer matches.
                asyncWorker.CancelAsync();
            }
            rootCategoriesTypesTrlAdded.Clear();
            rootTrlNodes.Clear();
            rootCategories.Clear();
            treeList.Nodes.Clear();

            if (rootCategories.Count == 0)
            {
                // Dictionary.Add throws if the subclass registers the same category twice.
                FillRootCategories();
            }
            asyncWorker = new BackgroundWorker();
            asyncWorker.WorkerSupportsCancellation = true;
            asyncWorker.DoWork += ProcessDependencies;
            asyncWorker.RunWorkerCompleted += ProcessDepenDependencies_finished;
            asyncWorker.RunWorkerAsync(trl);

            timerFetchingData = new Timer { Interval = 500};
            timerFetchingData.Tick += TimerFetchingData_Tick;
            timerFetchingData.Start();
        }

        /// <summary>
        /// One-shot: the timer stops on its first tick. The placeholder appears only while the
        /// current worker is busy and not cancelling, and the next Nodes.Clear removes it.
        /// </summary>
        private void TimerFetchingData_Tick(object sender, EventArgs e)
        {
            timerFetchingData.Stop();
            if(asyncWorker != null && asyncWorker.IsBusy && !asyncWorker.CancellationPending)
            {
                TreeListNode fetchingNode = treeList.AppendNode(new[] {Global.GetString(typeof(DropImpactController), "Fetching data...")}, null);
                fetchingNode.ImageIndex = fetchingNode.SelectImageIndex = 149;
            }
        }
        
        /// <summary>
        /// Runs off the UI thread and touches no controls; it checks for cancellation before and
        /// after the fetch.
        /// </summary>
        [UsableFromNonMainThread("Called from pool thread")]
        private void ProcessDependencies(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            // If the argument is not an ITrlDependencies, an empty collection is returned.
            ITrlDependencies trl = e.Argument as ITrlDependencies;
            
            TrlCollection colusedByTrls = new TrlCollection();
            if (trl != null)
            {
                colusedByTrls = trl.GetDependUsedBy();
            }

            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            foreach (ITrl usedByTrl in colusedByTrls)
            {
                string usedByName = usedByTrl.Name;
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
            }
            // Pairs the dependents with the original argument so the completion handler knows
            // which root they belong to.
            e.Result = new object[] {colusedByTrls, e.Argument};
        }
        private void ProcessDepenDependencies_finished(object sender, RunWorkerCompletedEventArgs e)
        {
            // Skips results from a cancelled run or from a worker that a later Initialize has
            // replaced.
            if((!treeList.IsHandleCreated && treeList.IsDisposed) || e.Cancelled || sender != asyncWorker)
            {
                return;
            }
            timerFetchingData.Stop();
            // On failure the tree is emptied, the worker reference is released and the exception
            // is reported.
            if (e.Error != null)
            {
                treeList.Nodes.Clear();
                asyncWorker = null;
                Quest.Toad.Notification.NotificationManager.Exception(this, e.Error);
                return;
            }
            object[] re = (object[]) e.Result;

            TrlCollection usedByTrls = (TrlCollection) re[0];
            ITrl rootTrl = (ITrl) re[1];

            // A result for a location other than the latest request is dropped without changing
            // the tree.
            if (rootTrl.Location != latestTrlLocation) return;
            treeList.Nodes.Clear();
            TreeListNode parentNode = AddNode(null, rootTrl.DisplayName(), rootTrl.ImageIndex(), null, false, true);
            rootTrlNodes[rootTrl.Location] = parentNode;
            foreach (string catkey in rootCategories.Keys)
            {
                // Category nodes carry their key as Tag and start expanded.
                AddNode(parentNode, catkey, rootCategories[catkey], catkey, true, false);
            }
            AddDependencies(usedByTrls, rootTrl);
            parentNode.Expanded = true;
            asyncWorker = null;
        }

        private void AddDependencies(TrlCollection usedByTrls, ITrl rootTrl)
        {
            ITrlDependencies currentTrl = rootTrl as ITrlDependencies;
            if (currentTrl != null)
            {
                foreach (ITrl usedByTrl in usedByTrls)
                {
                    AddTrl(usedByTrl, FindRootCategoryNode(rootTrl, usedByTrl), rootTrl);
                }
            }
        }
        /// <summary>
        /// Places a dependent in two passes. If its parser type has no group under the category
        /// yet, the group node is created (Tag = type), recorded, and the method recurses. The
        /// second pass finds the type recorded and appends the leaf under that group. For example,
        /// two dependents of type T in category C: the first creates group T and then its leaf, and
        /// the second goes straight under T.
        /// </summary>
        private void AddTrl(ITrl trl, TreeListNode rootNode, ITrl rootTrl)
        {
            string rootCategoryKey = (string)rootNode.Tag;
            List<string> typesTrlAdded;
            if (rootCategoriesTypesTrlAdded.TryGetValue(rootCategoryKey, out typesTrlAdded))
            {
                if (typesTrlAdded.Contains(trl.Parser.Type))
                {
                    TreeListNode node = FindTreeNode(rootNode, trl);
                    AddNode(node, trl.DisplayName(), trl.ImageIndex(), trl, false, false);
                    return;
                }
            }
            else
            {
                typesTrlAdded = new List<string>();
            }

            // The group's caption and icon come from a TRL built from the connection's TypeTrlPath
            // followed by the parser type.
            ITrl catTrl = TrlScheme.CreateTrl(trl.Connection.TypeTrlPath + trl.Parser.Type);
            AddNode(rootNode, catTrl.DisplayName(), catTrl.ImageIndex(), trl.Parser.Type, false, true);
            typesTrlAdded.Add(trl.Parser.Type);
            rootCategoriesTypesTrlAdded[rootCategoryKey] = typesTrlAdded;
            AddTrl(trl, rootNode, rootTrl);
        }
        /// <summary>
        /// Appends a node whose normal and selected images are the same; hasChildren controls the
        /// expand button whether or not children exist.
        /// </summary>
        private TreeListNode AddNode(TreeListNode parentNode, string visibleValue, int imageIndex, object tag, bool expand, bool hasChildren)
        {
            TreeListNode node = treeList.AppendNode(new[] { visibleValue }, parentNode);
            node.Tag = tag;
            node.SelectImageIndex = node.ImageIndex = imageIndex;
            node.Expanded = expand;
            node.HasChildren = hasChildren;
            return node;
        }
        /// <summary>
        /// Returns the direct child whose string Tag equals the TRL's parser type, or null.
        /// </summary>
        private TreeListNode FindTreeNode(TreeListNode parent, ITrl trl)
        {
            foreach (TreeListNode node in parent.Nodes)
            {
                if (trl.Parser.Type == (node.Tag as string))
                {
                    return node;
                }
            }

            return null;
        }
        /// <summary>
        /// Returns null if the root was not registered or no category node's Tag equals the
        /// subclass's category.
        /// </summary>
        private TreeListNode FindRootCategoryNode(ITrl rootTrl, ITrl trl)
        {
            string rCategory = GetTrlCategory(rootTrl, trl);
            TreeListNode ll;
            if (rootTrlNodes.TryGetValue(rootTrl.Location, out ll))
            {
                // ReSharper disable once LoopCanBeConvertedToQuery
                foreach (TreeListNode node in ll.Nodes)
                {
                    if ((string)node.Tag == rCategory)
                    {
                        return node;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Intended for FillRootCategories; category order follows the dictionary's key enumeration
        /// when the nodes are built.
        /// </summary>
        protected void AddRootCategory(string category, int imageIndex)
        {
            rootCategories.Add(category, imageIndex);
        }
        #endregion
    }
}
