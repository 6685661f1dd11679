// Stand-in for Syncfusion XlsIO: its BIFF records namespace, which callers name but do not use.
namespace Syncfusion.XlsIO.Parser.Biff_Records
{
    internal class NamespaceHolder
    {
    }
}
