namespace Ascom.Unite.Services.Authorization
{
    using System;

    /// <summary>
    /// Value object that holds a resource and an action.
    /// </summary>
    internal class ResourceAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceAction" /> class.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="action">The action.</param>
        public ResourceAction(string resource, string action)
        {
            // Both properties are set only here, so instances do not change after construction.
            this.Resource = resource;
            this.Action = action;
        }

        /// <summary>
        /// The resource of the address.
        /// </summary>
        public string Resource { get; private set; }

        /// <summary>
        /// The action of the address.
        /// </summary>
        public string Action { get; private set; }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Covers the same instance before the type test and field comparison.
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var resourceAction = obj as ResourceAction;

            // Resource and action are compared ordinally, ignoring case. Null equals null.
            return resourceAction != null && (string.Equals(resourceAction.Resource, this.Resource, StringComparison.OrdinalIgnoreCase) && string.Equals(resourceAction.Action, this.Action, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(this.Resource + this.Action);
        }
    }
}
