/*
 * Draws a span marker in the editor as a thin brown outline around the marked text. The corners
 * are rounded when the span is at least eight pixels wide and tall, and square otherwise. The
 * constructors only store a name, a settings mask and two colors. The mask can be read back
 * through GetSettings, and the indicator reports that it does not change fonts.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.Collections;

namespace Quest.Compare.General.UI
{
    ///<summary>
    /// ???????? ?? ??????????? ???????? ????? ?? ???? ? ????? ????
    /// ???????? ????????? ????? ? ?????? ????? ?????????? ???? ??????.
    /// ????? ???????? ????? ?? ???????? ? ??????? ????  
    /// ??????? DrawMarks
    ///</summary>
	public class SpanIndicatorAdv : BaseSpanIndicator
	{

		
        /// <summary>
        /// Each flag value is a distinct power of two, so settings can be combined with a bitwise
        /// or and tested with a bitwise and.
        /// </summary>
        [FlagsAttribute]
        public enum Settings:uint
        {
            None                  =0,
        
            // ????????? ???? ? ????????? ????? ???????? ?? ???????
            HasNotGlypth          =1,
        
            // ???????? ????? ?? ????? ??????????? ????

            Bold                  =2,

            /// ???????
            Italic                =4,

            /// ????? ?????? ?? ?????? ???????
            Underline             =8,

            /// На данный момент не используется
            MarksStyleAssignmentOff =16,
           
            MarksAdornments       =32
        }; //Settings

    
        // ??????? ???????? ? ??????? ???????
        public const Settings c_settingsDefault = Settings.None;

        // ?????????? ? ????????? ???????
        public const int c_nDisplayPriority = 15;

        // ????? settings ??? ???????? ???????????
        private Settings m_nSettingsMask;

        /// <summary>
        /// Chains to the full constructor with no settings and the shared default colors.
        /// </summary>
        public SpanIndicatorAdv(string sIndicatorName):
            this(sIndicatorName, c_nDisplayPriority, Settings.None, m_clrDefaultForeground,m_clrDefaultBackground)
		{}
        public SpanIndicatorAdv(string sIndicatorName, Settings settings, Color clrForeground, Color clrBackground):
            this(sIndicatorName, c_nDisplayPriority, settings, clrForeground, clrBackground)
		{}
        /// <summary>
        /// These are static and writable, so a change affects indicators created afterwards through
        /// the name-only constructor.
        /// </summary>
        public static Color m_clrDefaultForeground = Color.Black;
		public static Color m_clrDefaultBackground = Color.LightBlue;
	 
        private Color m_clrForeground = m_clrDefaultForeground;
        private Color m_clrBackground = m_clrDefaultBackground;
        /// <summary>
        /// Every other constructor ends here, and the arguments replace the defaults set by the
        /// field initializers.
        /// </summary>
        public SpanIndicatorAdv(string sIndicatorName, int nDisplayPriority, Settings settings, Color clrForeground, Color clrBackground)
            : base(sIndicatorName)
		{
            m_nSettingsMask = settings;  
            m_clrForeground=clrForeground;           
            m_clrBackground=clrBackground;
		}//End SpanIndicatorAdv


        /// <summary>
        /// ?????? ???????? ??? ?????????
        /// </summary>
        public Settings GetSettings()
        {
            return m_nSettingsMask;
        }//GetSettings

        // ???????? ???????? ?????????
        protected override void DrawMarks(PaintEventArgs e, EditorView view, Rectangle bounds, int displayLineIndex, TextRange textRange)
        {
            Graphics gpr = e.Graphics;            
            // DrawRectangle and the arc path both reach one pixel past the given height, so
            // shrinking it by one keeps the bottom edge inside the span's area.
            bounds.Height = bounds.Height - 1;            
            Pen myPen = new Pen(Color.Brown);
            // The corner diameter starts at 8 and is cut to the width or height when either is
            // smaller. For example, a box 20 wide and 6 high gives 6, which is under 8, so a plain
            // rectangle is drawn.
            int nWidthArc = 8;
            if (bounds.Width < nWidthArc)
            {
                nWidthArc = bounds.Width;
            }

            if (bounds.Height < nWidthArc)
            {
                nWidthArc = bounds.Height;
            }

            if (nWidthArc >= 8)
            {
                //Draw rounded border
                GraphicsPath path = null;
                try
                {
                    path = new GraphicsPath();
                    // In this branch the diameter is exactly 8, so each corner is a quarter arc in
                    // a 7-pixel square. The right and bottom arcs start at X + Width + 1 - 8,
                    // which puts their outer edge on X + Width and Y + Height, where DrawRectangle
                    // would put the edges. The arcs run clockwise from top-left, and CloseFigure
                    // joins the last arc back to the first.
                    path.AddArc(bounds.X, bounds.Y, nWidthArc - 1, nWidthArc - 1, 180, 90);
                    path.AddArc(bounds.X + bounds.Width + 1 - nWidthArc, bounds.Y, nWidthArc - 1, nWidthArc - 1, -90, 90);
                    path.AddArc(bounds.X + bounds.Width + 1 - nWidthArc, bounds.Y + bounds.Height + 1 - nWidthArc, nWidthArc - 1, nWidthArc - 1, 0, 90);
                    path.AddArc(bounds.X, bounds.Y + bounds.Height + 1 - nWidthArc, nWidthArc - 1, nWidthArc - 1, 90, 90);
                    path.CloseFigure();
                    gpr.DrawPath(myPen, path);
                }
                finally
                {
                    if (path != null)
                    {
                        // The path is disposed even when drawing throws.
                        path.Dispose();
                    }
                }
            }
            else
            {
                gpr.DrawRectangle(myPen, bounds);
            }
        }//End DrawMarks(PaintEventArgs e, EditorView view, Rectangle bounds, int displayLineIndex, TextRange textRange)

		/// <summary>
		/// ???? ???????? ??????? ?????? ??? ??????? ??????????.
		/// </summary>
		public override bool HasFontChange
		{
			// False tells the editor that the font of the marked text is left as it is.
			get
			{
				return false;
			}
		}
	}
}
