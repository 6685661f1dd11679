/*
 * A WinForms editor for a list of variable descriptions: the list sits on the left, the selected
 * description is shown in a property grid on the right, and Add, Delete and OK buttons sit below.
 * The listbox items and the Descriptions list are kept index-parallel. Every add, delete and load
 * changes both, and a selection looks up the object at the same index. Callers set DescriptionType
 * before assigning Descriptions, because assigning the list fills the listbox straight away
 * according to that type.
 */
namespace Quest.Toad.Workflow.Activities
{
    using DevExpress.XtraEditors;
    using Quest.Toad.Controls;
    using Quest.Toad.Gui.Confirmations;
    using Quest.Toad.Plugin;
    using Quest.Toad.Util;
    using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;
    using Resources = Quest.Toad.Properties.Resources;
    using Quest.Toad.Workflow.UI;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Workflow.Activities;
    using System.Workflow.ComponentModel;
    using System.Workflow.ComponentModel.Design;
    using System.Windows.Forms;

    public class VariableEditControl : BaseUserControl
    {
        /// <summary>
        /// Chooses which description class Add creates and how LoadDescriptions casts and labels
        /// items. Anything other than VariableDescription, null included, falls to
        /// SetVariableDescription.
        /// </summary>
        private Type descriptionType;
        private IContainer components;
        private SplitContainer splitContainer1;
        private Panel panel2;
        private SimpleButton butAdd;
        private SimpleButton butClose;
        private ListBoxControl listActivities;
        private ToadPropertyGrid propertyDetails;
        private SimpleButton simpleButton1;
        /// <summary>
        /// Backing list that listActivities mirrors by index. The Descriptions setter replaces it
        /// as a whole.
        /// </summary>
        private List<object> descriptions = new List<object>();

        public VariableEditControl()
        {
            this.InitializeComponent();
        }

        private void butAdd_Click(object sender, EventArgs e)
        {
            if (this.descriptionType == typeof(VariableDescription))
            {
                VariableDescription objectToAdd = new VariableDescription();
                this.Descriptions.Add(objectToAdd);
            }
            else
            {
                SetVariableDescription objectToAdd = new SetVariableDescription();
                this.Descriptions.Add(objectToAdd);
            }
            // The label number is the new count, so with two descriptions present the third
            // becomes "Set Var - 3". Items.Add returns the index, which equals the new element's
            // index in Descriptions.
            int newIndex = this.listActivities.Items.Add(string.Format("Set Var - {0}", this.Descriptions.Count));
            this.listActivities.SelectedIndex = newIndex;
            // Setting SelectedIndex already raises the selection handler, and this assignment
            // points the grid at the same new object.
            this.propertyDetails.SelectedObject = this.Descriptions[newIndex];
        }

