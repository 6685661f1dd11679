// Stand-in for DevExpress: the grid control. It holds a data source, the views (the main view is
// shown in a WinForms DataGridView that fills the control), the master-detail level tree (the
// detail rows of the main view's focused row in a second DataGridView below) and the
// repository items of its cells. Mouse and key events of the cells are raised as the control's own.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : UserControl, ISupportInitialize, XtraPrinting.IPrintable
    {
        public const int InvalidRowHandle = int.MinValue;
        public const int NewItemRowHandle = int.MinValue + 1;
        public const int AutoFilterRowHandle = int.MinValue + 2;

        object dataSource;
        string dataMember = "";
        BaseView mainView, focusedView;
        GridDataGridView detailGrid;
        ColumnView detailView;
        int initializing;

        public GridControl()
        {
            Grid = new GridDataGridView(this);
            Controls.Add(Grid);
            ViewCollection = new ViewRepositoryCollection(this);
            LevelTree = new GridLevelNode();
            LookAndFeel = new UserLookAndFeel(this);
            Grid.MouseDown += (s, e) => OnMouseDown(e);
            Grid.CellMouseDown += (s, e) => DragController.DragObject = e.RowIndex < 0 && e.ColumnIndex >= 0 ? Grid.Columns[e.ColumnIndex].Tag : null;
            Grid.MouseUp += (s, e) => DragController.CancelDrag();
            Grid.MouseUp += (s, e) => OnMouseUp(e);
            Grid.MouseMove += (s, e) => OnMouseMove(e);
            Grid.MouseWheel += (s, e) => OnMouseWheel(e);
            Grid.MouseClick += (s, e) => OnMouseClick(e);
            Grid.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
            Grid.Click += (s, e) => OnClick(e);
            Grid.DoubleClick += (s, e) => OnDoubleClick(e);
            Grid.MouseEnter += (s, e) => OnMouseEnter(e);
            Grid.MouseLeave += (s, e) => OnMouseLeave(e);
            Grid.KeyDown += (s, e) => OnKeyDown(e);
            Grid.KeyUp += (s, e) => OnKeyUp(e);
            Grid.KeyPress += (s, e) => OnKeyPress(e);
            Grid.GotFocus += (s, e) => OnGotFocus(e);
            Grid.LostFocus += (s, e) => OnLostFocus(e);
        }

        internal GridDataGridView Grid { get; }

        /// <summary>Shows a detail view with its rows below the main view; a null view hides it.</summary>
        internal void ShowDetail(ColumnView view, System.Collections.IList rows)
        {
            if (view == null) { if (detailGrid != null) detailGrid.Visible = false; return; }
            if (detailGrid == null)
            {
                detailGrid = new GridDataGridView(this) { Dock = DockStyle.Bottom, Height = Height / 2 };
                Controls.Add(detailGrid);
            }
            if (detailView != view)
            {
                detailView?.Detach();
                detailView = view;
                view.Attach(detailGrid);
            }
            view.SetDataSource(rows, "");
            detailGrid.Visible = true;
        }
        /// <summary>The column header the mouse pressed, while it is held.</summary>
        internal Dragging.DragController DragController { get; } = new Dragging.DragController();

        public object DataSource
        {
            get => dataSource;
            set
            {
                if (dataSource == value) return;
                dataSource = value;
                OnDataSourceChanged();
            }
        }
        public string DataMember { get => dataMember; set { dataMember = value ?? ""; OnDataSourceChanged(); } }

        public BaseView MainView
        {
            get { if (mainView == null && initializing == 0) MainView = CreateDefaultView(); return mainView; }
            set
            {
                if (value == mainView) return;
                (mainView as ColumnView)?.Detach();
                mainView = value;
                if (mainView == null) return;
                if (!ViewCollection.Contains(mainView)) ViewCollection.Add(mainView);
                mainView.SetGridControl(this);
                LevelTree.LevelTemplate = mainView;
                if (mainView is ColumnView cv) { cv.SetDataSource(dataSource, dataMember); cv.Attach(Grid); }
            }
        }
        public BaseView DefaultView => MainView;
        public BaseView FocusedView { get => focusedView ?? MainView; set => focusedView = value; }
        public ViewRepositoryCollection ViewCollection { get; }
        public BaseView[] Views { get { var a = new BaseView[ViewCollection.Count]; ViewCollection.CopyTo(a, 0); return a; } }
        public GridLevelNode LevelTree { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public PersistentRepository ExternalRepository { get; set; }
        /// <summary>
        /// This flag is only stored, and no navigator is ever added to the control here, while
        /// DevExpress shows its navigator at the bottom of the grid when the flag is true.
        /// </summary>
        public bool UseEmbeddedNavigator { get; set; }
        public GridControlNavigator EmbeddedNavigator { get; } = new GridControlNavigator();
        public UserLookAndFeel LookAndFeel { get; }
        public ToolTipController ToolTipController { get; set; }
        public object MenuManager { get; set; }
        public bool UseDisabledStatePainter { get; set; } = true;
        public bool ShowOnlyPredefinedDetails { get; set; }
        /// <summary>
        /// This is always true in this stub, while DevExpress gives true only when its printing
        /// library can be loaded.
        /// </summary>
        public bool IsPrintingAvailable => true;

        public event EventHandler DataSourceChanged;
        public event KeyEventHandler ProcessGridKey;

        protected virtual BaseView CreateDefaultView() => new GridView();

        internal void OnProcessGridKey(KeyEventArgs e) => ProcessGridKey?.Invoke(this, e);

        void OnDataSourceChanged()
        {
            if (mainView is ColumnView cv) cv.SetDataSource(dataSource, dataMember);
            else if (mainView == null && initializing == 0) MainView = CreateDefaultView();
            DataSourceChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RefreshDataSource() { (MainView as ColumnView)?.RefreshData(); }
        public void ForceInitialize() { var v = MainView; }
        public void BeginUpdate() { MainView?.BeginUpdate(); }
        public void EndUpdate() { MainView?.EndUpdate(); }
        /// <summary>
        /// This gives the main view for every point inside the control, even over the detail grid,
        /// while DevExpress gives the view, detail or main, that lies under the point.
        /// </summary>
        public BaseView GetViewAt(Point pt) => ClientRectangle.Contains(pt) ? MainView : null;

        public void BeginInit() { initializing++; }
        public void EndInit()
        {
            if (initializing > 0 && --initializing == 0 && mainView == null) MainView = CreateDefaultView();
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            Grid.ContextMenuStrip = ContextMenuStrip;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) (mainView as ColumnView)?.Detach();
            base.Dispose(disposing);
        }
    }
}
