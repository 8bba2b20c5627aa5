using Ascom.Unite.Services.Commands;
using System;
using System.Threading.Tasks;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// Facade for queries that need no authenticated identity. When operationName is null, the
    /// implementation picks the named operation.
    /// </summary>
    public interface ICommandAnonymousFacade : IFacadeBase
    {
        /// <summary>
        /// An asynchronous method used to send an anonymous query to a cross app service.
        /// </summary>
        /// <param name="anonymousQuery">A AnonymousQuery for anonymous queries.</param>
        /// <param name="operationName">The operation name.  Used to direct the query to the correct named operation.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task<QueryResult> SendAnonymousQuery(AnonymousQuery anonymousQuery, Func<Exception, bool> error = null, string operationName = null);
    }
}
