using Quest.Toad.Db;

namespace Quest.Toad.Exceptions
{
    /// <summary>
    /// Thrown when a database command was canceled by the user.
    /// </summary>
    public class CommandCanceledByUserDatabaseException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandCanceledByUserDatabaseException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="connection">The connection.</param>
        public CommandCanceledByUserDatabaseException(string message, IConnection connection)
            : base(message, connection)
        {
        }

        /// <summary>
        /// Connection stays null and ErrorNumber stays 0. Catch blocks tell a user cancel apart
        /// from other database errors by the type alone.
        /// </summary>
        public CommandCanceledByUserDatabaseException()
        {
        }
    }
}
