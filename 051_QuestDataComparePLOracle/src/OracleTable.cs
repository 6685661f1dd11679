/*
 * Adds indexes and trigger and foreign-key scripting to the Oracle table: ALTER TABLE statements
 * that disable and re-enable all its triggers, or its enabled foreign keys.
 */
using System.Collections.Generic;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLOracle
{
    public class OracleTable : OracleObjectWithColumns
    {
        private DictionaryList m_itreecollIndexes;

        public DictionaryList Indexes
        {
            get { return m_itreecollIndexes; }
        }

        public override SQLObject ItemType
        {
            get { return SQLObject.Table; }
        }

        public override void OnCreated()
        {
            base.OnCreated();
            // Runs after base.OnCreated, which creates the constraint and trigger lists; Indexes
            // stays null until then.
            m_itreecollIndexes = new DictionaryList(SQLObject.Indexes, true);
        }

        public override List<string> ScriptDisableTriggers()
        {
            // One statement, e.g. ALTER TABLE "S"."T" DISABLE ALL TRIGGERS.
            return new List<string> { "ALTER TABLE " + Parent.NameQuoted + "." + NameQuoted + " DISABLE ALL TRIGGERS" };
        }

        public override List<string> ScriptEnableTriggers()
        {
            return new List<string> { "ALTER TABLE " + Parent.NameQuoted + "." + NameQuoted + " ENABLE ALL TRIGGERS" };
        }

        public override List<string> ScriptDisableForeignKeys()
        {
            return foreignKeyStatements("DISABLE");
        }

        public override List<string> ScriptEnableForeignKeys()
        {
            return foreignKeyStatements("ENABLE");
        }

        /// <summary>
        /// The table's enabled foreign keys
        /// </summary>
        private List<string> foreignKeyStatements(string action)
        {
            // The DISABLE and ENABLE lists both use this same filter on IsEnabled. Unless the
            // constraint objects change in between, ENABLE names exactly the keys DISABLE did, and
            // keys already disabled are left alone. A table with no matching key gives an empty
            // list.
            List<string> result = new List<string>();
            foreach (OracleConstraint constraint in Constraints)
                if (constraint.ItemType == SQLObject.TREEITEM_ORACLECONSTRAINT_RI && constraint.IsEnabled)
                    result.Add("ALTER TABLE " + Parent.NameQuoted + "." + NameQuoted + " " + action + " CONSTRAINT " + constraint.NameQuoted);
            return result;
        }
    }
}
