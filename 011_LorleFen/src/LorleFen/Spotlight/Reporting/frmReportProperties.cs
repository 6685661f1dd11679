/*
 * Lists the parameter fields of a Crystal ReportDocument, and each of its subreports with their
 * report objects, as a tree, and puts the clicked item into a PropertyGrid. The constructor fills
 * the tree only when given a ReportDocument, so any other argument leaves it empty. Parameter and
 * subreport names kept as node text are reused on click to look the objects up by name, so the
 * tree's layout and the click handler must stay in step.
 */
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace LorleFen.Spotlight.Reporting
{
    public partial class frmReportProperties : Form
    {
        /// <summary>
        /// Set only by the constructor; every tree node is built from this document.
        /// </summary>
        private CrystalDecisions.CrystalReports.Engine.ReportDocument SpotlightReport;
    
        /// <summary>
        /// Parameters come from the master's DataDefinition, since they are not held in the
        /// subreports; each becomes a child of one collapsed root node.
        /// </summary>
        private void LoadupMasterReportObjectsIntoTreeView()
        {
            //Load the master report onto the tree.
            TreeNode OrdinaryRootNode = new TreeNode();
            OrdinaryRootNode.Text = "Report Parameters";
            //spotlight does not store its report parameters
            //within the subreports..
            for (int j = 0; j < SpotlightReport.DataDefinition.ParameterFields.Count; ++j)
            {
                TreeNode OrdinaryParentNode = new TreeNode();
                OrdinaryParentNode.Text = SpotlightReport.DataDefinition.ParameterFields[j].Name;
                OrdinaryRootNode.Nodes.Add(OrdinaryParentNode);
            }
            //finally add the master report parameters to the Tree
            tvReports.Nodes.Add(OrdinaryRootNode);
        }
        /// <summary>
        /// Levels are root, then one node per subreport, then one per report object in it; the
        /// whole branch is expanded.
        /// </summary>
        private void LoadupReportsIntoTreeview()
        {
            // Add all the contained reports and their report objects
            TreeNode OrdinaryRootNode = new TreeNode();
            OrdinaryRootNode.Text = "Reports";
            
            for (int ReportIndex = 0; ReportIndex < SpotlightReport.Subreports.Count; ++ReportIndex)
            {
                TreeNode OrdinaryParentNode = new TreeNode();
                OrdinaryParentNode.Text = SpotlightReport.Subreports[ReportIndex].Name;

                for (int i = 0; i < SpotlightReport.Subreports[ReportIndex].ReportDefinition.ReportObjects.Count; ++i)
                {
                    TreeNode OrdinaryChildNode = new TreeNode();
                    OrdinaryChildNode.Text = SpotlightReport.Subreports[ReportIndex].ReportDefinition.ReportObjects[i].Name;
                    OrdinaryParentNode.Nodes.Add(OrdinaryChildNode);
                }
                
                OrdinaryRootNode.Nodes.Add(OrdinaryParentNode);
            }
            OrdinaryRootNode.ExpandAll();
            tvReports.Nodes.Add(OrdinaryRootNode);
        }

    
        public frmReportProperties(object sender)
        {
            //get the spotlight report assigned to the report viewer control
            InitializeComponent();

            if (sender is CrystalDecisions.CrystalReports.Engine.ReportDocument)
            {
                SpotlightReport = (sender as CrystalDecisions.CrystalReports.Engine.ReportDocument);
        
                LoadupMasterReportObjectsIntoTreeView();
                LoadupReportsIntoTreeview();
            }
            // Selects the first visible node, which is the parameters root when the tree was
            // filled.
            tvReports.SelectedNode = tvReports.TopNode;
        }

        private void tvReports_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node != null)
            {
                // Node Level picks the lookup: level 0 clears the grid, level 1 is a parameter or
                // a subreport, and level 2 is a report object found by name under its parent's
                // subreport.
                switch (e.Node.Level)
                {
                    case 0:
                            if (e.Node.Name == "Report Parameters")
                            {
                                prpGridReport.SelectedObject = null;
                                break;
                            }
                            prpGridReport.SelectedObject = null;
                            break;
                    case 1:
                                if (e.Node.Parent.Text == "Report Parameters")
                                {
                                    // Reads CurrentValues[0] when it is a discrete value; otherwise the grid
                                    // is cleared. The grid is given the value itself, not the field.
                                    var currentValues = SpotlightReport.DataDefinition.ParameterFields[e.Node.Text].CurrentValues;
                                    ParameterDiscreteValue discreteValue = currentValues.Count > 0 ? currentValues[0] as ParameterDiscreteValue : null;
                                    prpGridReport.SelectedObject = discreteValue != null ? discreteValue.Value : null;
                                    
                                }
                                else
                                {
                                    // A subreport node shows its first report object.
                                    prpGridReport.SelectedObject = SpotlightReport.Subreports[e.Node.Text].ReportDefinition.ReportObjects[0];
                                }
                        break;
                    case 2:
                                prpGridReport.SelectedObject = SpotlightReport.Subreports[e.Node.Parent.Text].ReportDefinition.ReportObjects[e.Node.Text];
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
