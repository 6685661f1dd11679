/*
 * Office 2003-style counterpart of the document tab strip renderer. It uses the same extra indent
 * and attaches or repositions the same shared connection-change button on each background paint,
 * tinting it with this renderer's own strip background fill.
 */
using System.Windows.Forms;
using ActiproSoftware.Drawing;
using ActiproSoftware.UIStudio.TabStrip;

namespace Quest.Toad.Gui
{
	class MainFormOffice2003DocumentWindowTabStripRenderer : Office2003DocumentWindowTabStripRenderer
	{
		public MainFormOffice2003DocumentWindowTabStripRenderer()
		{
			TabStripTabIndent += 10;
		}

		public override void DrawTabStripBackground(PaintEventArgs e, System.Drawing.Rectangle bounds, TabStrip tabStrip)
		{
			base.DrawTabStripBackground(e, bounds, tabStrip);
			DevExpress.XtraEditors.SimpleButton button = MainFormDocumentTabStripRenderer.FollowingChangeButton.AttachFollowingButton(tabStrip);
			SolidColorBackgroundFill fill = TabStripBackgroundFill as SolidColorBackgroundFill;
			if (fill != null)
			{
				button.Appearance.BackColor = fill.Color;
			};
		}
	}
}
