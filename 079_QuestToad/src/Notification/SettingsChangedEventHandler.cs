using System;

namespace Quest.Toad.Notification
{
    /// <summary>
    /// Handler executed when some changes occur in application's settings.
    /// </summary>
    public delegate void SettingsChangedHandler(object sender, EventArgs args);
}
