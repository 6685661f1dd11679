using System;
using System.Threading;
using System.Windows.Forms;

namespace NGenWrapper
{
	/// <summary>
	/// Runs Ngen on a worker thread and shows its step and detail text; RC holds RunNgen's result
	/// once the run is over. Close is enabled when the run ends.
	/// </summary>
	public class Form1 : Form
	{
		private string mode;
		private Label lblStep = new Label();
		private Label lblText = new Label();
		private Button btnClose = new Button();

		public int RC = -1;

		public Form1(string mode)
		{
			this.mode = mode;
			this.Text = "NGen";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new System.Drawing.Size(400, 110);
			this.MaximizeBox = this.MinimizeBox = false;
			lblStep.SetBounds(12, 12, 376, 20);
			lblText.SetBounds(12, 40, 376, 20);
			btnClose.SetBounds(313, 75, 75, 25);
			btnClose.Text = "Close";
			btnClose.Enabled = false;
			btnClose.Click += delegate { Close(); };
			Controls.AddRange(new Control[] { lblStep, lblText, btnClose });
			Shown += delegate { new Thread(Run).Start(); };
		}

		private void Run()
		{
			Ngen n = new Ngen();
			n.OnStepUpdate += delegate(string text) { BeginInvoke((MethodInvoker)delegate { lblStep.Text = text; }); };
			n.OnTextUpdate += delegate(string text) { BeginInvoke((MethodInvoker)delegate { lblText.Text = text; }); };
			RC = n.RunNgen();
			BeginInvoke((MethodInvoker)delegate { btnClose.Enabled = true; });
		}
	}
}
