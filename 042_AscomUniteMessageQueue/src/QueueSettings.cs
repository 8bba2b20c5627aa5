/*
 * A plain settable bag of options for a connection, exchange, queue, serializer and
 * acknowledgement mode. It holds no logic and checks none of its values.
 */
namespace Ascom.Unite.MessageQueue
{
    public class QueueSettings
    {
        public IMessageBusConnection Connection { get; set; }

        public bool PrivateConnection { get; set; }

        public string ExchangeType { get; set; }

        public string ExchangeName { get; set; }

        public string QueueName { get; set; }

        public bool PrivateQueue { get; set; }

        public string DeadLetterExchange { get; set; }

        public ISerializer Serializer { get; set; }

        public bool NoAck { get; set; }
    }
}
