// Stand-in for DevExpress: the title, contents and footer a super tool tip is set up from.
using System;
using System.Collections.Generic;

namespace DevExpress.Utils
{
    public class SuperToolTipSetupArgs
    {
        public ToolTipItem Title { get; } = new ToolTipTitleItem();
        public ToolTipItem Contents { get; } = new ToolTipItem();
        public ToolTipItem Footer { get; } = new ToolTipItem();
    }
}
