/*
 * Maps each Language value to a display key and to an embedded syntax definition, and caches
 * loaded definitions in one collection that starts out holding plain text. A caller asks
 * GetLanguage for a value: the two-argument overload turns it into a key with LanguageToKey, loads
 * the matching XML resource only when the collection lacks that key, and otherwise returns the
 * cached entry. The Stream overloads add TOAD_LANG, whose definition comes from a caller-supplied
 * stream that is remembered across calls and parsed afresh each time rather than cached.
 * KeyToLanguage runs the key mapping backwards for stored key strings.
 */
using System;
using System.Reflection;
using System.IO;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

namespace Quest.Compare.General.UI
{
    /// <summary>
    /// This class provides means of tracking and updating all of the languages
    /// in the editor.
    /// </summary>
    public class SyntaxLanguages
    {
        /// <summary>
        /// Cache of the languages handed out so far, looked up by the key strings from
        /// LanguageToKey; this class only ever adds to it.
        /// </summary>
        SyntaxLanguageCollectionAdv m_synlangcol = new SyntaxLanguageCollectionAdv();
        /// <summary>
        /// Last non-null TOAD_LANG stream passed in, kept so later TOAD_LANG calls with a null
        /// stream can parse it again. The class holds it but never closes it, so the caller must
        /// keep it open and readable for as long as such calls may come.
        /// </summary>
        Stream m_ToadLangStream;

        public SyntaxLanguages()
        {
            // Plain has no embedded definition, so GetLanguage can answer it only by looking its
            // key up in this collection; this pre-added entry is what that lookup relies on.
            m_synlangcol.Add(SyntaxLanguage.PlainText);
        }

        /// <summary>
        /// Returns all of the languages created so far in this ...Language object.
        /// </summary>
        public SyntaxLanguageCollectionAdv Languages {
            get {
                return m_synlangcol;
            }
        }

        /// <summary>
        /// Returns the syntax language that was registered, or registers it, if it hasn't been loaded yet.
        /// </summary>
        /// 
        /// <param name="language"> The kind of language that to return. </param>
        /// 
        /// <returns> Syntax language. </returns>
        public SyntaxLanguage GetLanguage(Language language, bool bSemanticParsing)
        {
            SyntaxLanguage syntaxLanguage = null;
            // Throws ArgumentOutOfRangeException before the cache is touched for any value without
            // a case in LanguageToKey, including combined flags: SQL | XML is 2 | 4 = 6, which
            // matches no case.
            string languageKeyStr = LanguageToKey(language);
            // Caching rests on the key: both this Contains test and the indexer below look the
            // language up by languageKeyStr, so a definition is read from the assembly only on the
            // first request for its key.
            if (!Languages.Contains(languageKeyStr))
            {
                string strSyntaxFileName = string.Empty;
                // Each loadable value names one embedded XML resource; manifest resource names are
                // case-sensitive and must match the embedded names exactly.
                switch (language)
                {
                    case Language.XML: strSyntaxFileName = "Quest.Compare.General.UI.SyntaxEditor.Languages.Language.XML.xml"; break;
                    case Language.SQL: strSyntaxFileName = "Quest.Compare.General.UI.SyntaxEditor.Languages.Language.SQL.xml"; break;
                    case Language.VBScript: strSyntaxFileName = "Quest.Compare.General.UI.SyntaxEditor.Languages.Language.VBScript.xml"; break;
                    case Language.JScript: strSyntaxFileName = "Quest.Compare.General.UI.SyntaxEditor.Languages.Language.JScript.xml"; break;
                    case Language.CSharp_General: strSyntaxFileName = "Quest.Compare.General.UI.SyntaxEditor.Languages.Language.CSharp.General.xml"; break;
                    case Language.CSharp: strSyntaxFileName = "Quest.Compare.General.UI.SyntaxEditor.Languages.Language.CSharp.xml"; break;
                    case Language.SQL_MS_General: strSyntaxFileName = "Quest.Compare.General.UI.SyntaxEditor.Languages.Language.SQL.SqlServer.General.xml"; break;
                    case Language.SQL_MS: strSyntaxFileName = "Quest.Compare.General.UI.SyntaxEditor.Languages.Language.SQL.SqlServer.xml"; break;
                    case Language.SQL_My_General: strSyntaxFileName = "Quest.Compare.General.UI.SyntaxEditor.Languages.Language.SQL.MySQL.General.xml"; break;
                    case Language.SQL_My: strSyntaxFileName = "Quest.Compare.General.UI.SyntaxEditor.Languages.Language.SQL.MySQL.xml"; break;
                    case Language.SQL_DB2_General: strSyntaxFileName = "Quest.Compare.General.UI.SyntaxEditor.Languages.Language.SQL.DB2.General.xml"; break;
                    case Language.SQL_DB2: strSyntaxFileName = "Quest.Compare.General.UI.SyntaxEditor.Languages.Language.SQL.DB2.xml"; break;
                    case Language.SQL_ORACLE_General: strSyntaxFileName = "Quest.Compare.General.UI.SyntaxEditor.Languages.Language.SQL.Oracle.General.xml"; break;
                    case Language.SQL_ORACLE: strSyntaxFileName = "Quest.Compare.General.UI.SyntaxEditor.Languages.Language.SQL.Oracle.xml"; break;
                    case Language.Plain: break;
                    // TOAD_LANG lands here too: it has a key but no embedded resource, so asking
                    // for it through this overload throws unless its key is already in the
                    // collection.
                    default:
                        throw new ArgumentOutOfRangeException("language",
                            "Quest.Compare.General.UI.SyntaxLanguages.GetLanguage() Unknown syntax language key string.");
                }
                // Plain skips loading and falls through to the key lookup below.
                if (language != Language.Plain)
                {
                    // A miss reads and parses the resource, then adds the result to the cache so
                    // the next call with this key is answered through Contains.
                    Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(strSyntaxFileName);
                    syntaxLanguage = DynamicSyntaxLanguage.LoadFromXml(stream, 0);
                    Languages.Add(syntaxLanguage);
                }
            }
            // Non-null only when a definition was just loaded; cache hits and Plain are resolved
            // by key here.
            if (syntaxLanguage == null)
            {
                syntaxLanguage = Languages[languageKeyStr];
            }
            return syntaxLanguage;
        }//GetLanguage()


