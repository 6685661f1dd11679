/*
 * Modal dialog that lists the items of a data source in a DevExpress checked list box and reports
 * which indices the user checked. Callers use the static Show. Show builds the form with a
 * caption, a description, the source, an optional display member and the indices to pre-check,
 * then runs ShowDialog. It then appends the checked indices to the caller's list and disposes the
 * form. A Help button is shown only when a help context is supplied, and OK and Cancel set
 * DialogResult and close the form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.Toad.Util;
using System.Text;
using System.Resources;
using DevExpress.XtraEditors;

namespace Quest.Toad.VersionControl.Forms
{
	public sealed class CheckListBoxInputForm : Gui.BaseModalForm
	{
		private Controls.ButtonPanelControl buttonPanelControl1;
		private System.Windows.Forms.Label lblDescription;
		private DevExpress.XtraEditors.CheckedListBoxControl checkedListBoxControl1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Private, so the form is only created through Show.
		/// </summary>
		private CheckListBoxInputForm(string caption, string description, object dataSource, string displayMember, ArrayList checkedItems, string helpContext)
		{	
			InitializeComponent();
			Text = caption;
			lblDescription.Text = description;

            // A non-empty help context registers the form's help topic and switches the panel to
            // include a Help button; otherwise only OK and Cancel are shown.
            if (helpContext != null && helpContext.Length > 0) {
                helpTopicProvider.SetHelpTopic(this, helpContext);
                helpTopicProvider.SetHelpFile(this, null);
                buttonPanelControl1.ButtonType = Quest.Toad.Controls.ButtonPanelType.OkCancelHelp; }
            else
                buttonPanelControl1.ButtonType = Quest.Toad.Controls.ButtonPanelType.OkCancel;

			checkedListBoxControl1.DataSource = dataSource;
			if(displayMember != null)
				checkedListBoxControl1.DisplayMember = displayMember;
			// count is the item count only when the source is an array or ArrayList; any other
			// source leaves it at 0, so nothing is pre-checked. Example: a 3-element array with
			// checkedItems {0, 5} checks only item 0.
			int count = 0;
			Array items = dataSource as Array;
			if(items != null)
				count = items.Length;
			else
			{
				ArrayList array = dataSource as ArrayList;
				if(array != null)
					count = array.Count;
			}
            if (checkedItems != null)
			    foreach(int index in checkedItems)
				{
					if(index < count)
						checkedListBoxControl1.SetItemChecked(index, true);
				}

            //Makes each item only take up the width it needs
			checkedListBoxControl1.ColumnWidth = 1;
			checkedListBoxControl1.ColumnWidth = 0;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		private void buttonPanelControl1_OkButtonClicked(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

        private void buttonPanelControl1_HelpButtonClicked(object sender, System.EventArgs e) {
            // Raises HelpRequested on the form itself so the form's help handling responds to the
            // button.
            OnHelpRequested(new HelpEventArgs(new Point(0)));
        }

		private void buttonPanelControl1_CancelButtonClicked(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Builds a new ArrayList of boxed int indices on each call, with its capacity set from the
		/// number of checked items.
		/// </summary>
		public ArrayList CheckedIndices
		{
			get
			{
				ArrayList indexes = new ArrayList(checkedListBoxControl1.CheckedItems.Count);
				foreach(int i in checkedListBoxControl1.CheckedIndices)
					indexes.Add(i);
				return indexes;
			}
		}

		/// <summary>
		/// Displays a one dimensional array of objects where the user may select zero or more items
		/// </summary>
		/// <param name="caption">The caption to use for the dialog</param>
		/// <param name="description">The description to use for the dialog</param>
		/// <param name="dataSource">A one dimensional array to display</param>
		/// <param name="indexes">ArrayList that receives the indexes that were selected.</param>
		/// <returns>The button that was clicked to close the dialog</returns>
		public static DialogResult Show(string caption, string description, object dataSource, ArrayList indexes)
		{
			// Short form: no display member, nothing pre-checked, and no help context, so no Help
			// button.
			return Show(caption, description, dataSource, null, null, null, indexes);
		}

		/// <summary>
		/// Displays a one dimensional array of objects where the user may select zero or more items
		/// </summary>
		/// <param name="caption">The caption to use for the dialog</param>
		/// <param name="description">The description to use for the dialog</param>
		/// <param name="dataSource">A one dimensional array to display</param>
		/// <param name="checkedItems">The indexes of the items that will be checked</param>
		/// <param name="indexes">ArrayList that receives the indexes that were selected.</param>
		/// <returns>The button that was clicked to close the dialog</returns>
		public static DialogResult Show(string caption, string description, object dataSource, string displayMember, ArrayList checkedItems, string helpContext, ArrayList indexes)
		{
			CheckListBoxInputForm form = new CheckListBoxInputForm(caption, description, dataSource, displayMember, checkedItems, helpContext);
			DialogResult result = form.ShowDialog();
			// The indices are appended even when the dialog was cancelled, and the caller's list
			// is not cleared first, so callers must check the result. This must run before Dispose
			// because it reads the list control.
			indexes.AddRange(form.CheckedIndices);
			form.Dispose();
			return result;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CheckListBoxInputForm));
            this.buttonPanelControl1 = new Quest.Toad.Controls.ButtonPanelControl();
            this.lblDescription = new System.Windows.Forms.Label();
            this.checkedListBoxControl1 = new DevExpress.XtraEditors.CheckedListBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.checkedListBoxControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonPanelControl1
            // 
            this.buttonPanelControl1.AccessibleDescription = resources.GetString("buttonPanelControl1.AccessibleDescription");
            this.buttonPanelControl1.AccessibleName = resources.GetString("buttonPanelControl1.AccessibleName");
            this.buttonPanelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonPanelControl1.Anchor")));
            this.buttonPanelControl1.AutoScroll = ((bool)(resources.GetObject("buttonPanelControl1.AutoScroll")));
            this.buttonPanelControl1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("buttonPanelControl1.AutoScrollMargin")));
            this.buttonPanelControl1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("buttonPanelControl1.AutoScrollMinSize")));
            this.buttonPanelControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonPanelControl1.BackgroundImage")));
            this.buttonPanelControl1.ButtonDistance = 8;
            this.buttonPanelControl1.ButtonType = Quest.Toad.Controls.ButtonPanelType.OkCancelHelp;
            this.buttonPanelControl1.DefaultResult = System.Windows.Forms.DialogResult.OK;
            this.buttonPanelControl1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonPanelControl1.Dock")));
            this.buttonPanelControl1.DrawSeparator = true;
            this.buttonPanelControl1.Enabled = ((bool)(resources.GetObject("buttonPanelControl1.Enabled")));
            this.buttonPanelControl1.Expanded = false;
            this.buttonPanelControl1.Font = ((System.Drawing.Font)(resources.GetObject("buttonPanelControl1.Font")));
            this.helpTopicProvider.SetHelpFile(this.buttonPanelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.buttonPanelControl1, "");
            this.buttonPanelControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonPanelControl1.ImeMode")));
            this.buttonPanelControl1.Location = ((System.Drawing.Point)(resources.GetObject("buttonPanelControl1.Location")));
            this.buttonPanelControl1.ButtonMargin = 4;
            this.buttonPanelControl1.Name = "buttonPanelControl1";
            this.buttonPanelControl1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonPanelControl1.RightToLeft")));
            this.buttonPanelControl1.Size = ((System.Drawing.Size)(resources.GetObject("buttonPanelControl1.Size")));
            this.buttonPanelControl1.TabIndex = ((int)(resources.GetObject("buttonPanelControl1.TabIndex")));
            this.buttonPanelControl1.Visible = ((bool)(resources.GetObject("buttonPanelControl1.Visible")));
            this.buttonPanelControl1.HelpButtonClick += new System.EventHandler(this.buttonPanelControl1_HelpButtonClicked);
            this.buttonPanelControl1.CancelButtonClick += new System.EventHandler(this.buttonPanelControl1_CancelButtonClicked);
            this.buttonPanelControl1.OKButtonClick += new System.EventHandler(this.buttonPanelControl1_OkButtonClicked);
            // 
            // lblDescription
            // 
            this.lblDescription.AccessibleDescription = resources.GetString("lblDescription.AccessibleDescription");
            this.lblDescription.AccessibleName = resources.GetString("lblDescription.AccessibleName");
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblDescription.Anchor")));
            this.lblDescription.AutoSize = ((bool)(resources.GetObject("lblDescription.AutoSize")));
            this.lblDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblDescription.Dock")));
            this.lblDescription.Enabled = ((bool)(resources.GetObject("lblDescription.Enabled")));
            this.lblDescription.Font = ((System.Drawing.Font)(resources.GetObject("lblDescription.Font")));
            this.helpTopicProvider.SetHelpFile(this.lblDescription, "");
            this.helpTopicProvider.SetHelpTopic(this.lblDescription, "");
            this.lblDescription.Image = ((System.Drawing.Image)(resources.GetObject("lblDescription.Image")));
            this.lblDescription.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDescription.ImageAlign")));
            this.lblDescription.ImageIndex = ((int)(resources.GetObject("lblDescription.ImageIndex")));
            this.lblDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblDescription.ImeMode")));
            this.lblDescription.Location = ((System.Drawing.Point)(resources.GetObject("lblDescription.Location")));
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblDescription.RightToLeft")));
            this.lblDescription.Size = ((System.Drawing.Size)(resources.GetObject("lblDescription.Size")));
            this.lblDescription.TabIndex = ((int)(resources.GetObject("lblDescription.TabIndex")));
            this.lblDescription.Text = resources.GetString("lblDescription.Text");
            this.lblDescription.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblDescription.TextAlign")));
            this.lblDescription.Visible = ((bool)(resources.GetObject("lblDescription.Visible")));
            // 
            // checkedListBoxControl1
            // 
            this.checkedListBoxControl1.AccessibleDescription = resources.GetString("checkedListBoxControl1.AccessibleDescription");
            this.checkedListBoxControl1.AccessibleName = resources.GetString("checkedListBoxControl1.AccessibleName");
            this.checkedListBoxControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkedListBoxControl1.Anchor")));
            this.checkedListBoxControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkedListBoxControl1.BackgroundImage")));
            this.checkedListBoxControl1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkedListBoxControl1.Dock")));
            this.checkedListBoxControl1.Enabled = ((bool)(resources.GetObject("checkedListBoxControl1.Enabled")));
            this.helpTopicProvider.SetHelpFile(this.checkedListBoxControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.checkedListBoxControl1, "");
            this.checkedListBoxControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkedListBoxControl1.ImeMode")));
            this.checkedListBoxControl1.Location = ((System.Drawing.Point)(resources.GetObject("checkedListBoxControl1.Location")));
            this.checkedListBoxControl1.Name = "checkedListBoxControl1";
            this.checkedListBoxControl1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkedListBoxControl1.RightToLeft")));
            this.checkedListBoxControl1.Size = ((System.Drawing.Size)(resources.GetObject("checkedListBoxControl1.Size")));
            this.checkedListBoxControl1.TabIndex = ((int)(resources.GetObject("checkedListBoxControl1.TabIndex")));
            this.checkedListBoxControl1.Visible = ((bool)(resources.GetObject("checkedListBoxControl1.Visible")));
            // 
            // CheckListBoxInputForm
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.checkedListBoxControl1);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.buttonPanelControl1);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "CheckListBoxInputForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            ((System.ComponentModel.ISupportInitialize)(this.checkedListBoxControl1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
