// Stand-in for DevExpress: how an item shows in a ribbon; kept for callers, bars ignore it.
using System;

namespace DevExpress.XtraBars.Ribbon
{
    [Flags]
    public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = 7 }
}
