using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Property editor that picks a folder (destination and report folders of the file steps);
    /// the folder is kept relative when the settings ask for relative paths.
    /// </summary>
    public sealed class SelectFolderEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                string current = value as string;
                if (!string.IsNullOrEmpty(current))
                {
                    dialog.SelectedPath = ToadFile.GenerateFullPath(current);
                }
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    value = ToadFile.GenerateRelativePath(dialog.SelectedPath);
                }
            }
            return value;
        }
    }
}
