/*
 * A user control with a thin caption strip above a scrollable canvas that hosts content. It shades
 * the strip to show active or inactive and raises ActiveChanged when a mouse button is pressed
 * inside a child window. PaneCollection listens for that event and sets Activated on every pane,
 * so only one pane shows as active. Text reads and writes the header caption rather than the
 * control's own text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace Quest.JobManagement.UI.Console.PaneHolder 
{
    public class Pane : DevExpress.XtraEditors.XtraUserControl
    {
        private System.Windows.Forms.Panel m_pnlHeader;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel m_pnlCanvas;
        private Quest.JobManagement.UI.Controls.Header header1;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Win32 message numbers. WM_PARENTNOTIFY reaches this control when a child window gets a
        /// button press, which a child would otherwise consume.
        /// </summary>
        private const int WM_SETFOCUS = 0x07;
        private const int WM_PARENTNOTIFY = 0x0210;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        
        private bool m_activated;
        private bool m_headerVisible;

        public Pane()
        {
            InitializeComponent();
            m_headerVisible = true;
        }

        [Category("Pane")]
        public bool Activated
        {
            get { return m_activated; }
            // Only repaints the strip and does not raise ActiveChanged, so PaneCollection can set
            // it on every pane without looping back into its own handler.
            set
            {
                m_activated = value;
                if (m_activated)
                    Activate();
                else
                    Deactivate();
            }
        }

        public override string Text
        {
            get
            {
                return header1.Caption;
            }
            set
            {
                header1.Caption = value;
            }
        }

        [Category("Pane")]
        public bool HeaderVisible
        {
            get { return m_headerVisible; }
            set
            {
                m_headerVisible = value;
                // With the header hidden, the canvas's Fill docking takes over the freed space.
                m_pnlHeader.Visible = value;
            }
        }
        /// <summary>
        /// Content for the pane is placed in this auto-scrolling panel, not added to the pane
        /// directly.
        /// </summary>
        public Control Canvas
        {
            get { return m_pnlCanvas; }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Activate()
        {
            // Uses the system active-caption color so the highlight follows the Windows theme.
            panel2.BackColor = Color.FromKnownColor(KnownColor.ActiveCaption);
        }

        private void Deactivate()
        {
            panel2.BackColor = Color.FromKnownColor(KnownColor.Control);
        }

        // This function examines each windows message, if the message is WM_PARENTNOTIFY
        // for a left or right mouse button press then report the activation.  Next, pass
        // the message on the the application's default window procedure.
        protected override void WndProc(ref Message m)
        {
            // Only mouse-down notifications from children raise ActiveChanged, and every message,
            // handled or not, still goes on to base.WndProc.
            int wParam;
            switch (m.Msg)
            {
                case WM_PARENTNOTIFY:
                    wParam = m.WParam.ToInt32();
                    if (wParam == WM_LBUTTONDOWN || wParam == WM_RBUTTONDOWN)
                    {
                        OnActiveChanged();
                    }
                    break;
            }

            base.WndProc(ref m);
        }        
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_pnlHeader = new System.Windows.Forms.Panel();
            panel2 = new System.Windows.Forms.Panel();
            m_pnlCanvas = new System.Windows.Forms.Panel();
            header1 = new Quest.JobManagement.UI.Controls.Header();
            m_pnlHeader.SuspendLayout();
            panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlHeader
            // 
            m_pnlHeader.Controls.Add(panel2);
            m_pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            m_pnlHeader.Location = new System.Drawing.Point(0, 0);
            m_pnlHeader.Name = "m_pnlHeader";
            m_pnlHeader.Size = new System.Drawing.Size(232, 17);
            m_pnlHeader.TabIndex = 1;
            // 
            // panel2
            // 
            panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            panel2.BackColor = System.Drawing.SystemColors.Control;
            panel2.Controls.Add(header1);
            panel2.Location = new System.Drawing.Point(1, 1);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(230, 13);
            panel2.TabIndex = 1;
            // 
            // m_pnlCanvas
            // 
            m_pnlCanvas.AutoScroll = true;
            m_pnlCanvas.BackColor = System.Drawing.SystemColors.Window;
            m_pnlCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            m_pnlCanvas.ForeColor = System.Drawing.Color.White;
            m_pnlCanvas.Location = new System.Drawing.Point(0, 17);
            m_pnlCanvas.Name = "m_pnlCanvas";
            m_pnlCanvas.Size = new System.Drawing.Size(232, 199);
            m_pnlCanvas.TabIndex = 2;
            // 
            // header1
            // 
            header1.Caption = "Pane";
            header1.CaptionLocation = new System.Drawing.Point(0, 0);
            header1.Dock = System.Windows.Forms.DockStyle.Fill;
            header1.Location = new System.Drawing.Point(0, 0);
            header1.Name = "header1";
            header1.Size = new System.Drawing.Size(230, 13);
            header1.TabIndex = 1;
            // 
            // Pane
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(m_pnlCanvas);
            this.Controls.Add(m_pnlHeader);
            this.Name = "Pane";
            this.Size = new System.Drawing.Size(232, 216);
            m_pnlHeader.ResumeLayout(false);
            panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Events

        /// <summary>
        /// Backing delegate for ActiveChanged, exposed through explicit add and remove accessors.
        /// </summary>
        private ActiveEventHandler ac;

        /// <summary>
        /// Raises ActiveChanged with a new, empty ActiveEventArgs; nothing happens when no handler
        /// is attached.
        /// </summary>
        protected void OnActiveChanged()
        {
            if(ac != null)
                ac(this, new ActiveEventArgs());
        }

        public event ActiveEventHandler ActiveChanged
        {
            add
            {
                ac += value;
            }
            remove
            {
                ac -= value;
            }
        }

        #endregion

        /// <summary>
        /// Raises the same ActiveChanged event as the mouse-down path in WndProc.
        /// </summary>
        private void Control_Click(object sender, EventArgs e)
        {
            OnActiveChanged();
        }
    }
}
