/*
 * Wraps another insight item and forwards each IInsightItem member to it, changing behaviour in
 * two places. CompareTo orders wrappers by their Sort text, so lists of popup items can be sorted.
 * InsertItem opens code completion again right after an item is inserted on its own. The wrapper
 * adds no state of its own, so reads and writes, including Padding, go straight to the wrapped
 * item.
 */
using System;
using Quest.Toad.Editor;
using Quest.Toad.CodeInsight;
using Quest.Toad.Db;
using System.Diagnostics.CodeAnalysis;

namespace Quest.Toad.CodeInsight
{
    public class PopupInsightItem : IInsightItem, IComparable
    {
        /// <summary>
        /// Every member except the CompareTo logic reads from or calls into this item, so a null
        /// item makes each of them throw.
        /// </summary>
        IInsightItem item;

        /// <summary>
        /// Writes go to the wrapped item, so the new padding is seen by anyone else holding that
        /// item.
        /// </summary>
        public int Padding { get { return item.Padding; } set { item.Padding = value; } } 

        public PopupInsightItem(IInsightItem item)
        {
            this.item = item;
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // A non-IInsightItem argument throws InvalidCastException here. A null argument, or a
            // null Sort on either side, throws NullReferenceException. Ordering uses culture-aware
            // string comparison, so "abc" sorts before "abd".
            IInsightItem other = (IInsightItem)obj;
            return this.Sort.CompareTo(other.Sort);
        }

        #endregion

        #region IInsightItem Members

        public int ImageIndex
        {
            get { return item.ImageIndex; }
        }

        public InsightItemTypeEnum InsightType
        {
            get { return item.InsightType; }
        }

        public ToadObjectType ObjectType
        {
            get { return item.ObjectType; }
        }

        public string DataType
        {
            get { return item.DataType; }
        }

        public string EstimatedCaption
        {
            get { return item.EstimatedCaption; }
        }

        public string Caption
        {
            get { return item.Caption; }
        }

        public string Sort
        {
            get { return item.Sort; }
        }

        public string Description
        {
            get { return item.Description; }
        }

        public bool CanCombine
        {
            get { return item.CanCombine; }
        }

        public void ForceUncombine()
        {
            this.item.ForceUncombine();
        }

        public bool CanExpand
        {
            get { return item.CanExpand; }
        }

        public void PrependQualifier(string prepend)
        {
            item.PrependQualifier(prepend);
        }

        public void InsertItem(EditorControl control, int offset, int deleteLength, IInsightItem[] otherItems)
        {
            item.InsertItem(control, offset, deleteLength, otherItems);

            // A null or empty otherItems means this item was inserted alone, so completion is
            // reopened at once. When other items went in with it, completion is not reopened.
            if ( otherItems == null || otherItems.Length == 0 )
                control.ShowCodeCompletion();
        }

        /// <summary>
        /// The out value comes straight from the wrapped item, unchanged.
        /// </summary>
        public string GetTextInsert(out int insert)
        {
            return item.GetTextInsert(out insert);
        }

        public void GetChildItems(EditorControl editor, int startOffset, bool filtering, IInsightLookupRequest request)
        {
            item.GetChildItems(editor, startOffset, filtering, request);
        }

        public int ChildItemIndent(int defaultStart)
        {
            return item.ChildItemIndent(defaultStart);
        }

        #endregion
    }
}
