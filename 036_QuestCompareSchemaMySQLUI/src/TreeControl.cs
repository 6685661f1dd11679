namespace Quest.Compare.Schema.MySQL.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Quest.Compare.General.SysInterfaces;
    using Quest.Compare.General.UI;

    /// <summary>
    /// This control derived from v9 TreeControl, this is the control
    /// where a TreeView control is encapsulated the implement the check
    /// and uncheck of all items
    /// </summary>
    public class TreeControl : UCBaseDC, ISupportInitialize, ICNSInstantiated
    {
        #region >> Variables <<
        private object m_oEnvironment;
        private SyncTreeView stvControl;
        private IContainer components;
        #endregion

        #region >> Base <<
        /// <summary>
        /// Create the Tree in the management of the scripts and also create
        /// the Check/UnCheckAll button management
        /// </summary>
        public TreeControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Check all checkboxes (that are no permissions)
        /// </summary>
        public void CheckAll()
        {
            // CheckLock is raised for the whole loop and lowered in the finally block, so an
            // exception from SetChecked cannot leave the tree locked.
            this.Tree.CheckLock++;
            try
            {
                // Only top-level nodes are visited here; child nodes are changed only if
                // SetChecked passes the state down itself.
                foreach (SyncTreeNode node in this.Tree.Nodes)
                {
                    CheckStateAdv state = this.Tree.GetChecked(node);
                    // Nodes already CheckedAndLock are skipped to avoid a redundant set, and
                    // CheckedUsePermission nodes are left as they are so permission-marked entries
                    // keep their state.
                    if (state != CheckStateAdv.CheckedAndLock && state != CheckStateAdv.CheckedUsePermission)
                    {
                        this.Tree.SetChecked(node, CheckStateAdv.CheckedAndLock);
                    }
                }
            }
            finally
            {
                this.Tree.CheckLock--;
            }
        }

        /// <summary>
        /// Uncheck all checkboxes (that are no permissions)
        /// </summary>
        public void UncheckAll()
        {
            this.Tree.CheckLock++;
            try
            {
                foreach (SyncTreeNode node in this.Tree.Nodes)
                {
                    CheckStateAdv state = this.Tree.GetChecked(node);
                    // Nodes already UnChecked are skipped, and CheckedUsePermission nodes are
                    // never cleared by this bulk action.
                    if (state != CheckStateAdv.UnChecked && state != CheckStateAdv.CheckedUsePermission)
                    {
                        this.Tree.SetChecked(node, CheckStateAdv.UnChecked);
                    }
                }
            }
            finally
            {
                this.Tree.CheckLock--;
            }
        }

        /// <summary>
        /// Clean Resources
        /// </summary>
        /// <param name="disposing">Do it</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is only created by the designer, so it may be null here.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Inicialzar Componentes
        /// </summary>
        private void InitializeComponent()
        {
            this.stvControl = new SyncTreeView();
            this.SuspendLayout();
            ((ISupportInitialize)(this.stvControl)).BeginInit();
            this.stvControl.AssemblyLevel = 2;
            this.stvControl.Callback = null;
            this.stvControl.CheckBoxImages = null;
            this.stvControl.CheckLock = 0;
            this.stvControl.Dock = DockStyle.Fill;
            this.stvControl.Icons = null;
            this.stvControl.ImageIndex = -1;
            this.stvControl.Location = new Point(0, 0);
            this.stvControl.Name = "stvControl";
            this.stvControl.RecollectImageDelegate = null;
            this.stvControl.SelectedImageIndex = -1;
            this.stvControl.Size = new Size(0x108, 0x120);
            this.stvControl.TabIndex = 0;
            base.Controls.Add(this.stvControl);
            base.Name = "TreeControl";
            base.Size = new Size(0x108, 0x120);
            ((ISupportInitialize)(this.stvControl)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Post initializate components after a control draw
        /// </summary>
        public void PostInitializeComponent()
        {
            this.stvControl.PostInitializeComponent();
        }

        /// <summary>
        /// Begin Initialization
        /// </summary>
        public virtual void BeginInit()
        {
        }

        /// <summary>
        /// End Initialization
        /// </summary>
        public virtual void EndInit()
        {
        }
        #endregion

        #region >> Public Methods <<
        /// <summary>
        /// Get the Instance of the Environment
        /// </summary>
        /// <returns>Environment</returns>
        public object GetInstance()
        {
            // Returns whatever SetInstance last stored, or null if it was never called.
            return this.m_oEnvironment;
        }

        /// <summary>
        /// Set the Instance for the Environment
        /// </summary>
        /// <param name="oEnvironment">Environment</param>
        public void SetInstance(object oEnvironment)
        {
            // The reference is stored as is, with no type check and no null check.
            this.m_oEnvironment = oEnvironment;
        }
        #endregion

        #region >> Properties <<
        /// <summary>
        /// Return the TreeControl TreeView component
        /// </summary>
        public SyncTreeView Tree
        {
            get
            {
                // Gives direct access to the inner tree, so callers can change nodes and CheckLock
                // without going through CheckAll or UncheckAll.
                return this.stvControl;
            }
        }
        #endregion
    }
}
