using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.Diff
{
    /// <summary>
    /// Picks how one kind of difference is shown: its colour (with a button back to the default
    /// colour) and, for text, bold, italic, strikeout and underline.
    /// </summary>
    public class DiffStyleDialog : BaseDialogForm
    {
        private readonly Panel sample = new Panel();
        private readonly CheckBox bold = new CheckBox();
        private readonly CheckBox italic = new CheckBox();
        private readonly CheckBox strikeout = new CheckBox();
        private readonly CheckBox underline = new CheckBox();
        private readonly Color defaultColor;

        public DiffStyleDialog(string title, Color color, Color defaultColor)
            : this(title, color, defaultColor, false, false, false, false)
        {
            bold.Visible = italic.Visible = strikeout.Visible = underline.Visible = false;
        }

        public DiffStyleDialog(string title, Color color, Color defaultColor, bool bold, bool italic, bool strikeout, bool underline)
        {
            this.defaultColor = defaultColor;
            Text = Global.GetString(typeof(DiffStyleDialog), title);
            FlowLayoutPanel options = new FlowLayoutPanel();
            options.Dock = DockStyle.Fill;
            options.FlowDirection = FlowDirection.TopDown;
            sample.BackColor = color;
            sample.BorderStyle = BorderStyle.FixedSingle;
            sample.Size = new Size(120, 20);
            Button choose = new Button();
            choose.Text = Global.GetString(typeof(DiffStyleDialog), "Color...");
            choose.Click += new EventHandler(choose_Click);
            Button reset = new Button();
            reset.Text = Global.GetString(typeof(DiffStyleDialog), "Default");
            reset.Click += delegate { sample.BackColor = this.defaultColor; };
            this.bold.Text = Global.GetString(typeof(DiffStyleDialog), "Bold");
            this.bold.Checked = bold;
            this.italic.Text = Global.GetString(typeof(DiffStyleDialog), "Italic");
            this.italic.Checked = italic;
            this.strikeout.Text = Global.GetString(typeof(DiffStyleDialog), "Strikeout");
            this.strikeout.Checked = strikeout;
            this.underline.Text = Global.GetString(typeof(DiffStyleDialog), "Underline");
            this.underline.Checked = underline;
            options.Controls.AddRange(new Control[] { sample, choose, reset, this.bold, this.italic, this.strikeout, this.underline });
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 36;
            Button cancel = new Button();
            cancel.Text = Global.GetString(typeof(DiffStyleDialog), "Cancel");
            cancel.DialogResult = DialogResult.Cancel;
            Button ok = new Button();
            ok.Text = Global.GetString(typeof(DiffStyleDialog), "OK");
            ok.DialogResult = DialogResult.OK;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(options);
            Controls.Add(buttons);
            ClientSize = new Size(220, 260);
        }

        public Color Color
        {
            get { return sample.BackColor; }
        }

        public bool Bold
        {
            get { return bold.Checked; }
        }

        public bool Italic
        {
            get { return italic.Checked; }
        }

        public bool Strikeout
        {
            get { return strikeout.Checked; }
        }

        public bool Underline
        {
            get { return underline.Checked; }
        }

        private void choose_Click(object sender, EventArgs e)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = sample.BackColor;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    sample.BackColor = dialog.Color;
            }
        }
    }
}
