using System;

namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for ApplicationActivedHandler.
    /// </summary>
    public delegate void ApplicationActivedHandler(object sender, EventArgs args);
}
