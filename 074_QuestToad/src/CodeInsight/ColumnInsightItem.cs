/*
 * Wraps another insight item so that it can stand for a column of a database object, passing most
 * members straight through to it. It fills in defaults where the wrapped item leaves the image,
 * insight type or object type unset. CanExpand is set once in the constructor: items whose owning
 * object is a TableFromSqlTrl cannot be expanded. Expanding starts a background thread. That
 * thread finds the column in the object's column collection whose name matches this item's
 * caption. It then adds the column data that the connection's language dialect generates for it,
 * and always signals completion to the request.
 */
using System;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using Quest.Toad.Trl;

namespace Quest.Toad.CodeInsight
{
    public class ColumnInsightItem : IInsightItem
    {
        #region fields

        private IInsightItem item;
        private ITrl objectTrl;

        private bool canExpand;

        #endregion

        public ColumnInsightItem(IInsightItem item, ITrl objectTrl)
        {
            this.item = item;
            this.objectTrl = objectTrl;
            // A null objectTrl is not a TableFromSqlTrl, so it leaves CanExpand true.
            CanExpand = !(objectTrl is TableFromSqlTrl);
        }

        #region IInsightItem members

        public int CompareTo(object obj)
        {
            // The argument must be an IInsightItem or the cast throws; ordering is by Sort text
            // only.
            IInsightItem item = (IInsightItem)obj;

            return Sort.CompareTo(item.Sort);
        }

        public int ImageIndex
        {
            get 
            {
                // A negative index means the wrapped item has no image, so a fixed fallback index
                // is used.
                if (item.ImageIndex < 0)
                    return 157;
                return item.ImageIndex; 
            }
        }

        public InsightItemTypeEnum InsightType
        {
            get
            {
                if (item.InsightType == InsightItemTypeEnum.Unknown)
                    return InsightItemTypeEnum.ToadObjectType;
                return item.InsightType;
            }
        }

        public ToadObjectType ObjectType
        {
            get
            {
                // The type is derived from the owning object only when the wrapped item does not
                // know it.
                if (item.ObjectType == ToadObjectType.Unknown)
                    return Connection.GetToadObjectType(objectTrl);
                return item.ObjectType;
            }
        }

        public string DataType
        {
            get { return item.DataType; }
        }

        /// <summary>
        /// Stored on this wrapper, unlike Padding, which is written through to the wrapped item.
        /// </summary>
        public int Priority
        {
            get;
            set;
        }

        public int Padding
        {
            get { return item.Padding; }
            set { item.Padding = value; }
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
            item.ForceUncombine();
        }

        public bool CanExpand
        {
            get { return canExpand; }
            set { canExpand = value; }
        }

        public void PrependQualifier(string prepend)
        {
            item.PrependQualifier(prepend);
        }

        public void InsertItem(EditorControl control, int offset, int deleteLength, IInsightItem[] otherItems)
        {
            item.InsertItem(control, offset, deleteLength, otherItems);
        }

        public string GetTextInsert(out int insert)
        {
            return item.GetTextInsert(out insert);
        }

        public void GetChildItems(EditorControl editor, int startOffset, bool filtering, IInsightLookupRequest request)
        {
            // Returns at once; results reach the request later from ReadChildData on the new
            // thread.
            System.Threading.Thread thread = Plugin.Plugin.CreateThread(new System.Threading.ParameterizedThreadStart(ReadChildData));
            thread.Start(request);
        }

        private void ReadChildData(Object obj)
        {
            IInsightLookupRequest request = (IInsightLookupRequest)obj;

            // The inner finally calls Completed(false) even when the lookup throws. The outer
            // catch then reports any exception, including one raised by Completed itself.
            try
            {
                try
                {
                    // With no owning object nothing is added, but completion is still signalled.
                    if (objectTrl != null)
                    {
                        LanguageDialect trlLanguage = ((TrlScheme)objectTrl.Connection.Scheme).CodeInsight(objectTrl.Connection);
                        ITrl columnTrl = GetColumnTrl(objectTrl.GetColumnTrls());
                        // If no column name matches the caption, no items are added.
                        if (columnTrl != null)
                            request.AddItems(trlLanguage.GenerateColumnData(objectTrl, columnTrl));
                    }
                }
                finally
                {
                    request.Completed(false);
                }
            }
            catch (Exception E)
            {
                NotificationManager.Exception(this, E);
            }
        }

        public int ChildItemIndent(int defaultStart)
        {
            return 0;
        }

        /// <summary>
        /// Returns the first column whose name matches Caption case-insensitively in one of several
        /// forms, or null. For a column named ID, the captions ID, EMP.ID, ID - NUMBER, EMP.ID -
        /// NUMBER and EMP. ID - NUMBER all match. The last form is matched by trimming the text
        /// after the first dot, or the whole caption when it has no dot.
        /// </summary>
        public ITrl GetColumnTrl(TrlCollection collection)
        {
            string name;
            foreach (ITrl trl in collection)
            {
                name = trl.Name;
                if (string.Compare(Caption, name, StringComparison.CurrentCultureIgnoreCase) == 0 ||
                    Caption.EndsWith("." + name, StringComparison.CurrentCultureIgnoreCase) ||
                    Caption.StartsWith(name + " - ", StringComparison.CurrentCultureIgnoreCase) ||
                    Caption.IndexOf("." + name + " - ", StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                    Caption.Substring(Caption.IndexOf(".") + 1).Trim().StartsWith(name + " - ", StringComparison.CurrentCultureIgnoreCase))
                    return trl;
            }
            return null;
        }

        #endregion
    }
}
