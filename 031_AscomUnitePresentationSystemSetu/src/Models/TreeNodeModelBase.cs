using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Prism.Mvvm;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    /// <summary>
    /// Base class for tree nodes. T is the concrete node type, so Parent and Children are typed
    /// without casts.
    /// </summary>
    public abstract class TreeNodeModelBase<T> : BindableBase where T : TreeNodeModelBase<T>
    {
        private T parent;
        private bool expanded;
        private bool selected;

        public abstract ObservableCollection<T> Children
        { get; }

        public T Parent
        {
            get => this.parent;
            set
            {
                this.parent = value;
                this.OnPropertyChanged(() => this.Parent);
            }
        }

        public bool IsExpanded
        {
            get => this.expanded;
            set
            {
                this.expanded = value;
                this.OnPropertyChanged(() => this.IsExpanded);
            }
        }

        public bool IsSelected
        {
            get => this.selected;
            set
            {
                this.selected = value;
                this.OnPropertyChanged(() => this.IsSelected);
            }
        }

        /// <summary>
        /// Exports the select state of the current node and all its children to a list of bool. The first value of this list
        /// indicates the select state of the current node. All other values indicate the select state of the child nodes recursively.
        /// </summary>
        /// <returns>A list with all select states.</returns>
        public IList<bool> GetSelectState()
        {
            var list = new List<bool>();
            this.GetSelectStateRecursive(this.IsSelected, list);
            return list;
        }

        /// <summary>
        /// Imports the select state for the current node and all its children recursively from a list of bool.
        /// </summary>
        /// <param name="selectStateList">List containing the select states.</param>
        /// <remarks>Use the <see cref="GetSelectState"/> method to create a valid <paramref name="selectStateList"/>.</remarks>
        public void SetSelectState(IList<bool> selectStateList)
        {
            this.SetSelectStateRecursive(selectStateList);
        }

        /// <summary>
        /// Exports the expand state of the current node and all its children to a list of bool. The first value of this list
        /// indicates the expand state of the current node. All other values indicate the expand state of the child nodes recursively.
        /// </summary>
        /// <returns>A list with all expand states.</returns>
        /// <remarks>Only child values are added to the list when the parent node is expanded; otherwise they are excluded from the list.</remarks>
        public IList<bool> GetExpandState()
        {
            var list = new List<bool>();
            this.GetExpandStateRecursive(this.IsExpanded, list);
            return list;
        }

        /// <summary>
        /// Imports the expand state for the current node and all its children recursively from a list of bool.
        /// </summary>
        /// <param name="expandStateList">List containing the expand states.</param>
        /// <remarks>Use the <see cref="GetExpandState"/> method to create a valid <paramref name="expandStateList"/>.</remarks>
        public void SetExpandState(IList<bool> expandStateList)
        {
            this.SetExpandStateRecursive(expandStateList);
        }

        #region Private Methods

        private void GetExpandStateRecursive(bool expandState, ICollection<bool> list)
        {
            list.Add(expandState);
            if (expandState)
            {
                // Add child items recursively only when the parent node is expanded
                foreach (var child in this.Children)
                {
                    child.GetExpandStateRecursive(child.IsExpanded, list);
                }
            }
        }

        /// <summary>
        /// A false entry stands for a collapsed node whose subtree was never written, so only that
        /// entry is removed and the children are skipped. The node's own IsExpanded is not changed
        /// here.
        /// </summary>
        private void SetExpandStateRecursive(IList<bool> expandStateList)
        {
            if (expandStateList.Count == 0)
            {
                return;
            }

            if (!expandStateList.First())
            {
                // All child items will be excluded when the parent node is not expanded
                expandStateList.RemoveAt(0);
                return;
            }

            this.IsExpanded = expandStateList.First();
            expandStateList.RemoveAt(0);

            foreach (var child in this.Children)
            {
                child.SetExpandStateRecursive(expandStateList);
            }
        }

        /// <summary>
        /// Every node is written whether or not it is expanded, so the list length equals the node
        /// count.
        /// </summary>
        private void GetSelectStateRecursive(bool selectState, IList<bool> list)
        {
            list.Add(selectState);
            foreach (var child in this.Children)
            {
                child.GetSelectStateRecursive(child.IsSelected, list);
            }
        }

        private void SetSelectStateRecursive(IList<bool> selectStateList)
        {
            // Stops once the list is used up, so nodes beyond the saved entries keep their current
            // selection.
            if (selectStateList.Count() == 0)
            {
                return;
            }

            this.IsSelected = selectStateList.First();
            selectStateList.RemoveAt(0);

            foreach (var child in this.Children)
            {
                child.SetSelectStateRecursive(selectStateList);
            }
        }

        #endregion
    }
}
