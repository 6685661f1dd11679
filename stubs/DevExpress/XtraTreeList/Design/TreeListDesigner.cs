// Stand-in for DevExpress: the designer that ToadTreeList's Designer attribute names; the program only
// imports this namespace, and nothing runs a designer at run time.
namespace DevExpress.XtraTreeList.Design
{
    public class TreeListDesigner
    {
    }
}
