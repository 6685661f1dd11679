// Stand-in for DevExpress: a button with an arrow that drops down a menu (or a control).
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraEditors
{
    public class DropDownButton : SimpleButton
    {
        readonly Button arrow;

        public DropDownButton()
        {
            // The arrow is a separate child WinForms Button docked at the right, unlike
            // DevExpress, which paints the arrow as part of the button itself.
            arrow = new Button { Text = "▾", Dock = DockStyle.Right, Width = 16, TabStop = false, UseVisualStyleBackColor = true };
            Controls.Add(arrow);
            arrow.Click += (s, e) => OnArrowButtonClick();
        }

        public IDXDropDownControl DropDownControl { get; set; }
        public bool ActAsDropDown { get; set; }
        public bool IsOpened { get; private set; }
        public IDXMenuManager MenuManager { get; set; }

        public event EventHandler ArrowButtonClick;
        public event EventHandler ShowDropDownControl;

        protected override void OnButtonClick()
        {
            if (ActAsDropDown) OnArrowButtonClick(); else base.OnButtonClick();
        }

        protected virtual void OnArrowButtonClick()
        {
            ArrowButtonClick?.Invoke(this, EventArgs.Empty);
            ShowDropDown();
        }

        /// <summary>Shows the drop-down control under the button.</summary>
        public void ShowDropDown()
        {
            if (DropDownControl == null) return;
            ShowDropDownControl?.Invoke(this, EventArgs.Empty);
            IsOpened = true;
            DropDownControl.Show(null, this, new Point(0, Height));
        }

        public void HideDropDown() { DropDownControl?.Hide(); IsOpened = false; }
    }
}
