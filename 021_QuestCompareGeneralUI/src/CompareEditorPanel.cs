/*
 * Stacks a read-only side-by-side comparison editor above a pair of script editors shown on tabs
 * at the bottom, with a vertical split between them. The constructor runs the designer layout
 * first and then applies the comparison colors and settings. When the control is first created,
 * the panel uses LinkParameters, if set, to give the script editors and the comparison editor one
 * assembly name and syntax language. The StateChanged event passes each subscription on to both
 * script editors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.General.UI
{
	public class CompareEditorPanel : UserControlStyled
	{
		CNSCtlParameters m_cnsctrlparams = null;
        private System.Windows.Forms.ImageList m_imageList;
        private System.Windows.Forms.Panel MainPanel;
		private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.GroupControl groupControlScripts;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
        private DevExpress.XtraTab.XtraTabControl xtraTabControlScripts;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageDirect;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageReverse;
        private UISyntaxEditorWMess uiSyntaxEditorWMessDirect;
        private UISyntaxEditorWMess uiSyntaxEditorWMessReverse;
        protected CompareSyntaxEditor compareSyntaxEditor;
		/// <summary>
		/// Adding or removing a handler passes it on to both script editors, so one handler hears
		/// changes from either side. The panel keeps no delegate of its own.
		/// </summary>
		public event EventHandler StateChanged
		{
			add 
			{
				SyncControl1.StateChanged += value;
				SyncControl2.StateChanged += value;
			}
			remove 
			{
				SyncControl1.StateChanged -= value;
				SyncControl2.StateChanged -= value;
			}
		}

		public CompareEditorPanel()
		{
			InitializeComponent();
			MyInitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}




		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.MainPanel = new System.Windows.Forms.Panel();
            this.compareSyntaxEditor = new CompareSyntaxEditor();
            this.groupControlScripts = new DevExpress.XtraEditors.GroupControl();
            this.xtraTabControlScripts = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageDirect = new DevExpress.XtraTab.XtraTabPage();
            this.uiSyntaxEditorWMessDirect = new UISyntaxEditorWMess();
            this.xtraTabPageReverse = new DevExpress.XtraTab.XtraTabPage();
            this.uiSyntaxEditorWMessReverse = new UISyntaxEditorWMess();
            this.splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.MainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.compareSyntaxEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlScripts)).BeginInit();
            this.groupControlScripts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlScripts)).BeginInit();
            this.xtraTabControlScripts.SuspendLayout();
            this.xtraTabPageDirect.SuspendLayout();
            this.xtraTabPageReverse.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).BeginInit();
            this.splitContainerControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.Controls.Add(this.compareSyntaxEditor);
            this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainPanel.Location = new System.Drawing.Point(0, 0);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(349, 233);
            this.MainPanel.TabIndex = 4;
            // 
            // compareSyntaxEditor
            // 
            this.compareSyntaxEditor.Dock = DockStyle.Fill;
            this.compareSyntaxEditor.HighlightBackColor = System.Drawing.Color.SkyBlue;
            this.compareSyntaxEditor.HighlightForeColor = System.Drawing.Color.Black;
            this.compareSyntaxEditor.HighlightModificationBackColor = System.Drawing.Color.PowderBlue;
            this.compareSyntaxEditor.HighlightModificationForeColor = System.Drawing.Color.Black;
            this.compareSyntaxEditor.LeftHeaderText = "";
            this.compareSyntaxEditor.Location = new System.Drawing.Point(0, 0);
            this.compareSyntaxEditor.Manager = null;
            this.compareSyntaxEditor.Name = "compareSyntaxEditor";
            this.compareSyntaxEditor.RightHeaderText = "";
            this.compareSyntaxEditor.Size = new System.Drawing.Size(349, 233);
            this.compareSyntaxEditor.TabIndex = 0;
            // 
            // groupControlScripts
            // 
            this.groupControlScripts.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.groupControlScripts.CaptionLocation = DevExpress.Utils.Locations.Left;
            this.groupControlScripts.Controls.Add(this.xtraTabControlScripts);
            this.groupControlScripts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControlScripts.Location = new System.Drawing.Point(0, 0);
            this.groupControlScripts.Name = "groupControlScripts";
            this.groupControlScripts.Size = new System.Drawing.Size(349, 218);
            this.groupControlScripts.TabIndex = 5;
            this.groupControlScripts.Text = "groupControlScripts";
            // 
            // xtraTabControlScripts
            // 
            this.xtraTabControlScripts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControlScripts.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
            this.xtraTabControlScripts.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControlScripts.LookAndFeel.UseDefaultLookAndFeel = false;
            this.xtraTabControlScripts.Name = "xtraTabControlScripts";
            this.xtraTabControlScripts.SelectedTabPage = this.xtraTabPageDirect;
            this.xtraTabControlScripts.Size = new System.Drawing.Size(349, 218);
            this.xtraTabControlScripts.TabIndex = 0;
            this.xtraTabControlScripts.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageDirect,
            this.xtraTabPageReverse});
            this.xtraTabControlScripts.Text = "xtraTabControlScripts";
            // 
            // xtraTabPageDirect
            // 
            this.xtraTabPageDirect.Controls.Add(this.uiSyntaxEditorWMessDirect);
            this.xtraTabPageDirect.Name = "xtraTabPageDirect";
            this.xtraTabPageDirect.Size = new System.Drawing.Size(340, 187);
            this.xtraTabPageDirect.Text = "Sync1";
            this.xtraTabPageDirect.ImageIndex = 19;
            // 
            // uiSyntaxEditorWMessDirect
            // 
            this.uiSyntaxEditorWMessDirect.BindArray = null;
            this.uiSyntaxEditorWMessDirect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiSyntaxEditorWMessDirect.Location = new System.Drawing.Point(0, 0);
            this.uiSyntaxEditorWMessDirect.Manager = null;
            this.uiSyntaxEditorWMessDirect.Name = "uiSyntaxEditorWMessDirect";
            this.uiSyntaxEditorWMessDirect.ObjectTypeName = "Object type";
            this.uiSyntaxEditorWMessDirect.Size = new System.Drawing.Size(340, 187);
            this.uiSyntaxEditorWMessDirect.TabIndex = 0;
            // 
            // xtraTabPageReverse
            // 
            this.xtraTabPageReverse.Controls.Add(this.uiSyntaxEditorWMessReverse);
            this.xtraTabPageReverse.Name = "xtraTabPageReverse";
            this.xtraTabPageReverse.Size = new System.Drawing.Size(340, 187);
            this.xtraTabPageReverse.Text = "Sync2";
            this.xtraTabPageReverse.ImageIndex = 20;
            // 
            // uiSyntaxEditorWMessReverse
            // 
            this.uiSyntaxEditorWMessReverse.BindArray = null;
            this.uiSyntaxEditorWMessReverse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiSyntaxEditorWMessReverse.Location = new System.Drawing.Point(0, 0);
            this.uiSyntaxEditorWMessReverse.Manager = null;
            this.uiSyntaxEditorWMessReverse.Name = "uiSyntaxEditorWMessReverse";
            this.uiSyntaxEditorWMessReverse.ObjectTypeName = "Object type";
            this.uiSyntaxEditorWMessReverse.Size = new System.Drawing.Size(340, 187);
            this.uiSyntaxEditorWMessReverse.TabIndex = 0;
            // 
            // splitContainerControl
            // 
            this.splitContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl.Horizontal = false;
            this.splitContainerControl.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl.Name = "splitContainerControl";
            // 
            // splitContainerControl.Panel1
            // 
            this.splitContainerControl.Panel1.Controls.Add(this.MainPanel);
            this.splitContainerControl.Panel1.Text = "Panel1";
            // 
            // splitContainerControl.Panel2
            // 
            this.splitContainerControl.Panel2.Controls.Add(this.groupControlScripts);
            this.splitContainerControl.Panel2.Text = "Panel2";
            this.splitContainerControl.Size = new System.Drawing.Size(353, 465);
            this.splitContainerControl.SplitterPosition = 237;
            this.splitContainerControl.TabIndex = 6;
            this.splitContainerControl.Text = "splitContainerControl1";
            // 
            // CompareEditorPanel
            // 
            this.Controls.Add(this.splitContainerControl);
            this.Name = "CompareEditorPanel";
            this.Size = new System.Drawing.Size(353, 465);
            this.MainPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.compareSyntaxEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlScripts)).EndInit();
            this.groupControlScripts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlScripts)).EndInit();
            this.xtraTabControlScripts.ResumeLayout(false);
            this.xtraTabPageDirect.ResumeLayout(false);
            this.xtraTabPageReverse.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).EndInit();
            this.splitContainerControl.ResumeLayout(false);
            this.ResumeLayout(false);

		}


		/// <summary>
		/// Runs after InitializeComponent, so these values replace the designer's. The first side
		/// is highlighted green, the second red, and modified lines lavender. The comparison view
		/// is read-only, uses automatic outlining, has no indicator margin, highlights whole lines
		/// and does not scroll by line number.
		/// </summary>
		private void MyInitializeComponent()
		{
			compareSyntaxEditor.SyntaxEditor1.HighlightBackColor = Color.FromArgb(161,227,139);
			compareSyntaxEditor.SyntaxEditor1.HighlightForeColor = Color.Black;
			
			compareSyntaxEditor.SyntaxEditor2.HighlightBackColor = Color.FromArgb(249,170,163);
			compareSyntaxEditor.SyntaxEditor2.HighlightForeColor = Color.Black;
			
			compareSyntaxEditor.HighlightModificationBackColor = Color.FromArgb(230,218,241);
			compareSyntaxEditor.HighlightModificationForeColor = Color.Black;

			
			compareSyntaxEditor.SetSettingsSE(SyntaxEditorAdv.Settings.ReadOnly|SyntaxEditorAdv.Settings.AutoOutlining |SyntaxEditorAdv.Settings.IndicatorMarginOff);
			compareSyntaxEditor.AddSettings(CompareSyntaxEditor.Settings.HighlightByLines);
			DualSyntaxEditor.AddParameter(CompareSyntaxEditor.Parameters.LineNumberScrolling, false, null,null);
		}


		#endregion

      /// <summary>
      /// Images are assigned before base.OnCreateControl, so SyncImageList must already be set at
      /// first creation for the tab icons at indices 19 and 20 to show.
      /// </summary>
      protected override void OnCreateControl()
		{
            xtraTabControlScripts.Images = SyncImageList;
            base.OnCreateControl();
			// With no link parameters every editor keeps its defaults. Nothing here runs again
			// later, so LinkParameters must be set before the control is created.
			if(LinkParameters == null)
				return;
			SyncControl1.SyntaxEditor.AddParameter(SyntaxEditorAdv.Parameters.AssemblyName, 
				true, LinkParameters.InstanceAssembly.GetName(), null);
			SyncControl1.SyntaxEditor.SetSyntaxLanguage(LinkParameters.DefaultSynLanguage, true,
                LinkParameters.ToadLanguageStream);
			
			SyncControl2.SyntaxEditor.AddParameter(SyntaxEditorAdv.Parameters.AssemblyName,
				true, LinkParameters.InstanceAssembly.GetName(), null);
			SyncControl2.SyntaxEditor.SetSyntaxLanguage(LinkParameters.DefaultSynLanguage,true,
                LinkParameters.ToadLanguageStream);
			
			syncScript1.AddParameter(SyntaxEditorAdv.Parameters.AssemblyName, 
				true, LinkParameters.InstanceAssembly.GetName(), null);
			syncScript1.SetSyntaxLanguage(LinkParameters.DefaultSynLanguage, true,
                LinkParameters.ToadLanguageStream);
			
			syncScript2.AddParameter(SyntaxEditorAdv.Parameters.AssemblyName,
				true, LinkParameters.InstanceAssembly.GetName(), null);
			syncScript2.SetSyntaxLanguage(LinkParameters.DefaultSynLanguage,true,
                LinkParameters.ToadLanguageStream);
			
			DualSyntaxEditor.AddParameter(CompareSyntaxEditor.Parameters.AssemblyName, 
				true, LinkParameters.InstanceAssembly.GetName(), null);
			DualSyntaxEditor.SetSyntaxLanguage(LinkParameters.DefaultSynLanguage,true,
                LinkParameters.ToadLanguageStream);
		}


        public System.Windows.Forms.ImageList SyncImageList
		{
            get
            {
                return m_imageList;
            }
            set
            {
                m_imageList = value;
            }
		}
        /// <summary>
        /// SyncControl1 is the script editor on the first tab and SyncControl2 the one on the
        /// second tab.
        /// </summary>
        public UISyntaxEditorWMess SyncControl1 { get { return uiSyntaxEditorWMessDirect; } }
        public UISyntaxEditorWMess SyncControl2 { get { return uiSyntaxEditorWMessReverse; } }
        
        /// <summary>
        /// These return the inner syntax editors of SyncControl1 and SyncControl2.
        /// </summary>
        public UISyntaxEditor syncScript1	{get{return uiSyntaxEditorWMessDirect.SyntaxEditor;}}
		public UISyntaxEditor syncScript2	{get{return uiSyntaxEditorWMessReverse.SyntaxEditor;}}
        public CompareSyntaxEditor DualSyntaxEditor { get { return compareSyntaxEditor; } }

	    /// <summary>
	    /// Holds the assembly, default syntax language and language stream that OnCreateControl
	    /// reads. A null value skips that setup.
	    /// </summary>
	    public CNSCtlParameters LinkParameters
		{
			get
			{
				return m_cnsctrlparams;
			}
			set
			{
				m_cnsctrlparams = value;
			}
		}
	}
}
