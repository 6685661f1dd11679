using System;
using System.Collections.Generic;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel;
using System.Windows.Forms.Design;
using System.Workflow.Activities;
using System.Security.Permissions;
using System.Workflow.ComponentModel.Compiler;
using System.ComponentModel;
using Quest.Toad.Controls;
using Quest.Toad.Automation;
using System.Windows.Forms;
using Quest.Toad.Workflow.Activities.Database;
using Quest.Toad.Util;
using System.Drawing.Design;
using System.Drawing;
using Quest.Toad.Workflow;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Container;
using System.Drawing.Imaging;

namespace Quest.Toad.Workflow.Activities.Database
{
    partial class VariableWhileEntryControl
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.bindVarExpressionControl1 = new BindVarExpressionControl();
            this.tseLoopLimit = new Quest.Toad.Controls.ToadSpinEdit();
            this.toadLabel1 = new Quest.Toad.Controls.ToadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tseLoopLimit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // bindVarExpressionControl1
            // 
            this.bindVarExpressionControl1.Activity = null;
            this.bindVarExpressionControl1.Expression = "";
            this.bindVarExpressionControl1.Location = new System.Drawing.Point(0, 0);
            this.bindVarExpressionControl1.Name = "bindVarExpressionControl1";
            this.bindVarExpressionControl1.Size = new System.Drawing.Size(455, 211);
            this.bindVarExpressionControl1.TabIndex = 1;
            // 
            // tseLoopLimit
            // 
            this.tseLoopLimit.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.tseLoopLimit.Location = new System.Drawing.Point(530, 28);
            this.tseLoopLimit.Name = "tseLoopLimit";
            this.tseLoopLimit.Properties.Appearance.Options.UseTextOptions = true;
            this.tseLoopLimit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.tseLoopLimit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.tseLoopLimit.Properties.EditValueChangedDelay = 1000;
            this.tseLoopLimit.Properties.IsFloatValue = false;
            this.tseLoopLimit.Properties.Mask.EditMask = "\\d+";
            this.tseLoopLimit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.tseLoopLimit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tseLoopLimit.Size = new System.Drawing.Size(64, 20);
            this.tseLoopLimit.TabIndex = 2;
            this.tseLoopLimit.ToolTip = "Limit the maximum number of loops";
            this.tseLoopLimit.EditValueChanged += new System.EventHandler(this.tseLoopLimit_EditValueChanged);
            this.tseLoopLimit.Leave += new System.EventHandler(this.tseLoopLimit_EditValueChanged);
            // 
            // toadLabel1
            // 
            this.toadLabel1.AutoSize = true;
            this.toadLabel1.Location = new System.Drawing.Point(461, 32);
            this.toadLabel1.Name = "toadLabel1";
            this.toadLabel1.Size = new System.Drawing.Size(54, 13);
            this.toadLabel1.TabIndex = 19;
            this.toadLabel1.Text = "Loop limit:";
            this.toadLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // VariableWhileEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toadLabel1);
            this.Controls.Add(this.tseLoopLimit);
            this.Controls.Add(this.bindVarExpressionControl1);
            this.Name = "VariableWhileEntryControl";
            this.Size = new System.Drawing.Size(622, 213);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tseLoopLimit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        private BindVarExpressionControl bindVarExpressionControl1;
        private ToadSpinEdit tseLoopLimit;
        private ToadLabel toadLabel1;
    }
}
