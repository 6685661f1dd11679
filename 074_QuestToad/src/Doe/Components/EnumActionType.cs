/*
 * Five object actions numbered 0 to 4. Each GlobalizedName gives the display text, so CreateLike
 * is shown as "Create Like".
 */
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.Doe.Components
{
    public enum EnumActionType
    {
        [GlobalizedName("Alter")]
        Alter = 0,
        [GlobalizedName("Create")]
        Create = 1,
        [GlobalizedName("Create Like")]
        CreateLike = 2,
        [GlobalizedName("Drop")]
        Drop = 3,
        [GlobalizedName("Modify")]
        Modify = 4
    }
}
