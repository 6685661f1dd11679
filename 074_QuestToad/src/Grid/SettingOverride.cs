namespace Quest.Toad.Grid
{
    /// <summary>
    /// Enumeration of different Settings
    /// </summary>
    public enum SettingOverride
    {
        /// <summary>
        /// TRUE
        /// </summary>
        True,
        /// <summary>
        /// FALSE
        /// </summary>   
        False,
        /// <summary>
        /// User Defined
        /// </summary>      
        UserDefined,
        /// <summary>
        /// Other names the grids' designers use for TRUE and FALSE.
        /// </summary>
        Yes = True, Enabled = True, Show = True, ON = True, Force = True,
        No = False, Disabled = False, Disable = False, Hide = False, OFF = False, Off = False
    }
}
