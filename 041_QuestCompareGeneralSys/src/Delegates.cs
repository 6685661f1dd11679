#region Using Directives


#endregion

namespace Quest.Compare.General.Sys
{
	/// <summary>
	/// This delegate is used to trap the Theme Changed Event.
	/// </summary>
	public delegate void				ThemeHandler(object sender, ThemeEventArgs e);


    /// <summary>
    /// Handlers for DelayedMessage.SendObject run on a timer thread, not the UI thread.
    /// </summary>
    public delegate void TimerEventHandler(object sender, TimerEventArgs args);

}
