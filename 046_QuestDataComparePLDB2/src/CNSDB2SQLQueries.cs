/*
 * Builds DB2 catalog query text for each metadata kind and caches it in one static dictionary that
 * all callers share. The text depends on the server version and OS. Callers set Version and
 * ServerType before the first GetSQLQuery call, which runs init once to fill the dictionary and
 * then set the initialized flag. Later changes to either setting take effect only after ResetInit
 * clears the cache, so the next call rebuilds it. Each query holds a '{0}' schema placeholder,
 * which the two-argument overload fills after doubling any single quotes.
 */
using System;
using System.Collections.Generic;
using Quest.DataCompare.PL;
using System.Resources;

namespace Quest.DataCompare.PLDB2
{
    public class CNSDB2SQLQueries
    {
        /// <summary>
        /// Exposed both directly and through Version; init reads only Major, and a Major of 8 or
        /// more is needed for any entry other than Columns.
        /// </summary>
        public static ServerVersion iVersion;
        /// <summary>
        /// ServerOS.zOS selects the sysibm catalog queries; any other value selects the syscat
        /// ones.
        /// </summary>
        private static ServerOS m_serverType;
        /// <summary>
        /// Set true only as the last step of init, so the cache counts as built only after every
        /// entry has been added.
        /// </summary>
        private static bool m_initialized = false;
        /// <summary>
        /// Only Tables, Views, Columns, Indexes, PrimaryKeys, ForeignKeys and Triggers are ever
        /// added, so Schemas, Datatypes, Checks, ConstrColumns and Constraints always look up to
        /// null.
        /// </summary>
        private static Dictionary<CNSDB2DataTables, string> m_queries = new Dictionary<CNSDB2DataTables, string>();

        /// <summary>
        /// Setting this does not rebuild an existing cache; call ResetInit afterwards so init picks
        /// up the new version.
        /// </summary>
        public static ServerVersion Version
        {
            get
            {
                return CNSDB2SQLQueries.iVersion;
            }
            set
            {
                CNSDB2SQLQueries.iVersion = value;
            }
        }
        /// <summary>
        /// As with Version, a change here is ignored by an already built cache until ResetInit is
        /// called.
        /// </summary>
        public static ServerOS ServerType
        {
            get
            {
                return CNSDB2SQLQueries.m_serverType;
            }
            set
            {
                CNSDB2SQLQueries.m_serverType = value;
            }
        }

        /// <summary>
        /// Clears both the flag and the entries so the next GetSQLQuery rebuilds them from the
        /// current Version and ServerType.
        /// </summary>
        public static void ResetInit()
        {
            m_initialized = false;
            m_queries.Clear();
        }

        /// <summary>
        /// Returns the unformatted template with its '{0}' still in place. With Major 7 and a
        /// non-zOS server only Columns exists, so asking for Tables returns null.
        /// </summary>
        public static string GetSQLQuery(CNSDB2DataTables dataType)
        {
            if (!m_initialized)
            {
                init();
            }
            // Kinds not built for this version/OS give null instead of a KeyNotFoundException from
            // the indexer.
            if (!m_queries.ContainsKey(dataType))
            {
                return null;
            }

            return m_queries[dataType];
        }

