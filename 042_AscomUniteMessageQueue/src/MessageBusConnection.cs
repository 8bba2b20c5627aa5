using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Ascom.Unite.MessageQueue
{

    /// <summary>
    /// Create connection to the messagebus.
    /// </summary>
    public class MessageBusConnection : IMessageBusConnection, IDisposable
    {
        private static readonly TraceSource TraceSource = new TraceSource("UniteLogger");

        private string hostName = "localhost";
        private int port = 5672;
        private string username = "guest";
        private string password = "guest";
        private string virtualHost = "/";
        private bool disposed;
        private bool autoResilient;
        private bool isConnecting;
        private readonly int networkRecoveryInterval;
        private readonly int extendedReconnectionInterval;
        private string connectionName = string.Empty;
        private bool isEncrypted;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBusConnection"/> class.
        /// </summary>
        public MessageBusConnection() : this("localhost", 5672, "guest", "guest", "/")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBusConnection"/> class.
        /// </summary>
        /// <param name="hostName">The hostname.</param>
        /// <param name="port">The messagebus port.</param>
        /// <param name="username">The messagebus username.</param>
        /// <param name="password">The messagebus password.</param>
        /// <param name="virtualHost">The virtual host.</param>
        public MessageBusConnection(string hostName, int port, string username, string password, string virtualHost) : this (hostName, port, username, password, virtualHost, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBusConnection"/> class.
        /// </summary>
        /// <param name="hostName">The hostname.</param>
        /// <param name="port">The messagebus port.</param>
        /// <param name="username">The messagebus username.</param>
        /// <param name="password">The messagebus password.</param>
        /// <param name="virtualHost">The virtual host.</param>
        /// <param name="autoResilient">Automatically recover from network failures.</param>
        /// <param name="connectTimeout">Number of seconds to wait before giving up on connecting to RabbitMQ at startup</param>
        public MessageBusConnection(string hostName, int port, string username, string password, string virtualHost, bool autoResilient, int connectTimeout = 120, string connectionName = "undefined", int networkRecoveryInterval = 200, int extendedReconnectionInterval = 2, bool isEncrypted = false)
        {
            // In some situations RabbitMQ might be unavailable at startup while waiting for a restart.
            // Then we should surely try to reconnect and wait for a few minutes as usual. We need to pass the same
            // message and frequency as if a reconnect/keepalive attempt has failed previously. If we don't log this attempt,
            // the user will never know we are still trying.
            // See log in ManualReconnect.
            var connectCancel = connectTimeout == -1 ? default : new CancellationTokenSource(TimeSpan.FromSeconds(connectTimeout)).Token;
            
            this.hostName = hostName;
            this.port = port;
            this.username = username;
            this.password = password;
            this.virtualHost = virtualHost;
            this.autoResilient = autoResilient;
            this.networkRecoveryInterval = networkRecoveryInterval;
            this.extendedReconnectionInterval = extendedReconnectionInterval;
            this.connectionName = connectionName;
            this.isEncrypted = isEncrypted;
            try
            {
                Connect();
            }
            catch(Exception)
            {
                if (!autoResilient)
                {
                    throw;
                }

                Log("Cannot connect to RabbitMQ during startup.", TraceEventType.Warning); 

                // Blocks the constructor, retrying once per ReconnectFrequency until it connects
                // or the token fires; cancelling throws out of the constructor.
                ManualReconnect(connectCancel);
            }
            
            // Not awaited: the loop runs for the lifetime of the process and keeps running after
            // Dispose.
            StartManualReconnectionKeepAlive();
        }

        public event EventHandler<CallbackExceptionEventArgs> ConnectionCallbackException;
        public event EventHandler<ShutdownEventArgs> ConnectionShutdown;
        public event EventHandler<EventArgs> ManualReconnectSucceeded;

        public event EventHandler<ConnectionRecoveryErrorEventArgs> ConnectionRecoveryError;
        public event EventHandler<ConnectionBlockedEventArgs> ConnectionBlocked;
        public event EventHandler<EventArgs> ConnectionUnblocked;
        public event EventHandler<EventArgs> ConnectionRecoverySucceeded;
        public event EventHandler<EventArgs> ConnectionReopened;

        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        /// <value>
        /// The connection.
        /// </value>
        public IConnection Connection { get; set; }

        private static void Log(string msg, TraceEventType traceEventType)
        {

            try
            {
                // When this service is running as a console application the name of the component will not be correct.
                // The true name reflects the client application and not this component.
                TraceSource.TraceEvent(traceEventType, 0, "Title : {1}{3}Category : {0}{3}Message: {3}{2}", "Ascom Unite Message Queue", "RabbitMQ", msg, Environment.NewLine);
            }
            catch
            {
                // Ignore exception in case of logg failure.
            }
        }

        public void ManualReconnect(CancellationToken? cancellationToken = null)
        {
            // isConnecting is a plain field, so two threads calling at the same moment can both
            // get past this check.
            if (disposed || isConnecting || (Connection?.IsOpen ?? false) || !autoResilient)
            {
                return;
            }

            try
            {
                isConnecting = true;
                var mres = new ManualResetEventSlim(false); // state is initially not-set

                // The event is set only after a successful connect, so the loop waits
                // ReconnectFrequency ms before each attempt, including the first.
                while (!disposed && !mres.Wait( ReconnectFrequency))
                {
                    if (cancellationToken != null)
                    {
                        cancellationToken.Value.ThrowIfCancellationRequested();
                    }

                    try
                    {
                        // Cleanup existing Connection.
                        Cleanup();

                        // Create a new Connection.
                        Connect();

                        ConnectionReopened?.Invoke(this, new EventArgs());

                        Log("Reconnected to RabbitMQ!", TraceEventType.Warning);
                        mres.Set(); // state is now signaled
                    }
                    catch (Exception e)
                    {
                        Log("Reconnect to RabbitMQ failed!" + e.Message, TraceEventType.Error);
                    }
                }
            }
            finally
            {
                isConnecting = false;
            }
        }

        public int ReconnectFrequency { get; set; } = 1000;

        public async Task StartManualReconnectionKeepAlive( )
        {
            while( !disposed )
            {
                // Reconnect (will do nothing if already connected)
                if( !Connection.IsOpen )
                {
                    try
                    {
                        ManualReconnect();
                        // Raised even if ManualReconnect returned early without connecting, so
                        // subscribers may rebuild channels on a connection that is still closed.
                        ManualReconnectSucceeded?.Invoke(this, new EventArgs());
                    }
                    catch( Exception )
                    {}
                }

                // extendedReconnectionInterval is in seconds; the default 2 checks the connection
                // every 2000 ms.
                await Task.Delay( this.extendedReconnectionInterval * 1000 );
            }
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
            if (disposed)
            {
                return;
            }
            if (disposing)
            {   
                try
                {
                    if (Connection != null && Connection.IsOpen)
                    {
                        Connection.Close();
                    }

                    Connection?.Dispose();
                }
                catch (Exception)
                {
                }
            }

            disposed = true;
        }

        private void Connect()
        {
            // We need the connection while we are disposing!
            if (Connection != null && Connection.IsOpen)
            {
                return;
            }

            var factory = new ConnectionFactory
            {
                HostName = hostName,
                Port = port,
                UserName = username,
                Password = password,
                VirtualHost = virtualHost,
            };

            if (isEncrypted)
            {
                factory.Ssl = new SslOption()
                {
                    Enabled = isEncrypted,
                    ServerName = hostName
                };
            }

            // We need to create submethods below because we need to unsubscribe to the
            // events when we dispose the connection. Otherwise the events does not seem
            // to work anymore when we replace the connection in the manual reconnect.
            factory.AutomaticRecoveryEnabled = autoResilient;
            // networkRecoveryInterval is used as seconds here, so the default 200 waits over three
            // minutes between automatic recovery attempts.
            factory.NetworkRecoveryInterval = TimeSpan.FromSeconds(networkRecoveryInterval);
            factory.RequestedHeartbeat = 30; // Default is 60, lowered to catch network errors fast

            // Handlers are attached to each new connection, so every reconnect forwards events
            // from the current connection again.
            Connection = factory.CreateConnection(connectionName);
            Connection.CallbackException += (_, ea) => { HandleConnectionCallbackException(ea); };
            Connection.ConnectionBlocked += (_, ea) => { HandleConnectionBlocked(ea); };
            Connection.ConnectionRecoveryError += (_, ea) => { HandleConnectionRecoveryError(ea); };
            Connection.ConnectionShutdown += (_, ea) => { HandleConnectionShutdown(ea); };
            Connection.ConnectionUnblocked += (_, ea) => { HandleConnectionUnblocked(ea); };
            Connection.RecoverySucceeded += (_, ea) => { HandleConnectionRecoverySucceeded(ea); };
        }

        private void Cleanup()
        {
            try
            {
                Connection?.Dispose();
            }
            catch (Exception)
            {
            }
        }

        private void HandleConnectionCallbackException( CallbackExceptionEventArgs ea )
        {
            ConnectionCallbackException?.Invoke( this, ea );
        }

        private void HandleConnectionShutdown( ShutdownEventArgs ea )
        {
            ConnectionShutdown?.Invoke( this, ea );
        }

        private void HandleConnectionBlocked( ConnectionBlockedEventArgs ea )
        {
            ConnectionBlocked?.Invoke( this, ea );
        }

        private void HandleConnectionRecoveryError( ConnectionRecoveryErrorEventArgs ea )
        {
            ConnectionRecoveryError?.Invoke( this, ea );
        }

        private void HandleConnectionUnblocked( EventArgs ea )
        {
            ConnectionUnblocked?.Invoke( this, ea );
        }

        private void HandleConnectionRecoverySucceeded( EventArgs ea )
        {
            ConnectionRecoverySucceeded?.Invoke( this, ea );
        }
    }
}
