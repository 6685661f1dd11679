// Stand-in for DevExpress: paints a button editor: its text, then its buttons.
namespace DevExpress.XtraEditors.Drawing
{
    public class ButtonEditPainter : TextEditPainter
    {
        public override void Draw(ControlGraphicsInfoArgs info)
        {
            base.Draw(info);
            DrawButtons(info);
        }

        protected virtual void DrawButtons(ControlGraphicsInfoArgs info) { }
    }
}
