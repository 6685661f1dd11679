// Stand-in for DevExpress: kinds and placements of tool tips.
namespace DevExpress.Utils
{
    public enum ToolTipType { Default, Standard, SuperTip }
    public enum ToolTipIconSize { Small, Large }
    public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning, WindLogo }
    public enum ToolTipLocation { Default, BottomLeft, BottomCenter, BottomRight, TopLeft, TopCenter, TopRight, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom }
    public enum ToolTipStyle { Default, WindowsXP, Windows7 }
}
