/*
 * Dialog listing the report sections named by the DrilldownID of each Drilldown element in an XML
 * file. The first program argument names the file, otherwise ReportSections.xml in the working
 * directory. The first item is checked on load, and GetSectionsToDisplay returns the texts of
 * checked items.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace LorleFen.Spotlight.Reporting
{
    public partial class frmSections : Form
    {
        public frmSections()
        {
            InitializeComponent();

            chkListSections.CheckOnClick = true;
            // Removes the designer's fixed entries so only sections from the file are listed.
            chkListSections.Items.Clear();
            LoadCheckListBoxWithSections();
        }

        private void LoadCheckListBoxWithSections()
        {
            // Element 0 is the program path, so index 1 is the first real argument.
            string[] arguments = System.Environment.GetCommandLineArgs();
            // Set the filename of the ReportSectionsFile  ........

            string sectionsFileName = "";
            if (arguments.Length > 1)
            {
                sectionsFileName = arguments[1] ?? "";
            }
            else
            {
                sectionsFileName = @".\ReportSections.xml";
            }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(sectionsFileName);

            // Load content into the CheckListBox ......

            XmlNodeList nodeList = doc.GetElementsByTagName("Drilldown");

            for (int count = 0; count < nodeList.Count; count++)
            {
                // Each Drilldown element must carry a DrilldownID attribute.
                chkListSections.Items.Add(nodeList[count].Attributes["DrilldownID"].Value);
            }
        }

        private void groupBox1_Enter(object sender, System.EventArgs e)
        {
            
        }

        private void checkedListBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        private void frmSections_Load(object sender, System.EventArgs e)
        {
            // Requires at least one loaded item, since index 0 must exist.
            chkListSections.SetItemChecked(0, true);
        }

        public List<string> GetSectionsToDisplay()
        {
            List<string> sectionList = new List<string>();
            foreach (var item in chkListSections.CheckedItems)
            {
                // CheckedItems also holds indeterminate items, and this keeps only fully checked
                // ones; IndexOf finds the first equal item, so duplicate names are judged by the
                // first copy's state.
                if (chkListSections.GetItemCheckState(chkListSections.Items.IndexOf(item)) == CheckState.Checked)
                {
                    sectionList.Add(item.ToString());
                }
            }
            return sectionList;
        }
    }
}
