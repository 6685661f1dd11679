using System;

namespace Quest.Toad.VersionControl
{
    public interface IDatabaseObjectHistory
    {
        DateTime Timestamp { get; }
        byte[] Image { get; }
        string CreateScript { get; }
        string AlterScript { get; }
        uint CRC { get; }
        string Comment { get; set; }
        string Username { get; }
        IDatabaseObject Object { get; }

        /// <summary>
        /// False until the entry has been written to the repository, so Revision may not yet refer
        /// to it.
        /// </summary>
        bool VersionControlUpdated { get; } // tells if this history item has actually been updated in the version control repository
        string Revision { get; }
    }
}
