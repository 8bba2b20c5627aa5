using Ascom.Unite.Services.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// An interface that defines the exposed methods of a command proxy facade.
    /// <br />A command proxy facade is a service façade intended to be used only within the following context:
    /// <br />
    /// <br />- Within a WPF application.
    /// <br />- The WPF application must be utilizing the Prism .Net MVVM framework.
    /// </summary>
    /// <remarks>
    /// The command proxy facade is intended to hide the implementation details of connecting to a napa cross app service.
    /// <br />The command proxy facade is normally instantiated via dependency injection and not directly.
    /// <br />
    /// <br />One main function of the command proxy facade would be that its instances are expected to manage authentication details
    /// such as authentication tokens.  However those details are left to the implementation class and not shown in the interface.
    /// </remarks>
    public interface ICommandFacade : IFacadeBase
    {
        /// <summary>
        /// An asynchronous method used to send a command to a cross app service.
        /// </summary>
        /// <param name="command">A PullbackCommand to send to the cross app service.</param>
        /// <param name="operationName">The operation name.  Used to direct the command to the correct named operation.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <param name="sendTimeout">An optional send timeout.</param>
        Task<CommandResult> SendCommand(Command command, Func<Exception, bool> error = null, string operationName = null, TimeSpan? sendTimeout = null);

        /// <summary>
        /// An asynchronous method used to send a query to a cross app service.
        /// </summary>
        /// <param name="query">A PullbackCommand to send to the cross app service.</param>
        /// <param name="operationName">The operation name.  Used to direct the query to the correct named operation.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task<QueryResult> SendQuery(Query query, Func<Exception, bool> error = null, string operationName = null);

        /// <summary>
        /// An asynchronous method used to send a collection of commands to a cross app service.
        /// A collection of results will be returned from this call in the same order as the submitted commands.
        /// </summary>
        /// <param name="commands">The collection of PullbackCommand types to send to the cross app service.</param>
        /// <param name="singleTransaction">Should the server treat these commands (and results) as a single transaction that should rollback/commit together? True or False.</param>
        /// <param name="operationName">The collection operation name.  Used to direct the query to the correct named operation.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task<IEnumerable<CommandResult>> SendCommands(IEnumerable<Command> commands, bool singleTransaction, Func<Exception, bool> error = null, string operationName = null);

        /// <summary>
        /// An asynchronous method used to send a collection of queries to a cross app service.
        /// A collection of results will be returned from this call in the same order as the submitted commands.
        /// </summary>
        /// <param name="queries">The collection of PullbackCommand types to send to the cross app service.</param>
        /// <param name="operationName">The collection operation name.  Used to direct the query to the correct named operation.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task<IEnumerable<QueryResult>> SendQueries(IEnumerable<Query> queries, Func<Exception, bool> error = null, string operationName = null);
    }
}
