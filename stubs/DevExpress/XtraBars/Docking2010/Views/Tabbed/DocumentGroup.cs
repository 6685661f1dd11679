// Stand-in for DevExpress: a group of documents sharing a tab strip; this stand-in keeps one.
using System.Collections.Generic;

namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    public class DocumentGroup
    {
        internal DocumentGroup(TabbedView view) { View = view; }

        public TabbedView View { get; }
        public IList<BaseDocument> Items => View.Documents;
    }
}
