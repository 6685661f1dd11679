/*
 * Lists tables in a grid whose "Make Selection" column holds the strings "YES" or "NO", and reads
 * the chosen names back through Result. Data must be set before any check box, date or size
 * change, because every handler loops over the stored table. Three check boxes bulk-mark rows: all
 * rows, rows last accessed before Date, or rows larger than TableSize. While the date or size box
 * is ticked, editing its value re-marks every row. Every handler refreshes the grid view so the
 * new marks show.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Quest.FastData;
using System.Windows.Forms;

namespace Quest.Toad.Visualization
{
    public partial class DeleteTempTablesControl : BaseUserControl
    {
        /// <summary>
        /// This is the same FastTable given to the grid, so marks written to its rows are what the
        /// grid displays.
        /// </summary>
        private FastTable table;
        string sizeColumn = "Size (in KB)";
        string selectColumn = "Make Selection";
        string accessColumn = "Last Accessed On";

        /// <summary>
        /// The start values are set before the handlers are attached, so setting them does not run
        /// a handler while table is still null.
        /// </summary>
        public DeleteTempTablesControl()
            : base()
        {
            InitializeComponent();
            dateEdit.DateTime = DateTime.Today;
            dateEdit.DateTimeChanged+=new EventHandler(dateEdit_DateTimeChanged);
            calcEdit.Value = 0.0m;
            calcEdit.ValueChanged += new EventHandler(calcEdit_ValueChanged);
        }

        /// <summary>
        /// Only runs while "larger than" is ticked, and then it rewrites every row, which can clear
        /// marks set by another box. Example with TableSize 100: a row of 150 becomes YES and rows
        /// of 80 or 100 become NO, because the test is strictly greater.
        /// </summary>
        private void calcEdit_ValueChanged(object sender, EventArgs e)
        {
            if (DeleteLargerThanEdit.Checked)
            {
                foreach (FastRow row in table)
                {
                    // The unboxing cast needs the size cell to hold a decimal, or it throws
                    // InvalidCastException.
                    if ((decimal)row[sizeColumn] > this.TableSize)
                    {
                        row[this.selectColumn] = "YES";
                    }
                    else
                    {
                        row[this.selectColumn] = "NO";
                    }
                }
            }
            toadGridControl1.GridControl.MainView.RefreshData();
        }

        private void dateEdit_DateTimeChanged(object sender, EventArgs e)
        {
            if (DeleteBeforeEdit.Checked)
            {
                foreach (FastRow row in table)
                {
                    // Date starts at today's midnight, so a table accessed earlier today does not
                    // count as before it.
                    if ((DateTime)row[this.accessColumn] < this.Date)
                    {
                        row[this.selectColumn] = "YES";
                    }
                    else
                    {
                        row[this.selectColumn] = "NO";
                    }
                }
            }
            toadGridControl1.GridControl.MainView.RefreshData();
        }

        public DateTime Date
        {
            get
            {
                return dateEdit.DateTime;
            }
        }

        public decimal TableSize
        {
            get
            {
                return calcEdit.Value;
            }
        }

        /// <summary>
        /// Looks up columns by name, so the table must have "name", size, access and selection
        /// columns. Only the selection column stays editable: name is hidden, and size and access
        /// are read-only.
        /// </summary>
        public FastTable Data
        {
            set
            {
                table = value;
                toadGridControl1.DataSource = value;
                toadGridControl1.Editable = true;
                // This editor maps its ticked and unticked states to the "YES" and "NO" strings
                // that every handler and Result compare against.
                RepositoryItemCheckEdit r = new RepositoryItemCheckEdit();
                r.ValueChecked = "YES";
                r.ValueUnchecked = "NO";
                r.AllowGrayed = false;
                r.EditValueChanged+=new EventHandler(checkEdit_EditValueChanged);
                
                toadGridControl1.GridView.Columns[this.selectColumn].ColumnEdit = r;
                toadGridControl1.GridView.Columns["name"].Visible = false;
                toadGridControl1.GridView.Columns[this.sizeColumn].OptionsColumn.AllowEdit = false;
                toadGridControl1.GridView.Columns[this.accessColumn].OptionsColumn.AllowEdit = false;
            }
  
        }

        private void checkEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Posting writes the tick into the row at once, so Result sees it even if the cell is
            // still being edited.
            toadGridControl1.GridView.PostEditor();
        }

        /// <summary>
        /// Builds a new list on each read, holding the names of rows marked exactly "YES"; it is
        /// empty when none are marked.
        /// </summary>
        public List<string> Result
        {
            get
            {
                List<string> drops = new List<string>();
                foreach (FastRow row in table)
                {
                    if ("YES" == (string)row[this.selectColumn])
                    {
                        drops.Add((string)row["name"]);
                    }
                }
                return drops;
            }

        }

        /// <summary>
        /// Marks or unmarks every row, overriding marks from the other boxes.
        /// </summary>
        private void DeleteAllEdit_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckEdit)sender).Checked)
            {
                foreach (FastRow row in table)
                {
                    row[this.selectColumn] = "YES";
                }

            }
            else
            {
                foreach (FastRow row in table)
                {
                    row[this.selectColumn] = "NO";
                }
            }
            toadGridControl1.GridControl.MainView.RefreshData();
        }

        private void DeleteBeforeEdit_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckEdit)sender).Checked)
            {
                foreach (FastRow row in table)
                {
                    if ((DateTime)row[this.accessColumn] < this.Date)
                    {
                        row[this.selectColumn] = "YES";
                    }
                }

            }
            else
            {
                // Unticking clears only the rows that match the date test, so rows marked some
                // other way keep their YES.
                foreach (FastRow row in table)
                {
                    if ((DateTime)row[this.accessColumn] < this.Date)
                    {
                        row[this.selectColumn] = "NO";
                    }
                }
            }
            toadGridControl1.GridControl.MainView.RefreshData();

        }

        private void DeleteLargerThanEdit_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckEdit)sender).Checked)
            {
                foreach (FastRow row in table)
                {
                    if ((decimal)row[this.sizeColumn] > this.TableSize )
                    {
                        row[this.selectColumn] = "YES";
                    }
                }

            }
            else
            {
                // As with the date box, unticking clears only rows larger than TableSize and
                // leaves the other marks.
                foreach (FastRow row in table)
                {
                    if ((decimal)row[this.sizeColumn] > this.TableSize)
                    {
                        row[this.selectColumn] = "NO";
                    }
                }
            }
            toadGridControl1.GridControl.MainView.RefreshData();
        }
    }
}
