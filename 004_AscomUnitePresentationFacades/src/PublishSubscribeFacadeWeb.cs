using System;
using System.Net;
using System.Threading.Tasks;
using Ascom.Unite.DuplexServices.Common;
using Ascom.Unite.DuplexServices.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using NotificationData = Ascom.Unite.Services.DataContracts.Notification.NotificationData;
using PubSubMessage = Ascom.Unite.DuplexServices.Common.PubSubMessage;

namespace Ascom.Unite.Presentation.Facades
{
  /// <summary>
  /// Publish-Subscribe service client class for Web (WCF/SignalR)
  /// </summary>
  public class PublishSubscribeFacadeWeb : FacadeWeb<IPublishSubscribeAsync>, IPublishSubscribeFacade
  {
    /// <summary>
    /// Relative endpoint DuplexServices is turned into the SignalR URL in the constructor.
    /// </summary>
    private readonly PubSubClientSignalR pubSubClientSignalR;
    private readonly object recoveryLockObj = new object();
    /// <summary>
    /// isRecoveryNeeded is set once an outage is reported and cleared on recovery; all three flags
    /// are guarded by recoveryLockObj except the reset in Stop.
    /// </summary>
    private bool isRecoveryNeeded;
    private bool isPingReceived;
    /// <summary>
    /// Set when the outage began before any ping had arrived; recovery then waits for a ping, not
    /// only a reconnect.
    /// </summary>
    private bool isPingRequiredForRecovery;

    public event Action<Exception> ServiceUnavailableEvent;
    public event Action ServiceRecoveredEvent;
    
    public PublishSubscribeFacadeWeb() : base (new Uri("DuplexServices", UriKind.Relative))
    {
      // Handlers are attached right after construction, before Start, so connect and ping events
      // are not missed.
      pubSubClientSignalR = new PubSubClientSignalR(Endpoint.ToString(), true, 3000, false, 2, 30000);
      pubSubClientSignalR.NotifyEvent += PubSubClientSignalROnNotifyEvent;
      pubSubClientSignalR.ConnectedEvent += PubSubClientSignalROnConnectedEvent;
      pubSubClientSignalR.PingReceivedEvent += PubSubClientSignalROnPingReceivedEvent;
    }

    private void PubSubClientSignalROnNotifyEvent(object sender, PubSubMessage args)
    {
    }

    private void PubSubClientSignalROnConnectedEvent(object sender)
    {
      SetServiceRecovered();
    }

    private void PubSubClientSignalROnPingReceivedEvent()
    {
      // The ping is recorded first so that SetServiceRecovered can see it when a ping is required.
      lock (recoveryLockObj)
      {
        isPingReceived = true;
      }
      SetServiceRecovered();
    }

    private void SetServiceUnavailable(Exception exception)
    {
      lock (recoveryLockObj)
      {
        // Only the first failure of an outage raises ServiceUnavailableEvent; later errors return
        // until recovery.
        if (isRecoveryNeeded)
        {
          return;
        }
        if (!isPingReceived)
        {
          isPingRequiredForRecovery = true;
        }
        // Clearing the ping here means a ping from before the outage cannot count toward recovery.
        isPingReceived = false;
        isRecoveryNeeded = true;
      }
      // The event is raised outside the lock so handlers cannot deadlock with the state changes.
      var handle = ServiceUnavailableEvent;
      handle?.Invoke(exception);
    }

    private void SetServiceRecovered()
    {
      lock (recoveryLockObj)
      {
        // With no outage reported, connects and pings raise nothing, so ServiceRecoveredEvent
        // fires at most once for each unavailable event.
        if (!isRecoveryNeeded)
        {
          return;
        }
        // A reconnect alone is not enough if no ping was seen before the outage; only a later ping
        // can then finish recovery.
        if (isRecoveryNeeded && isPingRequiredForRecovery && !isPingReceived)
        {
          return;
        }
        isRecoveryNeeded = false;
        isPingRequiredForRecovery = false;
      }
      var handle = ServiceRecoveredEvent;
      handle?.Invoke();
    }

    /// <summary>
    /// Indicates whether the pub-sub service is started (to be compatible with prior svclib 4.0)
    /// </summary>
    public bool IsStarted()
    {
      return pubSubClientSignalR.IsStarted;
    }

    /// <summary>
    /// Start the pub-sub service
    /// </summary>
    /// <param name="error">Called when the SignalR connection failed</param>
    [Obsolete("This method is deprecated and should be replaced with Start()")]
    public void Start(Action<AggregateException> error)
    {
      // Process-wide setting on ServicePointManager; it changes the HTTP connection limit for
      // every endpoint, not just this client.
      ServicePointManager.DefaultConnectionLimit = 10;
      // Runtime connection errors go through SetServiceUnavailable, so they are reported once per
      // outage.
      pubSubClientSignalR.GenericErrorAction = SetServiceUnavailable;
      // The continuation reports faults only; the caller gets no task and cannot await the start.
      pubSubClientSignalR.Start().ContinueWith(task =>
      {
        if(task.IsFaulted)
        {
          SetServiceUnavailable(task.Exception);
          error?.Invoke(task.Exception);
        }
      });
    }