        /// <summary>
        /// Returns Toad language editor or standart language editor
        /// </summary>
        /// 
        /// <param name="language"> The kind of language that to return. </param>
        /// 
        /// <returns> Syntax language. </returns>
        public SyntaxLanguage GetLanguage(Language language, bool bSemanticParsing, Stream ToadLanguageStream)
        {
            // Only TOAD_LANG uses the stream; for every other value the stream is ignored and the
            // cached path answers.
            switch (language)
            {
                case Language.TOAD_LANG:
                    SyntaxLanguage syntaxLanguage = null;
                    // A null stream keeps the previously remembered one, so a caller can supply it
                    // once and pass null afterwards.
                    if (ToadLanguageStream != null)
                    {
                        m_ToadLangStream = ToadLanguageStream;
                    }
                    if (m_ToadLangStream != null)
                    {
                        // Rewinding lets the same stream be parsed on every TOAD_LANG call; the
                        // stream must support seeking, and each call yields a new language object
                        // that is never added to the cache.
                        m_ToadLangStream.Seek(0, SeekOrigin.Begin);
                        syntaxLanguage = DynamicSyntaxLanguage.LoadFromXml(m_ToadLangStream, 0);
                    }
                    else
                    {
                        // With no stream ever supplied, TOAD_LANG falls back to plain text instead
                        // of failing.
                        return GetLanguage(Language.Plain, bSemanticParsing);
                    }
                    return syntaxLanguage;
                default:
                    return GetLanguage(language, bSemanticParsing);
            }
        }// GetLanguage()

        /// <summary>
        /// Returns Toad language editor or standart language editor
        /// </summary>
        /// 
        /// <param name="language"> The kind of language that to return. </param>
        /// 
        /// <returns> Syntax language. </returns>
        public SyntaxLanguage GetLanguage(Language language, Stream ToadLanguageStream)
        {
            // Same as the three-argument form with the semantic-parsing flag set to false.
            return GetLanguage(language, false, ToadLanguageStream);
        }// GetLanguage()

        /// <summary>
        /// Returns the syntax language that was registered, or registers it, if it hasn't been loaded yet.
        /// return non semantic parsing language
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public SyntaxLanguage GetLanguage(Language language)
        {
            return GetLanguage(language, false);
        }//GetLanguage()

