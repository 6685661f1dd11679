/*
 * A serializable set of display options for one performance counter: name, color, visibility,
 * scale and compare weight, all reachable only inside the assembly. By default a new counter is
 * visible and has scale and weight 1, while its name and color stay unset until assigned.
 */
using System;
using System.Diagnostics;
using System.Drawing;

namespace Quest.Toad.PerformanceMonitor
{
    [Serializable]
    public class CounterProperties
    {
        internal int CompareWeight { [DebuggerStepThrough] get { return _compareWeight; } [DebuggerStepThrough] set { _compareWeight = value; } }
        internal decimal Scale { [DebuggerStepThrough] get { return _scale; } [DebuggerStepThrough] set { _scale = value; } }
        internal Color Color { [DebuggerStepThrough] get { return _color; } [DebuggerStepThrough] set { _color = value; } }
        internal String Name { [DebuggerStepThrough] get { return _name; } [DebuggerStepThrough] set { _name = value; } }
        internal bool Visible { [DebuggerStepThrough] get { return _visible; } [DebuggerStepThrough] set { _visible = value; } }

        private bool _visible = true;
        private int _compareWeight = 1;
        private decimal _scale = 1;
        private Color _color;
        private String _name;
    }
}
