/*
 * Carries the settings of one SQL input step in an automation tour: a SQL statement or a SQL file,
 * whether that file is linked, and names of variables for the row count and the dataset.
 */
using System;

namespace Quest.Toad.Automation.AutomationTours.CommonEventArgs
{
   public sealed class InputSqlStatementEventArgs : EventArgs
    {
        /// <summary>
        /// All four string properties start as empty strings rather than null; LinkFile and
        /// RequiresDataset start as false.
        /// </summary>
        public InputSqlStatementEventArgs()
        {
            SqlStatement = string.Empty;
            SqlFile = string.Empty;
            RowCountVariable = string.Empty;
            DatasetVariable=string.Empty;
         }
        public bool LinkFile
        {
            get;
            set;
        }
        public string SqlStatement
        {
            get;
            set;
        }
        public string SqlFile
        {
            get;
            set;
        }
        public string RowCountVariable
        {
            get;
            set;
        }
        public string DatasetVariable
        {
            get;
            set;
        }

        public bool RequiresDataset
        {
            get;
            set;
        }        
    }

    
}
