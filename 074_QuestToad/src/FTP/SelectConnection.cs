/*
 * Dialog listing the saved FTP connections by name. It returns the chosen name and that
 * connection's FTPConnection element as XML. The list items and the nodes list are filled
 * together, so an item's index is also its node's index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Quest.Toad.FTP;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad
{
	/// <summary>
	/// Picks one of the saved FTP connections (FTPConnections.xml): its name and its settings as
	/// XML.
	/// </summary>
	public class SelectConnection : BaseDialogForm
	{
		private readonly ListBox list = new ListBox();
		private readonly List<XmlNode> nodes = new List<XmlNode>();

		public SelectConnection()
		{
			Text = Global.GetString(typeof(SelectConnection), "Select FTP Connection");
			list.Dock = DockStyle.Fill;
			// Double-clicking, like OK, closes the dialog only when an item is selected, so OK
			// never returns with no choice made.
			list.DoubleClick += delegate { if (list.SelectedIndex >= 0) DialogResult = DialogResult.OK; };
			XmlDocument doc = FTPStorage.FTPConnections();
			if (doc != null)
			{
				foreach (XmlNode node in doc.GetElementsByTagName("FTPConnection"))
				{
					// Elements without a ConnectionName are skipped in both lists, which keeps the
					// indexes matched.
					XmlAttribute attr = node.Attributes["ConnectionName"];
					if (attr == null)
						continue;
					nodes.Add(node);
					// XmlConvert.DecodeName turns _xHHHH_ escapes back into the characters they
					// stand for, so the name is shown as typed.
					list.Items.Add(XmlConvert.DecodeName(attr.Value));
				}
			}
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(SelectConnection), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(SelectConnection), "OK");
			ok.Click += delegate { if (list.SelectedIndex >= 0) DialogResult = DialogResult.OK; };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			// The buttons panel is added last, so it docks to the bottom first and the list fills
			// what is left.
			Controls.Add(list);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(320, 240);
		}

		/// <summary>The name of the connection chosen.</summary>
		public string ConnectionName
		{
			// Null when nothing is selected.
			get { return list.SelectedItem as string; }
		}

		/// <summary>The chosen connection's FTPConnection element.</summary>
		public string ConnectionXML
		{
			// The selected index is used to read the node, which works because nodes and items
			// share one order.
			get { return list.SelectedIndex >= 0 ? nodes[list.SelectedIndex].OuterXml : null; }
		}
	}
}
