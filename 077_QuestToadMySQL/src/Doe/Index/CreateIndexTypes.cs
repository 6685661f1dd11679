/*
 * Enumerates the index kinds and storage methods offered for MySQL CREATE INDEX, each with a
 * GlobalizedName display label.
 */
using System;
using Quest.Toad.Db;
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.MySQL.Doe.Index
{
    // CREATE INDEX Syntax
    public enum IndexTypeEnum
    {
        [GlobalizedName("Index")]    Index,
        [GlobalizedName("Unique Index")]     UniqueIndex,
        [GlobalizedName("Primary Key")]    PrimaryKey,
        [GlobalizedName("Fulltext")]     Fulltext,
        [GlobalizedName("Spatial")]     Spatial
    }

    /// <summary>
    /// Normal is listed first, so it is the enum's default value.
    /// </summary>
    public enum IndexUsingEnum
    {
        [GlobalizedName("Normal")]        Normal,
        [GlobalizedName("Hash")]    Hash ,
        [GlobalizedName("B-Tree")] BTree
    }
}
