namespace Quest.Toad.GlobalizedProperties
{
    /// <summary>
    /// Values for property dropdowns of form 'Enable','Disable','Unspecified'
    /// </summary>
    public enum CheckStateEnum
    {
        /// <summary>
        /// Unspecified
        /// </summary>
        [GlobalizedName("Unspecified")]
        Unspecified = 0,
        /// <summary>
        /// Enable
        /// </summary>
        [GlobalizedName("Enable")]
        Enable,
        /// <summary>
        /// Disable
        /// </summary>
        [GlobalizedName("Disable")]
        Disable
    }
}
