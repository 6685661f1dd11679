/*
 * Offers three radio choices: Hex, Base64 and None. Their values are these fixed names and their
 * captions are localized. BinarySettings reads and writes the choice by name, falling back to Hex
 * in both directions.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
	/// <summary>How binary values are written: as hexadecimal text, as Base64, or left out.</summary>
	public class BinaryFormatControl : UserControl
	{
		private readonly RadioGroup formats = new RadioGroup();

		public BinaryFormatControl() : this(null)
		{
		}

		public BinaryFormatControl(string binarySettings)
		{
			foreach (string format in new[] { "Hex", "Base64", "None" })
				formats.Properties.Items.Add(new RadioGroupItem(format, Global.GetString(typeof(BinaryFormatControl), format)));
			formats.Dock = DockStyle.Fill;
			Controls.Add(formats);
			Height = 90;
			BinarySettings = binarySettings;
		}

		/// <summary>"Hex", "Base64" or "None"; empty means hexadecimal.</summary>
		public string BinarySettings
		{
			// When nothing is selected (index -1), the getter still answers Hex.
			get { return formats.SelectedIndex >= 0 ? (string)formats.Properties.Items[formats.SelectedIndex].Value : "Hex"; }
			set
			{
				// Hex is preselected first, so a null or unknown name leaves Hex chosen. A
				// case-sensitive match among the items then overrides it; "hex" in lower case does
				// not match.
				formats.SelectedIndex = 0;
				for (int i = 0; i < formats.Properties.Items.Count; i++)
				{
					if ((string)formats.Properties.Items[i].Value == value)
						formats.SelectedIndex = i;
				}
			}
		}
	}
}
