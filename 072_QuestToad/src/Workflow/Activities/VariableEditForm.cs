/*
 * Modal dialog that hosts a VariableEditControl filling the window above a bottom strip holding an
 * OK button. Both properties pass straight through to the control, so the list read back is the
 * control's edited list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Dialog around VariableEditControl: edits a list of variable descriptions of the given type,
    /// read back from Descriptions after the dialog closes.
    /// </summary>
    public class VariableEditForm : Form
    {
        private readonly VariableEditControl editControl = new VariableEditControl();

        public VariableEditForm()
        {
            Text = Global.GetString(typeof(VariableEditForm), "Variables");
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(520, 400);

            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            // At x 436 a default-width button (75) ends at 511 of the 520-pixel width; the right
            // anchor keeps that margin when the dialog is resized.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(436, 8) };
            buttons.Controls.Add(ok);
            editControl.Dock = DockStyle.Fill;
            // The fill control is added before the bottom panel so the panel is docked first and
            // the editor takes only the space left over.
            Controls.Add(editControl);
            Controls.Add(buttons);
            AcceptButton = ok;
        }

        public List<object> Descriptions
        {
            get { return editControl.Descriptions; }
            set { editControl.Descriptions = value; }
        }

        public Type DescriptionType
        {
            get { return editControl.DescriptionType; }
            set { editControl.DescriptionType = value; }
        }
    }
}
