using System;

namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for ApplicationDeactivedHandler.
    /// </summary>
    public delegate void ApplicationDeactivedHandler(object sender, EventArgs args);
}
