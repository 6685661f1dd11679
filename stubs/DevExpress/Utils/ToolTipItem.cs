// Stand-in for DevExpress: a line of a super tool tip.
using System;
using System.Collections.Generic;

namespace DevExpress.Utils
{
    public class ToolTipItem
    {
        public string Text { get; set; }
        public System.Drawing.Image Image { get; set; }
    }
}
