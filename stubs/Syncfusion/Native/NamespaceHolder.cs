// Stand-in for Syncfusion XlsIO: its native-interop namespace, which callers name but do not use.
namespace Syncfusion.XlsIO.Native
{
    internal class NamespaceHolder
    {
    }
}
