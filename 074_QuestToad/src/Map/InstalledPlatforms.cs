/*
 * One flag per platform module, recording which database platforms are installed; as struct
 * fields, all start false.
 */
namespace Quest.Toad.Map
{
    public struct InstalledPlatforms
    {
        public bool MySQLInstalled;
        public bool SQLServerInstalled;
        public bool DB2Installed;
        public bool OracleInstalled;
        public bool TDPHubInstalled;
        public bool SybaseInstalled;
        public bool AzureStorageInstalled;
    }
}
