namespace Quest.Toad.Help
{
    /// <summary>
    /// Control that can provide help context - no interface for container 
    /// control as it is not possible to determine which child control is 
    /// (if any) active in the container.
    /// </summary>
    public interface IHelpContext
    {
        /// <summary>
        /// Have Toad invoke context-sensitive help for a given control.  Controls
        /// alternative to providing a help context value.
        /// </summary>
        /// <returns>True if help was invoked, false if not.</returns>
        bool InvokeContextHelp();

        /// <summary>
        /// Context help identifier.
        /// </summary>
        /// <returns>The context help string.</returns>
        string HelpContext();

        /// <summary>
        /// The name (and possibly full path) of the help file.
        /// </summary>
        /// <returns>The name (and possibly full path) of the help file.</returns>
        string HelpFile();    // Not really specialized to control, but avoids the need for another interface
    }
}
