/*
 * Carries the raw message text and delivery tag alongside the inner exception, so a caller can log
 * the body and still ack or nack that delivery.
 */
using System;

namespace Ascom.Unite.MessageQueue
{
    /// <summary>
    /// Thrown when <see cref="BaseQueue.Dequeue{R}(System.Threading.CancellationToken, string, int)"/> fails to deserialize message.
    /// </summary>
    public class DequeueException : Exception
    {
        /// <summary>
        /// When the failure comes before any body is read, the text is empty and the tag zero.
        /// </summary>
        public DequeueException(string message, Exception innerException, string failedToDeserializeMessage, ulong deliveryTag) : base(message, innerException)
        {
            FailedToDeserializeMessage = failedToDeserializeMessage;
            DeliveryTag = deliveryTag;
        }

        public string FailedToDeserializeMessage { get; private set; }
        public ulong DeliveryTag  { get; private set; }

        #region non-Public Constructors

        /// <summary>
        /// The standard constructors are private, so every instance must carry text and tag.
        /// </summary>
        private DequeueException() {}
        private DequeueException( string message ) : base( message ) {}
        private DequeueException( string message, Exception innerException ) : base( message, innerException ) {}

        #endregion
    }
}
