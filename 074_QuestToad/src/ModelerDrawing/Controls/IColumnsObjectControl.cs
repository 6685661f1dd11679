/*
 * Contract for a control that lists columns: hit-testing a point, the active column, batched
 * updates between BeginUpdateExt and EndUpdateExt, clearing, border style and editability.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Toad.ModelerDrawing.Controls
{
    public interface IColumnsObjectControl
    {
        object GetColumnAtPoint(Point p);
        object GetActiveObject();
        void SetActiveObject(object column);
        void BeginUpdateExt();
        void EndUpdateExt();
        void Clear();
        void SetBorderStyle(BorderStyle style);
        bool Editable { get; set; }
    }
}
