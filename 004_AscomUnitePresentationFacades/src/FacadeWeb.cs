/*
 * Wraps WCF channel operations written as Begin/End pairs in tasks for service facades. A
 * constructor resolves the HTTPS endpoint from session values or app settings. Each FromAsync call
 * then picks a channel factory: a cached one for the default timeout, a fresh one otherwise. It
 * opens a channel and starts the Begin method inside an operation context, and the End callback
 * completes the returned task. Credentialed calls swap in a channel that carries an issued token
 * and attach the headers stored by SetExtraHeaders, while anonymous calls use the factory channel
 * as is. Failures go to the caller's error filter and, unless the filter claims them, to
 * HandleKnownAndUnknownExceptions.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using Ascom.Unite.UtilityLibrary.Helpers;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// TChannel is the service contract; channels created for it are cast to IContextChannel and
    /// ICommunicationObject.
    /// </summary>
    public abstract class FacadeWeb<TChannel> : FacadeBase where TChannel : class
    {
        /// <summary>
        /// Headers added to every credentialed call until they are replaced. The field is null
        /// until SetExtraHeaders runs, and InvokeWithCredentials treats null as no headers.
        /// Anonymous calls never use them.
        /// </summary>
        private List<MessageHeader> extraHeaders;
        /// <summary>
        /// Lazily built factory reused by every call whose timeout equals the default, on both the
        /// credentialed and the anonymous path. It keeps the binding and endpoint it was built
        /// with, so a later SetEndpoint does not change it.
        /// </summary>
        private ChannelFactory<TChannel> channelFactory;
        /// <summary>
        /// Default send timeout in minutes. It is also the value that decides whether a call may
        /// use the cached factory.
        /// </summary>
        protected int defaultTimeoutInMinutes = 1;

        /// <summary>
        /// Leaves Endpoint null until a derived class calls SetEndpoint.
        /// </summary>
        protected FacadeWeb()
        {
        }

        /// <summary>
        /// Chains to the next constructor with a one-minute default timeout.
        /// </summary>
        protected FacadeWeb(Uri relativeUri) : this(relativeUri, 1)
        {
        }

        /// <summary>
        /// Builds the endpoint through SetEndpoint first and stores the timeout afterwards. Because
        /// SetEndpoint reads the virtual ServerUrl and ServerPort, overrides in a derived class run
        /// here, before that class's own constructor body.
        /// </summary>
        protected FacadeWeb(Uri relativeUri, int defaultTimeoutInMinutes = 1) : this((host, port) => UriHelper.HttpsUriBuilder(host, port, relativeUri))
        {
            this.defaultTimeoutInMinutes = defaultTimeoutInMinutes;
        }

        /// <summary>
        /// Uses the given host and port directly. This skips the session and configuration lookup
        /// and the empty or non-positive checks in SetEndpoint.
        /// </summary>
        protected FacadeWeb(string serverUrl, int serverPort, Uri relativeUri)
        {
            Endpoint = UriHelper.HttpsUriBuilder(serverUrl, serverPort, relativeUri);
        }

        /// <summary>
        /// The builder receives the resolved host and port; if either is missing or invalid, the
        /// endpoint stays unset.
        /// </summary>
        protected FacadeWeb(Func<string, int, Uri> uriBuilder)
        {
            SetEndpoint(uriBuilder);
        }

        public virtual string ServerUrl
        {
            // The session value wins; the ServerUrl app setting is the fallback and may itself be
            // null.
            get
            {
                if (!string.IsNullOrEmpty(ClaimsIdentitySessionManager.ServerUrl))
                    return ClaimsIdentitySessionManager.ServerUrl;
                return ConfigurationManager.AppSettings.Get("ServerUrl");
            }
        }

        public virtual int ServerPort
        {
            get
            {
                // Same precedence as ServerUrl. int.Parse throws if the chosen string is null or
                // not numeric, for example when there is no session port and no ServerPort
                // setting, so SetEndpoint and the constructors that call it throw too.
                return int.Parse(string.IsNullOrEmpty(ClaimsIdentitySessionManager.ServerPort)
                    ? ConfigurationManager.AppSettings.Get("ServerPort")
                    : ClaimsIdentitySessionManager.ServerPort);
            }
        }

        /// <summary>
        /// Set by a constructor or SetEndpoint, and read each time an endpoint address is built.
        /// </summary>
        public Uri Endpoint { get; private set; }

        protected EndpointAddress CreateEndpointAddress()
        {
            return new EndpointAddress(Endpoint);
        }

        /// <summary>
        /// Only the HTTPS transport element is configured. Both size limits are raised to
        /// int.MaxValue so large responses are not rejected by the default limits, and the send
        /// timeout is the only value that varies per call.
        /// </summary>
        protected Binding CreateCustomBinding(TimeSpan sendTimeout)
        {
            return new CustomBinding
            {
                SendTimeout = sendTimeout,
                Elements =
                {
                    new HttpsTransportBindingElement
                    {
                        MaxBufferSize = int.MaxValue,
                        MaxReceivedMessageSize = int.MaxValue
                    }
                }
            };
        }

        /// <summary>
        /// Use thie methos in order to pass some options with the give request e.g.: language identifier
        /// </summary>
        /// <param name="headers"></param>
        protected void SetExtraHeaders(IEnumerable<MessageHeader> headers)
        {
            // Stores a copy, so later changes to the caller's sequence have no effect; a null
            // sequence makes ToList throw ArgumentNullException. The lock keeps the swap from
            // overlapping a call that is reading the list.
            lock (this)
            {
                extraHeaders = headers.ToList();
            }
        }
        
        /// <summary>
        /// The action receives a new channel built from the current session token, not the channel
        /// passed in; the passed client only supplies the outer operation context. Headers go onto
        /// the inner context, which is OperationContext.Current while the inner scope is open, so
        /// they apply to what the action sends there.
        /// </summary>
        protected void InvokeWithCredentials(TChannel client, Action<TChannel> action, TimeSpan sendTimeout)
        {
            lock (this)
            {
                using (new OperationContextScope(client as IContextChannel))
                {
                    // The token is fetched on every call, so each operation carries the session's
                    // current token.
                    var token = ClaimsIdentitySessionManager.GetToken();
                    var newClient = ClaimsIdentitySessionManager.CreateChannelWithIssuedToken<TChannel>(token, new EndpointAddress(Endpoint), sendTimeout);

                    using (new OperationContextScope(newClient as IContextChannel))
                    {
                        foreach (var header in extraHeaders ?? Enumerable.Empty<MessageHeader>())
                        {
                            System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add(header);
                        }
                        
                        // Only the Begin call runs under the lock and the scopes; completion
                        // arrives later through the callback, outside both.
                        action(newClient);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the action on the given channel inside its own operation context, with no token and
        /// no extra headers.
        /// </summary>
        protected void InvokeWithoutCredentials(TChannel client, Action<TChannel> action)
        {
            lock (this)
            {
                using (new OperationContextScope(client as IContextChannel))
                {
                    action(client);
                }
            }
        }

        protected Task<T> FromAsync<T>(Func<TChannel, AsyncCallback, IAsyncResult> beginMethod, Func<TChannel, IAsyncResult, T> endMethod, Func<Exception, bool> error, string operationName = default)
        {
            // Passes the default timeout, so the call goes through the cached factory.
            return FromAsync(beginMethod, endMethod, error, TimeSpan.FromMinutes(defaultTimeoutInMinutes), operationName);
        }

        protected Task<T> FromAsync<T>(Func<TChannel, AsyncCallback, IAsyncResult> beginMethod, Func<TChannel, IAsyncResult, T> endMethod, Func<Exception, bool> error, TimeSpan sendTimeout, string operationName = default)
        {
            // The task is completed from the End callback, or from the catch below if starting the
            // call throws.
            var source = new TaskCompletionSource<T>();
            ChannelFactory<TChannel> factory;

            // Example with the default of 1 minute: a sendTimeout of 2 minutes builds a throwaway
            // factory, while exactly 1 minute reuses channelFactory.
            if (sendTimeout != TimeSpan.FromMinutes(defaultTimeoutInMinutes))  // check if non-default timeout is required: do not chache such channel factories
            {
                factory = new ChannelFactory<TChannel>(CreateCustomBinding(sendTimeout), CreateEndpointAddress());
            }else
            {
                // channel factory should be cached
                if (channelFactory == null)
                {
                    channelFactory = new ChannelFactory<TChannel>(CreateCustomBinding(sendTimeout), CreateEndpointAddress());
                }

                factory = channelFactory;
            }

            TChannel channel = factory.CreateChannel();
            try
            {
                InvokeWithCredentials(channel, (x) =>
                {
                    // The callback runs when the operation finishes, possibly on another thread,
                    // and calls End on the same channel to get the result or the fault.
                    beginMethod(x, asyncResult =>
                    {
                        try
                        {
                            T value = endMethod(x, asyncResult);
                            // The Try methods leave an already completed task as it is instead of
                            // throwing.
                            source.TrySetResult(value);
                        }
                        catch (Exception exception)
                        {
                            // An error filter that returns true marks the exception as handled by
                            // the caller, so the shared handler is skipped; the task is faulted
                            // either way.
                            if (error == null || !error(exception))
                                HandleKnownAndUnknownExceptions(exception, operationName);

                            source.TrySetException(exception);
                        }
                        finally
                        {
                            ((ICommunicationObject)channel).Close();
                        }
                    });
                },
                sendTimeout);
            }
            catch (Exception exception)
            {
                // Reached when building the token channel or starting the call throws. The
                // callback never runs in that case, so the task is faulted here.
                if (error == null || !error(exception))
                    HandleKnownAndUnknownExceptions(exception, operationName);

                source.TrySetException(exception);
            }
            finally
            {
                (channel as ICommunicationObject)?.Close();
            }
            return source.Task;
        }

        /// <summary>
        /// Anonymous variant that uses the default timeout and therefore the cached factory.
        /// </summary>
        protected Task<T> FromAsyncAnonymous<T>(Func<TChannel, AsyncCallback, IAsyncResult> beginMethod, Func<TChannel, IAsyncResult, T> endMethod, Func<Exception, bool> error, string operationName=default)
        {
            return FromAsyncAnonymous(beginMethod, endMethod, error, TimeSpan.FromMinutes(defaultTimeoutInMinutes), operationName);
        }

        protected Task<T> FromAsyncAnonymous<T>(Func<TChannel, AsyncCallback, IAsyncResult> beginMethod, Func<TChannel, IAsyncResult, T> endMethod, Func<Exception, bool> error, TimeSpan sendTimeout, string operationName=default)
        {
            var source = new TaskCompletionSource<T>();
            ChannelFactory<TChannel> factory;

            if(sendTimeout != TimeSpan.FromMinutes(defaultTimeoutInMinutes))  // check if non-default timeut is required: do not chache such channel factories
            {
                factory = new ChannelFactory<TChannel>(CreateCustomBinding(sendTimeout), CreateEndpointAddress());
            }else
            {
                // channel factory should be chached
                if (channelFactory == null)
                {
                    channelFactory = new ChannelFactory<TChannel>(CreateCustomBinding(sendTimeout), CreateEndpointAddress());
                }

                factory = channelFactory;
            }

            TChannel channel = factory.CreateChannel();
            try
            {
                // No token channel is created here; the factory channel itself carries the call.
                InvokeWithoutCredentials(channel, (x) =>
                {
                    beginMethod(x, asyncResult =>
                    {
                        try
                        {
                            T value = endMethod(x, asyncResult);
                            source.TrySetResult(value);
                        }
                        catch (Exception exception)
                        {
                            if (error == null || !error(exception))
                                HandleKnownAndUnknownExceptions(exception, operationName);

                            source.TrySetException(exception);
                        }
                        finally
                        {
                            ((ICommunicationObject)channel).Close();
                        }
                    });
                });
            }
            catch (Exception exception)
            {
                if (error == null || !error(exception))
                    HandleKnownAndUnknownExceptions(exception, operationName);

                source.TrySetException(exception);
                // Closed here only when the call failed to start; a started call closes the
                // channel in its completion callback, since closing it now would end the call.
                (channel as ICommunicationObject)?.Close();
            }
            return source.Task;
        }

        /// <summary>
        /// Shorthand with no error filter and the default timeout, so every failure reaches
        /// HandleKnownAndUnknownExceptions.
        /// </summary>
        protected Task<T> FromAsync<T>(Func<TChannel, AsyncCallback, IAsyncResult> beginMethod, Func<TChannel, IAsyncResult, T> endMethod, string operationName = default)
        {
            return FromAsync(beginMethod, endMethod, default, TimeSpan.FromMinutes(defaultTimeoutInMinutes), operationName);
        }

        protected Task FromAsync(Func<TChannel, AsyncCallback, IAsyncResult> beginMethod, Action<TChannel, IAsyncResult> endMethod, Func<Exception, bool> error, string operationName=default)
        {
            return FromAsync(beginMethod, endMethod, error, TimeSpan.FromMinutes(defaultTimeoutInMinutes), operationName);
        }

        /// <summary>
        /// Same flow as the typed credentialed FromAsync, for End methods that return nothing.
        /// </summary>
        protected Task FromAsync(Func<TChannel, AsyncCallback, IAsyncResult> beginMethod, Action<TChannel, IAsyncResult> endMethod, Func<Exception, bool> error, TimeSpan sendTimeout, string operationName=default)
        {
            var source = new TaskCompletionSource<object>();
            ChannelFactory<TChannel> factory;

            if (sendTimeout != TimeSpan.FromMinutes(defaultTimeoutInMinutes))  // check if non-default timeout is required: do not cache such channel factories
            {
                factory = new ChannelFactory<TChannel>(CreateCustomBinding(sendTimeout), CreateEndpointAddress());
            }else
            {
                // channel factory should be cached
                if (channelFactory == null)
                {
                    channelFactory = new ChannelFactory<TChannel>(CreateCustomBinding(sendTimeout), CreateEndpointAddress());
                }

                factory = channelFactory;
            }

            TChannel channel = factory.CreateChannel();
            try
            {
                InvokeWithCredentials(channel, (x) =>
                {
                    beginMethod(x, asyncResult =>
                    {
                        try
                        {
                            endMethod(x, asyncResult);
                            // TaskCompletionSource<object> stands in for a void task, so success
                            // is signalled with null.
                            source.TrySetResult(null);
                        }
                        catch (Exception exception)
                        {
                            if (error == null || !error(exception))
                                HandleKnownAndUnknownExceptions(exception, operationName);

                            source.TrySetException(exception);
                        }
                    }
                    );
                }, sendTimeout);
            }
            catch (Exception exception)
            {
                if (error == null || !error(exception))
                    HandleKnownAndUnknownExceptions(exception, operationName);

                source.TrySetException(exception);
            }

            return source.Task;
        }


        /// <summary>
        /// Shorthand with no error filter and the default timeout.
        /// </summary>
        protected Task FromAsync(Func<TChannel, AsyncCallback, IAsyncResult> beginMethod, Action<TChannel, IAsyncResult> endMethod, string operationName = default)
        {
            return FromAsync(beginMethod, endMethod, default, TimeSpan.FromMinutes(defaultTimeoutInMinutes), operationName);
        }

        /// <summary>
        /// Resolves the host and port, and leaves Endpoint unchanged when the host is null or empty
        /// or the port is zero or negative. For example, a resolved port of 0 keeps whatever
        /// endpoint was set before.
        /// </summary>
        protected void SetEndpoint(Func<string, int, Uri> uriBuilder)
        {
            var serverUrl = ServerUrl;
            var serverPort = ServerPort;
            if (string.IsNullOrEmpty(ServerUrl) || serverPort <= 0)
                return;
            Endpoint = uriBuilder(serverUrl, serverPort);
        }
    }
}
