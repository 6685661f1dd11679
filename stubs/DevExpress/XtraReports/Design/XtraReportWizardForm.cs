// Stand-in for DevExpress: the report wizard's window: its page controls one after another, with Back,
// Next, Finish and Cancel.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraReports.Design
{
    public class XtraReportWizardForm : Form
    {
        readonly Panel pages = new Panel { Dock = DockStyle.Fill };
        readonly Button back = new Button { Text = "< Back" }, next = new Button { Text = "Next >" }, finish = new Button { Text = "Finish", DialogResult = DialogResult.OK }, cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        int index;

        public XtraReportWizardForm(WizardDesignerHost host)
        {
            Size = new Size(520, 400);
            StartPosition = FormStartPosition.CenterParent;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, finish, next, back });
            base.Controls.Add(pages);
            base.Controls.Add(buttons);
            AcceptButton = finish; CancelButton = cancel;
            back.Click += (s, e) => Show(index - 1);
            next.Click += (s, e) => Show(index + 1);
            Controls = new PageCollection(this);
        }

        /// <summary>The wizard pages, shown one at a time.</summary>
        public new PageCollection Controls { get; }

        void Show(int i)
        {
            Control[] all = pages.Controls.Cast<Control>().ToArray();
            if (all.Length == 0) return;
            index = System.Math.Max(0, System.Math.Min(all.Length - 1, i));
            for (int k = 0; k < all.Length; k++) all[k].Visible = k == index;
            back.Enabled = index > 0;
            next.Enabled = index < all.Length - 1;
        }

        public class PageCollection
        {
            readonly XtraReportWizardForm form;
            internal PageCollection(XtraReportWizardForm form) { this.form = form; }
            public void AddRange(Control[] controls)
            {
                foreach (Control c in controls) { c.Dock = DockStyle.Fill; form.pages.Controls.Add(c); }
                form.Show(0);
            }
            public void Add(Control c) => AddRange(new[] { c });
        }
    }
}
