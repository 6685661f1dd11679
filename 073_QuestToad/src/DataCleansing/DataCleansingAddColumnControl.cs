/*
 * A Windows Forms control that collects a column name and an expression and turns them into an
 * add-column cleansing action. The name comes from a text box, and the expression comes from an
 * embedded expression control whose Fields are set by the caller. GetCleansingAction checks both
 * inputs, shows a warning for a failed check and packs the values into a CleansingAction.
 * IsActionValid applies the same checks without any dialogs. A nested wrapper copies a grid
 * column's metadata so the DevExpress condition expression editor can be opened over it.
 */
#region /// References
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Util;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Design;
using Quest.Toad.Plugin;
using Quest.Toad.Gui.Confirmations;
using Quest.FastData;
using System.Linq;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;
#endregion

namespace Quest.Toad.DataCleansing
{
    public class DataCleansingAddColumnControl : Quest.Toad.Controls.BaseUserControl, IDataCleansing
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private DataCleansingExpressionControl dataCleansingExpressionControl1;
        private System.Windows.Forms.Panel panel2;
        private DevExpress.XtraEditors.TextEdit txtAddColumnName;
        private Quest.Toad.Controls.ToadLabel toadLabel1;
        private Quest.Toad.Controls.ToadLabel toadLabel2;
        /// <summary>
        /// Grid view supplied through DataView and read only by btnAddColumn_Click, which takes its
        /// first column, so it must be set and have at least one column before that handler runs.
        /// </summary>
        private ColumnView dataview;

