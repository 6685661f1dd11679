/*
 * Eight ways to render a Trl as text, from Name to List; Name is the zero default.
 */
namespace Quest.Toad.GlobalizedProperties
{
    public enum TrlDisplayType
    {
        Name,
        NameComment,
        ObjectName,
        Description,
        Normal,
        UnqualifiedName,
        Database,
        List
    }
}
