using System;
using DevExpress.XtraEditors.Controls;
using Quest.DataCompare.PL;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// Where the data compare UI reports errors: the log, then whoever listens (the program shows them).
    /// </summary>
    public static class DataComparePanel
    {
        public static event ExceptionEventHandler ExceptionRaised;

        public static void HandleException(object sender, Exception ex)
        {
            Settings.LogException(ex);
            if (ExceptionRaised != null)
                ExceptionRaised(sender, new ExceptionEventArgs(ex.Message, ex));
        }
    }
}
