// Stand-in for DevExpress: the common part of a grid control's views: its grid control, name,
// caption, update lock, appearances and the mouse and key events of its cells.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        int lockUpdate;

        public GridControl GridControl
        {
            get => gridControl;
            set { if (value != null && !value.ViewCollection.Contains(this)) value.ViewCollection.Add(this); gridControl = value; }
        }
        GridControl gridControl;
        public string Name { get; set; } = "";
        public string ViewCaption { get; set; } = "";
        public object Tag { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public bool IsLoading { get; private set; }
        public bool IsLockUpdate => lockUpdate > 0;
        BaseAppearanceCollection appearance;
        public BaseAppearanceCollection Appearance => appearance ?? (appearance = CreateAppearance());
        protected virtual BaseAppearanceCollection CreateAppearance() => new BaseAppearanceCollection();
        public BaseView ParentView { get; internal set; }
        public bool IsDetailView => ParentView != null;
        public bool IsFocusedView => GridControl != null && GridControl.FocusedView == this;
        public virtual bool IsEditing => false;
        public virtual int RowCount => 0;
        public virtual XtraEditors.BaseEdit ActiveEditor => null;

        public virtual void PopulateColumns() { }
        public virtual object GetRow(int rowHandle) => null;
        public virtual void HideEditor() { }
        public virtual void SetFocusedRowCellValue(string fieldName, object value) { }
        /// <summary>
        /// This body is empty, so nothing reaches the clipboard, while DevExpress copies the
        /// selected rows as text.
        /// </summary>
        public virtual void CopyToClipboard() { }
        /// <summary>
        /// These export bodies are empty and write no file, while DevExpress writes the view's data
        /// to the named file in the chosen format.
        /// </summary>
        public virtual void ExportToXls(string fileName) { }
        public virtual void ExportToText(string fileName) { }
        public virtual void ExportToHtml(string fileName) { }
        /// <summary>Copies another view's settings (and columns, for column views) into this one.</summary>
        public virtual void Assign(BaseView view, bool copyEvents) { if (view == null) return; Name = view.Name; ViewCaption = view.ViewCaption; Appearance.Assign(view.Appearance); }
        /// <summary>What lies under a point of the grid control; the views return their own hit info.</summary>
        public object CalcHitInfo(System.Drawing.Point pt) => CalcHitInfoCore(pt);
        protected virtual object CalcHitInfoCore(System.Drawing.Point pt) => null;

        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        public event MouseEventHandler MouseWheel;
        public event EventHandler MouseEnter;
        public event EventHandler MouseLeave;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event KeyPressEventHandler KeyPress;
        public event EventHandler GotFocus;
        public event EventHandler LostFocus;
        public event EventHandler Layout;
        public event EventHandler DataSourceChanged;

        internal void SetGridControl(GridControl grid) { gridControl = grid; }

        public virtual string GetViewCaption() => ViewCaption;
        public Export.BaseExportLink CreateExportLink(XtraExport.IExportProvider provider) => new Export.BaseExportLink(this as ColumnView, provider);

        public virtual void BeginUpdate() { lockUpdate++; }
        public virtual void EndUpdate() { if (lockUpdate > 0 && --lockUpdate == 0) LayoutChanged(); }
        public void CancelUpdate() { if (lockUpdate > 0) lockUpdate--; }
        public virtual void LayoutChanged() { }
        public virtual void RefreshData() { }
        public void Invalidate() { GridControl?.Invalidate(true); }
        public bool Focus() { if (GridControl == null) return false; GridControl.FocusedView = this; return GridControl.Focus(); }

        public void BeginInit() { IsLoading = true; BeginUpdate(); }
        public void EndInit() { IsLoading = false; OnEndInit(); EndUpdate(); }
        protected virtual void OnEndInit() { }

        /// <summary>
        /// This body is empty, so SaveLayoutToXml creates an empty file unless a derived view
        /// overrides it, while DevExpress writes the view's layout as XML.
        /// </summary>
        public virtual void SaveLayoutToStream(Stream stream) { }
        public virtual void RestoreLayoutFromStream(Stream stream) { }
        public void SaveLayoutToXml(string path) { using (var s = File.Create(path)) SaveLayoutToStream(s); }
        public void RestoreLayoutFromXml(string path) { if (File.Exists(path)) using (var s = File.OpenRead(path)) RestoreLayoutFromStream(s); }

        protected internal virtual void RaiseClick(EventArgs e) => Click?.Invoke(this, e);
        protected internal virtual void RaiseDoubleClick(EventArgs e) => DoubleClick?.Invoke(this, e);
        protected internal virtual void RaiseMouseDown(MouseEventArgs e) => MouseDown?.Invoke(this, e);
        protected internal virtual void RaiseMouseUp(MouseEventArgs e) => MouseUp?.Invoke(this, e);
        protected internal virtual void RaiseMouseMove(MouseEventArgs e) => MouseMove?.Invoke(this, e);
        protected internal virtual void RaiseMouseWheel(MouseEventArgs e) => MouseWheel?.Invoke(this, e);
        protected internal virtual void RaiseMouseEnter(EventArgs e) => MouseEnter?.Invoke(this, e);
        protected internal virtual void RaiseMouseLeave(EventArgs e) => MouseLeave?.Invoke(this, e);
        protected internal virtual void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
        protected internal virtual void RaiseKeyUp(KeyEventArgs e) => KeyUp?.Invoke(this, e);
        protected internal virtual void RaiseKeyPress(KeyPressEventArgs e) => KeyPress?.Invoke(this, e);
        protected internal virtual void RaiseGotFocus(EventArgs e) => GotFocus?.Invoke(this, e);
        protected internal virtual void RaiseLostFocus(EventArgs e) => LostFocus?.Invoke(this, e);
        protected void RaiseLayout() => Layout?.Invoke(this, EventArgs.Empty);
        protected void RaiseDataSourceChanged() => DataSourceChanged?.Invoke(this, EventArgs.Empty);
    }
}
