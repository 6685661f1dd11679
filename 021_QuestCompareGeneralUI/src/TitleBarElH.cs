using DevExpress.XtraBars.Objects;
using DevExpress.Utils.Drawing;
using System.Windows.Forms;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// TitleBarEl for horizontal divider.
	/// </summary>
	public class TitleBarElH : TitleBarEl
	{
		public TitleBarElH(DevExpress.XtraBars.BarManager manager):base(manager)
		{
			;
		}
		/// <summary>
		/// Creates the painter for this element's view type, 
		/// gets the view information for this element instance, 
		/// and invokes the painter's Draw method with a newly created GraphicsInfoArgs argument.
		/// </summary>
		/// <param name="e"></param>
		public void Draw(PaintEventArgs e)
		{
			// The cache wraps the paint event's Graphics, and the clip rectangle bounds the
			// drawing.
			GraphicsInfoArgs info = new GraphicsInfoArgs(new GraphicsCache(e), e.ClipRectangle);
			// View info is built anew on every call, so nothing carries over between paints.
			this.CreatePainter().Draw(info,CreateViewInfoCore());
		}
	}
}
