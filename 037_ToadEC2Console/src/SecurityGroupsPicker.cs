using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelroRia.ModelExtensions;

namespace Toad.EC2.Console
{
    /// <summary>
    /// Picks security groups of the region: the groups given are checked at first, and the checked
    /// ones are the selection.
    /// </summary>
    public class SecurityGroupsPicker : Quest.Toad.Gui.BaseForm
    {
        private CheckedListBox lstGroups;

        public SecurityGroupsPicker(AmazonAccount acct, string regionEndPoint, IEnumerable<string> currentGroups)
        {
            lstGroups = new CheckedListBox() { Size = new Size(338, 160), CheckOnClick = true };
            foreach (SecurityGroup group in SecurityGroup.GetSecurityGroups(acct, regionEndPoint))
                lstGroups.Items.Add(group.GroupName, currentGroups.Contains(group.GroupName));
            DialogLayout.Build(this, "Security Groups", new string[] { null }, new Control[] { lstGroups });
        }

        public IEnumerable<string> SecurityGroups
        {
            get { return lstGroups.CheckedItems.Cast<string>().ToList(); }
        }
    }
}
