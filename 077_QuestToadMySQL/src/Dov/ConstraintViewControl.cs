/*
 * Shows a table's constraints in a grid and turns selected grid rows back into constraint TRLs.
 * GetDataObject builds a two-column table, name and constraint text, from a ConstraintListTrl.
 * GetDataTrls reads the name in column 0 of each selected row, or of the focused row when nothing
 * is selected. It then appends that name to this control's Trl path to build each child TRL.
 */
using System;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.MySQL.Trl;

namespace Quest.Toad.MySQL.Dov
{
  public sealed class ConstraintViewControl : Toad.Dov.BaseGridViewControl
  {
    protected override object GetDataObject(ITrl trl)
    {
      // Any TRL that is not a ConstraintListTrl yields no data object.
      ConstraintListTrl Trl = trl as ConstraintListTrl;
      if (Trl != null)
      {
        FastTable table = new FastTable();
        table.Columns.Add(Global.GetString(typeof(ConstraintViewControl), "Name"));
        table.Columns.Add(Global.GetString(typeof(ConstraintViewControl), "Constraint"));
        foreach (ConstraintTrl constraint in Trl.GetTrls())
        {
          table.AddRowAccepted(
            constraint.Name,
            constraint.Constraint);
        }

        return table;
      }
      return null;
    }

    public override ITrl[] GetDataTrls()
    {
      int[] rowHandleArray = Grid.GridView.GetSelectedRows();

      TrlCollection trlCollection = new TrlCollection();
      // A single parser is reused, and its Trl is reset before each CreateTrl call.
      TrlParser trlParser = new TrlParser(Trl);
      FastRow row;
      int rowHandle;
      if (rowHandleArray.Length > 0)
      {
        for (int i = 0; i < rowHandleArray.Length; i++)
        {
          rowHandle = rowHandleArray[i];

          row = Grid.GridView.GetRow(rowHandle) as FastRow;
          // Stops at the first row that is not a FastRow and returns only the TRLs gathered before
          // it.
          if (row == null)
          {
            return trlCollection.ToArray();
          }
          string name = row[0].ToString();
          // Backticks are trimmed from both ends, so a displayed `fk1` becomes the path Trl/fk1.
          name = name.Trim("`".ToCharArray());
          trlParser.Trl = string.Format("{0}/{1}", this.Trl, name);
          trlCollection.Add(trlParser.CreateTrl(Connection));
        }
      }
      else
      {
        // When nothing is selected, the focused row is used, provided its handle is valid.
        rowHandle = this.Grid.GridView.FocusedRowHandle;
        if (this.Grid.GridView.IsValidRowHandle(rowHandle))
        {

          row = Grid.GridView.GetRow(rowHandle) as FastRow;
          if (row == null)
          {
            return trlCollection.ToArray();
          }
          string name = row[0].ToString();
          name = name.Trim("`".ToCharArray());
          trlParser.Trl = string.Format("{0}/{1}", this.Trl, name);
          trlCollection.Add(trlParser.CreateTrl(Connection));
        }
      }

      return trlCollection.ToArray();
    }
  }
}
