using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Controls;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// Last page of the import and export wizards: save the job as a template file, run it now
	/// (export), or for an import, import now, don't, or hand the template to automation.
	/// DoCheckExecuteSave tells the wizard to check its Finish button.
	/// </summary>
	public class SaveTemplateControl : BaseUserControl
	{
		internal readonly CheckEdit ceSave = new CheckEdit();
		internal readonly ButtonEdit beTemplateFile = new ButtonEdit();
		internal readonly CheckEdit ceExecute = new CheckEdit();
		internal readonly RadioGroup rdImportOrAutomate = new RadioGroup();

		public event Action DoCheckExecuteSave;

		public SaveTemplateControl()
		{
			ceSave.Text = Global.GetString(typeof(SaveTemplateControl), "Save template");
			ceExecute.Text = Global.GetString(typeof(SaveTemplateControl), "Execute now");
			ceExecute.Checked = true;
			rdImportOrAutomate.Properties.Items.Add(new RadioGroupItem(0, Global.GetString(typeof(SaveTemplateControl), "Import now")));
			rdImportOrAutomate.Properties.Items.Add(new RadioGroupItem(1, Global.GetString(typeof(SaveTemplateControl), "Don't import now")));
			rdImportOrAutomate.Properties.Items.Add(new RadioGroupItem(2, Global.GetString(typeof(SaveTemplateControl), "Send the template to Automation")));
			rdImportOrAutomate.Visible = false;
			Control[] rows = { ceSave, beTemplateFile, ceExecute, rdImportOrAutomate };
			for (int i = rows.Length - 1; i >= 0; i--)
			{
				rows[i].Dock = DockStyle.Top;
				Controls.Add(rows[i]);
			}
			rdImportOrAutomate.Height = 80;
			ceSave.CheckedChanged += delegate { beTemplateFile.Enabled = ceSave.Checked; OnCheck(); };
			ceExecute.CheckedChanged += delegate { OnCheck(); };
			beTemplateFile.EditValueChanged += delegate { OnCheck(); };
			beTemplateFile.ButtonClick += delegate { BrowseTemplateFile(); };
			beTemplateFile.Enabled = false;
			Extention = "tim";
			FileFilter = "Import Template Files (*.tim)|*.tim";
		}

		public bool SaveCheck
		{
			get { return ceSave.Checked; }
			set { ceSave.Checked = value; }
		}

		public bool ExecuteCheck
		{
			get { return ceExecute.Checked; }
			set { ceExecute.Checked = value; }
		}

		public string TemplateFileName
		{
			get { return beTemplateFile.Text; }
			set { beTemplateFile.Text = value; }
		}

		/// <summary>The name box's text before the user typed; a name equal to it is no name.</summary>
		public string InitFileInformation
		{
			get { return string.Empty; }
		}

		/// <summary>The folder of the template file last chosen.</summary>
		public string LastTemplateDir { get; set; }

		/// <summary>Extension given to a template name typed without one.</summary>
		public string Extention { get; set; }

		public string FileFilter { get; set; }

		/// <summary>The export wizard's template files.</summary>
		public bool UseForExport
		{
			set
			{
				if (value)
				{
					Extention = "txp";
					FileFilter = "Export Template Files (*.txp)|*.txp";
				}
			}
		}

		private void BrowseTemplateFile()
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = FileFilter;
				dialog.DefaultExt = Extention;
				dialog.InitialDirectory = LastTemplateDir;
				dialog.FileName = TemplateFileName;
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				TemplateFileName = dialog.FileName;
				LastTemplateDir = Path.GetDirectoryName(dialog.FileName);
			}
		}

		private void OnCheck()
		{
			Action handler = DoCheckExecuteSave;
			if (handler != null)
				handler();
		}
	}
}
