using System;
using DevExpress.XtraEditors;
using Quest.Toad.Db;

namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// Picks one of the ODBC drivers installed here for connections made without a DSN: those
	/// whose name holds the connection's provider type (all of them without a connection), the
	/// connection's own choice selected.
	/// </summary>
	public class OdbcDriversCombo : ComboBoxEdit
	{
		private ConnectMediator connectOptions;

		public OdbcDriversCombo()
		{
			Fill();
		}

		public ConnectMediator ConnectOptions
		{
			get { return connectOptions; }
			set
			{
				connectOptions = value;
				Fill();
				string driver;
				if (value != null && value.ExtraParameters.TryGetValue(Connection.ODBCDriverName, out driver))
					SelectedODBCDriver = driver;
			}
		}

		/// <summary>The driver chosen; empty for none.</summary>
		public string SelectedODBCDriver
		{
			get { return SelectedItem as string ?? string.Empty; }
			set { SelectedItem = Properties.Items.Contains(value) ? value : null; }
		}

		private void Fill()
		{
			Properties.Items.Clear();
			string type = connectOptions != null ? connectOptions.ProviderType : null;
			foreach (string name in Connection.GetDSNDriverNames())
			{
				if (string.IsNullOrEmpty(type) || name.IndexOf(type, StringComparison.OrdinalIgnoreCase) >= 0)
					Properties.Items.Add(name);
			}
		}
	}
}
