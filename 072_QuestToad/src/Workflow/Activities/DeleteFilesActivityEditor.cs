/*
 * A modal dialog that edits the list of files a DeleteFilesActivity will delete. The constructor
 * fills the list box and a parallel list of FileDescription objects. Add and Remove change only
 * the list box. OK rebuilds the descriptions from it and writes them to the activity through its
 * "Files" property, so closing with Cancel leaves the activity unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.Toad.Automation;
using Quest.Toad.Gui;
using Quest.Toad.Settings;

namespace Quest.Toad.Workflow.Activities
{
    public partial class DeleteFilesActivityEditor : BaseModalForm
    {
        private readonly DeleteFilesActivity activity;
        private readonly List<FileDescription> files = new List<FileDescription>();

        public DeleteFilesActivityEditor(DeleteFilesActivity activity)
        {
            InitializeComponent();
            this.activity = activity;
            foreach (FileDescription desc in activity.FilesToDelete)
            {
                lbFiles.Items.Add(desc.FileName);
                files.Add(desc);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The filter is emptied so every file is listed. Because CheckFileExists is off, a
            // file that does not exist yet can also be entered.
            openFileDialog.Filter = String.Empty;
            if (!String.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath))
            {
                openFileDialog.InitialDirectory = AutomationSettings.Instance.LastFileOpenPath;
            }
            else
            {
                openFileDialog.InitialDirectory = AnalystSettings.Instance.ProjectManagerDirectory;
            }
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                lbFiles.Items.Add(openFileDialog.FileName);
                // The chosen directory is remembered for the next Add in place of the project
                // manager directory.
                AutomationSettings.Instance.LastFileOpenPath =
                    System.IO.Path.GetDirectoryName(openFileDialog.FileName);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and then nothing is removed.
            if (lbFiles.SelectedIndex >= 0)
            {
                lbFiles.Items.RemoveAt(lbFiles.SelectedIndex);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Rebuilt from the list box so that removed entries drop out; entries that were already
            // present keep their FileDescription, and added ones get a new one holding the file name.
            List<FileDescription> previous = new List<FileDescription>(files);
            files.Clear();
            foreach (string file in lbFiles.Items)
            {
                // Matching is an exact, case-sensitive string comparison. Removing the match means
                // a duplicate name gets a new description: with files [a, b] and list [a, a, c],
                // the first a reuses its old object, while the second a and c get new ones.
                FileDescription desc = previous.Find(d => d.FileName == file);
                if (desc == null)
                {
                    desc = new FileDescription();
                    desc.FileName = file;
                }
                else
                {
                    previous.Remove(desc);
                }
                files.Add(desc);
            }
            PropertyDescriptor prop = TypeDescriptor.GetProperties(activity)["Files"];
            prop.SetValue(activity, files);
        }
    }
}
