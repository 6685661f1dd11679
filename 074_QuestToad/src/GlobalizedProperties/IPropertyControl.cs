namespace Quest.Toad.GlobalizedProperties
{
    public interface IPropertyControl
    {
        /// <summary>
        /// Object for property's binding
        /// </summary>
        object SelectedObject { get; set; }
        /// <summary>
        /// Holds several objects at once, next to SelectedObject for a single one.
        /// </summary>
        object[] SelectedObjects { get; set; }
    }
}
