// Stand-in for DevExpress: a file of named appearance schemes for vertical grids. The program ships no
// such file, so the stand-in keeps the file name and loading a scheme leaves the control as it is.
namespace DevExpress.XtraVerticalGrid.Design
{
    public class XAppearances
    {
        public XAppearances(string fileName) { FileName = fileName; }

        public string FileName { get; }

        public void LoadScheme(string schemeName, object control) { }
    }
}
