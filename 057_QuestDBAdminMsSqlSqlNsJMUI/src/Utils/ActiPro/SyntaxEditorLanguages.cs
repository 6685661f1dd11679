using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.ActiPro
{
    /// <summary>
    /// Holds the syntax languages shared by every editor of the job manager UI.
    /// </summary>
    public static class SyntaxEditorLanguages
    {
        private static SyntaxLanguage m_sqlLanguage;

        /// <summary>
        /// The SQL language, created on first use and then shared by every editor that
        /// StyleFormatter.FormatSyntaxEditor sets up.
        /// </summary>
        public static SyntaxLanguage SQLLanguage
        {
            get
            {
                if (m_sqlLanguage == null)
                {
                    m_sqlLanguage = new DynamicSyntaxLanguage("SQL");
                }
                return m_sqlLanguage;
            }
        }
    }
}
