/*
 * Collects the settings of an export in a two-column table and exposes them as properties to read
 * back. DisableSave switches between typing a new file location and choosing from a drop-down
 * filled by ExisitingFiles. That map's keys are what the drop-down shows, and its values are what
 * ExistingFileToAppend returns. The ODBC, user and password boxes are enabled only while the
 * refreshable option is checked, and ExportType reports that same choice.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Toad.Util;

namespace Quest.Toad.DecisionPointIntegration
{
    /// <summary>
    /// The choices of an export to Decision Point: a new workbook (or, with DisableSave, one of
    /// the workbooks the running Decision Point has open), and static data or a query refreshed
    /// through an ODBC data source with its user and password.
    /// </summary>
    public class DecisionPointIntegrationControl : UserControl
    {
        private readonly TextBox saveLocation = new TextBox();
        private readonly ComboBox existingFiles = new ComboBox();
        private readonly RadioButton staticData = new RadioButton();
        private readonly RadioButton refreshable = new RadioButton();
        private readonly TextBox dsn = new TextBox();
        private readonly TextBox username = new TextBox();
        private readonly TextBox password = new TextBox();
        /// <summary>
        /// Maps the name shown in the drop-down to the path returned for it. The ExisitingFiles
        /// setter replaces it as a whole.
        /// </summary>
        private Dictionary<string, string> files = new Dictionary<string, string>();

        public DecisionPointIntegrationControl()
        {
            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            // Stays disabled until DisableSave is set to true.
            existingFiles.DropDownStyle = ComboBoxStyle.DropDownList;
            existingFiles.Enabled = false;
            staticData.Text = Global.GetString(typeof(DecisionPointIntegrationControl), "Static data");
            staticData.Checked = true;
            refreshable.Text = Global.GetString(typeof(DecisionPointIntegrationControl), "Refreshable query");
            // Both radio buttons sit in the same table, so checking one unchecks the other and
            // this handler runs on either change.
            refreshable.CheckedChanged += delegate { dsn.Enabled = username.Enabled = password.Enabled = refreshable.Checked; };
            // Starts disabled to match the static-data default set above.
            dsn.Enabled = username.Enabled = password.Enabled = false;
            password.UseSystemPasswordChar = true;
            AddRow(table, "Save as", saveLocation);
            AddRow(table, "Append to", existingFiles);
            AddRow(table, "Export", staticData);
            AddRow(table, string.Empty, refreshable);
            AddRow(table, "ODBC data source", dsn);
            AddRow(table, "User", username);
            AddRow(table, "Password", password);
            Controls.Add(table);
        }

        private static void AddRow(TableLayoutPanel table, string label, Control control)
        {
            table.Controls.Add(new Label { Text = Global.GetString(typeof(DecisionPointIntegrationControl), label), AutoSize = true });
            control.Dock = DockStyle.Fill;
            table.Controls.Add(control);
        }

        /// <summary>
        /// True when the data is appended to an open workbook rather than saved as a new one.
        /// </summary>
        public bool DisableSave
        {
            // Derived from the save box, so the two controls never disagree. The default is false.
            get { return !saveLocation.Enabled; }
            set
            {
                saveLocation.Enabled = !value;
                existingFiles.Enabled = value;
            }
        }

        /// <summary>
        /// The open workbooks: name shown, path.
        /// </summary>
        public Dictionary<string, string> ExisitingFiles
        {
            get { return files; }
            set
            {
                // A null assignment becomes an empty map, so the getter and ExistingFileToAppend
                // never see null. The first name is selected when any exist, while an empty map
                // leaves nothing selected.
                files = value ?? new Dictionary<string, string>();
                existingFiles.Items.Clear();
                foreach (string name in files.Keys)
                    existingFiles.Items.Add(name);
                if (existingFiles.Items.Count > 0)
                    existingFiles.SelectedIndex = 0;
            }
        }

        public string ExistingFileToAppend
        {
            get
            {
                string name = existingFiles.SelectedItem as string;
                // Returns null when nothing is selected or when the selected name is no longer a
                // key.
                return name != null && files.ContainsKey(name) ? files[name] : null;
            }
        }

        public string SaveLocation
        {
            get { return saveLocation.Text; }
            set { saveLocation.Text = value; }
        }

        public DecisionPointType ExportType
        {
            // There are only two states: anything other than the refreshable option counts as
            // static data.
            get { return refreshable.Checked ? DecisionPointType.REFRESHABLE_QUERY : DecisionPointType.STATIC_DATA; }
        }

        public string DSNLocation
        {
            get { return dsn.Text; }
        }

        public string Username
        {
            get { return username.Text; }
        }

        public string Password
        {
            get { return password.Text; }
        }
    }
}
