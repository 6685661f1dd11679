using System.Windows.Forms;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.Analyst
{
    /// <summary>
    /// The analyst edition's browser tool window: an object palette of the current connection.
    /// </summary>
    public sealed class AnalystBrowserControl : ToolWinControl
    {
        private readonly ObjectPaletteControl objectPalette = new ObjectPaletteControl();

        public AnalystBrowserControl()
        {
            Caption = Global.GetString(typeof(AnalystBrowserControl), "Object Explorer");
            objectPalette.Dock = DockStyle.Fill;
            Controls.Add(objectPalette);
        }

        public ObjectPaletteControl ObjectPaletteControl
        {
            get { return objectPalette; }
        }
    }
}
