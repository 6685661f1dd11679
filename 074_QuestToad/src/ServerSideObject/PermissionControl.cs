using System;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.ServerSideObject
{
    /// <summary>
    /// Chooses who gets which privileges on an object the program creates on a server; its
    /// script grants them.
    /// </summary>
    public class PermissionControl : BaseUserControl
    {
        private readonly IConnection connection;
        private readonly string target;
        private readonly bool withGrantOption;
        private readonly CheckedListBox privilegeList = new CheckedListBox();
        private readonly TextBox granteeEdit = new TextBox();

        /// <param name="privileges">The privileges offered, separated by commas; all are checked.</param>
        /// <param name="target">The object's quoted name.</param>
        public PermissionControl(IConnection connection, string privileges, string target, bool withGrantOption)
        {
            this.connection = connection;
            this.target = target;
            this.withGrantOption = withGrantOption;
            foreach (string privilege in privileges.Split(','))
            {
                if (privilege.Trim().Length > 0)
                    privilegeList.Items.Add(privilege.Trim(), true);
            }
            Label granteeLabel = new Label();
            granteeLabel.Text = Global.GetString(typeof(PermissionControl), "Grant to (users or roles, separated by commas):");
            granteeLabel.Dock = DockStyle.Top;
            granteeEdit.Dock = DockStyle.Top;
            privilegeList.Dock = DockStyle.Fill;
            Controls.Add(privilegeList);
            Controls.Add(granteeEdit);
            Controls.Add(granteeLabel);
        }

        /// <summary>The object's quoted name.</summary>
        public string Target
        {
            get { return target; }
        }

        /// <summary>One GRANT of the checked privileges for each grantee; empty without either.</summary>
        public string GetScript()
        {
            StringBuilder script = new StringBuilder();
            string[] privileges = new string[privilegeList.CheckedItems.Count];
            privilegeList.CheckedItems.CopyTo(privileges, 0);
            if (privileges.Length == 0)
                return string.Empty;
            foreach (string grantee in granteeEdit.Text.Split(','))
            {
                if (grantee.Trim().Length == 0)
                    continue;
                script.AppendFormat("GRANT {0} ON {1} TO {2}{3}{4}\n", string.Join(", ", privileges), target, grantee.Trim(),
                    withGrantOption ? " WITH GRANT OPTION" : string.Empty, connection.StatementTerminator);
            }
            return script.ToString();
        }
    }
}