    /// <summary>
    /// Start the pub-sub service
    /// </summary>
    public Task Start()
    {
      ServicePointManager.DefaultConnectionLimit = 10;
      pubSubClientSignalR.GenericErrorAction = SetServiceUnavailable;
      var connection = pubSubClientSignalR.Start();
      // The continuation is not returned; callers awaiting connection also see the fault
      // themselves.
      connection.ContinueWith(task =>
      {
        if (task.IsFaulted)
        {
          SetServiceUnavailable(task.Exception);
        }
      });
      return connection;
    }
    
    /// <summary>
    /// Start the pub-sub service synchronously
    /// </summary>
    /// <param name="error">Called when the thread for handling incoming notifications could not be terminated (canceled) during a certain time interval</param>
    /// <param name="receivingError">Called when the SignalR connection failed</param>
    public void StartSync(Action<TaskCanceledException> error, Action<Exception> receivingError)
    {
      ServicePointManager.DefaultConnectionLimit = 10;
      try
      {
        // Unlike Start, runtime errors go straight to receivingError and skip the
        // unavailable/recovered tracking.
        pubSubClientSignalR.GenericErrorAction = receivingError;
        // Blocks the calling thread; only TaskCanceledException is caught, other exceptions reach
        // the caller.
        pubSubClientSignalR.StartSync(15000);
      }
      catch (TaskCanceledException ex)
      {
        error?.Invoke(ex);
      }
    }
    
    /// <summary>
    /// Subscribe to a notification
    /// </summary>
    /// <param name="topic">Topic</param>
    /// <returns>Task</returns>
    public Task Subscribe(string topic)
    {
      // The subscribe runs on a thread-pool task, so a failure shows up only in the returned task.
      return Task.Factory.StartNew(() =>
      {
        pubSubClientSignalR.Subscribe(topic, null, true);
      });
    }

    /// <summary>
    /// Subscribe to a notification
    /// </summary>
    /// <param name="topic">Topic</param>
    /// <param name="received">Received callback. For performance reason a WPF application should typically keep the thread context
    /// and use the <paramref name="keepCurrentThreadContext"/> parameter; otherwise a WPF application could wrap a UI method call
    /// to move the current binding call on for instance IItem to the WPF UI thread (set <paramref name="keepCurrentThreadContext"/> to false).
    /// </param>
    /// <param name="keepCurrentThreadContext">Default false. If true the thread context will be kept as it is (otherwise wrap to UI thread for WPF)</param>
    /// <returns>Task</returns>
    public Task Subscribe(string topic, Action<NotificationData> received, bool keepCurrentThreadContext = false)
    {
      return Task.Factory.StartNew(() =>
      {
        // Received callbacks are marshalled to the WPF dispatcher unless keepCurrentThreadContext
        // is true; a null callback is passed through unwrapped.
        pubSubClientSignalR.Subscribe(topic, received != null && !keepCurrentThreadContext ? WrapToUiAction(received) : received, true);
      });
    }

    /// <summary>
    /// Publish a notification
    /// </summary>
    /// <param name="not">Notification</param>
    /// <param name="error">Error</param>
    /// <returns>Task</returns>
    public Task Publish(IEntityNotification not, Func<Exception, bool> error)
    {
      // The error callback is never used; publish failures surface only through the returned task.
      return Task.Factory.StartNew(() =>
      {
        // Only the topic, content, JSON content and originator id are copied into the message.
        pubSubClientSignalR.Publish(new PubSubMessage
        {
          Topic = not.Topic,
          Content = not.Content,
          JsonContent = not.JsonContent,
          OriginatorId = not.OriginatorId
        });
      });
    }
    
    /// <summary>
    /// Publish a notification
    /// </summary>
    /// <param name="not">Notification</param>
    /// <returns>Task</returns>
    public Task Publish(IEntityNotification not)
    {
      return Publish(not, null);
    }

    /// <summary>
    /// Unsubscribe to a notification
    /// </summary>
    /// <param name="topic">Topic</param>
    public void Unsubscribe(string topic)
    {
      pubSubClientSignalR.Unsubscribe(topic);
    }

    public void Stop()
    {
      pubSubClientSignalR.Stop();
      // Written without the lock; a later failure is then reported again as a fresh outage.
      isRecoveryNeeded = false;
    }

    /// <summary>
    /// If a QueueDispatcher has been given as a parameter, we cannot allow the updates to happen from the dispatcher thread, 
    /// as that is not the same thread as the UI thread (they just share the same dispatcher queue), and that would lead to 
    /// exceptions when binding is changed and it requires the dispatcher to run updates on the thread owning the dependency object.
    /// To solve this problem, we relay events from the dispatcher thread back into the dispatcher queue again to pick up the refreshes 
    /// on the correct thread.
    /// </summary>
    /// <param name="action">The action.</param>
    /// <returns></returns>
    private Action<NotificationData> WrapToUiAction(Action<NotificationData> action)
    {
      // Depends on Application.Current, so it needs a running WPF application when a notification
      // arrives.
      return data =>
      {
        // BeginInvoke queues the action and does not wait, so the SignalR receive thread does not
        // block on the UI.
        System.Windows.Application.Current.Dispatcher.BeginInvoke(action, data);
      };
    }
  }
}
