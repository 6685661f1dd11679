// Stand-in for DevExpress: a button editor whose combo button (or Alt+Down, F4) drops down a window that
// the kind of editor fills; closing it with a choice sets the value (QueryPopUp, Popup, CloseUp, Closed).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class PopupBaseEdit : ButtonEdit
    {
        ToolStripDropDown dropDown;
        Control popupControl;
        bool accepting;

        public PopupBaseEdit()
        {
            TextBox.Click += (s, e) => { if (Properties.TextEditStyle != TextEditStyles.Standard || Properties.ShowDropDown == ShowDropDown.SingleClick && TextBox.ReadOnly) ShowPopup(); };
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPopupBase();
        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;

        public bool IsPopupOpen => dropDown != null && dropDown.Visible;

        public event CancelEventHandler QueryPopUp { add => Properties.QueryPopUp += value; remove => Properties.QueryPopUp -= value; }
        public event EventHandler Popup { add => Properties.Popup += value; remove => Properties.Popup -= value; }
        public event CancelEventHandler QueryCloseUp { add => Properties.QueryCloseUp += value; remove => Properties.QueryCloseUp -= value; }
        public event CloseUpEventHandler CloseUp { add => Properties.CloseUp += value; remove => Properties.CloseUp -= value; }
        public event ClosedEventHandler Closed { add => Properties.Closed += value; remove => Properties.Closed -= value; }

        /// <summary>The control the drop-down shows; null when the editor has none.</summary>
        protected virtual Control CreatePopupControl() => null;
        /// <summary>Puts the current value into the drop-down before it shows.</summary>
        protected virtual void OnPopupShowing(Control popup) { }
        /// <summary>The value chosen in the drop-down.</summary>
        protected virtual object GetPopupValue(Control popup) => EditValue;

        protected override void OnClickButton(EditorButton button)
        {
            base.OnClickButton(button);
            if (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown || button.Index == Properties.ActionButtonIndex && button.Kind != ButtonPredefines.Glyph && button.Kind != ButtonPredefines.Ellipsis)
            {
                if (IsPopupOpen) ClosePopup(); else ShowPopup();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.F4 || e.Alt && e.KeyCode == Keys.Down) && !IsPopupOpen) { e.Handled = true; ShowPopup(); return; }
            if (IsPopupOpen && e.KeyCode == Keys.Escape) { e.Handled = true; CancelPopup(); return; }
            base.OnKeyDown(e);
        }

        public virtual void ShowPopup()
        {
            if (Properties.ReadOnly || !Enabled || IsPopupOpen) return;
            var q = new CancelEventArgs();
            Properties.Raise(nameof(QueryPopUp), this, q);
            if (q.Cancel) return;
            if (popupControl == null || popupControl.IsDisposed) popupControl = CreatePopupControl();
            if (popupControl == null) return;
            OnPopupShowing(popupControl);
            if (dropDown == null)
            {
                dropDown = new ToolStripDropDown { AutoClose = true, Padding = Padding.Empty };
                dropDown.Closed += (s, e) => OnDropDownClosed(e.CloseReason);
            }
            ClearDropDown();
            var size = Properties.PopupFormSize.IsEmpty ? new Size(Math.Max(Width, popupControl.Width), popupControl.Height) : Properties.PopupFormSize;
            if (Properties.PropertyStore["ComboPopupSize"] is Size stored) size = stored;
            popupControl.Size = size;
            // A form's panel keeps the place the designer gave it on the form: in the drop-down it starts at the corner.
            popupControl.Location = Point.Empty;
            // At the top left: Mono's hosts of earlier openings still move the control to their middle when it resizes.
            dropDown.Items.Add(new ToolStripControlHost(popupControl) { AutoSize = false, Size = size, Margin = Padding.Empty, Padding = Padding.Empty, ControlAlign = ContentAlignment.TopLeft });
            dropDown.Show(this, new Point(0, Height));
            popupControl.Focus();
            Properties.Raise(nameof(Popup), this, EventArgs.Empty);
        }

        /// <summary>
        /// Empties the drop-down. Mono's control host, finalized, disposes the control it held (on the finalizer
        /// thread, where that threw as a test domain unloaded): a host let go leaves its control to the owner.
        /// </summary>
        void ClearDropDown()
        {
            foreach (ToolStripItem host in dropDown.Items) GC.SuppressFinalize(host);
            dropDown.Items.Clear();
        }

        /// <summary>Closes the drop-down taking its value.</summary>
        public void ClosePopup() { accepting = true; dropDown?.Close(ToolStripDropDownCloseReason.CloseCalled); }
        /// <summary>Closes the drop-down leaving the value as it was.</summary>
        public void CancelPopup() { accepting = false; dropDown?.Close(ToolStripDropDownCloseReason.CloseCalled); }

        void OnDropDownClosed(ToolStripDropDownCloseReason reason)
        {
            bool accept = accepting;
            accepting = false;
            // Mono keeps a closed drop-down with no owner item as its keyboard capture until a click lands outside
            // where it was: the keys typed into a control there went to it. Released here (.NET has no such property).
            typeof(ToolStrip).GetProperty("KeyboardActive", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.SetValue(dropDown, false);
            var e = new CloseUpEventArgs(GetPopupValue(popupControl), accept) { CloseMode = accept ? PopupCloseMode.Normal : PopupCloseMode.Cancel };
            Properties.Raise(nameof(CloseUp), this, e);
            if (e.AcceptValue) SetEditValueFromUser(e.Value, true);
            Properties.Raise(nameof(Closed), this, new ClosedEventArgs(e.CloseMode));
            if (CanFocus) Focus();
        }

        /// <summary>Whether the drop-down's control was made for this editor (else it is the form's, and outlives it).</summary>
        protected virtual bool OwnsPopupControl => true;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // An editor closed with its drop-down open closes the drop-down first, taking its value.
                if (IsPopupOpen) ClosePopup();
                if (!OwnsPopupControl && popupControl != null)
                {
                    if (dropDown != null) ClearDropDown();
                    popupControl.Parent?.Controls.Remove(popupControl);
                    popupControl = null;
                }
                dropDown?.Dispose();
                popupControl?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
