// Stand-in for DevExpress: moves and selects the documents of a tabbed view.
namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    public class TabbedViewController
    {
        readonly TabbedView view;

        internal TabbedViewController(TabbedView view) { this.view = view; }

        public bool Move(Document document, int position)
        {
            int i = view.Documents.IndexOf(document);
            if (i < 0) return false;
            view.Documents.RemoveAt(i);
            view.Documents.Insert(System.Math.Max(0, System.Math.Min(position, view.Documents.Count)), document);
            view.OnDocumentsChanged();
            return true;
        }

        public bool Select(Document document)
        {
            if (document?.Form == null) return false;
            document.Form.Activate();
            return true;
        }

        public bool Activate(BaseDocument document) => Select(document as Document);

        public bool Close(BaseDocument document)
        {
            if (document?.Form == null) return false;
            document.Form.Close();
            return true;
        }
    }
}
