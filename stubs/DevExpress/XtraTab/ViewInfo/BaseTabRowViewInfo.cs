// Stand-in for DevExpress: a row of page headers.
using System.Collections.Generic;

namespace DevExpress.XtraTab.ViewInfo
{
    public class BaseTabRowViewInfo
    {
        public List<BaseTabPageViewInfo> Pages { get; } = new List<BaseTabPageViewInfo>();
    }
}
