/*
 * Exposes a COM-visible factory that assembles a dashboard bar control, plus the code that embeds
 * such a control into a native parent window. The factory connects data, bar renderer, numeric
 * header renderer and bar before handing back the panel. SetParent then makes the panel a child of
 * the given window, sizes it to that window's client area and follows the parent's WM_SIZE
 * messages so the panel keeps filling it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Win32;

using LorleFen.Shared.Common;
using LorleFen.Windows.Common;


namespace LorleFen.Ppcm.WinControls
{
    #region PpcmWinControlFactory

    [ComVisible(true), Guid("D856C191-A59F-4950-9048-7DB23AFF6B79"), ComSourceInterfaces(typeof(IPpcmWinControlFactory))]
    public class PpcmWinControlFactory : IPpcmWinControlFactory
    {
        #region IPpcmWinControlFactory Members

        IPpcmDashboardBarControl IPpcmWinControlFactory.CreateDashboardBarControl(double[] yValues, double[] xValues)
        {
            PpcmDashboardBarControl dashboardBarControl = new PpcmDashboardBarControl();
            PpcmDashboardBarRenderer renderer = new PpcmDashboardBarRenderer();
            // A numeric header is installed first and IsDateBased starts false, so setting it to
            // false later keeps this renderer, while setting it to true replaces it.
            PpcmDashboardBarHeaderRenderer headerRenderer = new PpcmDashboardBarNumericHeaderRenderer();

            PpcmDashboardBar dashboardBar = new PpcmDashboardBar();
            dashboardBar.BarRenderer = renderer;
            dashboardBar.HeaderRenderer = headerRenderer;
            dashboardBar.BarData = new PpcmDashboardBarData(yValues, xValues);
            // Assigned last, which subscribes the control to the bar's refresh requests.
            dashboardBarControl.DashboardBar = dashboardBar;

            return dashboardBarControl;
        }

        #endregion
    }

    #endregion

    #region PpcmWinControl

    internal class PpcmWinControl
    {
        internal static void SetParent(long parentHWnd, IPpcmWinControl ppcmWinControl)
        {
            // The constructor does the reparenting and the size subscription; no reference to the
            // object is kept here.
            new ReparentedPpcmWinControl(parentHWnd, ppcmWinControl);
            Rectangle parentRectangle = new Rectangle();
            // The first size comes from the parent's client rectangle; later sizes arrive through
            // WM_SIZE.
            if (QWinApi.GetClientRect(QPointer.CreateIntPtr(parentHWnd), ref parentRectangle))
                ppcmWinControl.Resize(parentRectangle.Width, parentRectangle.Height);
        }
    }

    #endregion

    #region ReparentedPpcmWinControl

    internal class ReparentedPpcmWinControl
    {
        IPpcmWinControl ppcmWinControl;

        public ReparentedPpcmWinControl(long parentHWnd, IPpcmWinControl ppcmWinControl)
        {
            this.ppcmWinControl = ppcmWinControl;

            IntPtr parentWndPtr = QPointer.CreateIntPtr(parentHWnd);
            IntPtr childHWnd = QPointer.CreateIntPtr(ppcmWinControl.WindowHandle);

            // A zero parent handle skips both the reparenting and the size subscription.
            if (parentWndPtr.ToInt64() != 0)
            {
                QWindowSubclasser subclasser = new QWindowSubclasser(parentWndPtr);
                QWinApi.SetParent(childHWnd, parentWndPtr);

                subclasser.SubscribeToMessage(WindowsMessage.WM_SIZE, new MessageDelegate(MessageHandler), MessageInterventionType.Forward);
            }
        }

        private void MessageHandler(ref Message message)
        {
            ushort nWidth, nHeight;
            IntPtr ptr = message.LParam;
            // Same WM_SIZE decoding as the control's own handler: low word is the width, high word
            // the height, so sizes are limited to 65535.
            nWidth = (ushort)(ptr.ToInt32() & 0xFFFF);
            nHeight = (ushort)(((message.LParam.ToInt64()) >> 16) & 0xFFFF);

            ppcmWinControl.Resize(nWidth, nHeight);
        }
    }

    #endregion
}
