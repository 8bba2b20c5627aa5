using System.Collections.Generic;

namespace Ascom.Unite.Assign.Data
{
    /// <summary>
    /// A datamodel to pass to callbacks when a refresh event occurs.
    /// </summary>
    /// <typeparam name="T">T The kind of models used in a <see cref="Repository{T}" /></typeparam>
    public class RepositoryRefreshEventArgs<T>
    {
        private readonly List<T> added = new List<T>();
        private readonly List<T> updated = new List<T>();
        private readonly List<T> deleted = new List<T>();

        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryRefreshEventArgs{T}" /> class.
        /// </summary>
        /// <param name="added">The added models.</param>
        /// <param name="updated">The updated models.</param>
        /// <param name="deleted">The deleted models.</param>
        public RepositoryRefreshEventArgs(
            IEnumerable<T> added,
            IEnumerable<T> updated,
            IEnumerable<T> deleted)
        {
            // The inputs are copied into private lists, so later changes to the caller's
            // collections do not alter the event arguments.
            this.added.AddRange(added);
            this.updated.AddRange(updated);
            this.deleted.AddRange(deleted);
        }

        /// <summary>
        /// Gets a readonly list of added models.
        /// </summary>
        public IReadOnlyList<T> Added => this.added;

        /// <summary>
        /// Gets a readonly list of updated models.
        /// </summary>
        public IReadOnlyList<T> Updated => this.updated;

        /// <summary>
        /// Gets a readonly list of deleted models.
        /// </summary>
        public IReadOnlyList<T> Deleted => this.deleted;
    }
}
