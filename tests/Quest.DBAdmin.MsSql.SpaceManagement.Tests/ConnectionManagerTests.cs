using System;
using Manager = Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager.ConnectionManager;
using Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager;
using Xunit;

namespace Quest.DBAdmin.MsSql.SpaceManagement.Tests
{
    /// <summary>
    /// The per-server query queue. No SQL Server runs here: a query for a server that does not
    /// answer comes back through the queue failed, with the connection's error.
    /// </summary>
    public class ConnectionManagerTests
    {
        [Fact]
        public void QueryToAServerThatDoesNotAnswerCompletesWithItsError()
        {
            Manager manager = Manager.GetConnectionManager("127.0.0.1,1", false, "sa", "secret");
            Assert.Same(manager, Manager.GetConnectionManager("127.0.0.1,1", false, "sa", "secret"));

            Query query = manager.ExecuteQuery(new Query("SELECT GETDATE()", Query.QueryResult.Scalar));
            Assert.True(query.Completed);
            Assert.False(query.CompletedSuccesfully);
            Assert.NotNull(query.Error);
            Exception thrown = Record.Exception(() => { manager.ExecuteQueryWithErrorThrow(new Query("SELECT 1", Query.QueryResult.Scalar)); });
            Assert.IsType(query.Error.GetType(), thrown);
        }
    }
}
