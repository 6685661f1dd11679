// Stand-in for DevExpress: the list indexes of a grid's visible rows, in display order.
using System;
using System.Collections.Generic;

namespace DevExpress.Data
{
    public class VisibleIndexCollection : List<int>
    {
        public VisibleIndexCollection(BaseGridController controller) { Controller = controller; }

        protected BaseGridController Controller { get; }

        /// <summary>The most rows the collection holds.</summary>
        protected virtual int GetMaxCount() => Controller.ListSourceRowCount;

        internal void Build(List<int> rows)
        {
            Clear();
            AddRange(rows.Count > GetMaxCount() ? rows.GetRange(0, Math.Max(0, GetMaxCount())) : rows);
        }
    }

    public class DataControllerVisibleIndexCollection : VisibleIndexCollection
    {
        public DataControllerVisibleIndexCollection(DataController controller) : base(controller) { }
    }
}
