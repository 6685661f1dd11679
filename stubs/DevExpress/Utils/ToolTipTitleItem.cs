// Stand-in for DevExpress: the title line of a super tool tip.
using System;
using System.Collections.Generic;

namespace DevExpress.Utils
{
    public class ToolTipTitleItem : ToolTipItem { }
}
