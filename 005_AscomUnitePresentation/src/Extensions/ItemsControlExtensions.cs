/*
 * Finds the UI container that holds the selected data item, rather than the item itself. For a
 * TreeView it searches depth-first through each level's ItemContainerGenerator. For a ListBox it
 * scans one flat list. Matches are by reference identity, and only containers the generator has
 * already created can be returned.
 */
using System;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Ascom.Unite.Presentation.Extensions
{
    public static class ItemsControlExtensions
    {
        /// <summary>
        /// Retrieves the container object, not the data, used in a given <see cref="TreeView"/> control to arrange the
        /// object hierarchy.
        /// </summary>
        /// <param name="treeView">The tree view control to inspect for selected item.</param>
        /// <returns>The selected item's container object.</returns>
        public static TreeViewItem GetSelectedTreeViewItem(this TreeView treeView)
        {
            if (treeView == null)
                throw new ArgumentNullException(nameof(treeView));

            return GetSelectedTreeViewItem(treeView.ItemContainerGenerator, treeView.SelectedItem);
        }

        /// <summary>
        /// Recursive step: each child's own generator is searched before moving to the next
        /// sibling. A null selection returns null straight away.
        /// </summary>
        private static TreeViewItem GetSelectedTreeViewItem(ItemContainerGenerator generator, object selectedItem)
        {
            if (selectedItem == null)
                return null;

            foreach (var item in generator.Items)
            {
                var treeViewItem = generator.ContainerFromItem(item) as TreeViewItem;
                // If an item has no generated TreeViewItem, this returns null for the whole
                // search, and later siblings are not examined.
                if (treeViewItem == null ||
                    ReferenceEquals(item, selectedItem))
                {
                    return treeViewItem;
                }

                treeViewItem = GetSelectedTreeViewItem(treeViewItem.ItemContainerGenerator, selectedItem);
                if (treeViewItem != null)
                    return treeViewItem;
            }

            return null;
        }
        
        /// <summary>
        /// Compares each item with SelectedItem by reference. The matching container can still be
        /// null if the ListBox has not generated one for it.
        /// </summary>
        public static ListBoxItem GetSelecListItem(this ListBox listBox)
        {
            if (listBox == null)
                throw new ArgumentNullException(nameof(listBox));

            if (listBox.SelectedItem == null)
                return null;

            foreach (var item in listBox.ItemContainerGenerator.Items)
            {
                var listItem = listBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
                if (ReferenceEquals(item, listBox.SelectedItem))
                {
                    return listItem;
                }
            }

            return null;
        }
    }
}
