/*
 * Applies fixed editor defaults once designer initialization ends: a line-number margin of width
 * 30, read-only mode, and a hidden indicator margin.
 */
using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.SyntaxEditor;
using System.ComponentModel;

namespace Quest.Compare.General.UI
{
	public class UISyntaxEditor : SyntaxEditorAdv, System.ComponentModel.ISupportInitialize
	{
		private void InitializeComponent() 
		{
			this.Name = "UISyntaxEditor";
		}

		private void MyInitializeComponent() 
		{
		}


		public UISyntaxEditor() : base()
		{
			InitializeComponent();

			MyInitializeComponent();
		}

		public override void BeginInit() 
		{
			base.BeginInit();
		}

		/// <summary>
		/// SetSettings clears any other setting flags. The margin appears only once the document
		/// has text.
		/// </summary>
		public override void EndInit() 
		{
			base.EndInit();
			AddParameter(SyntaxEditorAdv.Parameters.LineNumberMargin, true, 30, null);
			BackColor = SystemColors.Window;
			SetSettings(SyntaxEditorAdv.Settings.ReadOnly | SyntaxEditorAdv.Settings.IndicatorMarginOff);
		}
	}
}
