/*
 * Pools a fixed number of RpcClient instances behind a semaphore so that up to that many calls run
 * at once against the same queue. A call waits for a slot, takes a client from the concurrent
 * queue, runs its Call, then in finally blocks hands the client back before releasing the slot.
 * The token-based overloads all end in one method that is also linked to an internal token source;
 * Dispose cancels that source and then claims every slot to collect and dispose each client.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Ascom.Unite.MessageQueue
{
    /// <summary>
    /// Executes RPC with a number of clients in parallel. This is useful for a rpc server implementation, where many rpc clients
    /// requests the same service. The client will make rpc calls asynchronically without blocking until no more clients are available.
    /// </summary>
    public class ParallelRpcClient : IDisposable, IRpcClient
    {
        private readonly SemaphoreSlim semaphore;
        private readonly ConcurrentQueue<RpcClient> clientQueue;
        private readonly CancellationTokenSource cancellationTokenSource;
        private bool disposed;

        public ParallelRpcClient(string queueName, IMessageBusConnection connection, ISerializer serializer, int count)
        {
            ClientCount = count;
            // Starts at zero with a maximum of count, and the loop releases once per client
            // created; a count of zero or less fails here, since SemaphoreSlim needs a positive
            // maximum.
            semaphore = new SemaphoreSlim(0, count);
            clientQueue = new ConcurrentQueue<RpcClient>();
            cancellationTokenSource = new CancellationTokenSource();
    
            for (var i = 0; i < ClientCount; i++)
            {
                var client = new RpcClient(queueName, connection, serializer);
                clientQueue.Enqueue(client);
                semaphore.Release();
            }
        }

        public int ClientCount { get; }

        public async Task<ReceivedMessageResult<R>> Call<T, R>(T payload, int timeoutSeconds)
        {
            // The timeout is in seconds and is converted, e.g. 5 becomes 5000 ms; if no slot frees
            // up in time, the method falls through to the empty result instead of throwing.
            if (await semaphore.WaitAsync(timeoutSeconds * 1000))
            {
                try
                {
                    if (clientQueue.TryDequeue(out RpcClient client))
                    {
                        try
                        {
                            return await client.Call<T, R>(payload, timeoutSeconds);
                        }
                        finally
                        {
                            // This inner finally runs before the outer one releases the slot, so
                            // the next caller past the semaphore finds a client even when the call
                            // throws.
                            clientQueue.Enqueue(client);
                        }
                    }
                }
                finally
                {
                    semaphore.Release();
                }
            }

            // HasValue false covers both a timed-out slot wait and an empty client queue.
            return new ReceivedMessageResult<R>() { HasValue = false, Value = null };
        }

        public async Task<ReceivedMessageResult<R>> Call<T, R>(T payload, CancellationToken ct)
        {
            // Linking to the internal source lets Dispose end waiting and running calls as well as
            // the caller's token.
            using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(ct, cancellationTokenSource.Token))
            {
                // The wait sits outside the try, so a cancellation here throws without releasing a
                // slot that was never taken.
                await semaphore.WaitAsync(linkedTokenSource.Token);
                try
                {
                    if (clientQueue.TryDequeue(out var client))
                    {
                        try
                        {
                            return await client.Call<T, R>(payload, linkedTokenSource.Token);
                        }
                        finally
                        {
                            clientQueue.Enqueue(client);
                        }
                    }
                }
                finally
                {
                    semaphore.Release();
                }
            }

            return new ReceivedMessageResult<R>() { HasValue = false, Value = null };
        }

        public async Task<ReceivedMessageResult<R>> Call<T, R>(T payload, int rpcTimeoutMilliSeconds, CancellationToken cancellationToken)
        {
            // Builds a deadline in milliseconds, e.g. 2000 fires after two seconds, and links it
            // with the caller's token; whichever fires first cancels the token used for both the
            // slot wait and the client call.
            using (var timoutSource = new CancellationTokenSource(rpcTimeoutMilliSeconds))
            {
                using (var combinedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timoutSource.Token))
                {
                    return await Call<T, R>(payload, combinedCancellationTokenSource.Token);
                }
            }
        }

        public async Task<ReceivedMessageResult<R>> Call<T, R>(T payload)
        {
            // With no caller token only Dispose can end the wait, so this call blocks until a
            // client is free.
            return await Call<T, R>(payload, cancellationTokenSource.Token);
        }

        public void Dispose()
        {
            Dispose(true);
            // Take yourself off the Finalization queue
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                if (cancellationTokenSource != null)
                {
                    // Messages are active, cancel them first.
                    cancellationTokenSource.Cancel();
                    cancellationTokenSource.Dispose();
                }

                try
                {
                    // Claiming each slot in turn waits for in-flight calls to hand their clients
                    // back, so a client is disposed only once no call holds it.
                    for (var i = 0; i < ClientCount; i++)
                    {
                        semaphore.Wait(); // We must include this in the try clause, we cannot dispose if semaphore is busy.
                        if (clientQueue.TryDequeue(out var client))
                        {
                            RunWithExceptionLogging(() => client.Dispose());
                        }
                    }
                }
                catch (Exception e)
                {
                    LogException(e);
                }
                finally
                {
                    // Runs even when a slot wait throws, so the semaphore is always disposed.
                    RunWithExceptionLogging(() => semaphore.Dispose());
                }
            }

            // Note disposing has been done.
            disposed = true;
        }

        private void LogException(Exception e)
        {
            Console.WriteLine($"Exception in {this} - {e.Message} at {e.StackTrace}");
        }

        private void RunWithExceptionLogging(Action action)
        {
            // Logs and swallows the exception so one failing dispose step does not stop the
            // remaining clients or the semaphore from being disposed.
            try
            {
                action.Invoke();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }
    }
}
