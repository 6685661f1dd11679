/*
 * Selects which indexes a table hands to the inherited primary-key index generators for drop and
 * create scripts. Both methods scan Indexes twice. The first pass records whether a clustered or a
 * non-clustered primary key exists. The second pass picks which indexes go to the generator
 * together with the result list.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Drawing.Design;
using Quest.DataCompare.PL;

namespace Quest.DataCompare.PLMSSQL
{
    public class AzureTable : MSSQLTable
    {
        /// <summary>
        /// With any primary key present, every primary index is skipped and every other index is
        /// scripted. With none, the first index is skipped and the rest are scripted. Example:
        /// [IX_A, IX_B] with no key scripts only IX_B, while [PK clustered, IX_A] scripts only
        /// IX_A.
        /// </summary>
        public override List<string> ScriptDropPrimaryKeyIndexes()
        {
            List<string> result = new List<string>();

            // Type is Primary exactly when IsPrimaryKey is set, so each primary index sets one of
            // these flags, chosen by IsClustered.
            bool hasPkStandart = false;
            bool hasPkClustered = false;
            foreach (MSSQLIndex index in Indexes)
            {
                if ((index.Type == MSSQLIndexType.Primary) && index.IsClustered)
                {
                    hasPkClustered = true;
                }
                else if (index.Type == MSSQLIndexType.Primary)
                {
                    hasPkStandart = true;
                }
            }

            bool primaryKeyConstraintIsDroped = false;

            for (int i = 0; i < Indexes.Count; i++)
            {
                var index = (MSSQLIndex)Indexes[i];
                if (hasPkClustered && index.IsClustered && (index.Type == MSSQLIndexType.Primary))
                {
                    continue;
                }
                // When a non-clustered key exists, any primary index is skipped here, clustered or
                // not.
                if (hasPkStandart && (index.Type == MSSQLIndexType.Primary))
                {
                    continue;
                }

                if (primaryKeyConstraintIsDroped || hasPkStandart || hasPkClustered)
                {
                    generateScriptDropPrimaryKeyIndex(result, index);
                }
                else
                {
                    // Reached only when no primary key exists, and only for the first index,
                    // because the flag stays true afterwards.
                    primaryKeyConstraintIsDroped = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same selection as ScriptDropPrimaryKeyIndexes, so both lists cover the same
        /// indexes in the same order. Changing one rule alone would make them differ.
        /// </summary>
        public override List<string> ScriptCreatePrimaryKeyIndexes()
        {
            List<string> result = new List<string>();

            bool hasPkStandart = false;
            bool hasPkClustered = false;
            foreach (MSSQLIndex index in Indexes)
            {
                if ((index.Type == MSSQLIndexType.Primary) && index.IsClustered)
                {
                    hasPkClustered = true;
                }
                else if (index.Type == MSSQLIndexType.Primary)
                {
                    hasPkStandart = true;
                }
            }

            bool primaryKeyConstraintIsDroped = false;

            for (int i = 0; i < Indexes.Count; i++)
            {
                var index = (MSSQLIndex)Indexes[i];
                if (hasPkClustered && index.IsClustered && (index.Type == MSSQLIndexType.Primary))
                {
                    continue;
                }
                if (hasPkStandart && (index.Type == MSSQLIndexType.Primary))
                {
                    continue;
                }

                if (primaryKeyConstraintIsDroped || hasPkStandart || hasPkClustered)
                {
                    generateScriptCreatePrimaryKeyIndex(result, index);
                }
                else
                {
                    primaryKeyConstraintIsDroped = true;
                }
            }
            return result;
        }
    }
}
