/*
 * Pairs a job step id with its generated script so that a list of step scripts can be sorted into
 * step-id order.
 */
using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.JobProperties
{
    class JobCopyStepScript :IComparable
    {
        private int id;
        private string str;

        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string Script
        {
            get
            {
                return str;
            }
            set
            {
                str = value;
            }
        }


        public JobCopyStepScript(int id, string script)
        {
            this.id = id;
            this.str = script;
        }

        /// <summary>
        /// Orders by ID ascending. obj must be a JobCopyStepScript, because the result of the
        /// as-cast is dereferenced directly.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.ID.CompareTo((obj as JobCopyStepScript).ID);
        }
    }
}
