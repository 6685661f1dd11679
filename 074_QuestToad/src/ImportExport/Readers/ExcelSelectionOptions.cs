/*
 * Carries the row and column bounds, header flag, transpose flag and row filter of one spreadsheet
 * selection as a mutable value type.
 */
namespace Quest.Toad.ImportExport.Readers
{
  public struct ExcelSelectionOptions
  {
    /// <summary>
    /// Chaining to this() lets the struct's auto-properties be assigned in the constructor. No
    /// checks are made, so an end may precede its start and rowFilter may be null.
    /// </summary>
    public ExcelSelectionOptions(
      int startRow,
      int startCol,
      int endRow,
      int endCol,
      bool firstRowContainsHeaders,
      bool transpose,
      string rowFilter)
      : this()
    {
      StartRow = startRow;
      StartCol = startCol;
      EndRow = endRow;
      EndCol = endCol;
      FirstRowContainsHeaders = firstRowContainsHeaders;
      Transpose = transpose;
      RowFilter = rowFilter;
    }

    public int StartRow
    {
      get;
      set;
    }

    public int StartCol
    {
      get;
      set;
    }

    public int EndRow
    {
      get;
      set;
    }

    public int EndCol
    {
      get;
      set;
    }

    public bool FirstRowContainsHeaders
    {
      get;
      set;
    }

    public bool Transpose
    {
      get;
      set;
    }

    public string RowFilter
    {
      get;
      set;
    }
  }
}
