/*
 * A tree list whose resize handling discards any exception thrown by the base control's resize
 * processing.
 */
using System;
using DevExpress.XtraTreeList;

namespace Quest.JobManagement.UI.Console.History
{
    public class CustomDETreeList : TreeList
    {
        protected override void OnResize(EventArgs e)
        {
            try
            {
                base.OnResize(e);
            }
            catch { }
        }
    }
}
