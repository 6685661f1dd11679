using System;
using System.Text;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL
{
  /// <summary>
  /// This class wrappers the MySQL Database Exceptions so that they can be hanndled gracefully
  /// </summary>
  public class MySQLExceptionWrapper : Notification.IExceptionEventSink, IDisposable
  {
    /// <summary>
    /// ctor creates a subscriber to notifications
    /// </summary>
    public MySQLExceptionWrapper()
    {
      // Init keeps no reference to the instance, so this registration is its only link to
      // exception notifications.
      Notification.NotificationManager.AddSubscriber( this );
    }
    /// <summary>
    /// Dispose
    /// </summary>
    public void Dispose()
    {
      Dispose( true );
      GC.SuppressFinalize( this );
    }
    /// <summary>
    /// Destructor
    /// </summary>
    ~MySQLExceptionWrapper()
    {
      Dispose( false );
    }
    /// <summary>
    /// Really dispose
    /// </summary>
    protected virtual void Dispose( bool disp )
    {
      // Both Dispose and the finalizer end here, so unsubscribing is the one cleanup step either
      // path needs.
      Notification.NotificationManager.RemoveSubscriber( this );
    }

    /// <summary>
    /// Called to init this module
    /// </summary>
    public static void Init()
    {
      new MySQLExceptionWrapper();
    }

    /// <summary>
    /// Handle Exception Event.
    /// <strong>
    /// Provider must set Args.Exception of ExceptionEventArgs to NULL
    /// if sender object needs to eat exception
    /// </strong>
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void HandleException( object sender, Notification.ExceptionEventArgs args )
    {
      Exception ex = args.Exception;

      // Exceptions raised through reflection arrive wrapped. Every TargetInvocationException layer
      // is peeled off so the driver exception underneath is the one tested. A wrapper with no
      // inner exception ends the loop.
      while( ex is System.Reflection.TargetInvocationException && ex.InnerException != null )
      {
        ex = ex.InnerException;
      }

      // Only ex is unwrapped. The new DatabaseException still carries args.Exception, the outer
      // exception as received, as its inner exception.
      if( ex is Devart.Data.MySql.MySqlException )
      {
        Devart.Data.MySql.MySqlException my = (Devart.Data.MySql.MySqlException)ex;

        if( my.Code == 1329 ) // No data was returned due to DDL (because it's actually a procedure with no output set)
        {
          // Setting the exception to null makes the sender swallow it, as the contract above
          // requires.
          args.Exception = null;
        }
        else if( my.Code == 1060 )
        {
          // The driver message gets a hint appended, e.g. "<driver text>. Add a differentiating
          // column alias."
          args.Exception = new Exceptions.DatabaseException( Global.GetString( typeof( MySQLExceptionWrapper ), "MySQL Database Error" ),
            my.Code, null, new Exceptions.DatabaseException( args.Exception.Message + ". Add a differentiating column alias.",
            my.Code, null ) );
        }
        else
        {
          args.Exception = new Exceptions.DatabaseException( Global.GetString( typeof( MySQLExceptionWrapper ), "MySQL Database Error" ),
            my.Code, null, args.Exception );
        }
      }

      // This test is independent of the Devart branch, and ex is never reassigned, so at most one
      // of the two type tests matches.
      if( ex is MySql.Data.MySqlClient.MySqlException )
      {
        MySql.Data.MySqlClient.MySqlException my = (MySql.Data.MySqlClient.MySqlException)ex;

        if( my.Number == 1305 )
        {
          args.Exception = new Exceptions.DatabaseException( Global.GetString( typeof( MySQLExceptionWrapper ), "MySQL Database Error" ),
                                                             my.Number, null, args.Exception );
        }
        else if( my.Number == 1329 ) // No data was returned due to DDL (because it's actually a procedure with no output set)
        {
          args.Exception = null;
        }
        else if( my.Number == 1060 )
        {
          args.Exception = new Exceptions.DatabaseException( Global.GetString( typeof( MySQLExceptionWrapper ), "MySQL Database Error" ),
            my.Number, null, new Exceptions.DatabaseException( args.Exception.Message + ". Add a differentiating column alias.",
            my.Number, null ) );
        }
        else
        {
          args.Exception = new Exceptions.DatabaseException( Global.GetString( typeof( MySQLExceptionWrapper ), "MySQL Database Error" ),
            my.Number, null, args.Exception );
        }
      }
    }

    /// <summary>
    /// Return the most derived type of Exception you want to handle thru this interface
    /// By returning, the largest type, you ensure that most of the exception objects will
    /// be passed to your HandleException method, and you can directly change the
    /// reference in the args parameter.
    /// </summary>
    public Type HandledType
    {
      get
      {
        return null;
      }
    }
  }
}
