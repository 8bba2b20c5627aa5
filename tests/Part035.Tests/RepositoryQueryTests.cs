/*
 * Checks the SQL that repository queries generate by stopping each one at its first database
 * command. The constructor performs the shared offline EF setup and registers an OfflineConnection
 * interceptor, and Dispose removes it; xUnit makes one instance per test, so each test registers
 * its own. SqlOf runs a query, finds the SqlReached in the exception chain and returns its command
 * text for the assertions.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using Ascom.Unite.Services.Data.Repositories;
using Ascom.Unite.Services.DataContracts;
using Xunit;

namespace Part035.Tests
{
    /// <summary>
    /// Runs repository queries as far as the SQL they send: for the database named
    /// <see cref="Catalog"/> the connection reports itself open without a server and each reader
    /// command ends in a <see cref="SqlReached"/> that carries its text. A query that LINQ to
    /// Entities cannot translate fails before that.
    /// </summary>
    public class RepositoryQueryTests : IDisposable
    {
        /// <summary>
        /// The interceptor acts only on connections to this database, leaving other contexts in the
        /// process alone.
        /// </summary>
        private const string Catalog = "OfflineQueries";
        /// <summary>
        /// Server port 1 and a one-second timeout make any connection the interceptor does not
        /// claim fail fast.
        /// </summary>
        private const string ConnectionString = "Data Source=localhost,1;Initial Catalog=" + Catalog + ";Connect Timeout=1";
        private readonly OfflineConnection interceptor = new OfflineConnection();

        public RepositoryQueryTests()
        {
            ContextModelTests.CreateOfflineContext().Dispose();
            // DbInterception is process-wide, which is why OfflineConnection filters by catalog.
            DbInterception.Add(this.interceptor);
        }

        public void Dispose() => DbInterception.Remove(this.interceptor);

        /// <summary>
        /// Fails unless the query reached a command; a LINQ translation failure ends here as a
        /// non-SqlReached exception.
        /// </summary>
        private static string SqlOf(Action query) => Assert.IsType<SqlReached>(Record(query)).Sql;

        private static Exception Record(Action query)
        {
            var exception = Assert.ThrowsAny<Exception>(query);
            // EF can wrap an interceptor's exception, for instance in
            // EntityCommandExecutionException, so inner exceptions are followed until a SqlReached
            // or the innermost one is found.
            while (!(exception is SqlReached) && exception.InnerException != null)
            {
                exception = exception.InnerException;
            }

            return exception;
        }

        [Fact]
        public void DeviceAddressCountPerCategoryReachesTheDatabase()
        {
            // Passes once a command is built; its text is not checked.
            SqlOf(() => new SystemSetupRepository(ConnectionString).GetDeviceAddressesByCategoryIdCount(true, false));
        }

        [Fact]
        public void LookupsKeepToTheIntegrationModuleAndSendKindAsked()
        {
            // EF names captured values @p__linq__0, @p__linq__1 in order, so the filter uses the
            // integration id passed in rather than a constant.
            Assert.Contains("[EhrIntegration_Id] = @p__linq__0", SqlOf(() => new EhrManagementRepository(ConnectionString).GetUnusedTranslationTables(4)));

            var synchronization = new SynchronizationRepository(ConnectionString);
            // The send kind is the second captured value, so it must filter the group lookup.
            Assert.Contains("[SendKind] = @p__linq__1", SqlOf(() => synchronization.GetDoesMessagingGroupExistByModuleMessagingGroupId("7", MessagingGroupSendKindDataContract.Broadcast, 3)));
            // The out value is discarded, since the command throws before the method returns.
            Assert.Contains("[Module_Id] = @p__linq__0", SqlOf(() => synchronization.TryGetSyncUserByCallId("100", 3, out _)));
        }

        [Fact]
        public void ArchiveSearchWithAServerEndpointFilterKeepsTheRows()
        {
            var filters = new[] { new UniteMessageArchiveSearchFilterDataContract { ServerEndpoint = new ServerEndpointDataContract { Id = 1 } } };

            // 1 = 0 is the predicate EF emits for a condition that is always false, which would
            // leave no rows whatever the data.
            Assert.DoesNotContain("1 = 0", SqlOf(() => new UserRepository(ConnectionString).SearchUniteMessageArchiveItems(null, 0, 10, filters)));
        }

        /// <summary>
        /// Carries the command text out of the interceptor; throwing it stops execution before
        /// anything is sent.
        /// </summary>
        public class SqlReached : Exception
        {
            public SqlReached(string sql) : base(sql) => this.Sql = sql;

            public string Sql { get; }
        }

        private class OfflineConnection : IDbConnectionInterceptor, IDbCommandInterceptor
        {
            /// <summary>
            /// A null connection counts as not ours.
            /// </summary>
            private static bool Ours(DbConnection connection) => connection?.Database == Catalog;

            public void StateGetting(DbConnection connection, DbConnectionInterceptionContext<ConnectionState> interceptionContext)
            {
                // Reporting Open makes EF treat the connection as already open, so it never tries
                // to open one with no server behind it.
                if (Ours(connection)) interceptionContext.Result = ConnectionState.Open;
            }

            public void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
            {
                // Each execute hook throws before the command runs, so reader, scalar and
                // non-query calls all end in SqlReached.
                if (Ours(command.Connection)) throw new SqlReached(command.CommandText);
            }

            public void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
            {
                if (Ours(command.Connection)) throw new SqlReached(command.CommandText);
            }

            public void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
            {
                if (Ours(command.Connection)) throw new SqlReached(command.CommandText);
            }

            /// <summary>
            /// The remaining members only satisfy the two interfaces and leave each event
            /// unchanged.
            /// </summary>
            public void Closing(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
            public void StateGot(DbConnection connection, DbConnectionInterceptionContext<ConnectionState> interceptionContext) { }
            public void Opening(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
            public void Opened(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
            public void Closed(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
            public void BeginningTransaction(DbConnection connection, BeginTransactionInterceptionContext interceptionContext) { }
            public void BeganTransaction(DbConnection connection, BeginTransactionInterceptionContext interceptionContext) { }
            public void ConnectionStringGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void ConnectionStringGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void ConnectionStringSetting(DbConnection connection, DbConnectionPropertyInterceptionContext<string> interceptionContext) { }
            public void ConnectionStringSet(DbConnection connection, DbConnectionPropertyInterceptionContext<string> interceptionContext) { }
            public void ConnectionTimeoutGetting(DbConnection connection, DbConnectionInterceptionContext<int> interceptionContext) { }
            public void ConnectionTimeoutGot(DbConnection connection, DbConnectionInterceptionContext<int> interceptionContext) { }
            public void DatabaseGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void DatabaseGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void DataSourceGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void DataSourceGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void Disposing(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
            public void Disposed(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
            public void EnlistingTransaction(DbConnection connection, EnlistTransactionInterceptionContext interceptionContext) { }
            public void EnlistedTransaction(DbConnection connection, EnlistTransactionInterceptionContext interceptionContext) { }
            public void ServerVersionGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void ServerVersionGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
            public void NonQueryExecuted(DbCommand command, DbCommandInterceptionContext<int> interceptionContext) { }
            public void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext) { }
            public void ScalarExecuted(DbCommand command, DbCommandInterceptionContext<object> interceptionContext) { }
        }
    }
}
