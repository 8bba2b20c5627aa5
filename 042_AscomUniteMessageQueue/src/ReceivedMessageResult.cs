/*
 * Outcome of a receive. HasValue tells whether Value holds a message, and HasHadWrongCorrelationId
 * flags a mismatched reply. Only Value and HasValue take part in equality and hashing.
 */
using System;

namespace Ascom.Unite.MessageQueue
{
    public struct ReceivedMessageResult<R> : IEquatable<ReceivedMessageResult<R>>
    {
        public bool HasValue { get; set; }

        public bool HasHadWrongCorrelationId { get; set; }

        public ReceivedMessage<R> Value { get; set; }

        public static bool operator ==(ReceivedMessageResult<R> left, ReceivedMessageResult<R> right) => left.Equals(right);

        public static bool operator !=(ReceivedMessageResult<R> left, ReceivedMessageResult<R> right) => !(left == right);

        public override int GetHashCode()
        {
            int hash = 13;
            hash = (hash * 7) + this.HasValue.GetHashCode();
            hash = (hash * 7) + this.Value.GetHashCode();
            return hash;
        }

        public bool Equals(ReceivedMessageResult<R> other)
        {
            // Value is a ReceivedMessage rather than a string, so the comparer falls back to
            // ReceivedMessage.Equals unless both references are the same or either is null.
            return StringComparer.Ordinal.Equals(this.Value, other.Value) && this.HasValue == other.HasValue;
        }

        public override bool Equals(object obj) => obj is ReceivedMessageResult<R> && this.Equals((ReceivedMessageResult<R>)obj);
    }
}
