// Stand-in for DevExpress: the file of named appearance schemes for tree lists.
namespace DevExpress.XtraTreeList.Design
{
    public class XAppearances : DevExpress.XtraVerticalGrid.Design.XAppearances
    {
        public XAppearances(string fileName) : base(fileName) { }
    }
}
