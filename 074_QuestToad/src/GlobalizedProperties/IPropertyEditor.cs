/*
 * Edits one property value on an assigned Instance, with a Caption and a SaveChanges method.
 */
namespace Quest.Toad.GlobalizedProperties
{
    public interface IPropertyEditor
    {
        object Instance { set; }
        object PropertyValue { get; set; }
        string Caption { get; }
        void SaveChanges();
    }
}
