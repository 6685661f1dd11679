using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using Quest.DataCompare.PL;
using Quest.DataCompare.UI.EventArgsDescendants;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// The steps of a comparison run: check connections, read the schemas, pair the objects, compare.
    /// </summary>
    public class UIController
    {
        public void CheckConnections(DataCompareProject project)
        {
            foreach (Server server in new[] { project.SourceServer, project.TargetServer })
            {
                server.Connection.Connect();
            }
        }

        public void RefreshSchema(RefreshSchemaArgs args)
        {
            args.Project.PLFasade.RefreshServers(args.Progress, null);
        }

        /// <summary>
        /// Pairs the objects by name, maps their columns, and marks the project's pairs for comparison.
        /// </summary>
        public void RefreshObjectPairs(Parameters parameters, DataCompareProject project)
        {
            project.PLFasade.CreateObjectPairs();
            project.PLFasade.AutoMapAll();
            foreach (ObjectWithColumnsPair pair in project.ObjectPairsList)
                pair.NeedCompare = project.PairNames.Count == 0 || project.PairNames.Contains(pair.Source.Name);
        }

        /// <summary>
        /// Compares each marked pair into a file of the session folder; a pair that fails keeps its error in its result.
        /// The given controls are disabled meanwhile. extractDataOnly and rowLimit: as the pair's DoCompare takes them.
        /// </summary>
        public void DoCompare(object sender, ComparisonArgs args, Parameters parameters, ArrayList controlsToBeDisabled, bool extractDataOnly = false, int rowLimit = -1)
        {
            foreach (Control control in controlsToBeDisabled ?? new ArrayList())
                control.Enabled = false;
            DataCompareProject project = args.Project;
            string sessionFolder = Options.Instance.TempFolder + project.SessionID;
            project.ResultsList.Clear();
            foreach (ObjectWithColumnsPair pair in project.ObjectPairsList)
            {
                if (!pair.NeedCompare)
                    continue;
                WizardResults result = new WizardResults { Project = project, PairTable = pair };
                try
                {
                    pair.DoCompare(project.CompareTypes, project.ComparisonOptions, Path.Combine(sessionFolder, Guid.NewGuid().ToString()), project.SessionID, args.Progress,
                        null, null, extractDataOnly, rowLimit);
                    RowCounts counts = pair.DataDiff.RCounts;
                    result.SourceOnly = counts.SourceOnly;
                    result.TargetOnly = counts.TargetOnly;
                    result.Different = counts.Different;
                    result.Equal = counts.Equal;
                }
                catch (Exception ex)
                {
                    result.ErrorMessage = ex.Message;
                }
                project.ResultsList.Add(result);
            }
            foreach (Control control in controlsToBeDisabled ?? new ArrayList())
                control.Enabled = true;
        }
    }
}
