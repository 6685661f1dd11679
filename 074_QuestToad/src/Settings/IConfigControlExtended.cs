namespace Quest.Toad.Settings
{
    /// <summary>
    /// Inteface for classes that provide Tools->Options dialog panel with an additional method ValidateConfig to allow data validation before saving
    /// </summary>
    public interface IConfigControlExtended : IConfigControl
    {
        /// <summary>
        /// Called before the ApplyConfig on all panels to allow 
        /// data validation before saving
        /// </summary>
        /// <returns>dialog result from options dialog: Cancel or OK</returns>
        bool ValidateConfig();
    }
}
