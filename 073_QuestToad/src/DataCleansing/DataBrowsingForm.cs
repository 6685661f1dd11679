/*
 * Declares the fields and disposal of a document form that combines an output grid, a duplicates
 * grid, an SQL editor panel and a docked rule tool window around a cleansing engine. Dispose
 * releases designer components, cancels a still-running adapter on the output grid, and drops four
 * stored event handlers before base disposal.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Grid;
using Quest.Toad.Processing;
using Quest.Toad.Controls;
using ActiproSoftware.UIStudio.Dock;
using NJFLib.Controls;
using DevExpress.XtraEditors;

namespace Quest.Toad.DataCleansing
{
    public partial class DataBrowsingForm : ActionDocument, ToadGridControl.ILoadData, IBackgroundTask, IHasConnection
    {
        private System.ComponentModel.IContainer components;
        private SplitContainerControl splitContainerControl1;
        private CleansingGridControl outputGrid;
        private Panel panelduplicates;
        private CleansingGridControl duplicatesGrid;
        private Panel panelEditor;
        private Quest.Toad.Editor.EditorControl editorControl;
        private CleansingEngine engine;
        private bool headerIconClicked;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private bool doNotRefreshSchema;
        private bool isOpening;
        int historyMarker;
        bool inUndoRedo;
        private BackgroundProcess processingRule;
        private bool stopBackground;
        private ToadDataAdapter currentAdapter;
        private bool isPausedForExclusiveReadlock;

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal; the field stays null
            // when the designer created none.
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }

            if (disposing) {
                // Cancellation happens only while the adapter reports itself alive, so an absent
                // or finished load is left alone; the cast assumes the output grid's adapter is a
                // ToadDataAdapter.
                if (outputGrid.Adapter != null && outputGrid.Adapter.IsAlive) {
                    ToadDataAdapter adapter = (ToadDataAdapter)outputGrid.Adapter;
                    adapter.Cancel();
                }
            }

            // These handlers are cleared whether or not disposing is true, so the form stops
            // referencing their delegate targets in both paths.
            et = null;
            eu = null;
            er = null;
            es = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// With ThreadStatic each thread keeps its own copy, which starts out null on every thread.
        /// </summary>
        [ThreadStatic]
        private static Image closeimage;

        [ThreadStatic]
        private static Image image;

        private CleansingAction postReloadAction;
        private System.EventHandler er;
        private System.EventHandler es;
        private System.EventHandler et;
        private System.EventHandler eu;
        private CollapsibleSplitter collapsibleSplitter1;
        private Panel panel2;
        private ToadLabel toadLabel1;
        private SimpleButton simpleButton1;
        private Panel sqlPanel;
        private SimpleButton btnSql;
        private DockManager ruleManager;
        private ToolWindow toolWindow1;
        private ToolWindowContainer toolWindowContainer1;
        private Quest.Toad.TreeList.ToadTreeList toadTreeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private ToadToolTipController toolTip;
        private MarqueeProgressBarControl progressBarControl1;
        private ToadLabel ruleProgressLabel;
    }
}
