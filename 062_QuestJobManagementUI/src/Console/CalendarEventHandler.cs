using System;

namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// Raised when the calendar shows another period or scale.
    /// </summary>
    public delegate void CalendarEventHandler(object sender, EventArgs e);
}