        /// <summary>
        /// Get a syntax language identificator string by the language indentificator
        /// </summary>
        /// 
        /// <param name="language"> The kind of language that to return. </param>
        /// 
        /// <returns> The syntax language identificator string </returns>
        public string LanguageToKey(Language language)
        {
            string languageKeyStr;
        	// Produces the string the cache is keyed by; it must stay in step with the resource
        	// switch in GetLanguage and the inverse in KeyToLanguage, so a new resource-backed
        	// value needs a case in all three.
        	switch (language)
            {
                case Language.Plain:
                    languageKeyStr = "Plain Text";
                    break;
                case Language.SQL:
                    languageKeyStr = "SQL (General)";
                    break;
                case Language.XML:
                    languageKeyStr = "XML (General)";
                    break;
                case Language.VBScript:
                    languageKeyStr = "VBScript (General)";
                    break;
                case Language.JScript:
                    languageKeyStr = "JScript (General)";
                    break;
                case Language.CSharp_General:
                    languageKeyStr = "C# Common";
                    break; 
                case Language.CSharp:
                    languageKeyStr = "C# (General)";
                    break;
                case Language.SQL_MS_General:
                    languageKeyStr = "SQL Common (SQLServer)";
                    break;
                case Language.SQL_MS:
                    languageKeyStr = "SQL (SQLServer)";
                    break;
                case Language.SQL_My_General:
                    languageKeyStr = "SQL Common (MySQL)";
                    break;
                case Language.SQL_My:
                    languageKeyStr = "SQL (MySQL)";
                    break;
                case Language.SQL_DB2_General:
                    languageKeyStr = "SQL Common (DB2)";
                    break; 
                case Language.SQL_DB2:
                    languageKeyStr = "SQL (DB2)";
                    break;
                case Language.SQL_ORACLE_General:
                    languageKeyStr = "SQL Common (Oracle)";
                    break;
                case Language.SQL_ORACLE:
                    languageKeyStr = "SQL (ORACLE)";
                    break;
                case Language.TOAD_LANG:
                    languageKeyStr = "TOAD_LANG";
                    break;
                // Combined or undefined values, such as 0 or SQL | XML, end here.
                default:
                    throw new ArgumentOutOfRangeException("language",
                        "Quest.Compare.General.UI.SyntaxLanguages.LanguageToKey() Unknown syntax language identificator.");
        	}
        	return languageKeyStr;
        }//LanguageToKey()

        /// <summary>
        /// Get a syntax language identificator by the language indentificator string
        /// </summary>
        /// 
        /// <param name="language"> The kind of language that to return. </param>
        /// 
        /// <returns> The syntax language identificator </returns>
        public static Language KeyToLanguage(string key)
        {
            Language language;
            // Matching is exact and case-sensitive, so "sql (general)" throws.
            switch (key)
            {
                case "Plain Text":
                    language = Language.Plain;
                    break;
                // "SQL" is accepted as an extra alias: KeyToLanguage("SQL") gives Language.SQL,
                // but LanguageToKey(Language.SQL) returns "SQL (General)", so the round trip does
                // not give back "SQL".
                case "SQL":
                case "SQL (General)":
                    language = Language.SQL;
                    break;
                case "XML (General)":
                    language = Language.XML;
                    break;
                case "VBScript (General)":
                    language = Language.VBScript;
                    break;
                case "JScript (General)":
                    language = Language.JScript;
                    break;
                case "C# Common":
                    language = Language.CSharp_General;
                    break;
                case "C# (General)":
                    language = Language.CSharp;
                    break;
                case "SQL Common (SQLServer)":
                    language = Language.SQL_MS_General;
                    break;
                case "SQL (SQLServer)":
                    language = Language.SQL_MS;
                    break;
                case "SQL Common (MySQL)":
                    language = Language.SQL_My_General;
                    break;
                case "SQL Common (DB2)":
                    language = Language.SQL_DB2_General;
                    break;
                case "SQL Common (Oracle)":
                    language = Language.SQL_ORACLE_General;
                    break;
                case "SQL (MySQL)":
                    language = Language.SQL_My;
                    break;
                case "SQL (DB2)":
                    language = Language.SQL_DB2;
                    break;
                case "SQL (ORACLE)":
                    language = Language.SQL_ORACLE;
                    break;
                case "TOAD_LANG":
                    language = Language.TOAD_LANG;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("key",
                        "Quest.Compare.General.UI.SyntaxLanguages.KeyToLanguage() Unknown syntax key identificator.");
            }
            return language;
        }//KeyToLanguage()


        /// <summary>
        /// Identificators of the registered syntax languages
        /// </summary>
        [Flags]
        public enum Language: uint
        {
            /// <summary>
            /// Each member is a single bit, from 1 up to 1 &lt;&lt; 15 = 32768, so every named
            /// language matches exactly one case in the switches above; the Flags attribute does
            /// not make combinations usable there.
            /// </summary>
            Plain = 1 << 0,

            SQL = 1 << 1,
            XML = 1 << 2,
            VBScript = 1 << 3,
            JScript = 1 << 4,
            CSharp = 1 << 5,

            SQL_MS = 1 << 6,
            SQL_My = 1 << 7,
            SQL_DB2 = 1 << 8,
            SQL_ORACLE = 1 << 9,

            CSharp_General = 1 << 10,

            SQL_MS_General = 1 << 11,
            SQL_My_General = 1 << 12,
            SQL_DB2_General = 1 << 13,
            SQL_ORACLE_General = 1 << 14,

            TOAD_LANG = 1 << 15,

            /// <summary>
            /// Aliases share their targets' values (SQL_My is 128, TOAD_LANG is 32768), so they
            /// take the same case in every switch, and LanguageToKey(CNSLangToad) returns
            /// "TOAD_LANG".
            /// </summary>
            CNSLangMySQL = SQL_My,
            CNSLangToad = TOAD_LANG,
        }
    }
}
