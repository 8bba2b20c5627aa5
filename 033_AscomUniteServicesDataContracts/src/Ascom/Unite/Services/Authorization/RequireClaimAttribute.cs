using System;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Services.Authorization
{
    /// <summary>
    ///     Method can only be called if the specified claim is present on the user
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class RequireClaimAttribute : Attribute, IRequireAttribute
    {
        /// <summary>
        ///     Method can only be called if the specified claim is present on the user
        /// </summary>
        /// <param name="type">
        ///     Type of claim for the user
        /// </param>
        /// <param name="value">
        ///     Value of claim for the user. Multiple values can be specified, comma separated
        /// </param>
        /// <param name="useOrLogic">
        ///     If multiple values for a claim are speficied, then this specifies whether to use OR or AND logic
        /// </param>
        public RequireClaimAttribute(string type, string value, bool useOrLogic = false)
        {
            Type = type;
            UseOrLogic = useOrLogic;
            // Splits on commas, drops empty entries and trims each value. For example, "a, b,,c"
            // becomes ["a","b","c"]. A null value throws here. Values keep their written order.
            Values = value.Split(new []{','}, StringSplitOptions.RemoveEmptyEntries).Select(item => item.Trim()).ToList();
        }

        /// <summary>
        ///     Method can only be called if the specified claim is present on the user
        /// </summary>
        /// <param name="type">
        ///     Type of claim for the user
        /// </param>
        /// <param name="value">
        ///     Value of claim for the user. Multiple values can be specified, comma separated
        /// </param>
        /// <param name="host">
        ///     The host for this permission.
        /// </param>
        public RequireClaimAttribute(string type, string value, string host) : this(type, value)
        {
            // Chains to the first constructor, so this form always uses AND logic (UseOrLogic is
            // false).
            Host = host;
        }

        /// <summary>
        ///     Type of claim for the user
        /// </summary>
        public string Type { get; private set; }

        /// <summary>
        ///     If multiple claim values are speficied, then this specifies whether to use OR or AND logic
        /// </summary>
        public bool UseOrLogic { get; }

        /// <summary>
        ///     Comma separated list of allowed claim values
        /// </summary>
        public List<string> Values { get; private set; }

        /// <summary>
        /// The host of this permission.
        /// </summary>
        public string Host { get; private set; }

        /// <summary>
        /// Gets a key built from the "Values".
        /// </summary>
        private string ClaimValuesId
        {
            get
            {
                // Copies before sorting so that Values keeps its original order.
                var values = Values.ToList();
                // Sorting makes the key independent of order. "b,a" and "a,b" both give "a,b", so
                // such attributes compare equal.
                values.Sort();

                return string.Join(",", values);
            }
        }

        /// <summary>
        /// Equality covers Type, the sorted value set and Host, all compared ordinally. UseOrLogic
        /// takes no part in it.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is RequireClaimAttribute))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The same sorted key is used on both sides, so duplicates count. "a,a" does not equal
            // "a".
            return string.Equals(((RequireClaimAttribute)obj).Type, Type, StringComparison.Ordinal)
                && string.Equals(((RequireClaimAttribute)obj).ClaimValuesId, ClaimValuesId, StringComparison.Ordinal)
                && string.Equals(((RequireClaimAttribute)obj).Host, Host, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            // Hash combines Type, the sorted value key and Host with the multiplier 397. A null
            // Type, Values or Host contributes 0.
            return ((((base.GetHashCode() * 397) ^ (Type != null ? Type.GetHashCode() : 0)) * 397) ^ (Values != null ? ClaimValuesId.GetHashCode() : 0)) * 397 ^ (Host != null ? Host.GetHashCode() : 0);
        }
    }
}
