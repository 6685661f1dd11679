// Stand-in for DevExpress: where an export link writes a table of texts.
using System;

namespace DevExpress.XtraExport
{
    public interface IExportProvider : IDisposable
    {
        void SetCellString(int col, int row, string text);
        void Commit();
    }
}
