using System;
using System.Collections.Generic;
using System.Text;
using Quest.Toad.ModelerDrawing.DrawingControls;

namespace Quest.Toad.QueryBuilder.ReverseEngineerSql
{

    // ToadSql class I am using does not actually produce a parse tree so I've
    // gone ahead and made my own
    // it is drastically simpler than ToadSql since I only need conditions
    internal sealed class WhereClauseNode
    {

        /// <summary>
        /// Parent stays null for the root node built by the parameterless constructor; child nodes
        /// are given their parent when built.
        /// </summary>
        WhereClauseNode parent;
        WhereClauseLogicEnum logic;
        List<object> clauseList = new List<object>();


        internal WhereClauseNode()
        {
            parent = null;
            logic = WhereClauseLogicEnum.And;
        }

        internal WhereClauseNode(WhereClauseNode parent, WhereClauseLogicEnum logic)
        {
            this.parent = parent;
            this.logic = logic;
        }

        public Quest.Toad.Db.IConnection ConnectionHeterogeneous { get; set; }
        internal WhereClauseNode Parent
        {
            get { return parent; }
        }

        //can hold a clause and a condition node or two conditions nodes
        // a condition node list of objects, one being QueryBuilderControl one being SubQueryBuilderControl
        internal List<object> ClauseList
        {
            get { return clauseList; }
        }

        internal WhereClauseLogicEnum Logic
        {
            get { return logic; }
        }

        /// <summary>
        /// Only the first two entries of the clause list are rendered; a third or later entry never
        /// appears in the SQL text. Two entries come out wrapped in parentheses, e.g. "(a = 1 AND b
        /// = 2)", one entry comes out bare and an empty list gives an empty string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder whereCriteria = new StringBuilder();

            if (clauseList.Count > 1)
            {
                whereCriteria.Append("(");
            }

            if (clauseList.Count > 0)
            {
                object clause = clauseList[0];
                whereCriteria.Append(GetClauseString(clause));

                if (clauseList.Count > 1)
                {
                    // The enum name is upper-cased to serve as the SQL keyword, so And becomes
                    // "AND".
                    whereCriteria.AppendFormat(" {0} ", logic.ToString().ToUpper());
                    clause = clauseList[1];
                    whereCriteria.Append(GetClauseString(clause));
                    whereCriteria.Append(")");
                }
            }
            return whereCriteria.ToString();
        }

        /// <summary>
        /// Entries are matched by type in a fixed order, and anything of another type adds nothing
        /// to the output. Nested nodes recurse through ToString, so deeper trees get nested
        /// parentheses.
        /// </summary>
        private string GetClauseString(object clause)
        {
            QueryBuilderControl cond = clause as QueryBuilderControl;

            if (cond != null)
            {
                return cond.ToString();
            }

            WhereClauseRelation dr = clause as WhereClauseRelation;

            if (dr != null)
            {
                // The column name is qualified using this node's ConnectionHeterogeneous, which
                // nested nodes do not copy from their parent.
                return String.Format("{0} {1}", SqlEngine.GetQualifiedColumnName(dr.WhereClauseClass.ColumnObj, ConnectionHeterogeneous), dr.WhereClauseClass);
            }

            SubQueryObject rsq = clause as SubQueryObject;

            if (rsq != null)
            {
                return rsq.Text;
            }

            WhereClauseNode cn = clause as WhereClauseNode;

            if (cn != null)
            {
                return cn.ToString();
            }

            return String.Empty;
        }

    }
}
