/*
 * Immutable pair of exchange and routing key, compared by value. The == operator, both Equals
 * overloads and GetHashCode all use the same two strings, so equal instances hash alike and work
 * as dictionary keys.
 */
using System;

namespace Ascom.Unite.MessageQueue.CommonNames
{
    public class RabbitConnectionDetails : IEquatable<RabbitConnectionDetails>
    {
        public RabbitConnectionDetails(string exchange, string routingKey)
        {
            Exchange = exchange;
            RoutingKey = routingKey;
        }

        public string Exchange { get; }
        public string RoutingKey { get; }

        public static bool operator ==(RabbitConnectionDetails lhs, RabbitConnectionDetails rhs)
        {
            // This check also covers both sides being null, so two nulls compare equal.
            if (ReferenceEquals(lhs, rhs))
            {
                return true; /// Identity is equal
            }
            if (ReferenceEquals(lhs, null))
            {
                return false; /// Null never equals non-null
            }
            if (ReferenceEquals(rhs, null))
            {
                return false; /// Non-null never equals null
            }
            // String == compares ordinally, so names that differ only in case are unequal.
            return lhs.Exchange == rhs.Exchange &&
                   lhs.RoutingKey == rhs.RoutingKey;
        }
        public static bool operator !=(RabbitConnectionDetails lhs, RabbitConnectionDetails rhs)
        {
            return !(lhs == rhs);
        }

        public override string ToString()
        {
            return $"Exchange: {Exchange}, Routing Key: {RoutingKey}";
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true; /// Identity is equal
            }
            // An instance of a derived type never equals a base instance, even when both strings
            // match.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((RabbitConnectionDetails)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The tuple hash combines both fields, matching the fields the equality checks
                // use.
                return (Exchange, RoutingKey).GetHashCode();
            }
        }

        public bool Equals(RabbitConnectionDetails rhs)
        {
            // This calls the overloaded ==, which returns without coming back here, so there is no
            // recursion.
            if (rhs == null)
            {
                return false;
            }
            if (ReferenceEquals(this, rhs))
            {
                return true; /// Identity is equal
            }

            return Exchange == rhs.Exchange &&
                   RoutingKey == rhs.RoutingKey;
        }
    }
}
