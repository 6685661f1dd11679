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
        UserDefined
    }
}
