// Stand-in for Raize CodeSite: method entry/exit and named values, written to System.Diagnostics.Trace.
using System.Diagnostics;

namespace Raize.CodeSiteLogging
{
    public static class CodeSite
    {
        public static void EnterMethod(string methodName)
        {
            Trace.WriteLine("Enter " + methodName);
            Trace.Indent();
        }

        public static void Send(string name, object value)
        {
            Trace.WriteLine(name + " = " + value);
        }

        public static void ExitMethod(string methodName)
        {
            Trace.Unindent();
            Trace.WriteLine("Exit " + methodName);
        }
    }
}
