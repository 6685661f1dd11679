using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Quest.Toad.Db;
using Quest.Toad.Grouping;

namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// Shows the panel of a connection's provider on a working copy of its options: edits stay in
	/// the copy until SaveChanges writes them to the original, CancelChanges drops them.
	/// </summary>
	public class ConnectionPropertiesControl : Quest.Toad.Controls.BaseUserControl
	{
		private readonly Dictionary<string, BaseConnectionPropertiesPanel> panels = new Dictionary<string, BaseConnectionPropertiesPanel>();
		private BaseConnectionPropertiesPanel panel;
		private ConnectMediator originalConnectOptions;
		private ConnectMediator connectOptions;
		private ConnectionFormStyle style;

		public event EventHandler<ConnectionPanelEventArgs> PropertiesChanged;

		/// <summary>Set by the hosting form; the options stay editable either way.</summary>
		public bool Editable { get; set; }

		/// <summary>The options as stored.</summary>
		public ConnectMediator OriginalConnectOptions {
			get { return originalConnectOptions; }
		}

		/// <summary>The options with the edits made so far.</summary>
		public ConnectMediator ConnectOptions {
			get { return connectOptions; }
		}

		/// <summary>
		/// True while the edits leave the options naming the same connection.
		/// </summary>
		public bool ConnectOptionsEquivalent {
			get { return originalConnectOptions != null && originalConnectOptions.IsEqual(connectOptions, true); }
		}

		public void AssignConnectOptions(Node node, ConnectionFormStyle style) {
			AssignConnectOptions(node.ConnectOptions, style);
		}

		public void AssignConnectOptions(ConnectMediator mediator, ConnectionFormStyle style) {
			this.style = style;
			originalConnectOptions = mediator;
			connectOptions = ConnectMediator.CreateInstance(mediator);
			ShowPanel(mediator.ProviderType);
			panel.InitUI(connectOptions, style);
		}

		public void SaveChanges() {
			if (panel == null)
				return;
			panel.SaveChanges(connectOptions);
			originalConnectOptions.Copy(connectOptions);
		}

		public void CancelChanges() {
			if (panel == null)
				return;
			connectOptions = ConnectMediator.CreateInstance(originalConnectOptions);
			panel.InitUI(connectOptions, style);
		}

		private void ShowPanel(string providerType) {
			BaseConnectionPropertiesPanel next;
			if (!panels.TryGetValue(providerType, out next)) {
				next = Provider.Instance(providerType).CreateConnectionPanel();
				next.Dock = DockStyle.Fill;
				next.Change += panel_Change;
				panels.Add(providerType, next);
				Controls.Add(next);
			}
			if (panel != next) {
				if (panel != null)
					panel.Visible = false;
				panel = next;
				panel.Visible = true;
			}
		}

		private void panel_Change(object sender, ConnectionPanelEventArgs e) {
			EventHandler<ConnectionPanelEventArgs> handler = PropertiesChanged;
			if (handler != null)
				handler(this, e);
		}
	}
}
