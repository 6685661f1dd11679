using Quest.Toad.Controls;

namespace Quest.Toad.Util
{
    /// <summary>
    /// Named positions in the global image list (Global.ImageList).
    /// </summary>
    public enum GlobalImageID
    {
        Info = Icons.Information,
        Check = Icons.CheckBoxChecked,
    }
}
