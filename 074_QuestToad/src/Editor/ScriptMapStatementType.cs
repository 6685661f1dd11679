/*
 * A Flags enum of statement kinds, each a distinct power of two from 1 to 8192.
 */
using System;

namespace Quest.Toad.Editor
{
    [Flags]
    internal enum ScriptMapStatementType
    {
        Other = 1,
        Region = 2,
        Batch = 4,
        Block = 8,
        /// <summary>
        /// Group is 14 (2 + 4 + 8). A test of (type &amp; Group) != 0 is true for Region, Batch or
        /// Block alone, whereas HasFlag(Group) needs all three bits set.
        /// </summary>
        Group = 2 + 4 + 8,
        Select = 16,
        Insert = 32,
        Update = 64,
        Delete = 128,
        Create = 256,
        Alter = 512,
        Drop = 1024,
        Call = 2048,
        Assign = 4096,
        VarDecl = 8192
    }
}
