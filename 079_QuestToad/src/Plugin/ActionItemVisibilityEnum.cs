namespace Quest.Toad.Plugin
{
	/// <summary>
	/// Possible visibility settings.
	/// </summary>
	public enum ActionItemVisibilityEnum
	{
        /// <summary>
        /// Item can bed seen in all settings
        /// </summary>
		Always,
        /// <summary>
        /// Item is never visible
        /// </summary>
        Never,
        /// <summary>
        /// Item is visible only during product customization
        /// </summary>
        OnlyInCustomizing,
        /// <summary>
        /// Item is visible only during product usage
        /// </summary>
        OnlyInRuntime
	}
}
