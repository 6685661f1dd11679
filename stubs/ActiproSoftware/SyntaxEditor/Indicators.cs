// Stand-in for Actipro SyntaxEditor: indicators. Span indicators mark ranges of text (drawn as a
// background in the editor); line indicators mark lines (drawn as glyphs in the indicator margin).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
    public abstract class Indicator
    {
        protected Indicator(string name, int displayPriority)
        {
            Name = name;
            DisplayPriority = displayPriority;
        }

        public string Name { get; private set; }
        public int DisplayPriority { get; private set; }
        public object Tag { get; set; }
        public virtual bool HasFontChange { get { return false; } }
        public virtual bool HasGlyph { get { return false; } }

        public virtual void DrawGlyph(PaintEventArgs e, Rectangle bounds)
        {
        }
    }

    public class SpanIndicator : Indicator
    {
        protected SpanIndicator() : this(null, 0)
        {
        }

        public SpanIndicator(string name) : this(name, 0)
        {
        }

        public SpanIndicator(string name, int displayPriority) : base(name, displayPriority)
        {
        }

        public SpanIndicatorLayer Layer { get; internal set; }
        public TextRange TextRange { get; internal set; }

        /// <summary>The background the editor draws under the indicated text.</summary>
        public virtual Color BackColor { get { return Color.Empty; } }
        public virtual Color ForeColor { get { return Color.Empty; } }

        /// <summary>Custom drawing of the indicated text; the editor shows BackColor instead.</summary>
        protected virtual void DrawMarks(PaintEventArgs e, EditorView view, Rectangle bounds, int displayLineIndex, TextRange textRange)
        {
        }
    }

    public class HighlightingStyleSpanIndicator : SpanIndicator
    {
        public HighlightingStyleSpanIndicator(string name, HighlightingStyle style) : this(name, 0, style)
        {
        }

        public HighlightingStyleSpanIndicator(string name, int displayPriority, HighlightingStyle style) : base(name, displayPriority)
        {
            HighlightingStyle = style;
        }

        public HighlightingStyle HighlightingStyle { get; set; }
        public override Color BackColor { get { return HighlightingStyle == null ? Color.Empty : HighlightingStyle.BackColor; } }
        public override Color ForeColor { get { return HighlightingStyle == null ? Color.Empty : HighlightingStyle.ForeColor; } }
    }

    public class BreakpointSpanIndicator : HighlightingStyleSpanIndicator
    {
        public BreakpointSpanIndicator() : this("Breakpoint", Color.White, Color.FromArgb(150, 58, 70))
        {
        }

        public BreakpointSpanIndicator(string name, Color foreColor, Color backColor) : base(name, 100, new HighlightingStyle(name, name, foreColor, backColor))
        {
        }

        public override bool HasGlyph { get { return true; } }

        public override void DrawGlyph(PaintEventArgs e, Rectangle bounds)
        {
            e.Graphics.FillEllipse(Brushes.Firebrick, bounds.X + 2, bounds.Y + 2, bounds.Height - 4, bounds.Height - 4);
        }
    }

    public class CompilerErrorSpanIndicator : SpanIndicator
    {
        public CompilerErrorSpanIndicator() : base("CompilerError", 50)
        {
        }

        /// <summary>
        /// Marks the text only by turning it red. The library's compiler error indicator instead
        /// draws a red wavy underline under the text and leaves the text colour as it is.
        /// </summary>
        public override Color ForeColor { get { return Color.Red; } }
    }

    public class SpanIndicatorLayer : IEnumerable
    {
        private readonly List<SpanIndicator> indicators = new List<SpanIndicator>();

        public SpanIndicatorLayer(string key, int displayPriority)
        {
            Key = key;
            DisplayPriority = displayPriority;
        }

        public string Key { get; private set; }
        public int DisplayPriority { get; private set; }
        public int Count { get { return indicators.Count; } }
        public SpanIndicator this[int index] { get { return indicators[index]; } }
        internal Document Document { get; set; }

        public SpanIndicator Add(SpanIndicator indicator, int offset, int length)
        {
            Add(indicator, new TextRange(offset, offset + length));
            return indicator;
        }

        public void Add(SpanIndicator indicator, TextRange range)
        {
            // No overlap check is made, so indicators in one layer may overlap here. The library
            // rejects an indicator that overlaps another in the same layer, which is why callers
            // test OverlapsWith first.
            indicator.Layer = this;
            indicator.TextRange = range.NormalizedTextRange;
            indicators.Add(indicator);
            Document?.SpanIndicatorLayers.OnChanged();
        }

        public void Remove(SpanIndicator indicator)
        {
            indicators.Remove(indicator);
            Document?.SpanIndicatorLayers.OnChanged();
        }

        public void Clear()
        {
            indicators.Clear();
            Document?.SpanIndicatorLayers.OnChanged();
        }

        public void Clear(string name)
        {
            indicators.RemoveAll(i => i.Name == name);
            Document?.SpanIndicatorLayers.OnChanged();
        }

        public bool OverlapsWith(TextRange range)
        {
            return indicators.Exists(i => i.TextRange.OverlapsWith(range));
        }

        internal void Shift(int offset, int removed, int inserted)
        {
            for (int k = indicators.Count - 1; k >= 0; k--)
            {
                TextRange r = indicators[k].TextRange;
                int s = Move(r.StartOffset, offset, removed, inserted), e = Move(r.EndOffset, offset, removed, inserted);
                if (e <= s && r.Length > 0) indicators.RemoveAt(k);
                else indicators[k].TextRange = new TextRange(s, e);
            }
        }

        private static int Move(int at, int offset, int removed, int inserted)
        {
            if (at <= offset) return at;
            if (at >= offset + removed) return at - removed + inserted;
            return offset;
        }

        public IEnumerator GetEnumerator()
        {
            return indicators.GetEnumerator();
        }
    }

    public class SpanIndicatorLayerCollection : IEnumerable
    {
        private readonly Document document;
        private readonly List<SpanIndicatorLayer> layers = new List<SpanIndicatorLayer>();

        internal SpanIndicatorLayerCollection(Document document)
        {
            this.document = document;
        }

        internal event EventHandler Changed;

        public int Count { get { return layers.Count; } }
        public SpanIndicatorLayer this[int index] { get { return layers[index]; } }
        public SpanIndicatorLayer this[string key] { get { return layers.Find(l => l.Key == key); } }

        public void Add(SpanIndicatorLayer layer)
        {
            layer.Document = document;
            layers.Add(layer);
            layers.Sort((a, b) => a.DisplayPriority.CompareTo(b.DisplayPriority));
            OnChanged();
        }

        public void Remove(SpanIndicatorLayer layer)
        {
            layers.Remove(layer);
            OnChanged();
        }

        public void Clear()
        {
            layers.Clear();
            OnChanged();
        }

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        internal void Shift(int offset, int removed, int inserted)
        {
            foreach (SpanIndicatorLayer l in layers) l.Shift(offset, removed, inserted);
        }

        /// <summary>The indicators of all layers that overlap the range (or touch it, where asked).</summary>
        public SpanIndicator[] GetIndicatorsForTextRange(TextRange range, bool includeAdjacent)
        {
            var found = new List<SpanIndicator>();
            foreach (SpanIndicatorLayer l in layers)
                foreach (SpanIndicator i in l)
                    if (i.TextRange.OverlapsWith(range) || (includeAdjacent && (i.TextRange.LastOffset == range.FirstOffset || i.TextRange.FirstOffset == range.LastOffset)))
                        found.Add(i);
            return found.ToArray();
        }

        public IEnumerator GetEnumerator()
        {
            return layers.GetEnumerator();
        }
    }

    public class LineIndicator : Indicator
    {
        public LineIndicator(string name) : this(name, 0)
        {
        }

        public LineIndicator(string name, int displayPriority) : base(name, displayPriority)
        {
        }

        public int DocumentLineIndex { get; internal set; }
    }

    /// <summary>The line indicators of a document, or (from a line) those of one line.</summary>
    public class LineIndicatorCollection : IEnumerable
    {
        private readonly List<LineIndicator> indicators;
        private readonly int line = -1;

        public LineIndicatorCollection()
        {
            indicators = new List<LineIndicator>();
        }

        internal LineIndicatorCollection(LineIndicatorCollection document, int line)
        {
            indicators = document.indicators;
            this.line = line;
            Changed = document.Changed;
        }

        private List<LineIndicator> Mine { get { return line < 0 ? indicators : indicators.FindAll(i => i.DocumentLineIndex == line); } }
        public int Count { get { return Mine.Count; } }
        public LineIndicator this[int index] { get { return Mine[index]; } }
        internal event EventHandler Changed;

        public void Add(LineIndicator indicator, int lineIndex)
        {
            indicator.DocumentLineIndex = lineIndex;
            indicators.Add(indicator);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Add(LineIndicator indicator)
        {
            Add(indicator, line);
        }

        public void Remove(LineIndicator indicator)
        {
            indicators.Remove(indicator);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            indicators.RemoveAll(i => line < 0 || i.DocumentLineIndex == line);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Clear(string name)
        {
            indicators.RemoveAll(i => i.Name == name && (line < 0 || i.DocumentLineIndex == line));
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public bool Contains(string name)
        {
            return Mine.Exists(i => i.Name == name);
        }

        public bool Contains(LineIndicator indicator)
        {
            return Mine.Contains(indicator);
        }

        internal IEnumerable<LineIndicator> OnLine(int lineIndex)
        {
            return indicators.FindAll(i => i.DocumentLineIndex == lineIndex);
        }

        public IEnumerator GetEnumerator()
        {
            return Mine.GetEnumerator();
        }
    }
}
