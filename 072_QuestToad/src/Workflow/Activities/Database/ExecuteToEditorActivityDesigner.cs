/*
 * Shows a hover tip in the workflow designer that summarises an ExecuteToEditorActivity: the
 * script it runs and the editor file it sends data to.
 */
using System.Windows.Forms;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using DevExpress.Utils;
using System.Text;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Quest.Toad.Workflow.Activities.Database {
    public sealed class ExecuteToEditorActivityDesigner : BaseActivityDesigner {
        public ExecuteToEditorActivityDesigner() {
            ActivityImage = Toad.Properties.Resources.select_to_editor_wiht_results;
        }

        /// <summary>
        /// Builds the tip body and puts "..." for an empty script or file name. For example, no
        /// script and EditorFileName "out.sql" gives three lines: "Execute script:", "..." and
        /// "Send data to out.sql". Any other activity type shows no tip.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e) {
            var activity = Activity as ExecuteToEditorActivity;
            if (activity != null) {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Execute script:");
                sb.AppendFormat("{0}", string.IsNullOrEmpty(activity.SqlScript) ? "..." : activity.SqlScript);
                sb.AppendLine();
                sb.AppendFormat("Send data to {0}", string.IsNullOrEmpty(activity.EditorFileName) ? "..." : activity.EditorFileName);
                ShowInfoTip(!string.IsNullOrEmpty(activity.Description) ? activity.Description : "Execute script to Toad SQL editor",
                            sb.ToString());
            }
        }
    }
}
