using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Picks the script's log folder; the folder is kept as chosen (the log is written there as an
    /// absolute path).
    /// </summary>
    public sealed class DefaultDescriptionDirEditor : UITypeEditor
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
                    dialog.SelectedPath = current;
                }
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    value = dialog.SelectedPath;
                }
            }
            return value;
        }
    }
}
