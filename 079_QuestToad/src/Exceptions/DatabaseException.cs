/*
 * Carries the details of a failed database operation on top of BaseException: an error number,
 * line and position, the IConnection and an IDbConnection, a locked flag, a name and an optional
 * help link. Each constructor fills only the fields it has parameters for, and the rest keep their
 * defaults of 0, false or null. Among the fields declared here, only ErrorLine and ErrorPosition
 * have setters. ServerMessage is not stored; it is read from the inner exception.
 */
using System;
using System.Data;

using Quest.Toad.Db;

namespace Quest.Toad.Exceptions
{
    public class DatabaseException : BaseException
    {
        /// <summary>
        /// Stays 0 when the exception is built by a constructor that has no errorNumber parameter.
        /// </summary>
        private int errorNumber;
        private int errorLine;
        private int errorPosition;
        /// <summary>
        /// Set only by the two constructors that take a locked argument; false otherwise.
        /// </summary>
        private bool locked;
        /// <summary>
        /// Set only by the constructor that takes every detail; null otherwise.
        /// </summary>
        private string name;

        /// <summary>
        /// Gets the error code
        /// </summary>
        public int ErrorNumber
        {
            get { return errorNumber; }
        }

        /// <summary>
        /// Writable so the line can be filled in after construction; it defaults to 0 when the
        /// constructor had no errorLine argument.
        /// </summary>
        public int ErrorLine
        {
            get { return errorLine; }
            set { errorLine = value; }
        }

        public int ErrorPosition
        {
            get { return errorPosition; }
            set { errorPosition = value; }
        }

        private IConnection connection;
        /// <summary>
        /// Null unless one of the three constructors with an IDbConnection parameter was used.
        /// </summary>
        private IDbConnection dbConnection;
        /// <summary>
        /// Gets the connection.
        /// </summary>
        public IConnection Connection
        {
            get { return connection; }
        }

        public bool Locked
        {
            get { return locked; }
        }

        public IDbConnection DbConnection
        {
            get { return dbConnection; }
        }

        public string ServerMessage
        {
            // Read from InnerException on every call, so it is null for the constructors that pass
            // only a message.
            get
            {
                if (InnerException != null)
                    return InnerException.Message;
                return null;
            }
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="errorNumber">The error number.</param>
        public DatabaseException(string message, int errorNumber, IConnection connection)
            : base(message)
        {
            this.errorNumber = errorNumber;
            this.connection = connection;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="errorNumber">The error number.</param>
        /// <param name="innerException">The inner exception.</param>
        public DatabaseException(string message, int errorNumber, IConnection connection, Exception innerException)
            : base(message, innerException)
        {
            this.errorNumber = errorNumber;
            this.connection = connection;
        }

        /// <summary>
        /// Adds the source line and position of the error to the number, connection and inner
        /// exception.
        /// </summary>
        public DatabaseException(string message, int errorNumber, int errorLine, int errorPosition, IConnection connection, Exception innerException)
            : base(message, innerException)
        {
            this.errorNumber = errorNumber;
            this.errorLine = errorLine;
            this.errorPosition = errorPosition;
            this.connection = connection;
        }

        public DatabaseException(string message, int errorNumber, int errorLine, int errorPosition, IConnection connection, Exception innerException, bool locked)
            : base(message, innerException)
        {
            this.errorNumber = errorNumber;
            this.errorLine = errorLine;
            this.errorPosition = errorPosition;
            this.connection = connection;
            this.locked = locked;
        }

        public DatabaseException(string message, int errorNumber, int errorLine, int errorPosition, IConnection connection, Exception innerException, bool locked, string name)
            : base(message, innerException)
        {
            this.errorNumber = errorNumber;
            this.errorLine = errorLine;
            this.errorPosition = errorPosition;
            this.connection = connection;
            this.locked = locked;
            this.name = name;
        }

        public DatabaseException(string message, int errorNumber, IConnection connection, IDbConnection dbConnection, Exception innerException)
            : base(message, innerException)
        {
            this.errorNumber = errorNumber;
            this.connection = connection;
            this.dbConnection = dbConnection;
        }

        /// <summary>
        /// HelpLink is the inherited Exception property, so these overloads set it after the base
        /// constructor has run.
        /// </summary>
        public DatabaseException(string message, int errorNumber, string helpLink, IConnection connection)
            : base(message)
        {
            this.errorNumber = errorNumber;
            this.connection = connection;
            HelpLink = helpLink;
        }

        public DatabaseException(string message, int errorNumber, string helpLink, IConnection connection, Exception innerException)
            : base(message, innerException)
        {
            this.errorNumber = errorNumber;
            this.connection = connection;
            HelpLink = helpLink;
        }

        /// <summary>
        /// The next five overloads take no error number, so ErrorNumber stays 0 for them.
        /// </summary>
        public DatabaseException(string message, IConnection connection)
            : base(message)
        {
            this.connection = connection;
        }

        public DatabaseException(string message, IConnection connection, Exception innerException)
            : base(message, innerException)
        {
            this.connection = connection;
        }

        public DatabaseException(string message, string helpLink, IConnection connection)
            : base(message)
        {
            this.connection = connection;
            HelpLink = helpLink;
        }

        public DatabaseException(string message, string helpLink, IConnection connection, Exception innerException)
            : base(message, innerException)
        {
            this.connection = connection;
            HelpLink = helpLink;
        }

        public DatabaseException(string message, string helpLink, IConnection connection, IDbConnection dbConnection, Exception innerException)
            : base(message, innerException)
        {
            this.connection = connection;
            this.dbConnection = dbConnection;
            HelpLink = helpLink;
        }

        /// <summary>
        /// Takes helpLink before errorNumber, unlike the overloads that put the number second, so
        /// the argument order decides which overload is chosen.
        /// </summary>
        public DatabaseException(string message, string helpLink, int errorNumber, IConnection connection, IDbConnection dbConnection, Exception innerException)
            : base(message, innerException)
        {
            this.connection = connection;
            this.errorNumber = errorNumber;
            this.dbConnection = dbConnection;
            this.HelpLink = helpLink;
        }

        /// <summary>
        /// Leaves the message to the base default and every field here at 0, false or null.
        /// </summary>
        public DatabaseException()
        {

        }
    }
}
