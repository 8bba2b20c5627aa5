/*
 * Delivers published messages straight to subscribers in the same process through one shared
 * instance, with no network hop. Each Publish queues its message, and DoPublish then drains the
 * queue into HandleNotify.
 */
using System.Collections.Generic;
using Ascom.Unite.DuplexServices.Common;

namespace Ascom.Unite.DuplexServices.Facades
{
    public class PubSubClientInProcess : PubSubClientBase
    {
        private static readonly object lockObject = new object();
        private static PubSubClientInProcess theInstance;

        public static PubSubClientInProcess Instance
        {
            get
            {
                lock (lockObject)
                {
                    if (theInstance == null)
                    {
                        theInstance = new PubSubClientInProcess();
                    }
                }
                return theInstance;
            }
        }

        protected override void DoPublish()
        {
            List<PubSubMessage> publishMessagesCopy;
            // The queue is copied and cleared under the lock, so HandleNotify runs unlocked. A
            // message queued by another thread after the clear is drained by that thread's own
            // Publish call.
            lock (PublishMessages)
            {
                publishMessagesCopy = new List<PubSubMessage>(PublishMessages);
                PublishMessages.Clear();
            }

            foreach (var pubSubMessage in publishMessagesCopy)
            {
                HandleNotify(pubSubMessage);
            }
        }
    }
}
