namespace Quest.JobManagement.UI.Console
{
    partial class SQLJobs
    {
        private DevExpress.XtraEditors.SplitterControl m_splitterV;
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLJobs));
            this.m_splitterV = new DevExpress.XtraEditors.SplitterControl();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            this.pnlBot.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "ok.ico");
            this.imageList1.Images.SetKeyName(5, "error.ico");
            this.imageList1.Images.SetKeyName(6, "run.ico");
            this.imageList1.Images.SetKeyName(7, "empty.ico");
            // 
            // pnlBot
            // 
            this.pnlBot.Controls.Add(this.m_splitterV);
            this.pnlBot.Location = new System.Drawing.Point(0, 197);
            this.pnlBot.Size = new System.Drawing.Size(516, 255);
            this.pnlBot.Visible = true;
            // 
            // m_splitter
            // 
            this.m_splitter.Location = new System.Drawing.Point(0, 194);
            // 
            // pnlTop
            // 
            this.pnlTop.Size = new System.Drawing.Size(516, 197);
            // 
            // m_splitterV
            // 
            this.m_splitterV.Location = new System.Drawing.Point(247, 0);
            this.m_splitterV.Name = "m_splitterV";
            this.m_splitterV.Size = new System.Drawing.Size(3, 255);
            this.m_splitterV.TabIndex = 1;
            this.m_splitterV.TabStop = false;
            // 
            // SQLJobs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "SQLJobs";
            this.Controls.SetChildIndex(this.pnlBot, 0);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.m_splitter, 0);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            this.pnlBot.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
