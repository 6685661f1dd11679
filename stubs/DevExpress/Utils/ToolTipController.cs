// Stand-in for DevExpress: shows tool tips for its client controls over a WinForms ToolTip; a client
// names the object under the mouse through GetActiveObjectInfo.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ToolTipController : Component
    {
        static ToolTipController defaultController;
        readonly ToolTip tip = new ToolTip();
        readonly HashSet<Control> clients = new HashSet<Control>();
        object shownObject;

        public ToolTipController() { }
        public ToolTipController(IContainer container) { container?.Add(this); }

        public static ToolTipController DefaultController => defaultController ?? (defaultController = new ToolTipController());

        public bool Active { get => tip.Active; set => tip.Active = value; }
        /// <summary>
        /// ToolTipType, location, style, icon settings, beak, rounding, shadow, AllowHtmlText,
        /// CloseOnClick and Appearance are only stored in this stub. Nothing here reads them when a
        /// tip is shown, apart from passing ToolTipType into BeforeShow. DevExpress applies them to
        /// the tip it draws.
        /// </summary>
        public ToolTipType ToolTipType { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
        public ToolTipStyle ToolTipStyle { get; set; }
        public ToolTipIconSize IconSize { get; set; }
        public ToolTipIconType IconType { get; set; }
        public bool ShowBeak { get; set; }
        public bool Rounded { get; set; }
        public bool ShowShadow { get; set; }
        public bool AllowHtmlText { get; set; }
        public DefaultBoolean CloseOnClick { get; set; }
        public int InitialDelay { get => tip.InitialDelay; set => tip.InitialDelay = value; }
        public int ReshowDelay { get => tip.ReshowDelay; set => tip.ReshowDelay = value; }
        public int AutoPopDelay { get => tip.AutoPopDelay; set => tip.AutoPopDelay = value; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        protected Control ActiveControl { get; private set; }

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;
        public event ToolTipControllerBeforeShowEventHandler BeforeShow;

        public void SetToolTip(Control control, string text) { tip.SetToolTip(control, text); }
        public string GetToolTip(Control control) => tip.GetToolTip(control);
        /// <summary>
        /// Does nothing in this stub, unlike DevExpress, which shows this title above the control's
        /// tip.
        /// </summary>
        public void SetTitle(Control control, string title) { }
        public void SetSuperTip(Control control, SuperToolTip superTip) => tip.SetToolTip(control, superTip?.ToString());

        /// <summary>Makes the controller ask GetActiveObjectInfo for the object under the mouse on this control.</summary>
        public void AddClientControl(Control control)
        {
            if (control == null || !clients.Add(control)) return;
            control.MouseMove += (s, e) => OnClientMouseMove(control, e.Location);
            control.MouseLeave += (s, e) => HideHint();
        }


        void OnClientMouseMove(Control control, Point p)
        {
            if (!Active || GetActiveObjectInfo == null) return;
            ActiveControl = control;
            var e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, null, null, p);
            GetActiveObjectInfo(this, e);
            if (e.Info == null) { HideHint(); return; }
            if (Equals(e.Info.Object, shownObject)) return;
            shownObject = e.Info.Object;
            SubscribeFormEvents();
            // WinForms ToolTip.Show displays the tip at once, so here the tip appears on the first
            // mouse move over a new object without waiting for InitialDelay, unlike DevExpress,
            // which waits that delay.
            Show(control, e.Info.Text ?? e.Info.SuperTip?.ToString(), e.Info.Title, e.Info.Object, new Point(p.X + 12, p.Y + 18));
        }

        void Show(Control control, string text, string title, object obj, Point p)
        {
            var args = new ToolTipControllerShowEventArgs(control, obj, text, title) { ToolTipType = ToolTipType };
            BeforeShow?.Invoke(this, args);
            if (string.IsNullOrEmpty(args.ToolTip)) return;
            tip.ToolTipTitle = args.Title ?? "";
            tip.Show(args.ToolTip, control, p);
        }

        public void ShowHint(string text) => ShowHint(text, Control.MousePosition);
        public void ShowHint(string text, Point screenPoint)
        {
            var control = ActiveControl ?? Form.ActiveForm;
            if (control == null || string.IsNullOrEmpty(text)) return;
            Show(control, text, null, null, control.PointToClient(new Point(screenPoint.X + 12, screenPoint.Y + 18)));
        }
        public void ShowHint(string text, ToolTipLocation location, Point screenPoint) { ToolTipLocation = location; ShowHint(text, screenPoint); }
        public void ShowHint(string text, string title, Control control)
        {
            ActiveControl = control;
            Show(control, text, title, null, new Point(0, control.Height));
        }
        public void ShowHint(string text, string title, Control control, ToolTipLocation location) { ToolTipLocation = location; ShowHint(text, title, control); }
        public void ShowHint(ToolTipControllerShowEventArgs args)
        {
            var control = args.SelectedControl ?? ActiveControl;
            if (control != null) Show(control, args.ToolTip, args.Title, args.SelectedObject, control.PointToClient(Control.MousePosition));
        }

        public void HideHint()
        {
            shownObject = null;
            if (ActiveControl != null && !ActiveControl.IsDisposed) tip.Hide(ActiveControl);
        }

        /// <summary>Watches the active control's form so the tip goes when the form loses focus.</summary>
        protected virtual void SubscribeFormEvents()
        {
            var form = ActiveControl?.FindForm();
            if (form == null) return;
            form.Deactivate -= OnFormDeactivate;
            form.Deactivate += OnFormDeactivate;
        }

        protected void OnFormDeactivate(object sender, EventArgs e) => HideHint();

        protected override void Dispose(bool disposing) { if (disposing) tip.Dispose(); base.Dispose(disposing); }
    }
}
