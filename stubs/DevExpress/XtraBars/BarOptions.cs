// Stand-in for DevExpress: the options of a bar.
namespace DevExpress.XtraBars
{
    public class BarOptions
    {
        public bool UseWholeRow { get; set; }
        public bool MultiLine { get; set; }
        public bool DrawDragBorder { get; set; } = true;
        public bool DrawSizeGrip { get; set; }
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DisableCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool AllowDelete { get; set; }
        /// <summary>Keeps the bar out of the lists of bars the user can show or hide; the bar itself is shown.</summary>
        public bool Hidden { get; set; }
        public bool RotateWhenVertical { get; set; } = true;
    }
}