        /// <summary>
        /// Returns null when the template is missing, otherwise the template with the schema name
        /// put into '{0}'.
        /// </summary>
        public static string GetSQLQuery(CNSDB2DataTables dataType, string arg)
        {
            String storedProc = GetSQLQuery(dataType);
            if (storedProc != null)
            {
                // Doubling quotes keeps the name inside the '{0}' string literal, e.g. O'X becomes
                // O''X. A null arg is formatted as an empty string, giving a filter such as
                // tabschema = ''.
                string safeArg = arg == null ? null : arg.Replace("'", "''");
                // string.Format treats every brace as a placeholder; the templates contain only
                // {0}, so any literal brace added to a query must be doubled.
                return string.Format(storedProc, safeArg);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Initializes the queries to the value according to version.
        /// </summary>
        private static void init()
        {
            // Dictionary.Add throws on a duplicate key, so entries from any earlier build are
            // removed first.
            m_queries.Clear();

            // ***********************
            // *** TABLES ***
            // ***********************
            string cmdTables;
            // Below version 8 no Tables entry is added.
            if (iVersion.Major >= 8)
            {
                if (m_serverType == ServerOS.zOS)
                {
                    // zOS: reads sysibm.systables by creator and keeps only types T and U.
                    cmdTables = @"
SELECT t.name AS tabname FROM sysibm.systables t 
WHERE t.type IN('T', 'U') AND t.creator = '{0}'
FOR READ ONLY WITH UR";
                }
                else
                {
                    // Other OS: reads syscat.tables by tabschema over types G, N, S, T and U.
                    cmdTables = @"
SELECT tabname FROM syscat.tables
WHERE type IN ('G', 'N', 'S', 'T', 'U') AND tabschema = '{0}' 
FOR READ ONLY WITH UR";
                }
                m_queries.Add(CNSDB2DataTables.Tables, cmdTables);
            }

            // ***********************
            // *** VIEWS ***
            // ***********************
            string cmdViews;
            if (iVersion.Major >= 8)
            {
                if (m_serverType == ServerOS.zOS)
                {
                    // One row per sysviews row; ordering by seqno keeps rows of the same view
                    // together and in sequence.
                    cmdViews = @"
SELECT sysibm.rtrim(v.creator) as viewschema, v.name AS viewname, t.type

FROM sysibm.systables t
INNER JOIN sysibm.sysviews v ON t.creator = v.creator and t.name = v.name

WHERE   v.type IN ('V')
	AND v.creator = '{0}'

ORDER BY v.creator, v.name, v.seqno

FOR READ ONLY WITH UR";
                }
                else
                {
                    // Since WHERE admits only V and W, db2viewtype is 'Base' for V and 'Typed' for
                    // W.
                    cmdViews = @"
SELECT
	CASE WHEN t.type = 'V' THEN 'Base' ELSE 'Typed' END AS db2viewtype,
	v.viewschema, v.viewname, t.type

FROM syscat.tables t
INNER JOIN syscat.views v
	ON  v.viewschema = t.tabschema
	AND v.viewname = t.tabname 

WHERE t.type IN ('V', 'W')
	AND v.viewschema = '{0}'

FOR READ ONLY WITH UR";
                }
                m_queries.Add(CNSDB2DataTables.Views, cmdViews);
            }

            // ***********************
            // *** COLUMNS ***
            // ***********************
            string cmdColumns;
            // The zOS test comes before any version test, so zOS gets the same Columns query at
            // every version. Columns is the only kind added whatever the version.
            if (m_serverType == ServerOS.zOS)
            {
                // typeschema and typename are null when sourcetypeid is 0. truelength takes
                // length2 when positive, e.g. length 4 with length2 100 gives 100. parentsqltype
                // maps S/T/U to 23, V/W to 25, N to 59, else 0, so admitted types A, X, M and G
                // get 0. FOR_BIT_DATA is 'Y' when foreignkey is 'B'.
                cmdColumns = @"
SELECT
	sysibm.rtrim(c.tbcreator) AS tabschema,
	c.tbname AS tabname,
	c.name AS colname,
	c.colno,
	CASE WHEN c.sourcetypeid = 0 THEN null ELSE sysibm.rtrim(c.typeschema) END AS typeschema, 
	CASE WHEN c.sourcetypeid = 0 THEN null ELSE c.typename END AS typename, 
	c.length,
	c.scale,
	CASE WHEN c.length2 > 0 THEN c.length2 ELSE c.length END AS truelength,
	sysibm.smallint(CASE WHEN c.nulls = 'Y' THEN 1 ELSE 0 END) AS nulls,
	c.colcard,
	c.default,
	c.defaultvalue,
	c.keyseq,
	c.foreignkey AS subtype,
	c.remarks,
	c.label,
	c.colstatus,
	c.length2,
	c.sourcetypeid,
	CASE WHEN c.sourcetypeid = 0 THEN 'S' ELSE 'T' END AS metatype,
	c.partkey_colseq,
	c.partkey_ordering,
	c.ccsid,
	c.hidden,
	sysibm.rtrim(c.coltype) as coltype, 
  c.datatypeid AS typeid,

	CASE WHEN t.type = 'S' OR t.type = 'T' OR t.type = 'U' THEN 23 ELSE
    CASE WHEN t.type = 'V' OR t.type = 'W' THEN 25 ELSE
	    CASE WHEN t.type = 'N' THEN 59 ELSE 0 END 
    END 
  END AS parentsqltype,

  CASE WHEN c.foreignkey = 'B' THEN 'Y' ELSE 'N' END AS FOR_BIT_DATA

FROM sysibm.syscolumns c
INNER JOIN sysibm.systables t
	ON  t.creator = c.tbcreator
	AND t.name = c.tbname
LEFT OUTER JOIN sysibm.syssequencesdep sd
	ON  sd.dtype = 'I'
	AND sd.dcreator = t.creator
	AND sd.dname = t.name
LEFT OUTER JOIN sysibm.syssequences s
	ON  s.sequenceid = sd.bsequenceid 

WHERE t.type IN ('T','A','X','M','G','V')
	AND t.creator = '{0}'

ORDER BY c.colno

FOR READ ONLY WITH UR";
            }
            else if (iVersion.Major >= 9)
            {
                // FOR_BIT_DATA is 'Y' only for typeid 60, 56 or 52 (Character, Varchar and
                // Long_varchar in CNSDB2DataType) with codepage 0. Identity sequence fields come
                // through LEFT joins, so they are null for non-identity columns. isinherited is 1
                // when partkeyseq is null.
                cmdColumns = @"
SELECT
	sysibm.rtrim(cs.tabschema) AS tabschema, cs.tabname, cs.colname, cs.colno,
	CASE WHEN dt.metatype = 'S' THEN null ELSE sysibm.rtrim(cs.typeschema) END AS typeschema,
	CASE WHEN dt.metatype = 'S' THEN null ELSE cs.typename END AS typename,
	cs.length, cs.scale, cs.inline_length, cs.default,
	sysibm.smallint(CASE WHEN cs.nulls = 'Y' THEN 1 ELSE 0 END) AS nulls,
	cs.codepage, cs.logged, cs.compact, cs.dl_features,
	sysibm.smallint(CASE WHEN cs.identity = 'Y' THEN 1 ELSE 0 END) AS identity,
	cs.generated, cs.text, cs.remarks, cs.compress,
	cs.partkeyseq, sysibm.rtrim(cs.target_typeschema) AS target_typeschema, cs.target_typename, cs.special_props,
	CASE WHEN ts.type IN ('T') THEN sysibm.rtrim(cs.scope_tabschema) ELSE '' END AS scope_tabschema,
	CASE WHEN ts.type IN ('T') THEN cs.scope_tabname ELSE '' END AS scope_tabname,

	CASE WHEN dt.metatype = 'S' THEN 1 ELSE 0 END AS typeissystem, dt.typeid, dt.sourcetypeid, dt.metatype,

	se.increment AS increment, se.start AS start,
	se.maxvalue AS maxvalue, se.minvalue AS minvalue,
	se.cycle, se.cache, se.seqid, se.order,

	CASE WHEN ts.type IN ('S', 'T', 'U') THEN 23 ELSE
      CASE WHEN ts.type IN ('V', 'W') THEN 25 ELSE
	    CASE WHEN ts.type = 'N' THEN 59 ELSE 0 END END END AS parentsqltype,

	CASE WHEN ts.type IN ('U','W') AND cs.special_props LIKE 'Y%' THEN 1 ELSE 0 END AS oid,

	CASE WHEN cs.partkeyseq IS NULL THEN 1 ELSE 0 END AS isinherited,

	cs.seclabelname,

	tdt.sourcetypeid AS targetsourceid,	tdt.length AS targetsourcelength,
	tdt.scale AS targetsourcescale,	tdt.codepage AS targetsourcecodepage,

  CASE WHEN dt.typeid in (60, 56, 52) AND cs.codepage = 0 
  THEN 'Y' ELSE 'N'
  END AS FOR_BIT_DATA

FROM syscat.columns cs
INNER JOIN syscat.tables ts
	  ON ts.tabschema = cs.tabschema
	  AND  ts.tabname = cs.tabname
INNER JOIN syscat.datatypes dt
	ON  dt.typeschema = cs.typeschema
	AND dt.typename = cs.typename
LEFT OUTER JOIN syscat.colidentattributes id
	ON  id.tabschema = cs.tabschema
	AND id.tabname = cs.tabname 
	AND id.colname = cs.colname
LEFT OUTER JOIN syscat.sequences se
	ON  se.seqid = id.seqid
LEFT OUTER JOIN syscat.datatypes tdt
	ON  tdt.typeschema = cs.target_typeschema
	AND tdt.typename = cs.target_typename

WHERE ts.type IN ('T', 'U', 'S', 'V', 'W', 'N')
	AND cs.tabschema = '{0}'
 
ORDER BY cs.tabschema, cs.tabname, cs.colno

FOR READ ONLY WITH UR";
            }
            else
            {
                // Same query as the version 9 branch except seclabelname is not selected, so
                // result sets from the two branches differ by that one column.
                cmdColumns = @"
SELECT
	sysibm.rtrim(cs.tabschema) AS tabschema, cs.tabname, cs.colname, cs.colno,
	CASE WHEN dt.metatype = 'S' THEN null ELSE sysibm.rtrim(cs.typeschema) END AS typeschema,
	CASE WHEN dt.metatype = 'S' THEN null ELSE cs.typename END AS typename,
	cs.length, cs.scale, cs.inline_length, cs.default,
	sysibm.smallint(CASE WHEN cs.nulls = 'Y' THEN 1 ELSE 0 END) AS nulls,
	cs.codepage, cs.logged, cs.compact, cs.dl_features,
	sysibm.smallint(CASE WHEN cs.identity = 'Y' THEN 1 ELSE 0 END) AS identity,
	cs.generated, cs.text, cs.remarks, cs.compress,
	cs.partkeyseq, sysibm.rtrim(cs.target_typeschema) AS target_typeschema, cs.target_typename, cs.special_props,
	CASE WHEN ts.type IN ('T') THEN sysibm.rtrim(cs.scope_tabschema) ELSE '' END AS scope_tabschema,
	CASE WHEN ts.type IN ('T') THEN cs.scope_tabname ELSE '' END AS scope_tabname,

	CASE WHEN dt.metatype = 'S' THEN 1 ELSE 0 END AS typeissystem, dt.typeid, dt.sourcetypeid, dt.metatype,

	se.increment AS increment, se.start AS start,
	se.maxvalue AS maxvalue, se.minvalue AS minvalue,
	se.cycle, se.cache, se.seqid, se.order,

	CASE WHEN ts.type IN ('S', 'T', 'U') THEN 23 ELSE
      CASE WHEN ts.type IN ('V', 'W') THEN 25 ELSE
	    CASE WHEN ts.type = 'N' THEN 59 ELSE 0 END END END AS parentsqltype,
	CASE WHEN ts.type IN ('U','W') AND cs.special_props LIKE 'Y%' THEN 1 ELSE 0 END AS oid,

	CASE WHEN cs.partkeyseq IS NULL THEN 1 ELSE 0 END AS isinherited,

	tdt.sourcetypeid AS targetsourceid,	tdt.length AS targetsourcelength,
	tdt.scale AS targetsourcescale,	tdt.codepage AS targetsourcecodepage,

  CASE WHEN dt.typeid in (60, 56, 52) AND cs.codepage = 0 
  THEN 'Y' ELSE 'N'
  END AS FOR_BIT_DATA

FROM syscat.columns cs
INNER JOIN syscat.tables ts
	  ON ts.tabschema = cs.tabschema
	  AND  ts.tabname = cs.tabname
INNER JOIN syscat.datatypes dt
	ON  dt.typeschema = cs.typeschema
	AND dt.typename = cs.typename
LEFT OUTER JOIN syscat.colidentattributes id
	ON  id.tabschema = cs.tabschema
	AND id.tabname = cs.tabname 
	AND id.colname = cs.colname
LEFT OUTER JOIN syscat.sequences se
	ON  se.seqid = id.seqid
LEFT OUTER JOIN syscat.datatypes tdt
	ON  tdt.typeschema = cs.target_typeschema
	AND tdt.typename = cs.target_typename

WHERE ts.type IN ('T', 'U', 'S', 'V', 'W', 'N')
	AND cs.tabschema = '{0}'
 
ORDER BY cs.tabschema, cs.tabname, cs.colno

FOR READ ONLY WITH UR";
            }

            // Columns is always present after init, unlike every other kind.
            m_queries.Add(CNSDB2DataTables.Columns, cmdColumns);

            // ***********************
            // *** INDEXES ***
            // ***********************
            if (iVersion.Major >= 8)
            {
                string cmdIndexes;
                // Below version 8 no Indexes entry is added.
                if (m_serverType == ServerOS.zOS)
                {
                    // zOS: one row per index key column, ordered by index name then colseq, so an
                    // index's columns arrive together and in key order. Indexes on type X tables
                    // are excluded.
                    cmdIndexes = @"
SELECT 
      k.ixname as indname,   
      i.CREATOR, --sysibm.rtrim(k.ixcreator) as ixcreator
      i.TBCREATOR,
      i.tbname as tabname, 
      i.UNIQUERULE, 
      i.COLCOUNT,
      i.INDEXTYPE,
      sysibm.rtrim(k.colname) as colname, 
      k.ordering 
FROM sysibm.syskeys k 
INNER JOIN sysibm.sysindexes i
            ON  i.creator = k.ixcreator
            AND i.name = k.ixname
INNER JOIN sysibm.systables t
            ON  t.creator = i.tbcreator
            AND t.name = i.tbname
WHERE t.type <> 'X' 
  AND (i.creator = '{0}') ORDER BY ixname, k.colseq FOR READ ONLY WITH UR;";
                }
                else
                {
                    // Other OS: one row per index, with key columns in the single colnames value
                    // rather than in separate rows.
                    cmdIndexes = @"
SELECT
	i.indschema, i.indname,	i.tabname, i.colnames, 
  i.uniquerule, i.made_unique, i.colcount, i.unique_colcount

FROM syscat.indexes i
INNER JOIN syscat.tables t
	ON  t.tabschema = i.tabschema
	AND t.tabname = i.tabname
WHERE 1=1
	AND i.indschema = '{0}'

FOR READ ONLY WITH UR";
                }
                m_queries.Add(CNSDB2DataTables.Indexes, cmdIndexes);
            }


            // ***********************
            // *** PRIMARY KEYS ***
            // ***********************
            if (iVersion.Major >= 8)
            {
                String cmdPks;
                // Both branches return primary and unique constraints (types P and U) under the
                // PrimaryKeys entry.
                if (m_serverType == ServerOS.zOS)
                {
                    // zOS: one row per constraint column, ordered by table, constraint and colseq.
                    cmdPks = @"
SELECT tc.constname,
                   sysibm.rtrim (tc.CREATOR) AS creator,
       sysibm.rtrim (tc.tbcreator) AS tbcreator,
       tc.tbname as tabname,
       tc.type,
       sysibm.rtrim (tc.ixowner) AS ixowner,
       tc.ixname,
       kcu.colname,
       kcu.colseq
  FROM       sysibm.systabconst tc
          INNER JOIN
             sysibm.syskeycoluse kcu
          ON kcu.tbcreator = tc.tbcreator
         AND kcu.tbname = tc.tbname
         AND kcu.constname = tc.constname
       INNER JOIN
          sysibm.systables t
       ON t.creator = tc.tbcreator AND t.name = tc.tbname
 WHERE tc.type IN ('P', 'U')
   AND (t.type IN ('U', 'T', 'S', 'X', 'M', 'G', 'N')
    AND (t.creator = '{0}'))
ORDER BY tc.tbcreator, tc.tbname, tc.constname, kcu.colseq
FOR READ ONLY WITH UR;";
                }
                else
                {
                    // Table, constraint, remarks and index fields are filled only on the colseq 1
                    // row and are null on later rows, so a reader must carry them forward. The
                    // ORDER BY puts that row first. indschema is null when it equals the table
                    // schema, and indexes of type RCT are excluded.
                    cmdPks = @"
SELECT 
  CASE WHEN colseq=1 THEN tc.tabschema ELSE NULL END AS tabschema,
	CASE WHEN colseq=1 THEN tc.tabname ELSE NULL END AS tabname,
	CASE WHEN colseq=1 THEN tc.constname ELSE NULL END AS constname,
	CASE WHEN colseq=1 THEN tc.remarks ELSE NULL END AS remarks,
	tc.enforced, tc.checkexistingdata, tc.enablequeryopt, tc.type,
	kc.colname,	kc.colseq,
	CASE WHEN colseq=1 THEN sysibm.nullif(sysibm.rtrim(cd.bschema),tc.tabschema) ELSE NULL END AS indschema,
	CASE WHEN colseq=1 THEN cd.bname ELSE NULL END AS indname
	
FROM syscat.tabconst tc
INNER JOIN syscat.keycoluse kc
	ON  kc.tabschema = tc.tabschema
	AND kc.tabname = tc.tabname
	AND kc.constname = tc.constname
INNER JOIN syscat.constdep cd
	ON  cd.tabschema = tc.tabschema
	AND cd.tabname = tc.tabname
	AND cd.constname = tc.constname	
	AND cd.btype = 'I'

INNER JOIN syscat.indexes is
	ON  is.indschema = cd.bschema
    AND is.indname = cd.bname
	AND is.indextype <> 'RCT'

INNER JOIN syscat.tables t
	ON  t.tabschema = tc.tabschema
	AND t.tabname = tc.tabname

WHERE tc.type in ('P', 'U')
	  AND tc.tabschema = '{0}'
	   
ORDER BY tc.tabschema, tc.tabname, tc.constname, kc.colseq

FOR READ ONLY WITH UR";
                }

                m_queries.Add(CNSDB2DataTables.PrimaryKeys, cmdPks);
            }


            // ***********************
            // *** FOREIGN KEYS ***
            // ***********************
            if (iVersion.Major >= 8)
            {
                String cmdFks;
                // Both branches match the schema against either side of the relationship, so
                // results include keys in the schema and keys from other schemas that reference
                // its tables.
                if (m_serverType == ServerOS.zOS)
                {
                    // When rl.ixname is empty, refcolname comes from the referenced table's
                    // primary key column with the same colseq; otherwise it comes from the parent
                    // index's key column at that position.
                    cmdFks = @"
SELECT sysibm.rtrim(fk.creator) as creator, fk.tbname as tabname, sysibm.rtrim(fk.relname) as constname, fk.colname,
	sysibm.rtrim(rl.reftbcreator) as reftabschema, rl.reftbname as reftabname,
	CASE WHEN rl.ixname = '' THEN rkcu.colname ELSE sysibm.rtrim(k.colname) END AS refcolname,
	rl.enforced, rl.deleterule, rl.colcount
	
FROM sysibm.sysrels rl
INNER JOIN sysibm.sysforeignkeys fk
	ON  fk.creator = rl.creator
	AND fk.tbname = rl.tbname
	AND fk.relname = rl.relname
LEFT OUTER JOIN SYSIBM.SYSKEYS k
	ON  rl.ixname <> ''
	AND k.ixcreator = rl.ixowner
	AND k.ixname = rl.ixname
	AND k.colseq = fk.colseq
LEFT OUTER JOIN	(
	SELECT tc.tbcreator, tc.tbname, tc.constname, kcu.colname, kcu.colseq
	FROM sysibm.systabconst tc
	INNER JOIN sysibm.syskeycoluse kcu
		ON  tc.type = 'P'
		AND kcu.tbcreator = tc.tbcreator
		AND kcu.tbname = tc.tbname
		AND kcu.constname = tc.constname 
	) rkcu
	ON  rl.ixname = ''
	AND rkcu.tbcreator = rl.reftbcreator
	AND rkcu.tbname = rl.reftbname
	AND rkcu.colseq = fk.colseq
	
WHERE 1=1
	AND '{0}' IN (rl.creator, rl.reftbcreator)

ORDER BY fk.creator, fk.tbname, fk.relname, fk.colseq

FOR READ ONLY WITH UR";
                }
                else
                {
                    // Other OS: one row per constraint with fk_colnames and pk_colnames lists.
                    // reftabschema is null when the parent is in the same schema.
                    cmdFks = @"
SELECT 
    rf.constname,
	sysibm.rtrim(rf.tabschema) AS tabschema,
	rf.tabname,
	sysibm.nullif(sysibm.rtrim(rf.reftabschema), rf.tabschema) AS reftabschema, 
    rf.reftabname, rf.deleterule, rf.updaterule, rf.fk_colnames, 
    rf.pk_colnames,

	tc.remarks, tc.enforced, tc.checkexistingdata, tc.enablequeryopt
	
FROM syscat.references rf
INNER JOIN syscat.tabconst tc
	ON  tc.tabschema = rf.tabschema
	AND tc.tabname = rf.tabname
	AND tc.constname = rf.constname
INNER JOIN syscat.tables t
	  ON  t.tabschema = rf.tabschema
	  AND t.tabname = rf.tabname
INNER JOIN syscat.tables t2
	  ON  t2.tabschema = rf.reftabschema
	  AND t2.tabname = rf.reftabname

WHERE 1=1
	AND '{0}' IN (rf.tabschema, rf.reftabschema)

FOR READ ONLY WITH UR";
                }

                m_queries.Add(CNSDB2DataTables.ForeignKeys, cmdFks);
            }

            // ***********************
            // *** TRIGGERS ***
            // ***********************
            if (iVersion.Major >= 8)
            {
                string cmdTriggers;
                // Both branches return only triggers whose schema matches the table's owner or
                // schema, as well as the requested schema.
                if (m_serverType == ServerOS.zOS)
                {
                    // zOS: a trigger is listed only if a matching package of type T exists for it.
                    cmdTriggers = @"
SELECT
	sysibm.rtrim(tr.name) as trigname,
	sysibm.rtrim(tr.schema) as trigschema,
	tr.tbname as tabname, 
  tr.text

FROM sysibm.systriggers tr
INNER JOIN sysibm.syspackage pk
	ON  pk.name = tr.name
	AND pk.collid = tr.schema
	AND pk.type = 'T'

WHERE 1=1
  AND tr.schema = tr.tbowner
	AND tr.schema = '{0}'

FOR READ ONLY WITH UR";
                }
                else
                {
                    cmdTriggers = @"
SELECT
	tr.trigname, tr.trigschema, tr.tabname,
	tr.valid, tr.text

FROM syscat.triggers tr

WHERE 1=1
  AND tr.trigschema = tr.tabschema
	AND tr.trigschema = '{0}'

FOR READ ONLY WITH UR";
                }
                m_queries.Add(CNSDB2DataTables.Triggers, cmdTriggers);
            }//end of if (Version.Major >= 8)

            // Marks the cache built so later calls skip init until ResetInit.
            m_initialized = true;
        }
    }
}
