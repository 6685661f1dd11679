using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;
using Quest.DataCompare.UI.EventArgsDescendants;
using Quest.Toad.Controls;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// The commands of a data compare view: new/change project (wizard), open, save, compare, choose
    /// the rows to synchronize, write the sync script, print.
    /// </summary>
    public class DataCompareIntf
    {
        private const ComparisonStatus AllStatuses = ComparisonStatus.SourceOnly | ComparisonStatus.TargetOnly | ComparisonStatus.Different;
        private ComparisonStatus m_checked;

        public DataCompareIntf(DataCompareMain main, Parameters linkParameters)
        {
            Main = main;
            LinkParameters = linkParameters;
        }

        public DataCompareMain Main { get; private set; }
        public Parameters LinkParameters { get; private set; }

        /// <summary>
        /// The wizard for a new project: both sides from the given connections (one: both sides on it),
        /// the given tables and views to compare; finished, the project is compared.
        /// </summary>
        public void StartCompareWizard(List<ConnectParams> connectionsParams, List<DatabaseObject> tables)
        {
            DataCompareProject project = new DataCompareProject();
            if (connectionsParams != null && connectionsParams.Count > 0)
            {
                project.SourceParams = connectionsParams[0];
                project.TargetParams = connectionsParams[connectionsParams.Count - 1];
            }
            foreach (DatabaseObject table in tables)
                project.PairNames.Add(table.ObjectName);
            ShowWizard(project);
        }

        public void ChangeProjectData()
        {
            DataCompareProject project = new DataCompareProject(LinkParameters.Project);
            project.CurrentWizardState.ChangeProjectData = true;
            ShowWizard(project);
        }

        private void ShowWizard(DataCompareProject project)
        {
            WizardEventExArgs args = new WizardEventExArgs { LinkParameters = LinkParameters, Project = project };
            ComparisonWizardControl wizard = new ComparisonWizardControl();
            wizard.Init(args);
            Slider slider = new Slider(Main, wizard) { Text = "Data Compare Project" };
            wizard.Slider = args.Slider = slider;
            wizard.WizardClose += delegate
            {
                slider.Close();
                if (!args.ReturnState)
                    return;
                LinkParameters.Project = args.Project;
                if (args.Project.CurrentWizardState.ChangeProjectData && args.Project.ProjectFullName != null)
                    args.Project.Save();
                else
                    args.Project.ProjectSaved = false;
                Main.RaiseProjectModified(!args.Project.ProjectSaved);
                RefreshData();
            };
            slider.Open();
        }

        /// <summary>
        /// Opens a project file and compares it; true if the project is as saved.
        /// </summary>
        public bool Open(string file)
        {
            DataCompareProject project = new DataCompareProject();
            project.Load(file);
            LinkParameters.Project = project;
            RefreshData();
            return project.ProjectSaved;
        }

        /// <summary>
        /// Saves where the project was saved; a project never saved asks for its file.
        /// </summary>
        public bool Save()
        {
            if (LinkParameters.Project.ProjectFullName == null)
            {
                using (SaveFileDialog dialog = new SaveFileDialog { Filter = DataCompareMain.CommonData_Main_DataCompare })
                {
                    if (dialog.ShowDialog(Main) != DialogResult.OK)
                        return false;
                    SaveAs(dialog.FileName);
                    return true;
                }
            }
            LinkParameters.Project.Save();
            Main.RaiseProjectModified(false);
            return true;
        }

        public void SaveAs(string file)
        {
            LinkParameters.Project.Name = Path.GetFileNameWithoutExtension(file);
            LinkParameters.Project.Save(Path.GetDirectoryName(file));
            Main.RaiseProjectModified(false);
        }

        /// <summary>
        /// Compares the project: connections checked, schemas read, objects paired, pairs compared.
        /// </summary>
        public void RefreshData()
        {
            DoRefreshData(true);
        }

        /// <summary>
        /// Compares the project; without refreshObjects its object pairs are compared as they stand,
        /// with the columns their caller mapped (the grid diff viewer pairs two grids itself).
        /// </summary>
        public void DoRefreshData(bool refreshObjects)
        {
            DataCompareProject project = LinkParameters.Project;
            ComparisonArgs args = new ComparisonArgs { Project = project, Progress = LinkParameters.ProgressControl = new ProgressControl(), Result = true };
            LinkParameters.State.Processing = true;
            LinkParameters.RaiseRefreshStates();
            try
            {
                if (refreshObjects)
                {
                    LinkParameters.UIController.CheckConnections(project);
                    LinkParameters.UIController.RefreshSchema(new RefreshSchemaArgs { Project = project, Progress = args.Progress, Result = true });
                    LinkParameters.UIController.RefreshObjectPairs(LinkParameters, project);
                }
                LinkParameters.UIController.DoCompare(Main, args, LinkParameters, null);
                m_checked = 0;
            }
            catch (Exception ex)
            {
                DataComparePanel.HandleException(Main, ex);
            }
            finally
            {
                project.SourceServer.Connection.Disconnect();
                project.TargetServer.Connection.Disconnect();
                LinkParameters.State.Processing = false;
                LinkParameters.RaiseRefreshStates();
                Main.ShowResults();
            }
        }

        private IEnumerable<ComparisonKeeper> Keepers()
        {
            foreach (WizardResults result in LinkParameters.Project.ResultsList)
                if (result.PairTable.DataDiff.ComparisonKeeper != null)
                    yield return result.PairTable.DataDiff.ComparisonKeeper;
        }

        /// <summary>
        /// Every different, source-only and target-only row chosen for synchronization (or none).
        /// </summary>
        public bool CheckedAll
        {
            get { return m_checked == AllStatuses; }
            set
            {
                m_checked = value ? AllStatuses : 0;
                foreach (ComparisonKeeper keeper in Keepers())
                    keeper.CheckRowsForSync(value, AllStatuses);
                Main.ShowResults();
            }
        }

        /// <summary>
        /// Chooses the rows of one status for synchronization, or drops them when they were chosen.
        /// </summary>
        internal void ToggleChecked(ComparisonStatus status)
        {
            m_checked ^= status;
            foreach (ComparisonKeeper keeper in Keepers())
                keeper.CheckRowsForSync((m_checked & status) != 0, status);
            Main.ShowResults();
        }

        /// <summary>
        /// Writes the script that synchronizes the chosen rows and hands it on (ScriptGenerated) with
        /// the program's connection to the destination.
        /// </summary>
        public void StartSinchronizeWizard()
        {
            DataCompareProject project = LinkParameters.Project;
            List<ObjectWithColumnsPair> pairs = new List<ObjectWithColumnsPair>();
            foreach (WizardResults result in project.ResultsList)
                if (result.PairTable.DataDiff.ComparisonKeeper != null)
                    pairs.Add(result.PairTable);
            Server destination = project.SyncForward ? project.TargetServer : project.SourceServer;
            SynchOptions options = project.SyncOptions[destination.ServerType];
            MemoryStream stream = new MemoryStream();
            Directory.CreateDirectory(Options.Instance.TempFolder);
            ScriptKeeper keeper = project.PLFasade.GenerateScript(stream, Encoding.UTF8, Options.Instance.TempFolder, project.SyncForward,
                pairs, project.RowsLimitType, project.RowsLimit, options, new CommandProgress());
            keeper.DeleteScriptFile(true, true);
            ScriptMyGeneratedEventArgs args = new ScriptMyGeneratedEventArgs { ScriptText = Encoding.UTF8.GetString(stream.ToArray()) };
            try
            {
                args.Connection = Factory.CreateToadConnectionByServer(destination);
            }
            catch (Exception ex)
            {
                DataComparePanel.HandleException(Main, ex);
            }
            Main.RaiseScriptGenerated(args);
        }

        public void Print()
        {
            Report().Print();
        }

        public void PrintPreview()
        {
            Report().ShowPreview();
        }

        private PrintReport Report()
        {
            PrintReport report = new PrintReport();
            report.FillReport(LinkParameters.Project.ResultsList, LinkParameters.Project.SourceServer, LinkParameters.Project.TargetServer);
            return report;
        }
    }
}
