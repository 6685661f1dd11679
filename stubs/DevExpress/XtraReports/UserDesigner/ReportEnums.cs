// Stand-in for DevExpress: the report designer's commands and the state of its report.
namespace DevExpress.XtraReports.UserDesigner
{
    /// <summary>
    /// Only part of DevExpress's ReportCommand, which also has zoom and file-opening commands.
    /// </summary>
    public enum ReportCommand
    {
        None, AlignBottom, AlignHorizontalCenters, AlignLeft, AlignRight, AlignToGrid, AlignTop, AlignVerticalCenters, BackColor, BringToFront,
        CenterHorizontally, CenterVertically, Copy, Cut, Delete, FontBold, FontItalic, FontName, FontSize, FontUnderline, ForeColor,
        HorizSpaceConcatenate, HorizSpaceDecrease, HorizSpaceIncrease, HorizSpaceMakeEqual, JustifyCenter, JustifyJustify, JustifyLeft, JustifyRight,
        Paste, Redo, SaveFile, SelectAll, SendToBack, SizeToControl, SizeToControlHeight, SizeToControlWidth, SizeToGrid, Undo, VerbReportWizard,
        VertSpaceConcatenate, VertSpaceDecrease, VertSpaceIncrease, VertSpaceMakeEqual
    }

    public enum ReportState { None, Opening, Opened, Changed, Saved, Closing }
}
