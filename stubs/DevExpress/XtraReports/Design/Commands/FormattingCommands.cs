// Stand-in for DevExpress: the command ids of the report designer's formatting commands and its font sizes.
using System;
using System.ComponentModel.Design;

namespace DevExpress.XtraReports.Design.Commands
{
    public static class FormattingCommands
    {
        static readonly Guid group = new Guid("9f5e4f2a-6b39-4bfa-9a9e-3a1c1f9d2b10");
        public static readonly CommandID Bold = new CommandID(group, 1);
        public static readonly CommandID Italic = new CommandID(group, 2);
        public static readonly CommandID Underline = new CommandID(group, 3);
        public static readonly CommandID JustifyCenter = new CommandID(group, 4);
        public static readonly CommandID JustifyLeft = new CommandID(group, 5);
        public static readonly CommandID JustifyRight = new CommandID(group, 6);
        public static readonly CommandID JustifyJustify = new CommandID(group, 7);
        public static readonly CommandID ForeColor = new CommandID(group, 8);
        public static readonly CommandID BackColor = new CommandID(group, 9);
        /// <summary>The font sizes the designer offers.</summary>
        public static readonly byte[] FontSizeSet = { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };
    }
}
