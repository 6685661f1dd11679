// Stand-in for DevExpress: paints an editor from its view info; the editors here are WinForms controls that paint themselves, so painters are kept but not called by them.
using System;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Drawing
{
    public class BaseControlPainter : IDisposable
    {
        public virtual void Draw(ControlGraphicsInfoArgs info) => GetObjectPainter()?.DrawObject(info);
        public virtual ObjectPainter GetObjectPainter() => new ObjectPainter();
        public virtual void Dispose() { }
    }
}
