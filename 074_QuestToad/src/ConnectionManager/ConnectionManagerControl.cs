/*
 * A tool-window control that hosts one ConnectionControl and presents it to the host as an
 * IEditControl and an IEditControlOpen. Every state query, command and the StatusChanged event is
 * forwarded unchanged to the child, so the host's menus and toolbars reflect whatever the child
 * reports. The constructor builds the child in InitializeComponent and then, outside design mode,
 * hides the detail columns, the column headers and the column-selection item, and clears the
 * selection.
 */
using System;
using System.Data;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;
using Quest.Toad.Settings;
using DevExpress.XtraBars;
using System.Drawing;

namespace Quest.Toad.ConnectionManager
{
    /// <summary>
    /// Provides an mechanism for Editing connection information
    /// </summary>
    public sealed class ConnectionManagerControl : ToolWinControl, IEditControl, IEditControlOpen
    {
        /// <summary>
        /// Disposed only when non-null; the check in Dispose covers the case where it was never
        /// assigned.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The single child control that does the real work; it must exist before any interface
        /// member is called.
        /// </summary>
        private ConnectionControl connectionControl1;

        /// <summary>
        /// Constructor for a ConnectionManagerControl.
        /// </summary>
        public ConnectionManagerControl()
        {
            // Must come first, because it creates connectionControl1; touching its columns before
            // this would throw a NullReferenceException.
            InitializeComponent();
            // In the designer the child keeps its default layout, so all columns stay visible
            // there.
            if (!Global.InDesignMode)
            {
                // In a DevExpress tree list a VisibleIndex of -1 hides the column, so the tree
                // shows only the columns not listed here.
                this.connectionControl1.autoConnectColumn.VisibleIndex = -1;
                this.connectionControl1.canAutoConnectColumn.VisibleIndex = -1;
                this.connectionControl1.databaseColumn.VisibleIndex = -1;
                this.connectionControl1.hostColumn.VisibleIndex = -1;
                this.connectionControl1.osAuthenticationColumn.VisibleIndex = -1;
                this.connectionControl1.savePasswordColumn.VisibleIndex = -1;
                this.connectionControl1.userColumn.VisibleIndex = -1;
                this.connectionControl1.usesPasswordColumn.VisibleIndex = -1;
                // Also hides the header row, because with the detail columns gone there is little
                // for headers to label.
                this.connectionControl1.ConnectionTree.OptionsView.ShowColumns = false;
                // Hides the column-selection item so the user cannot bring back the columns hidden
                // above.
                this.connectionControl1.SelectColumnsVisibility = BarItemVisibility.Never;
                // Passing null starts the tree with no node selected.
                this.connectionControl1.SelectTreeNode(null);
            }
        }

