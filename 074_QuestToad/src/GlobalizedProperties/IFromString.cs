namespace Quest.Toad.GlobalizedProperties
{
    /// <summary>
    /// Lets a property take a value typed in as a string when CanFromString is true.
    /// </summary>
    public interface IFromString
    {
        /// <summary>
        /// Is true if property can make own string as value ( @FromString )
        /// </summary>
        bool CanFromString { get; }
        /// <summary>
        /// Method for set property as @FromString
        /// </summary>
        /// <param name="val"></param>
        void FromString(string val);
    }
}
