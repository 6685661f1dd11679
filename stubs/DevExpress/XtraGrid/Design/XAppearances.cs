// Stand-in for DevExpress: the file of named appearance schemes for grid views; with no such file shipped it names no scheme.
namespace DevExpress.XtraGrid.Design
{
    public class XAppearances : DevExpress.XtraVerticalGrid.Design.XAppearances
    {
        public XAppearances(string fileName) : base(fileName) { }

        public string[] FormatNames { get; } = new string[0];
    }
}
