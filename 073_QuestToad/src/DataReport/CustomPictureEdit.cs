/*
 * A DevExpress PictureEdit that uses its own painter, tells its parent about focus through
 * reflection, and keeps left double-clicks and the Return key away from the base handlers. The
 * painter is built lazily on the first read of Painter, using the control's LookAndFeel. Dispose
 * releases it and nulls it, so a later read builds a new one.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Reflection;
using DevExpress.XtraEditors.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace Quest.Toad.DataReport
{
    public class CustomPictureEdit : PictureEdit
    {
        
        private StyleEditPainter painter;
        private bool selected;
        
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        protected override BaseControlPainter Painter
        {
            get
            {
                if (painter == null)
                {
                    painter = new StyleEditPainter(LookAndFeel);
                }
                return painter;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && painter != null)
            {
                painter.Dispose();
                painter = null;
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Looks up a non-public instance method named OnFocusChanged on the parent's runtime
            // type. Any parent that declares one is notified with no arguments, and other parents
            // are skipped.
            MethodInfo mi = (Parent.GetType().GetMethod("OnFocusChanged", BindingFlags.NonPublic | BindingFlags.Instance));
            if (mi != null)
            {
                mi.Invoke(this.Parent, new object[0]);
            }           
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // Other mouse buttons still reach the base double-click handling.
            if (e.Button == MouseButtons.Left)
                CloseContainer();
            else
                base.OnMouseDoubleClick(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                CloseContainer();
            else
                base.OnKeyDown(e);
        }

        private void CloseContainer()
        {
        }

        class StyleEditPainter : PictureEditPainter
        {
            public StyleEditPainter(DevExpress.Skins.ISkinProvider provider)
                : base(provider)
            {
            }


            /// <summary>
            /// Hands the base painter a StyleEditObjectPainter in place of its default object
            /// painter.
            /// </summary>
            public override ObjectPainter GetObjectPainter()
            {
                return new StyleEditObjectPainter();
            }

        }

        class StyleEditObjectPainter : ControlObjectPainter
        {
            public override void DrawObject(ObjectInfoArgs e)
            {
            }        
        }    
 
    }
}
