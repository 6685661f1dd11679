// Stand-in for DevExpress: services a report designer panel asks its host for (kept, not called).
using System;
using System.Collections;

namespace DevExpress.XtraReports.UserDesigner
{
    public interface IDTEService
    {
        string[] GetClassesInfo(Type filterType, IList ignoreClassNames);
        string ProjectFullName { get; }
    }

    public interface IWindowsService
    {
    }
}
