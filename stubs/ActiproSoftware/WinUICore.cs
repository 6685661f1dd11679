// Stand-in for Actipro WinUICore: its scroll bar and command links.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ActiproSoftware.WinUICore
{
    /// <summary>A scroll bar of either orientation over the WinForms scroll bars.</summary>
    public class ScrollBar : Control, System.ComponentModel.ISupportInitialize
    {
        private System.Windows.Forms.ScrollBar bar = new VScrollBar { Dock = DockStyle.Fill };
        private Orientation orientation = Orientation.Vertical;

        public ScrollBar()
        {
            Hook();
        }

        private void Hook()
        {
            bar.ValueChanged += (s, e) => ValueChanged?.Invoke(this, e);
            Controls.Add(bar);
        }

        public Orientation Orientation
        {
            get { return orientation; }
            set
            {
                if (value == orientation) return;
                orientation = value;
                System.Windows.Forms.ScrollBar old = bar;
                bar = value == Orientation.Vertical ? (System.Windows.Forms.ScrollBar)new VScrollBar() : new HScrollBar();
                bar.Dock = DockStyle.Fill;
                bar.Minimum = old.Minimum;
                bar.Maximum = old.Maximum;
                bar.LargeChange = old.LargeChange;
                bar.Value = old.Value;
                Controls.Remove(old);
                old.Dispose();
                Hook();
            }
        }

        public int Minimum { get { return bar.Minimum; } set { bar.Minimum = value; } }
        public int Maximum { get { return bar.Maximum; } set { bar.Maximum = value; } }
        public int LargeChange { get { return bar.LargeChange; } set { bar.LargeChange = value; } }
        public int Value { get { return bar.Value; } set { bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, value)); } }
        public event EventHandler ValueChanged;

        public void BeginInit() { }
        public void EndInit() { }
    }
}
