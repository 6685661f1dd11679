/*
 * Carries a MySQL table's engine and table options as plain properties, plus its primary key and
 * its index and foreign-key collections for comparison and scripting. The two collections stay
 * null until OnCreated runs, so callers must not read Indexes or KeysForeign before the object has
 * gone through that hook.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLMySQL
{
    /// <summary>
    /// MySQL table: its engine and table options from SHOW TABLE STATUS, indexes, foreign keys and triggers.
    /// </summary>
    public class CNSMTable : MySQLObjectWithColumns
    {
        private DictionaryList m_itreecollIndexes;
        private DictionaryList m_itreecollKeysForeign;

        public CNSMEngine Engine { get; set; }
        public int AutoIncrement { get; set; }
        public string RowFormat { get; set; }
        public string CreateOptions { get; set; }
        public int MinRows { get; set; }
        public int MaxRows { get; set; }
        public int AvgRowLength { get; set; }
        public int PackKeys { get; set; }
        public int Checksum { get; set; }
        public int DelayKeyWrite { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// UNION=(...) of a MERGE table
        /// </summary>
        public string UnionExtension { get; set; }
        /// <summary>
        /// INSERT_METHOD of a MERGE table
        /// </summary>
        public string InsertMethod { get; set; }
        public CNSMIndex PrimaryKey { get; set; }

        public DictionaryList Indexes
        {
            get { return m_itreecollIndexes; }
        }

        public DictionaryList KeysForeign
        {
            get { return m_itreecollKeysForeign; }
        }

        public override SQLObject ItemType
        {
            get { return SQLObject.Table; }
        }

        public override void OnCreated()
        {
            // The base setup runs first so its state is in place before the table adds its own
            // collections.
            base.OnCreated();
            // Each collection is tagged with the object kind it holds, Indexes or KeysForeign.
            m_itreecollIndexes = new DictionaryList(SQLObject.Indexes, true);
            m_itreecollKeysForeign = new DictionaryList(SQLObject.KeysForeign, true);
        }
    }
}