        private void butClose_Click(object sender, EventArgs e)
        {
            base.ParentForm.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the list on the left, the property grid on the right and a button bar docked at
        /// the bottom, and wires the click and selection handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new SplitContainer();
            this.listActivities = new ListBoxControl();
            this.panel2 = new Panel();
            this.butAdd = new SimpleButton();
            this.butClose = new SimpleButton();
            this.propertyDetails = new ToadPropertyGrid();
            this.simpleButton1 = new SimpleButton();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize) this.listActivities).BeginInit();
            ((ISupportInitialize) this.propertyDetails).BeginInit();
            this.panel2.SuspendLayout();
            base.SuspendLayout();
            this.splitContainer1.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.splitContainer1, "");
            this.helpTopicProvider.SetHelpTopic(this.splitContainer1, "");
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.listActivities);
            this.helpTopicProvider.SetHelpFile(this.splitContainer1.Panel1, "");
            this.helpTopicProvider.SetHelpTopic(this.splitContainer1.Panel1, "");
            this.splitContainer1.Panel2.Controls.Add(this.propertyDetails);
            this.helpTopicProvider.SetHelpFile(this.splitContainer1.Panel2, "");
            this.helpTopicProvider.SetHelpTopic(this.splitContainer1.Panel2, "");
            this.splitContainer1.Size = new Size(0x19b, 0xe2);
            this.splitContainer1.SplitterDistance = 0xcb;
            this.splitContainer1.TabIndex = 1;
            this.listActivities.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.listActivities, "");
            this.helpTopicProvider.SetHelpTopic(this.listActivities, "");
            this.listActivities.Location = new Point(0, 0);
            this.listActivities.Name = "listActivities";
            this.listActivities.Size = new Size(0xcb, 0xe2);
            this.listActivities.TabIndex = 0;
            this.listActivities.SelectedIndexChanged += new EventHandler(this.listActivities_SelectedIndexChanged);
            this.propertyDetails.Dock = DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.propertyDetails, "");
            this.helpTopicProvider.SetHelpTopic(this.propertyDetails, "");
            this.propertyDetails.Location = new Point(0, 0);
            this.propertyDetails.Name = "propertyDetails";
            this.propertyDetails.Size = new Size(0xcc, 0xe2);
            this.propertyDetails.TabIndex = 1;
            this.panel2.Controls.Add(this.simpleButton1);
            this.panel2.Controls.Add(this.butAdd);
            this.panel2.Controls.Add(this.butClose);
            this.panel2.Dock = DockStyle.Bottom;
            this.helpTopicProvider.SetHelpFile(this.panel2, "");
            this.helpTopicProvider.SetHelpTopic(this.panel2, "");
            this.panel2.Location = new Point(0, 0xe2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(0x19b, 0x2c);
            this.panel2.TabIndex = 2;
            this.helpTopicProvider.SetHelpFile(this.butAdd, "");
            this.helpTopicProvider.SetHelpTopic(this.butAdd, "");
            this.butAdd.Location = new Point(12, 9);
            this.butAdd.Name = "butAdd";
            this.butAdd.Size = new Size(0x4b, 0x17);
            this.butAdd.TabIndex = 1;
            this.butAdd.Text = "&Add";
            this.butAdd.Click += new EventHandler(this.butAdd_Click);
            this.butClose.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.helpTopicProvider.SetHelpFile(this.butClose, "");
            this.helpTopicProvider.SetHelpTopic(this.butClose, "");
            this.butClose.Location = new Point(0x146, 11);
            this.butClose.Name = "butClose";
            this.butClose.Size = new Size(0x4b, 0x17);
            this.butClose.TabIndex = 0;
            this.butClose.Text = "&OK";
            this.butClose.Click += new EventHandler(this.butClose_Click);
            this.helpTopicProvider.SetHelpFile(this.simpleButton1, "");
            this.helpTopicProvider.SetHelpTopic(this.simpleButton1, "");
            this.simpleButton1.Location = new Point(0x61, 10);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new Size(0x4b, 0x17);
            this.simpleButton1.TabIndex = 2;
            this.simpleButton1.Text = "&Delete";
            this.simpleButton1.Click += new EventHandler(this.simpleButton1_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.splitContainer1);
            base.Controls.Add(this.panel2);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            base.Name = "VariableEditControl";
            base.Size = new Size(0x19b, 270);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((ISupportInitialize) this.listActivities).EndInit();
            ((ISupportInitialize) this.propertyDetails).EndInit();
            this.panel2.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void listActivities_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cleared first so that an empty selection (-1) leaves the grid blank instead of
            // showing the previous object.
            this.propertyDetails.SelectedObject = null;
            if (this.listActivities.SelectedIndex > -1)
            {
                this.propertyDetails.SelectedObject = this.Descriptions[this.listActivities.SelectedIndex];
            }
        }

        private void LoadDescriptions()
        {
            // Labels are numbered from 1 in list order.
            int number = 1;
            if (this.descriptionType == typeof(VariableDescription))
            {
                // An empty list gets one default description so that index 0, used at the end,
                // always exists.
                if (this.Descriptions.Count == 0)
                {
                    this.Descriptions.Add(new VariableDescription());
                }
                foreach (object item in this.Descriptions)
                {
                    VariableDescription description = (VariableDescription) item;
                    this.listActivities.Items.Add(string.Format("Set Var - {0}", number++));
                }
            }
            else
            {
                if (this.Descriptions.Count == 0)
                {
                    this.Descriptions.Add(new SetVariableDescription());
                }
                // The foreach casts each element, so an element not of this type throws
                // InvalidCastException. A set name is appended to the label, giving for example
                // "Set Var - 2 (x)".
                foreach (SetVariableDescription description in this.Descriptions)
                {
                    this.listActivities.Items.Add(string.Format("Set Var - {0}{1}", number++, string.IsNullOrEmpty(description.Variable_Name) ? string.Empty : (" (" + description.Variable_Name + ")")));
                }
            }
            this.listActivities.SelectedIndex = 0;
            this.propertyDetails.SelectedObject = this.Descriptions[0];
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // At least one description must remain, so with a single item the delete is refused
            // with an error box.
            if (this.listActivities.Items.Count != 1)
            {
                // Captured before the list changes, because setting SelectedIndex fires the
                // selection handler, which repoints the grid.
                object selectedObject = this.propertyDetails.SelectedObject;
                this.listActivities.Items.Remove(this.listActivities.Items[this.listActivities.SelectedIndex]);
                this.listActivities.SelectedIndex = 0;
                this.Descriptions.Remove(selectedObject);
                // When the deleted entry was first, the handler ran before Descriptions.Remove and
                // showed that entry, so the grid is reset to the new first object.
                this.propertyDetails.SelectedObject = this.Descriptions[0];
            }
            else
            {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error, "Delete Description", Global.GetString(typeof(VariableEditControl), "The last description can not be deleted."));
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<object> Descriptions
        {
            get
            {
                return this.descriptions;
            }
            set
            {
                // Assigning reloads the listbox from the new list and adds a default item if it is
                // empty. DescriptionType must already be set.
                this.descriptions = value;
                this.LoadDescriptions();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type DescriptionType
        {
            get
            {
                return this.descriptionType;
            }
            set
            {
                // Only stored here. It takes effect on the next Descriptions assignment or Add
                // click.
                this.descriptionType = value;
            }
        }
    }
}
