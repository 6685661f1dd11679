/*
 * Draws tab headers with the Windows XP theme, except that a page with a custom header back colour
 * is drawn by a separate BaseTabPainter built over the same tab control. That painter's non-public
 * DrawHeaderPage is looked up once by reflection in the constructor and invoked from the override.
 */
using System.Drawing;
using System.Reflection;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Drawing;
using DevExpress.XtraTab.ViewInfo;

namespace Quest.Toad.Settings
{
    public class WindowsXPTabPainterWithBackColorSupport : WindowsXPTabPainter
    {
        private readonly BaseTabPainter basePainter;
        private readonly MethodInfo drawHeaderPageMethod;
        public WindowsXPTabPainterWithBackColorSupport(IXtraTab tabControl) : base(tabControl)
        {
            basePainter = new BaseTabPainter(tabControl);
            drawHeaderPageMethod = basePainter.GetType().GetMethod("DrawHeaderPage", BindingFlags.Instance | BindingFlags.NonPublic);
        }

        protected override void DrawHeaderPage(TabDrawArgs e, BaseTabRowViewInfo row, BaseTabPageViewInfo pInfo)
        {
            if (pInfo.Page.Appearance != null && drawHeaderPageMethod != null)
            {
                Color headerActiveColor;
                // The selected page is judged by HeaderActive.BackColor and every other page by
                // Header.BackColor; an empty colour keeps the themed drawing.
                if (e.ViewInfo.SelectedTabPage == pInfo.Page && !(headerActiveColor = pInfo.Page.Appearance.HeaderActive.BackColor).IsEmpty ||
                    e.ViewInfo.SelectedTabPage != pInfo.Page && !pInfo.Page.Appearance.Header.BackColor.IsEmpty)
                {
                    drawHeaderPageMethod.Invoke(basePainter, new object[] {e, row, pInfo});
                    return;
                }
            }
            // Also reached when Appearance is null or the reflection lookup found no method.
            base.DrawHeaderPage(e, row, pInfo);
        }

    }
}
