/*
 * Reads strings from the assembly's embedded resource file through one lazily created
 * ResourceHelper. It also keeps the display names of the pairs-tree collections in static
 * read-only fields. Those fields' initializers call GetResString, so the helper is created the
 * first time the class is used.
 */
namespace Quest.DataCompare.PL.Helpers
{
    /// <summary>
    /// Class which contains common functions for getting resource strings.
    /// </summary>
    public class ResStrHelper
    {
        /// <summary>
        /// Null until the first GetResString call; after that every lookup shares it.
        /// </summary>
        static ResourceHelper m_reshelper;

        public static string GetResString(string key)
        {
            if (m_reshelper == null)
            {
                // The resource name must match the embedded resource exactly; ResourceHelper
                // builds its ResourceSet from that stream.
                m_reshelper = new ResourceHelper(System.Reflection.Assembly.GetExecutingAssembly(), "Quest.DataCompare.PL.Resources.res.resources");
            }

            // A key missing from the file comes back as a marker text, not null, so callers can
            // display the result directly.
            return m_reshelper.GetResString(key);
        }

        /// <summary>
        /// Each initializer looks up the key that has the same name as its field, once, when the
        /// class is first used.
        /// </summary>
        public static readonly string PairsTree_UsersCollection_Name = GetResString("PairsTree_UsersCollection_Name");
        public static readonly string PairsTree_TablesCollection_Name = GetResString("PairsTree_TablesCollection_Name");
        public static readonly string PairsTree_ProceduresCollection_Name = GetResString("PairsTree_ProceduresCollection_Name");
        public static readonly string PairsTree_FunctionsCollection_Name = GetResString("PairsTree_FunctionsCollection_Name");
        public static readonly string PairsTree_ViewsCollection_Name = GetResString("PairsTree_ViewsCollection_Name");
        public static readonly string PairsTree_ColumnsCollection_Name = GetResString("PairsTree_ColumnsCollection_Name");
        public static readonly string PairsTree_IndexesCollection_Name = GetResString("PairsTree_IndexesCollection_Name");
        public static readonly string PairsTree_ConstraintsCollection_Name = GetResString("PairsTree_ConstraintsCollection_Name");
        public static readonly string PairsTree_TriggersCollection_Name = GetResString("PairsTree_TriggersCollection_Name");

        static string m_sControlHostName = string.Empty;
    }
}
