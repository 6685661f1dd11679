namespace Quest.JobManagement.UI.Console
{
    partial class Zoomer
    {
        /// <summary>
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido del método con el editor de código.
        /// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Zoomer));
			this.lImage = new System.Windows.Forms.Label();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// lImage
			// 
			resources.ApplyResources(this.lImage, "lImage");
			this.lImage.ImageList = this.imageList1;
			this.lImage.Name = "lImage";
			this.lImage.MouseLeave += new System.EventHandler(this.lImage_MouseLeave);
			this.lImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lImage_MouseDown);
			this.lImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lImage_MouseMove);
			this.lImage.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lImage_MouseClick);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "lupa_normall_all.png");
			this.imageList1.Images.SetKeyName(1, "minus_over.png");
			this.imageList1.Images.SetKeyName(2, "plus_over.png");
			this.imageList1.Images.SetKeyName(3, "minus_pressed.png");
			this.imageList1.Images.SetKeyName(4, "plus_pressed.png");
			// 
			// Zoomer
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lImage);
			this.Name = "Zoomer";
			this.ResumeLayout(false);

        }

        #endregion

		private System.Windows.Forms.Label lImage;
		private System.Windows.Forms.ImageList imageList1;
    }
}
