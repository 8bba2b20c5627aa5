/*
 * Request-reply contract. Each Call sends a payload and awaits a typed reply, bounded by a
 * timeout, a cancellation token, or both.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Ascom.Unite.MessageQueue
{
    public interface IRpcClient
    {
        Task<ReceivedMessageResult<R>> Call<T, R>(T payload, int timeoutSeconds);

        Task<ReceivedMessageResult<R>> Call<T, R>(T payload, CancellationToken cancellationToken);

        Task<ReceivedMessageResult<R>> Call<T, R>(
            T payload,
            int rpcTimeoutMilliSeconds,
            CancellationToken cancellationToken);
    }
}
