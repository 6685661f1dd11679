using System.Windows.Forms;

namespace Quest.FastData
{
	/// <summary>
	/// Форма предпросмотра таблиц
	/// </summary>
	public class FastTableVisualizerForm : Form
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Конструктор
		/// </summary>
		public FastTableVisualizerForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// DataSource
		/// </summary>
		public object DataSource
		{
			get
			{
				return dataGridView.DataSource;
			}
			set
			{
				dataGridView.DataSource = value;
			}
		}

		/// <summary>
		/// Вызывается при закрытии формы
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.dataGridView = new System.Windows.Forms.DataGridView();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridView.Location = new System.Drawing.Point(0, 0);
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.ReadOnly = true;
			this.dataGridView.ShowEditingIcon = false;
			this.dataGridView.Size = new System.Drawing.Size(360, 290);
			this.dataGridView.TabIndex = 0;
			// 
			// FastTableVisualizerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(360, 290);
			this.Controls.Add(this.dataGridView);
			this.Name = "FastTableVisualizerForm";
			this.Text = "FastTableVisualizerForm";
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);

		}

		private DataGridView dataGridView;
	}
}
