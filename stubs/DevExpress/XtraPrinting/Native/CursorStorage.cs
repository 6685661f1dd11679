// Stand-in for DevExpress: sets the application's cursor for a long job and puts the previous one back.
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Native
{
    public static class CursorStorage
    {
        static readonly Stack<Cursor> saved = new Stack<Cursor>();

        public static void SetCursor(Cursor cursor) { saved.Push(Cursor.Current); Cursor.Current = cursor; }
        public static void RestoreCursor() { Cursor.Current = saved.Count > 0 ? saved.Pop() : Cursors.Default; }
    }
}
