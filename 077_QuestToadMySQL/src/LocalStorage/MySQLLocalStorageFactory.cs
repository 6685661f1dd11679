/*
 * Supplies local storage providers for MySQL. A mediator is accepted only if it is a
 * MySqlConnectMediator, and each CreateProvider call wraps the mediator in a new provider.
 */
using Quest.Toad.LocalStorage;
using Quest.Toad.Db;

namespace Quest.Toad.MySQL.LocalStorage
{
  /// <summary>
  /// Our local storage provider helper class.  
  /// </summary>
  public class MySQLLocalStorageFactory : ILocalStorageFactory
  {
    public bool SupportsConnection( IConnectMediator mediator )
    {
      return mediator is MySqlConnectMediator;
    }

    public ILocalStorageProvider CreateProvider( IConnectMediator mediator )
    {
      return new MySQLLocalStorageProvider( mediator );
    }
  }
}
