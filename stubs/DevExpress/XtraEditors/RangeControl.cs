// Stand-in for DevExpress: shows its client's selected range; the client's range changes move the selection.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class RangeControl : BaseStyleControl
    {
        IRangeControlClient client;
        RangeControlRange selectedRange;

        public RangeControl() { SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true); }

        public IRangeControlClient Client
        {
            get => client;
            set
            {
                if (client != null) client.RangeChanged -= OnClientRangeChanged;
                client = value;
                if (client != null) client.RangeChanged += OnClientRangeChanged;
                Invalidate();
            }
        }

        public RangeControlRange SelectedRange
        {
            get => selectedRange;
            set { selectedRange = value; Invalidate(); }
        }

        public double VisibleRangeMaximumScaleFactor { get; set; } = double.PositiveInfinity;

        void OnClientRangeChanged(object sender, RangeControlClientRangeEventArgs e) => SelectedRange = e.Range;

        /// <summary>
        /// Draws only the selected range's bounds as centered gray text, or Text when none is set,
        /// and takes no mouse input, unlike DevExpress, which draws the client's content with a
        /// draggable selection.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(Appearance.Options.UseBackColor ? Appearance.BackColor : SystemColors.Window);
            var text = selectedRange == null ? Text : selectedRange.Minimum + " – " + selectedRange.Maximum;
            TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
