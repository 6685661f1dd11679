/*
 * A report wizard page where each tab holds one SQL query whose result becomes a DataTable in the
 * report's DataSet. The constructor makes a tab for each table already in the report's data
 * source, or one empty tab if there are none; a tab's Tag holds its DataTable once it has one, and
 * its AddSQLForTableControl is built when the tab is first selected. Execute runs the selected
 * tab's modified SQL, converts the grid result into a DataTable that carries the SQL, puts it in
 * the DataSet in place of the tab's old table and points the report at it. Leaving a tab with
 * unapplied edits asks whether to apply, discard or stay, and Next and Finish apply the current
 * tab first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Quest.FastData;
using DevExpress.XtraTab;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.MasterDetail;
using Quest.Toad.Grid;
using Quest.Toad.Map;
using DevExpress.Utils;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraReports.Design;

namespace Quest.Toad.DataReport
{
    public sealed partial class AddScriptWizardPage : InteriorWizardPage
    {
        /// <summary>
        /// Holds the report whose DataSource DataSet and DataMember this page reads and updates.
        /// </summary>
        private XRWizardRunnerBase wizardRunner;

        public AddScriptWizardPage(XRWizardRunnerBase wizard)
        {
            wizardRunner = wizard;
            this.titleLabel.Text = Global.GetString(typeof(AddScriptWizardPage), "Enter a query to generate a result set");
            this.subtitleLabel.Text = Global.GetString(typeof(AddScriptWizardPage), "Your report is based on the result set of this query. You can add a query by opening a .sql file, it will pick up the first select statement in the file.");

            InitializeComponent();

            btAddTable.Image = Global.ImageList.Images[333];
            btDelete.Image = Global.ImageList.Images[7];

            // The report's data source must be a DataSet or null, as the cast throws otherwise.
            // Existing tables become tabs tagged with their table but with no control yet.
            DataSet reportDS = (DataSet)wizardRunner.Report.DataSource;
            if (reportDS != null)
            foreach (DataTable table in reportDS.Tables)
            {
                tabControl.TabPages.Add(table.TableName).Tag = table;
            }
            // With no tables, one empty query tab is created so the page opens with somewhere to
            // type.
            if (tabControl.TabPages.Count == 0)
                btAddTable_Click(null, null);

            // Handlers are attached only after the tabs exist, and the changed handler is then
            // called by hand once to build the selected tab's control and set the button states.
            tabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabControl_SelectedPageChanged);
            tabControl.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(tabControl_SelectedPageChanging);
            tabControl_SelectedPageChanged(null, null);
        }

        private void Editor_DocumentTextChanged(object sender, DocumentModificationEventArgs e)
        {
            UpdateWizardButtons();
        }

        /// <summary>
        /// Raises the WizardPage.SetActive event.
        /// </summary>
        protected override bool OnSetActive()
        {
            Wizard.WizardButtons = WizardButton.Back | WizardButton.Next | WizardButton.Finish;

            return base.OnSetActive();
        }

        /// <summary>
        /// Raises the WizardPage.WizardNext event.
        /// </summary>
        protected override string OnWizardNext()
        {
            // Pending SQL is applied first. With a single tab the wizard jumps straight to
            // "WizPageChooseFields"; with several it goes to the base class's next page.
            Execute();
            if (tabControl.TabPages.Count > 1)
                return base.OnWizardNext();
            return "WizPageChooseFields";
        }

        /// <summary>
        /// The query control on the selected tab, or null when that tab has none yet.
        /// </summary>
        private AddSQLForTableControl SqlControl
        {
            get
            {
                foreach (Control c in tabControl.SelectedTabPage.Controls)
                {
                    AddSQLForTableControl control = c as AddSQLForTableControl;
                    if (control != null)
                    {
                        return control;
                    }
                }
                return null;
            }
        }
        private void Execute()
        {
            AddSQLForTableControl sqlControl = SqlControl;
            // Nothing runs unless the editor changed since the last run and holds SQL, so repeated
            // Next or Finish presses do not rerun an unchanged query.
            if (sqlControl.EditorControl.IsModified && !string.IsNullOrEmpty(sqlControl.Sql))
            {
                if (sqlControl.EditorControl.IsModified)
                {
                    sqlControl.Execute();
                    sqlControl.EditorControl.IsModified = false;
                }
                // The DataSet is only updated when the report is sited in a designer and the run
                // left a FastTable in the grid.
                if (wizardRunner.Report.Site != null && sqlControl.GridControl.DataSource is FastTable)
                {
                    System.ComponentModel.Design.IDesignerHost host = wizardRunner.Report.Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as System.ComponentModel.Design.IDesignerHost;
                    DataTable dt = ToadGridControl.ConvertToDataTable(sqlControl.GridControl.DataSource as FastTable, new SystemDatatypeConversion());
                    // Storing the SQL under "AdapterSQL" lets tabControl_SelectedPageChanged
                    // reload it into a rebuilt editor later.
                    dt.ExtendedProperties["AdapterSQL"] = sqlControl.Sql;
                    DataSet reportDS = ((NewStandardReportWizard)wizardRunner.Wizard).Dataset;
                    // A newly created DataSet is added to the designer's container when a host is
                    // available.
                    if (reportDS == null)
                    {
                        reportDS = new DataSet();
                        if (host != null)
                            host.Container.Add(reportDS);
                    }
                    // The tab's previous table is replaced rather than kept next to the new one; a
                    // tab with no table yet simply adds.
                    DataTable oldTable = (DataTable)tabControl.SelectedTabPage.Tag;
                    if (oldTable != null)
                        reportDS.Tables.Remove(oldTable);
                    reportDS.Tables.Add(dt);
                    // The DataSet records its report, is shared with the wizard, and becomes the
                    // report's source with the new table as DataMember.
                    reportDS.ExtendedProperties["Report"] = wizardRunner.Report;
                    ((NewStandardReportWizard)wizardRunner.Wizard).Dataset = reportDS;
                    wizardRunner.Report.DataSource = reportDS;
                    wizardRunner.Report.DataMember = dt.TableName;

                    // Tagging the tab with its table lets the next run replace it and lets a
                    // discarded edit be rebuilt from it.
                    tabControl.SelectedTabPage.Tag = dt;
                    tabControl.SelectedTabPage.Text = dt.TableName;
                    // Another tab can be added once the current tab has a table.
                    btAddTable.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Raises the WizardPage.WizardFinish event.
        /// </summary>
        protected override bool OnWizardFinish()
        {
            Execute();
            return base.OnWizardFinish();
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog fileUp = new OpenFileDialog())
            {
                fileUp.Filter = "SQL files (*.sql)|*.sql";
                fileUp.RestoreDirectory = true;
                // The loaded file is marked modified so the next Execute runs it even though
                // nothing was typed.
                if (fileUp.ShowDialog() == DialogResult.OK)
                {
                    AddSQLForTableControl sqlControl = SqlControl;
                    sqlControl.EditorControl.DoFileOpen(fileUp.FileName);
                    sqlControl.EditorControl.IsModified = true;
                }
            }
        }

        private void btExecute_Click(object sender, EventArgs e)
        {
            Execute();
        }

        protected override void UpdateWizardButtons()
        {
            if (Wizard != null)
            {
                AddSQLForTableControl sqlControl = SqlControl;
                // Next is offered only while the selected tab's editor has text; without a control
                // or text only Back is shown.
                if (sqlControl != null && sqlControl.EditorControl.EditorHasText())
                    Wizard.WizardButtons = WizardButton.Back | WizardButton.Next;
                else
                    Wizard.WizardButtons = WizardButton.Back;
            }
        }

        private void btAddTable_Click(object sender, EventArgs e)
        {
            // The title fills the localized "Table{0}" pattern with the new tab's position, e.g. 3
            // when two tabs already exist.
            XtraTabPage page = tabControl.TabPages.Add(Global.GetString(typeof(AddScriptWizardPage), "Table{0}", tabControl.TabPages.Count + 1));
            AddSQLForTableControl control = new AddSQLForTableControl();
            // In the analysts app AllowHeterogeneous is true only for the first tab, since Count
            // already includes the new page.
            if (MapValidation.IsAnalystsApp())
                control.AllowHeterogeneous = tabControl.TabPages.Count <= 1;

            // Later tabs reuse the first tab's connection, which relies on the first control of
            // the first tab being its AddSQLForTableControl.
            if (tabControl.TabPages.Count > 1 && tabControl.TabPages[0].Controls.Count > 0)
                control.Connection = ((AddSQLForTableControl)tabControl.TabPages[0].Controls[0]).Connection;

            control.Editor.DocumentTextChanged += new DocumentModificationEventHandler(Editor_DocumentTextChanged);
            control.Dock = DockStyle.Fill;
            control.Parent = page;
            // Selecting the page raises SelectedPageChanged once that handler is attached; during
            // construction it is not yet, which is why the constructor calls the handler itself.
            tabControl.SelectedTabPage = page;
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            if (tabControl.TabPages.Count > 0)
            {
                XtraTabPage page = tabControl.SelectedTabPage;
                DataTable tableForPage = page.Tag as DataTable;
                if (tableForPage != null)
                {
                    DataSet ds = (DataSet)wizardRunner.Report.DataSource;
                    if (ds != null)
                    {
                        // Relations and foreign keys that touch the table are removed before the
                        // table itself, because a DataSet will not remove a table still referenced
                        // by them; the loops run over IterIsolate wrappers rather than the
                        // collections being changed.
                        foreach (DataRelation child in new IterIsolate(tableForPage.ChildRelations))
                            ds.Relations.Remove(child);
                        foreach (DataRelation parent in new IterIsolate(tableForPage.ParentRelations))
                            ds.Relations.Remove(parent);
                        foreach (DataTable table in ds.Tables)
                        {
                            foreach (Constraint constraint in new IterIsolate(table.Constraints))
                            {
                                ForeignKeyConstraint fk = constraint as ForeignKeyConstraint;
                                if (fk != null)
                                    if (fk.Table == tableForPage || fk.RelatedTable == tableForPage)
                                    {
                                        table.Constraints.Remove(constraint);
                                    }
                            }
                        }
                        ds.Tables.Remove(tableForPage);
                    }
                }
                // The page is disposed together with its query control; delete is only enabled
                // while more than one tab exists.
                tabControl.TabPages.Remove(page);
                page.Dispose();
            }
        }

        private void tabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            XtraTabPage page = tabControl.SelectedTabPage;
            // Tabs restored from the report or reset by a No answer have a table but no control,
            // so one is built here from the stored SQL, preferring "AdapterSQL" over "SQL", with
            // the table as grid data.
            DataTable tableForPage = page.Tag as DataTable;
            if (tableForPage != null)
            {
                if (page.Controls.Count == 0)
                {
                    AddSQLForTableControl control = new AddSQLForTableControl();
                    control.Editor.DocumentTextChanged += new DocumentModificationEventHandler(Editor_DocumentTextChanged);
                    if (tableForPage.ExtendedProperties.ContainsKey("AdapterSQL"))
                        control.EditorControl.LoadString((string)tableForPage.ExtendedProperties["AdapterSQL"]);
                    else if (tableForPage.ExtendedProperties.ContainsKey("SQL"))
                        control.EditorControl.LoadString((string)tableForPage.ExtendedProperties["SQL"]);
                    control.GridControl.DataSource = tableForPage;
                    control.Dock = DockStyle.Fill;
                    control.Parent = page;
                }
                // Selecting a tab makes its table the report's DataMember.
                wizardRunner.Report.DataMember = tableForPage.TableName;
            }
            // The last remaining tab cannot be deleted, and adding is only possible from a tab
            // that already has a table.
            btDelete.Enabled = tabControl.TabPages.Count > 1;
            btAddTable.Enabled = tableForPage != null;
            UpdateWizardButtons();
        }

        private void tabControl_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
        {
            // PrevPage is null on the first selection, so there is nothing to check.
            if (e.PrevPage == null)
                return;
            foreach (Control c in e.PrevPage.Controls)
            {
                AddSQLForTableControl control = c as AddSQLForTableControl;
                if (control != null)
                {
                    // An unchanged editor lets the switch proceed without asking.
                    if (!control.EditorControl.IsModified)
                        break;
                    switch (ConfirmationForm.Show(ConfirmationButtons.YesNoCancel, Global.ApplicationTitle, Global.GetString(typeof(AddScriptWizardPage), "You have changes in your SQL that have not been applied. Would you like to apply them now and update the data?")))
                    {
                        case DialogResult.Yes:
                            Execute();
                            break;
                        case DialogResult.No:
                            // The unapplied edits are dropped by disposing the control; the tab
                            // rebuilds it from its table on the next visit. A tab without a table
                            // keeps its control with an emptied editor.
                            if (e.PrevPage.Tag is DataTable)
                                control.Dispose();
                            else
                            {
                                control.EditorControl.LoadString(string.Empty);
                                control.EditorControl.IsModified = false;
                            }
                            break;
                        case DialogResult.Cancel:
                            // Cancel keeps the user on the tab with the edits intact.
                            e.Cancel = true;
                            break;
                    }
                    break;
                }
            }
        }
    }
}
