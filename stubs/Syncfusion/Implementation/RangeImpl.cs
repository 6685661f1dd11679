// Stand-in for Syncfusion XlsIO: cell-name helpers.
namespace Syncfusion.XlsIO.Implementation
{
    public class RangeImpl
    {
        /// <summary>"B12" or "$B$12" to row 12, column 2.</summary>
        public static void CellNameToRowColumn(string name, out int row, out int column)
        {
            row = 0;
            column = 0;
            foreach (char c in name.ToUpperInvariant())
            {
                if (c >= 'A' && c <= 'Z') column = column * 26 + (c - 'A' + 1);
                else if (c >= '0' && c <= '9') row = row * 10 + (c - '0');
            }
        }
    }
}
