/*
 * Draws the refresh-snapshot activity with its image and, on mouse hover, shows an info tip naming
 * what will be refreshed. The tip title is the activity's Description, or "Refresh Snapshot" when
 * that is empty. The tip text depends on the destination type.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel;
using Quest.Toad.Automation;
using Rs = Quest.Toad.Properties.Resources;

namespace Quest.Toad.Workflow.Activities.Database
{
    public sealed class RefreshSnapshotActivityDesigner : BaseActivityDesigner
    {
        public RefreshSnapshotActivityDesigner()
        {
            this.ActivityImage = Rs.RefreshSnapshot;
        }

        protected override void OnMouseEnter(System.Windows.Forms.MouseEventArgs e)
        {
            RefreshSnapshotActivity a = this.Activity as RefreshSnapshotActivity;
            if (a != null)
            {
                string title = !string.IsNullOrEmpty(a.Description) ? a.Description : "Refresh Snapshot";
                // A Local Storage destination shows database.snapshot. Any other destination shows
                // the TS datasource and snapshot names plus the connection description, or an
                // empty string when no connection is set.
                if (a.DestinationType == StorageType.LocalStorage)
                {
                    this.ShowInfoTip(title, Quest.Toad.Util.Global.GetString(GetType(), "Refresh '{0}.{1}' in Local Storage", a.DatabaseName, a.SnapshotName));
                }
                else
                {
                    this.ShowInfoTip(title, Quest.Toad.Util.Global.GetString(GetType(), "Refresh '{0}.{1}' on '{2}'", a.DatasourceTSName, a.SnapshotTSName, a.ConnectionDescriptionTS!=null?a.ConnectionDescriptionTS.Description:string.Empty));
                }
            }
        }
    }
}
