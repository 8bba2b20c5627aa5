/*
 * A ListBox that orders item containers by z-index. Items implementing IKnowMyIndex get a ZIndex
 * of minus their MyIndex, so earlier items draw above later ones where containers overlap. On each
 * selection change, newly selected containers rise by one and deselected ones drop by one.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Common.Controls
{
    public class ListBoxExtended : ListBox
    {
        public ListBoxExtended()
        {
            SelectionChanged += OnSelectionChanged;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            var lbItem = element as ListBoxItem;
            if (item is IKnowMyIndex myIndex)
            {
                // For example, MyIndex 3 gives ZIndex -3; items without IKnowMyIndex keep the
                // default.
                Panel.SetZIndex(lbItem, myIndex.MyIndex * -1);
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
        {
            // set selected index, after to have to Z below it
            foreach (var removedItem in selectionChangedEventArgs.RemovedItems)
            {
                // Containers that have not been generated come back null and are skipped, so their
                // ZIndex is not adjusted.
                var lbItem = ItemContainerGenerator.ContainerFromItem(removedItem) as ListBoxItem;
                if (lbItem != null)
                {
                    var zIndex = Panel.GetZIndex(lbItem);
                    Panel.SetZIndex(lbItem, zIndex - 1);
                }
            }

            foreach (var addedItem in selectionChangedEventArgs.AddedItems)
            {
                var lbItem = ItemContainerGenerator.ContainerFromItem(addedItem) as ListBoxItem;
                if (lbItem != null)
                {
                    var zIndex = Panel.GetZIndex(lbItem);
                    Panel.SetZIndex(lbItem, zIndex + 1);
                }
            }
        }
    }
}
