namespace Quest.Toad.DataCleansing {
    partial class DataCleansingExpressionControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.optionsList = new DevExpress.XtraEditors.ListBoxControl();
            this.resultlbl = new System.Windows.Forms.Label();
            this.ConditionEval = new System.Windows.Forms.Label();
            this.typeListBox = new DevExpress.XtraEditors.ListBoxControl();
            this.expressionEdit = new DevExpress.XtraEditors.MemoEdit();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.btnSubtract = new DevExpress.XtraEditors.SimpleButton();
            this.btnTimes = new DevExpress.XtraEditors.SimpleButton();
            this.btnDivide = new DevExpress.XtraEditors.SimpleButton();
            this.btnParens = new DevExpress.XtraEditors.SimpleButton();
            this.btnEqual = new DevExpress.XtraEditors.SimpleButton();
            this.btnNotEqual = new DevExpress.XtraEditors.SimpleButton();
            this.btnLessthan = new DevExpress.XtraEditors.SimpleButton();
            this.btnNot = new DevExpress.XtraEditors.SimpleButton();
            this.btnOr = new DevExpress.XtraEditors.SimpleButton();
            this.btnAnd = new DevExpress.XtraEditors.SimpleButton();
            this.btnGreaterThanEqual = new DevExpress.XtraEditors.SimpleButton();
            this.btnLessThanEqual = new DevExpress.XtraEditors.SimpleButton();
            this.btnGreaterThan = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.optionsList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.typeListBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.expressionEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // optionsList
            // 
            this.optionsList.Items.AddRange(new object[] {
            " "});
            this.optionsList.Location = new System.Drawing.Point(150, 113);
            this.optionsList.Name = "optionsList";
            this.optionsList.Size = new System.Drawing.Size(387, 144);
            this.optionsList.TabIndex = 3;
            this.optionsList.DoubleClick += new System.EventHandler(this.optionsList_DoubleClick);
            // 
            // resultlbl
            // 
            this.resultlbl.ForeColor = System.Drawing.Color.RoyalBlue;
            this.resultlbl.Location = new System.Drawing.Point(18, 245);
            this.resultlbl.Name = "resultlbl";
            this.resultlbl.Size = new System.Drawing.Size(246, 30);
            this.resultlbl.TabIndex = 14;
            // 
            // ConditionEval
            // 
            this.ConditionEval.ForeColor = System.Drawing.Color.RoyalBlue;
            this.ConditionEval.Location = new System.Drawing.Point(18, 271);
            this.ConditionEval.Name = "ConditionEval";
            this.ConditionEval.Size = new System.Drawing.Size(130, 23);
            this.ConditionEval.TabIndex = 15;
            // 
            // typeListBox
            // 
            this.typeListBox.Items.AddRange(new object[] {
            "Fields",
            "Operators",
            "Date Functions",
            "Math Functions",
            "String Functions",
            "Statistical Functions",
            "Numeric Functions",
            "Trending Functions"});
            this.typeListBox.Location = new System.Drawing.Point(17, 112);
            this.typeListBox.Name = "typeListBox";
            this.typeListBox.Size = new System.Drawing.Size(119, 144);
            this.typeListBox.TabIndex = 2;
            this.typeListBox.Click += new System.EventHandler(this.typeListBox_Click);
            // 
            // expressionEdit
            // 
            this.expressionEdit.Location = new System.Drawing.Point(17, 7);
            this.expressionEdit.Name = "expressionEdit";
            this.expressionEdit.Size = new System.Drawing.Size(305, 51);
            this.expressionEdit.TabIndex = 16;
            // 
            // btnAdd
            // 
            this.btnAdd.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAdd.Appearance.Options.UseFont = true;
            this.btnAdd.Location = new System.Drawing.Point(24, 59);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(25, 23);
            this.btnAdd.TabIndex = 17;
            this.btnAdd.Text = "+";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnSubtract
            // 
            this.btnSubtract.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSubtract.Appearance.Options.UseFont = true;
            this.btnSubtract.Location = new System.Drawing.Point(49, 59);
            this.btnSubtract.Name = "btnSubtract";
            this.btnSubtract.Size = new System.Drawing.Size(25, 23);
            this.btnSubtract.TabIndex = 18;
            this.btnSubtract.Text = "-";
            this.btnSubtract.Click += new System.EventHandler(this.btnSubtract_Click);
            // 
            // btnTimes
            // 
            this.btnTimes.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTimes.Appearance.Options.UseFont = true;
            this.btnTimes.Location = new System.Drawing.Point(74, 59);
            this.btnTimes.Name = "btnTimes";
            this.btnTimes.Size = new System.Drawing.Size(25, 23);
            this.btnTimes.TabIndex = 19;
            this.btnTimes.Text = "x";
            this.btnTimes.Click += new System.EventHandler(this.btnTimes_Click);
            // 
            // btnDivide
            // 
            this.btnDivide.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDivide.Appearance.Options.UseFont = true;
            this.btnDivide.Location = new System.Drawing.Point(99, 59);
            this.btnDivide.Name = "btnDivide";
            this.btnDivide.Size = new System.Drawing.Size(25, 23);
            this.btnDivide.TabIndex = 20;
            this.btnDivide.Text = "%";
            this.btnDivide.Click += new System.EventHandler(this.btnDivide_Click);
            // 
            // btnParens
            // 
            this.btnParens.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnParens.Appearance.Options.UseFont = true;
            this.btnParens.Location = new System.Drawing.Point(124, 59);
            this.btnParens.Name = "btnParens";
            this.btnParens.Size = new System.Drawing.Size(30, 23);
            this.btnParens.TabIndex = 21;
            this.btnParens.Text = "(..)";
            this.btnParens.Click += new System.EventHandler(this.btnParens_Click);
            // 
            // btnEqual
            // 
            this.btnEqual.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEqual.Appearance.Options.UseFont = true;
            this.btnEqual.Location = new System.Drawing.Point(154, 59);
            this.btnEqual.Name = "btnEqual";
            this.btnEqual.Size = new System.Drawing.Size(25, 23);
            this.btnEqual.TabIndex = 22;
            this.btnEqual.Text = "=";
            this.btnEqual.Click += new System.EventHandler(this.btnEqual_Click);
            // 
            // btnNotEqual
            // 
            this.btnNotEqual.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNotEqual.Appearance.Options.UseFont = true;
            this.btnNotEqual.Location = new System.Drawing.Point(179, 59);
            this.btnNotEqual.Name = "btnNotEqual";
            this.btnNotEqual.Size = new System.Drawing.Size(25, 23);
            this.btnNotEqual.TabIndex = 23;
            this.btnNotEqual.Text = "!=";
            this.btnNotEqual.Click += new System.EventHandler(this.btnNotEqual_Click);
            // 
            // btnLessthan
            // 
            this.btnLessthan.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLessthan.Appearance.Options.UseFont = true;
            this.btnLessthan.Location = new System.Drawing.Point(204, 59);
            this.btnLessthan.Name = "btnLessthan";
            this.btnLessthan.Size = new System.Drawing.Size(25, 23);
            this.btnLessthan.TabIndex = 24;
            this.btnLessthan.Text = "<";
            this.btnLessthan.Click += new System.EventHandler(this.btnLessthan_Click);
            // 
            // btnNot
            // 
            this.btnNot.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNot.Appearance.Options.UseFont = true;
            this.btnNot.Location = new System.Drawing.Point(164, 84);
            this.btnNot.Name = "btnNot";
            this.btnNot.Size = new System.Drawing.Size(37, 23);
            this.btnNot.TabIndex = 26;
            this.btnNot.Text = "Not";
            this.btnNot.Click += new System.EventHandler(this.btnNot_Click);
            // 
            // btnOr
            // 
            this.btnOr.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOr.Appearance.Options.UseFont = true;
            this.btnOr.Location = new System.Drawing.Point(127, 84);
            this.btnOr.Name = "btnOr";
            this.btnOr.Size = new System.Drawing.Size(37, 23);
            this.btnOr.TabIndex = 27;
            this.btnOr.Text = "Or";
            this.btnOr.Click += new System.EventHandler(this.btnOr_Click);
            // 
            // btnAnd
            // 
            this.btnAnd.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAnd.Appearance.Options.UseFont = true;
            this.btnAnd.Location = new System.Drawing.Point(90, 84);
            this.btnAnd.Name = "btnAnd";
            this.btnAnd.Size = new System.Drawing.Size(37, 23);
            this.btnAnd.TabIndex = 28;
            this.btnAnd.Text = "And";
            this.btnAnd.Click += new System.EventHandler(this.btnAnd_Click);
            // 
            // btnGreaterThanEqual
            // 
            this.btnGreaterThanEqual.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGreaterThanEqual.Appearance.Options.UseFont = true;
            this.btnGreaterThanEqual.Location = new System.Drawing.Point(283, 59);
            this.btnGreaterThanEqual.Name = "btnGreaterThanEqual";
            this.btnGreaterThanEqual.Size = new System.Drawing.Size(28, 23);
            this.btnGreaterThanEqual.TabIndex = 29;
            this.btnGreaterThanEqual.Text = ">=";
            this.btnGreaterThanEqual.Click += new System.EventHandler(this.btnGreaterThanEqual_Click);
            // 
            // btnLessThanEqual
            // 
            this.btnLessThanEqual.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLessThanEqual.Appearance.Options.UseFont = true;
            this.btnLessThanEqual.Location = new System.Drawing.Point(254, 59);
            this.btnLessThanEqual.Name = "btnLessThanEqual";
            this.btnLessThanEqual.Size = new System.Drawing.Size(29, 23);
            this.btnLessThanEqual.TabIndex = 30;
            this.btnLessThanEqual.Text = "<=";
            this.btnLessThanEqual.Click += new System.EventHandler(this.btnLessThanEqual_Click);
            // 
            // btnGreaterThan
            // 
            this.btnGreaterThan.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGreaterThan.Appearance.Options.UseFont = true;
            this.btnGreaterThan.Location = new System.Drawing.Point(229, 59);
            this.btnGreaterThan.Name = "btnGreaterThan";
            this.btnGreaterThan.Size = new System.Drawing.Size(25, 23);
            this.btnGreaterThan.TabIndex = 31;
            this.btnGreaterThan.Text = ">";
            this.btnGreaterThan.Click += new System.EventHandler(this.btnGreaterThan_Click);
            // 
            // DataCleansingExpressionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnGreaterThan);
            this.Controls.Add(this.btnLessThanEqual);
            this.Controls.Add(this.btnGreaterThanEqual);
            this.Controls.Add(this.btnAnd);
            this.Controls.Add(this.btnOr);
            this.Controls.Add(this.btnNot);
            this.Controls.Add(this.btnLessthan);
            this.Controls.Add(this.btnNotEqual);
            this.Controls.Add(this.btnEqual);
            this.Controls.Add(this.btnParens);
            this.Controls.Add(this.btnDivide);
            this.Controls.Add(this.btnTimes);
            this.Controls.Add(this.btnSubtract);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.expressionEdit);
            this.Controls.Add(this.typeListBox);
            this.Controls.Add(this.ConditionEval);
            this.Controls.Add(this.optionsList);
            this.Controls.Add(this.resultlbl);
            this.Name = "DataCleansingExpressionControl";
            this.Size = new System.Drawing.Size(549, 303);
            this.Load += new System.EventHandler(this.DataCleansingExpressionControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.optionsList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.typeListBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.expressionEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.ListBoxControl optionsList;
        private System.Windows.Forms.Label resultlbl;
        private System.Windows.Forms.Label ConditionEval;
        private DevExpress.XtraEditors.ListBoxControl typeListBox;
        private DevExpress.XtraEditors.MemoEdit expressionEdit;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private DevExpress.XtraEditors.SimpleButton btnSubtract;
        private DevExpress.XtraEditors.SimpleButton btnTimes;
        private DevExpress.XtraEditors.SimpleButton btnDivide;
        private DevExpress.XtraEditors.SimpleButton btnParens;
        private DevExpress.XtraEditors.SimpleButton btnEqual;
        private DevExpress.XtraEditors.SimpleButton btnNotEqual;
        private DevExpress.XtraEditors.SimpleButton btnLessthan;
        private DevExpress.XtraEditors.SimpleButton btnNot;
        private DevExpress.XtraEditors.SimpleButton btnOr;
        private DevExpress.XtraEditors.SimpleButton btnAnd;
        private DevExpress.XtraEditors.SimpleButton btnGreaterThanEqual;
        private DevExpress.XtraEditors.SimpleButton btnLessThanEqual;
        private DevExpress.XtraEditors.SimpleButton btnGreaterThan;
    }
}
