// Stand-in for DevExpress: a list of resources.
using System.Collections.Generic;

namespace DevExpress.XtraScheduler
{
    public class ResourceCollection : List<Resource> { }
}
