/*
 * Grid state: Normal or SettingDataSource; Normal is the zero default.
 */
namespace Quest.Toad.Grid
{
    public enum GridState
    {
        Normal,
        SettingDataSource
    }
}
