/*
 * A collection that implements ICollectionView itself, so a grid bound to it can sort without any
 * local reordering. A refresh only raises OnRefresh carrying the live SortDescriptions. Filtering
 * and grouping are not offered. The current item is tracked in one position field, which the move
 * methods clamp and which collection changes pull back into range.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;

namespace Ascom.Unite.Presentation.Common
{
    /// <summary>
    /// Raised by SortableCollectionView when the view is refreshed, e.g. after a grid column was
    /// clicked; the owner then fetches the items in the new order.
    /// </summary>
    public class RefreshEventArgs : EventArgs
    {
        public RefreshEventArgs(SortDescriptionCollection sortDescriptions)
        {
            // The argument holds the view's own SortDescriptionCollection, not a copy, so a
            // handler sees later changes made to it.
            this.SortDescriptions = sortDescriptions;
        }

        public SortDescriptionCollection SortDescriptions { get; }
    }

    /// <summary>
    /// A collection that is its own view: sorting does not reorder the items here but sets
    /// SortDescriptions and raises OnRefresh, so the server can return them sorted.
    /// </summary>
    public class SortableCollectionView<T> : ObservableCollection<T>, ICollectionView
    {
        /// <summary>
        /// -1 means before the first item, and a value equal to Count means after the last item.
        /// </summary>
        private int currentPosition = -1;

        public event EventHandler<RefreshEventArgs> OnRefresh;

        public event EventHandler CurrentChanged;

        public event CurrentChangingEventHandler CurrentChanging;

        public SortDescriptionCollection SortDescriptions { get; } = new SortDescriptionCollection();

        public bool CanSort => true;

        public bool CanFilter => false;

        public bool CanGroup => false;

        public Predicate<object> Filter
        {
            get => null;
            // Reading Filter always gives null, and setting it throws, which matches CanFilter
            // returning false.
            set => throw new NotSupportedException();
        }

        public ObservableCollection<GroupDescription> GroupDescriptions => null;

        public ReadOnlyObservableCollection<object> Groups => null;

        public CultureInfo Culture { get; set; }

        public IEnumerable SourceCollection => this;

        public bool IsEmpty => this.Count == 0;

        public object CurrentItem => this.currentPosition >= 0 && this.currentPosition < this.Count ? (object)this[this.currentPosition] : null;

        public int CurrentPosition => this.currentPosition;

        public bool IsCurrentAfterLast => this.currentPosition >= this.Count;

        public bool IsCurrentBeforeFirst => this.currentPosition < 0;

        public void Refresh() => this.OnRefresh?.Invoke(this, new RefreshEventArgs(this.SortDescriptions));

        /// <summary>
        /// Implemented explicitly: an object that is not a T is reported as absent rather than
        /// causing an error.
        /// </summary>
        bool ICollectionView.Contains(object item) => item is T value && this.Contains(value);

        /// <summary>
        /// No counting is done: disposing the returned object raises one OnRefresh, so a using
        /// block ends with a single refresh request.
        /// </summary>
        public IDisposable DeferRefresh() => new DeferredRefresh(this);

        public bool MoveCurrentTo(object item) => this.MoveCurrentToPosition(item is T value ? this.IndexOf(value) : -1);

        public bool MoveCurrentToFirst() => this.MoveCurrentToPosition(0);

        public bool MoveCurrentToLast() => this.MoveCurrentToPosition(this.Count - 1);

        public bool MoveCurrentToNext() => this.MoveCurrentToPosition(this.currentPosition + 1);

        public bool MoveCurrentToPrevious() => this.MoveCurrentToPosition(this.currentPosition - 1);

        public bool MoveCurrentToPosition(int position)
        {
            var changing = new CurrentChangingEventArgs();
            this.CurrentChanging?.Invoke(this, changing);
            if (changing.Cancel)
            {
                return false;
            }

            // The position is clamped to the range -1..Count. For example, with Count 3, position
            // 5 becomes 3, so CurrentItem is null, IsCurrentAfterLast is true, and the method
            // returns false.
            this.currentPosition = Math.Max(-1, Math.Min(position, this.Count));
            this.CurrentChanged?.Invoke(this, EventArgs.Empty);
            // True only when the new position holds a non-null item; a cancelled change returns
            // false and leaves the position untouched.
            return this.CurrentItem != null;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // The current item is kept in range when items are removed or the list is cleared.
            if (this.currentPosition >= this.Count)
            {
                // Count has already changed when this runs. For example, position 4 with Count now
                // 3 moves to 2, and after a Clear it becomes -1, which is before the first item.
                this.currentPosition = this.Count - 1;
            }

            base.OnCollectionChanged(e);
        }

        private sealed class DeferredRefresh : IDisposable
        {
            private readonly SortableCollectionView<T> view;

            public DeferredRefresh(SortableCollectionView<T> view) => this.view = view;

            public void Dispose() => this.view.Refresh();
        }
    }
}
