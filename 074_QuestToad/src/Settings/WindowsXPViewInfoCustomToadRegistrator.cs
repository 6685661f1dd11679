/*
 * Supplies a tab view whose painter is WindowsXPTabPainterWithBackColorSupport in place of the
 * base Windows XP painter.
 */
using DevExpress.XtraTab.Registrator;
using DevExpress.XtraTab.Drawing;
using DevExpress.XtraTab;

namespace Quest.Toad.Settings
{
	public class WindowsXPViewInfoCustomToadRegistrator : WindowsXPViewInfoRegistrator
	{
		public override BaseTabPainter CreatePainter( IXtraTab tabControl )
		{
			return new WindowsXPTabPainterWithBackColorSupport( tabControl );
		}

	}

}
