/*
 * Builds a fixed-size modal chooser. The given candidates fill a list box and the first one is
 * preselected. Migrate, Enter or a double-click close the dialog with OK, while Skip or Escape
 * close it with Cancel. The caller reads SelectedItem after ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Util;

namespace Quest.Toad.Gui.Dialogs
{
    /// <summary>
    /// Offers the settings of earlier installations for migration; OK with the chosen one in
    /// SelectedItem.
    /// </summary>
    public sealed class MigrationSelectionForm : Form
    {
        private readonly ListBox list;

        public MigrationSelectionForm(List<MigrationCandidate> candidates)
        {
            Text = Global.GetString(typeof(MigrationSelectionForm), "Migrate Settings");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 220);
            Label label = new Label();
            label.Text = Global.GetString(typeof(MigrationSelectionForm), "Settings of these installations can be copied into this version:");
            label.SetBounds(12, 12, 376, 18);
            list = new ListBox();
            list.SetBounds(12, 34, 376, 140);
            // Items are added as the candidate objects themselves. The list therefore displays
            // each one's ToString, and SelectedItem hands back the candidate rather than a string.
            foreach (MigrationCandidate candidate in candidates)
                list.Items.Add(candidate);
            // With no candidates nothing is selected. OK still closes the dialog, but SelectedItem
            // is then null.
            if (list.Items.Count > 0)
                list.SelectedIndex = 0;
            // Setting DialogResult on a modal form closes it. A double-click therefore acts like
            // pressing Migrate on the current selection.
            list.DoubleClick += delegate { DialogResult = DialogResult.OK; };
            Button ok = new Button();
            ok.Text = Global.GetString(typeof(MigrationSelectionForm), "Migrate");
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(232, 184, 75, 25);
            Button cancel = new Button();
            cancel.Text = Global.GetString(typeof(MigrationSelectionForm), "Skip");
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(313, 184, 75, 25);
            Controls.AddRange(new Control[] { label, list, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Returns the list box's current selection, which is one of the constructor's candidates
        /// or null. Read it only after ShowDialog has returned OK.
        /// </summary>
        public object SelectedItem
        {
            get { return list.SelectedItem; }
        }
    }
}
