/*
 * Holds one delivered, deserialized message and its broker delivery tag, with value equality over
 * both.
 */
using System;

namespace Ascom.Unite.MessageQueue
{
    public class ReceivedMessage<R> : IEquatable<ReceivedMessage<R>>
    {
        public R Result
        {
            get; set;
        }

        public ulong DeliveryTag
        {
            get; set;
        }

        public static bool operator ==(ReceivedMessage<R> left, ReceivedMessage<R> right)
        {
            if (left is null)
            {
                return right is null;
            }

            return left.Equals(right);
        }

        public static bool operator !=(ReceivedMessage<R> left, ReceivedMessage<R> right) => !(left == right);

        public override int GetHashCode()
        {
            int hash = 13;
            // Example: with DeliveryTag 5 and a Result hashing to 2 this gives ((13*7)+5)*7+2 =
            // 674.
            hash = (hash * 7) + this.DeliveryTag.GetHashCode();
            hash = (hash * 7) + this.Result.GetHashCode();
            return hash;
        }

        public bool Equals(ReceivedMessage<R> other)
        {
            if (other is null)
            {
                return false;
            }

            // StringComparer.Ordinal compares ordinally when both Results are strings and
            // otherwise falls back to the first Result's Equals. Two null Results count as equal.
            return StringComparer.Ordinal.Equals(this.Result, other.Result) && this.DeliveryTag == other.DeliveryTag;
        }

        public override bool Equals(object obj) => obj is ReceivedMessage<R> && this.Equals((ReceivedMessage<R>)obj);
    }
}