        public DataCleansingAddColumnControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.dataCleansingExpressionControl1 = new DataCleansingExpressionControl();
            this.toadLabel2 = new Quest.Toad.Controls.ToadLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.txtAddColumnName = new DevExpress.XtraEditors.TextEdit();
            this.toadLabel1 = new Quest.Toad.Controls.ToadLabel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddColumnName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dataCleansingExpressionControl1);
            this.panel1.Controls.Add(this.toadLabel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.panel1, "");
            this.helpTopicProvider.SetHelpTopic(this.panel1, "");
            this.panel1.Location = new System.Drawing.Point(0, 36);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(526, 334);
            this.panel1.TabIndex = 0;
            // 
            // dataCleansingExpressionControl1
            // 
            this.dataCleansingExpressionControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.dataCleansingExpressionControl1.Expression = "";
            this.dataCleansingExpressionControl1.Fields = null;
            this.helpTopicProvider.SetHelpFile(this.dataCleansingExpressionControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.dataCleansingExpressionControl1, "");
            this.dataCleansingExpressionControl1.Location = new System.Drawing.Point(124, 0);
            this.dataCleansingExpressionControl1.Name = "dataCleansingExpressionControl1";
            this.dataCleansingExpressionControl1.Size = new System.Drawing.Size(374, 313);
            this.dataCleansingExpressionControl1.TabIndex = 2;
            this.dataCleansingExpressionControl1.Load += new System.EventHandler(this.DataCleansingAddColumnControl_Enter);
            // 
            // toadLabel2
            // 
            this.toadLabel2.AutoSize = true;
            this.helpTopicProvider.SetHelpFile(this.toadLabel2, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel2, "");
            this.toadLabel2.Location = new System.Drawing.Point(17, 13);
            this.toadLabel2.Name = "toadLabel2";
            this.toadLabel2.Size = new System.Drawing.Size(101, 13);
            this.toadLabel2.TabIndex = 0;
            this.toadLabel2.Text = "Column Expression:";
            this.toadLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txtAddColumnName);
            this.panel2.Controls.Add(this.toadLabel1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpTopicProvider.SetHelpFile(this.panel2, "");
            this.helpTopicProvider.SetHelpTopic(this.panel2, "");
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(526, 36);
            this.panel2.TabIndex = 0;
            // 
            // txtAddColumnName
            // 
            this.helpTopicProvider.SetHelpFile(this.txtAddColumnName, "");
            this.helpTopicProvider.SetHelpTopic(this.txtAddColumnName, "");
            this.txtAddColumnName.Location = new System.Drawing.Point(140, 8);
            this.txtAddColumnName.Name = "txtAddColumnName";
            this.txtAddColumnName.Size = new System.Drawing.Size(301, 20);
            this.txtAddColumnName.TabIndex = 1;
            // 
            // toadLabel1
            // 
            this.toadLabel1.AutoSize = true;
            this.helpTopicProvider.SetHelpFile(this.toadLabel1, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel1, "");
            this.toadLabel1.Location = new System.Drawing.Point(17, 4);
            this.toadLabel1.Name = "toadLabel1";
            this.toadLabel1.Size = new System.Drawing.Size(81, 26);
            this.toadLabel1.TabIndex = 0;
            this.toadLabel1.Text = "New or Existing\r\nColumn Name:";
            this.toadLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DataCleansingAddColumnControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "DataCleansingAddColumnControl";
            this.Size = new System.Drawing.Size(526, 370);
            this.Enter += new System.EventHandler(this.DataCleansingAddColumnControl_Enter);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtAddColumnName.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        public ColumnView DataView
        {
            get
            {
                return dataview;
            }
            set
            {
                dataview = value;
            }
        }

        /// <summary>
        /// Passes straight through to the expression control, which offers these columns to the
        /// expression; the designer initialises it to null.
        /// </summary>
        public FastColumnCollection Fields
        {
            get
            {
                return dataCleansingExpressionControl1.Fields;
            }
            set
            {
                dataCleansingExpressionControl1.Fields = value;
            }
        }

        /// <summary>
        /// Reads and writes the text box directly, so the value is exactly what was typed,
        /// untrimmed.
        /// </summary>
        public string ColumnName
        {
            get
            {
                return txtAddColumnName.Text;
            }
            set
            {
                txtAddColumnName.Text = value;
            }
        }

        public string ColumnExpression
        {
            get
            {
                return dataCleansingExpressionControl1.Expression;
            }
            set
            {
                dataCleansingExpressionControl1.Expression = value;
            }
        }

        /// <summary>
        /// Returns null whenever a check fails, so callers must test the result. An empty name
        /// cannot contain a comma, and the expression check is skipped once isValid is false, so at
        /// most one warning appears per call.
        /// </summary>
        public CleansingAction GetCleansingAction()
        {
            CleansingAction action = null;
            bool isValid = true;

            if (String.IsNullOrEmpty(txtAddColumnName.Text))
            {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle,
                    Global.GetString(GetType(), "Please enter a name for the new column."));
                isValid = false;
            }

            if (txtAddColumnName.Text.Contains(","))
            {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle,
                    Global.GetString(GetType(), "Commas are not allowed in column names."));
                isValid = false;
            }

            // Because of the isValid guard, a missing expression is reported only after the name
            // has passed both checks.
            if (isValid && String.IsNullOrEmpty(dataCleansingExpressionControl1.Expression))
            {
                ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle,
                Global.GetString(GetType(), "Please enter an expression for the new column."));
                isValid = false;
            }

            if (isValid)
            {
                // The same name fills Caption, Column and the first option, so all three always
                // agree.
                action = new CleansingAction();
                action.CleansingType = CleansingTypes.AddColumn;
                action.Caption = txtAddColumnName.Text;
                action.Column = txtAddColumnName.Text;

                // The text is formatted before Global.GetString looks it up, so the lookup key
                // already contains the values. For example, name Total and expression [A]+[B] give
                // "Add Total as new column generated by expression -> [A]+[B]".
                action.Description = Global.GetString(GetType(), String.Format("Add {0} as new column generated by expression -> {1}",
                    txtAddColumnName.Text, dataCleansingExpressionControl1.Expression));

                // Options are positional: index 0 is the column name and index 1 is the
                // expression.
                List<string> Options = new List<string>();
                Options.Add(txtAddColumnName.Text);
                Options.Add(dataCleansingExpressionControl1.Expression);

                action.Options = Options;
            }

            return action;
        }


        /// <summary>
        /// Repeats the three rules of GetCleansingAction, so a rule changed in one method must also
        /// be changed in the other, or the two will disagree.
        /// </summary>
        public bool IsActionValid()
        {
            //Check if new column name is valid
            if (String.IsNullOrEmpty(txtAddColumnName.Text))
            {
                return false;
            }

            //Check if new column name has comma
            if(txtAddColumnName.Text.Contains(","))
            {
                return false;
            }

            //Check if there is an expression
            if (String.IsNullOrEmpty(dataCleansingExpressionControl1.Expression))
            {
                return false;
            }

            return true;
        }

        #region /// Events

        /// <summary>
        /// Wraps the first column of dataview as the editor's context; the cast requires that
        /// column to implement IDataColumnInfoProvider. The expression is replaced only on OK, so
        /// cancelling keeps the current text.
        /// </summary>
        private void btnAddColumn_Click(object sender, EventArgs e)
        {
            //Open Expression Editor
            ConditionExpressionEditorForm expressionEditor = new ConditionExpressionEditorForm(new MyColumnInfo((IDataColumnInfoProvider)dataview.Columns[0]), null);

            if(expressionEditor.ShowDialog(this) == DialogResult.OK)
            {
                dataCleansingExpressionControl1.Expression = expressionEditor.Expression;
            }
        }

        /// <summary>
        /// Attached both to this control's Enter event and to the expression control's Load event;
        /// its body is empty, so neither event does anything here.
        /// </summary>
        private void DataCleansingAddColumnControl_Enter(object sender, EventArgs e)
        {

        }

        #endregion

        //To allow the user to open the expression editor
        public class MyColumnInfo : IDataColumnInfoProvider, IDataColumnInfo
        {
            private string caption;
            private List<IDataColumnInfo> columns;
            private DataControllerBase controller;
            private string fieldName;
            private Type fieldType;
            private string name;
            private string unboundExpression;

            /// <summary>
            /// Delegates to the two-argument constructor with an empty list.
            /// </summary>
            public MyColumnInfo(IDataColumnInfoProvider provider)
                : this(provider, new string[0])
            {
            }

            public MyColumnInfo(IDataColumnInfoProvider provider, IList invisibleFields)
            {
                // Asks the provider for its info with null arguments, then copies every property,
                // so later changes to the source column are not seen.
                IDataColumnInfo info = provider.GetInfo(null);
                this.caption = info.Caption;
                this.columns = new List<IDataColumnInfo>();
                this.columns.AddRange(info.Columns);
                // The source column is appended after its sibling columns, so the editor's column
                // list also includes the column being wrapped.
                this.columns.Add(info);
                this.controller = info.Controller;
                this.fieldName = info.FieldName;
                this.fieldType = info.FieldType;
                this.name = info.Name;
                this.unboundExpression = info.UnboundExpression;
            }

            /// <summary>
            /// Returns this, so the editor reads the copied values rather than querying the source
            /// again.
            /// </summary>
            IDataColumnInfo IDataColumnInfoProvider.GetInfo(object arguments)
            {
                return this;
            }

            public string Caption
            {
                get
                {
                    return this.caption;
                }
            }

            /// <summary>
            /// Returns the stored list itself, so changes made by a caller affect this object.
            /// </summary>
            public List<IDataColumnInfo> Columns
            {
                get
                {
                    return this.columns;
                }
            }

            public DataControllerBase Controller
            {
                get
                {
                    return this.controller;
                }
            }

            public string FieldName
            {
                get
                {
                    return this.fieldName;
                }
            }

            public Type FieldType
            {
                get
                {
                    return this.fieldType;
                }
            }

            public string Name
            {
                get
                {
                    return this.name;
                }
            }

            public string UnboundExpression
            {
                get
                {
                    return this.unboundExpression;
                }
            }
        }
    }
}
