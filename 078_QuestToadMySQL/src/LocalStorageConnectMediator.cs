namespace Quest.Toad.MySQL
{
    /// <summary>
    /// The options type of the "Local Storage" provider: MySQL options of their own type, so that
    /// its folder in the connection tree is told apart from the MySQL one.
    /// </summary>
    public class LocalStorageConnectMediator : MySqlConnectMediator
    {
        public override string ProviderType
        {
            get { return LocalStorageProvider.LOCALSTORAGE; }
        }
    }
}