        /// <summary>
        /// Cleans up any resources to being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, as on the finalizer path, the managed components are left
            // alone.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Always reached, so the base class releases its own resources whether or not
            // components existed.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Property values are read from the resource file under keys such as
        /// "connectionControl1.Size" and "$this.Size"; GetObject returns null for a missing key,
        /// and unboxing that null to bool, Size or an enum throws.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConnectionManagerControl));
            this.connectionControl1 = new Quest.Toad.ConnectionManager.ConnectionControl();
            this.SuspendLayout();
            // 
            // connectionControl1
            // 
            this.connectionControl1.AccessibleDescription = resources.GetString("connectionControl1.AccessibleDescription");
            this.connectionControl1.AccessibleName = resources.GetString("connectionControl1.AccessibleName");
            this.connectionControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("connectionControl1.Anchor")));
            this.connectionControl1.AutoScroll = ((bool)(resources.GetObject("connectionControl1.AutoScroll")));
            this.connectionControl1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("connectionControl1.AutoScrollMargin")));
            this.connectionControl1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("connectionControl1.AutoScrollMinSize")));
            this.connectionControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("connectionControl1.BackgroundImage")));
            this.connectionControl1.Connection = null;
            this.connectionControl1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("connectionControl1.Dock")));
            this.connectionControl1.Enabled = ((bool)(resources.GetObject("connectionControl1.Enabled")));
            this.connectionControl1.Font = ((System.Drawing.Font)(resources.GetObject("connectionControl1.Font")));
            this.helpTopicProvider.SetHelpFile(this.connectionControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.connectionControl1, "");
            this.connectionControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("connectionControl1.ImeMode")));
            this.connectionControl1.Location = ((System.Drawing.Point)(resources.GetObject("connectionControl1.Location")));
            this.connectionControl1.Name = "connectionControl1";
            this.connectionControl1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("connectionControl1.RightToLeft")));
            this.connectionControl1.Size = ((System.Drawing.Size)(resources.GetObject("connectionControl1.Size")));
            this.connectionControl1.TabIndex = ((int)(resources.GetObject("connectionControl1.TabIndex")));
            this.connectionControl1.Visible = ((bool)(resources.GetObject("connectionControl1.Visible")));
            // 
            // ConnectionManagerControl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.connectionControl1);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, @"Connection_Manager\Connection_Manager.htm");
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "ConnectionManagerControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Explicit interface members are reachable only through an IEditControl reference, and
        /// each one simply returns or calls the matching member of connectionControl1.
        /// </summary>
        bool IEditControl.CanCut
        {
            get
            {
                return this.connectionControl1.CanCut;
            }
        }

        bool IEditControl.CanCopy
        {
            get
            {
                return this.connectionControl1.CanCopy;
            }
        }

        bool IEditControl.CanPaste
        {
            get
            {
                return this.connectionControl1.CanPaste;
            }
        }

        bool IEditControl.CanDelete
        {
            get
            {
                return this.connectionControl1.CanDelete;
            }
        }

        bool IEditControl.CanSaveFile
        {
            get
            {
                return this.connectionControl1.CanSaveFile;
            }
        }

        bool IEditControl.CanSaveFileAs
        {
            get
            {
                return this.connectionControl1.CanSaveFileAs;
            }
        }

        bool IEditControl.CanClose
        {
            get
            {
                return this.connectionControl1.CanClose;
            }
        }

        bool IEditControl.CanUndo
        {
            get
            {
                return this.connectionControl1.CanUndo;
            }
        }

        bool IEditControl.CanRedo
        {
            get
            {
                return this.connectionControl1.CanRedo;
            }
        }

        bool IEditControl.CanFind
        {
            get
            {
                return this.connectionControl1.CanFind;
            }
        }

        bool IEditControl.CanRefresh
        {
            get
            {
                return this.connectionControl1.CanRefresh;
            }
        }

        bool IEditControl.CanSelectAll
        {
            get
            {
                return this.connectionControl1.CanSelectAll;
            }
        }

        bool IEditControl.CanPrint
        {
            get
            {
                return this.connectionControl1.CanPrint;
            }
        }

        /// <summary>
        /// Returns true if a rename operation can be performed at the current context.
        /// </summary>
        public bool CanRename
        {
            get
            {
                // Unlike most members here, this is public, so it can be queried directly on this
                // type as well.
                return this.connectionControl1.CanRename;
            }
        }

        bool IEditControl.IsModified
        {
            get
            {
                return this.connectionControl1.IsModified;
            }
        }

        bool IEditControl.Passthrough
        {
            get
            {
                return this.connectionControl1.Passthrough;
            }
        }

        string IEditControl.FilterForSave
        {
            get
            {
                return this.connectionControl1.FilterForSave;
            }
        }

        string IEditControl.FileName
        {
            get
            {
                return this.connectionControl1.FileName;
            }
        }

        void IEditControl.UpdateStatus()
        {
            this.connectionControl1.UpdateStatus();
        }

        void IEditControl.DoCut()
        {
            this.connectionControl1.DoCut();
        }

        void IEditControl.DoCopy()
        {
            this.connectionControl1.DoCopy();
        }

        void IEditControl.DoPaste()
        {
            this.connectionControl1.DoPaste();
        }

        void IEditControl.DoDelete()
        {
            this.connectionControl1.DoDelete();
        }

        /// <summary>
        /// Performs a rename operation at the current context
        /// </summary>
        public void DoRename()
        {
            this.connectionControl1.DoRename();
        }

        /// <summary>
        /// Implements IEditControlOpen; the path goes to the child as given.
        /// </summary>
        void IEditControlOpen.DoFileOpen(string file)
        {
            this.connectionControl1.DoFileOpen(file);
        }

        void IEditControl.DoFileSave(string file)
        {
            this.connectionControl1.DoFileSave(file);
        }

        void IEditControl.DoFileSaveAs(string file)
        {
            this.connectionControl1.DoFileSaveAs(file);
        }

        void IEditControl.DoUndo()
        {
            this.connectionControl1.DoUndo();
        }

        void IEditControl.DoRedo()
        {
            this.connectionControl1.DoRedo();
        }

        void IEditControl.DoFind()
        {
            this.connectionControl1.DoFind();
        }

        void IEditControl.DoFindNext()
        {
            this.connectionControl1.DoFindNext();
        }

        void IEditControl.DoRefresh()
        {
            this.connectionControl1.DoRefresh();
        }

        void IEditControl.DoSelectAll()
        {
            this.connectionControl1.DoSelectAll();
        }

        /// <summary>
        /// The prompt flag passes through unchanged, so the child decides whether to show a print
        /// dialog.
        /// </summary>
        void IEditControl.DoPrint(bool prompt)
        {
            this.connectionControl1.DoPrint(prompt);
        }

        void IEditControl.DoPrintPreview()
        {
            this.connectionControl1.DoPrintPreview();
        }

        PrintDocument IEditControl.GetPrintDocument()
        {
            return this.connectionControl1.GetPrintDocument();
        }

        /// <summary>
        /// Handlers are attached to the child, not to this control, so removal must pass the same
        /// delegate that was added.
        /// </summary>
        event EventHandler IEditControl.StatusChanged
        {
            add
            {
                this.connectionControl1.StatusChanged += value;
            }
            remove
            {
                this.connectionControl1.StatusChanged -= value;
            }
        }
    }
}
