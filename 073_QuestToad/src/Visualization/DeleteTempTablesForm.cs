/*
 * Hosts a DeleteTempTablesControl above OK and Cancel buttons, passing a FastTable in through Data
 * and forwarding Result, Date and TableSize straight from that control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.FastData;

namespace Quest.Toad.Visualization
{
    /// <summary>
    /// Dialog for selecting the temporary tables to be deleted
    /// </summary>
    public partial class DeleteTempTablesForm : Gui.BaseDialogForm
    {


        #region Constructors

        public DeleteTempTablesForm()
        {
            InitializeComponent();
        }

        #endregion


        /// <summary>
        /// The buttons close the dialog with OK or Cancel, so check the dialog result before using
        /// these values.
        /// </summary>
        public List<string> Result
        {
            get
            {
                return this.deleteTempTablesControl1.Result;
            }
        }
        public DateTime Date
        {
            get
            {
                return this.deleteTempTablesControl1.Date;
            }
        }
        public decimal TableSize
        {
            get
            {
                return this.deleteTempTablesControl1.TableSize;
            }
        }

        /// <summary>
        /// Write-only, with no getter.
        /// </summary>
        public FastTable Data
        {
            set
            {
                this.deleteTempTablesControl1.Data = value;
            }
        }

    }
}
