/*
 * Keeps one application-wide look-and-feel choice and applies it to the DevExpress default
 * UserLookAndFeel. A static constructor creates the shared instance before any static member runs,
 * so the Style getter and setter can use it without a null check. Setting Style to a new value
 * stores it, applies it through SetStyle and then raises StyleChanged on the shared instance, with
 * the wait cursor shown until it finishes. Setting the value it already has changes nothing.
 * IsXPTheme asks UxTheme.dll directly and does not read the stored style.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Quest.Compare.General.UI
{
    /// <summary>
    /// Look and Feel manager.
    /// Must be a singleton.
    /// </summary>
    public class LookAndFeelEx
    {
        // Singleton.
        private static LookAndFeelEx instance = null;
        /// <summary>
        /// Subscribers must attach StyleChanged to this object, because the Style setter raises the
        /// event only here and not on objects made with the public constructor.
        /// </summary>
        public static LookAndFeelEx Instance { get { return instance; } }

        // Theme styling.
        [DllImport("UxTheme.dll")]
        private static extern int GetCurrentThemeName(byte[] pszThemeFileName,
            int dwMaxNameChars,
            byte[] pszColorBuff,
            int cchMaxColorChars,
            byte[] pszSizeBuff,
            int cchMaxSizeChars);
        public static bool IsXPTheme()
        {
            int ret = 0;
            byte[] p1 = new byte[256];
            byte[] p2 = new byte[256];
            byte[] p3 = new byte[256];
            try
            {
                // Each of the three byte buffers is passed with its capacity of 256. The returned
                // theme names are not read; only the result code matters.
                ret = GetCurrentThemeName(p1, 256, p2, 256, p3, 256);
            }
            catch
            {
                // Any failure to call into UxTheme.dll is reported as "not themed" instead of
                // being thrown.
                return false;
            }
            // GetCurrentThemeName returns 0 (S_OK) when a visual theme is active, so a zero result
            // means themed.
            return (ret == 0);
        }

        // Styling.
        private LookAndFeelExStyle style = LookAndFeelExStyle.Flat;
        public static LookAndFeelExStyle Style
        {
            get
            {
                return instance.style;
            }
            set
            {
                Cursor oldCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // Returning from inside try still runs finally, so the cursor is restored even
                    // when the value does not change.
                    if (value == instance.style)
                        return;
                    // The style is stored before it is applied and before the event is raised, so
                    // handlers that read Style see the new value.
                    instance.style = value;
                    SetStyle(value);
                    RaiseStyleChanged(instance, EventArgs.Empty);
                }
                finally
                {
                    Cursor.Current = oldCursor;
                }
            }
        }

        // Methods.
        private static void SetStyle(LookAndFeelExStyle style)
        {
            switch (style)
            {
                case LookAndFeelExStyle.Style3D:
                    DevExpress.LookAndFeel.UserLookAndFeel.Default.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
                    DevExpress.LookAndFeel.UserLookAndFeel.Default.UseWindowsXPTheme = false;
                    break;
                case LookAndFeelExStyle.Flat:
                    DevExpress.LookAndFeel.UserLookAndFeel.Default.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
                    DevExpress.LookAndFeel.UserLookAndFeel.Default.UseWindowsXPTheme = false;
                    break;
                case LookAndFeelExStyle.UltraFlat:
                    DevExpress.LookAndFeel.UserLookAndFeel.Default.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
                    DevExpress.LookAndFeel.UserLookAndFeel.Default.UseWindowsXPTheme = false;
                    break;
                case LookAndFeelExStyle.XP:
                // XP and MixedXP only switch on the Windows XP theme. They leave the DevExpress
                // Style as it was.
                case LookAndFeelExStyle.MixedXP:
                    DevExpress.LookAndFeel.UserLookAndFeel.Default.UseWindowsXPTheme = true;
                    break;
                case LookAndFeelExStyle.Office2003:
                    DevExpress.LookAndFeel.UserLookAndFeel.Default.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
                    DevExpress.LookAndFeel.UserLookAndFeel.Default.UseWindowsXPTheme = false;
                    break;
                // Other enum values change nothing in DevExpress, but the stored style and the
                // event still change.
                default:
                    break;
            }
        }

        // Events.
        public event EventHandler StyleChanged;
        protected static void RaiseStyleChanged(object sender, EventArgs e)
        {
            // The sender passed in by the Style setter is the shared instance.
            if (instance.StyleChanged != null)
                instance.StyleChanged(sender, e);
        }

        // Constructors. 
        static LookAndFeelEx()
        {
            instance = new LookAndFeelEx();
        }
        public LookAndFeelEx()
        {
        }
    }
}
