// Stand-in for DevExpress: the settings enums of the editors (border, buttons, text box, check box, spin, popup).
namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003, Default }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, OK, Plus, Minus, Redo, Undo, Delete, Ellipsis, Combo, DropDown, SpinUp, SpinDown, SpinRight, SpinLeft, Search, Clear, Separator, Foreward }
    public enum CheckStyles { Standard, Radio, UserDefined, Select, Style1, Style2, Style3, Style4, Style5, Style6, Style7, Style8, Style9, Style10, Style11, Style12, Style13, Style14, Style15, Style16 }
    public enum StyleIndeterminate { Unchecked, Inactive, Grayed }
    public enum EditValueChangedFiringMode { Default, Buffered, Delay, Delayed, BufferedDelay }
    public enum PictureSizeMode { Clip, Stretch, Zoom, Squeeze, StretchHorizontal, StretchVertical }
    public enum ShowDropDown { SingleClick, DoubleClick, Never }
    public enum SpinStyles { Vertical, Horizontal }
    public enum PopupBorderStyles { Default, Simple, Flat, Style3D, NoBorder }
    public enum ProgressViewStyle { Broken, Solid }
    public enum ExceptionMode { Default, DisplayError, ThrowException, NoAction, Ignore }
    public enum DateEditCalendarViewType { MonthInfo, YearInfo, YearsInfo, YearsGroupInfo }
}
