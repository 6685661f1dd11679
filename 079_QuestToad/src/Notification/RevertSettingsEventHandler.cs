using System;

namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for RevertSettingsHandler.
    /// </summary>
    public delegate void RevertSettingsHandler(object sender, EventArgs args);
}
