/*
 * A fixed 220×90 focusable control that paints one instance. The instance's ToString appears in
 * bold at the top, with state and type, then public IP or DNS name, then private IP on the lines
 * below. A frame goes around the card, drawn 3 pixels thick in the highlight colour while focused
 * and 1 pixel in the dark control colour otherwise. Assigning Instance repaints the card. The
 * instance must not be null, since painting reads it directly.
 */
using System.Drawing;
using System.Windows.Forms;
using TelroRia.ModelExtensions;

namespace Toad.EC2.Console
{
    /// <summary>
    /// One instance in the card view: its name, state, size and addresses, with a border while
    /// the card has the focus.
    /// </summary>
    public class InstanceCard : UserControl
    {
        private MachineInstance _instance;

        public InstanceCard(MachineInstance instance)
        {
            _instance = instance;
            // Selectable lets the card take the focus. ResizeRedraw repaints it whenever its size
            // changes.
            SetStyle(ControlStyles.Selectable | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Size = new Size(220, 90);
            Margin = new Padding(6);
            BackColor = SystemColors.Window;
        }

        public MachineInstance Instance
        {
            get { return _instance; }
            set
            {
                _instance = value;
                Invalidate();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A click gives the card the focus, which is what the focused frame in OnPaint
            // reflects.
            Focus();
            base.OnMouseDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The public IP falls back to the DNS name when it is null. If both are null, that
            // line is empty.
            string details = string.Format("{0}   {1}\n{2}\n{3}", _instance.State, _instance.InstanceType,
                _instance.PublicIpAddress ?? _instance.PublicDnsName, _instance.PrivateIpAddress);
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                e.Graphics.DrawString(_instance.ToString(), bold, SystemBrushes.WindowText, 6, 6);
            }
            e.Graphics.DrawString(details, Font, SystemBrushes.WindowText, 6, 24);
            using (var pen = new Pen(Focused ? SystemColors.Highlight : SystemColors.ControlDark, Focused ? 3 : 1))
            {
                // The frame starts one pixel in and is three pixels smaller than the card, so on a
                // 220×90 card it covers 1..218 by 1..88 and the thick pen stays inside the client
                // area.
                e.Graphics.DrawRectangle(pen, 1, 1, Width - 3, Height - 3);
            }
        }
    }
}
