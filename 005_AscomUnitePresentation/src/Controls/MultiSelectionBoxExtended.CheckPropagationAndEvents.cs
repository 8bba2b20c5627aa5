using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Controls
{
    /// <summary>
    /// This class is an extension to standard combox controls which provides checkboxes for each combobox item. 
    /// </summary>
    public partial class MultiSelectionBoxExtended : ComboBox
    {
        /// <summary>
        /// Update all Parents unchecked based on ItemExtended CheckBox Checked property.
        /// </summary>
        /// <param name="events">
        /// The events.
        /// </param>
        /// <param name="selected">
        /// The selected.
        /// </param>
        private void UpdateParentsUnCheck(dynamic events, IList selected)
        {
            // update parents unchecked
            MultiSelectionBoxItemExtended parent = this.ItemContainerGenerator.ContainerFromItem(events) as MultiSelectionBoxItemExtended;
            // The container may not be generated yet for this item, so it is null-checked here.
            if (parent != null)
            {
                parent.IsChecked = false;
            }

            // The item itself is removed, while the other update methods remove values from
            // SelectedValuePath.
            selected.Remove(events);
        }

        /// <summary>
        /// Update all Parents checked based on ItemExtended CheckBox Checked property.
        /// </summary>
        /// <param name="events">
        /// The events.
        /// </param>
        /// <param name="selected">
        /// The selected.
        /// </param>
        private void UpdateParentsCheck(dynamic events, IList selected)
        {
            // update the parent of the item checked if necessary
            IList children = events.Children as IList;
            // Items without a Children list are leaves and never cause a parent to be checked.
            if (children != null)
            {
                // The parent is checked only when no child with a generated container is
                // unchecked. Children without a container do not block the match, and an empty
                // child list also counts as a match.
                bool allChildrenMatched = true;
                foreach (object child in children)
                {
                    // if a child of the item checked isnt checked, we have children in the collection that arent equal
                    MultiSelectionBoxItemExtended item = this.ItemContainerGenerator.ContainerFromItem(child) as MultiSelectionBoxItemExtended;

                    // children without a check box are skipped
                    if (item != null && !item.IsChecked)
                    {
                        allChildrenMatched = false;
                        break;
                    }
                }

                // check the item which the children matches, otherwise no match was found and we should stop
                if (allChildrenMatched)
                {
                    // parent
                    MultiSelectionBoxItemExtended parent = this.ItemContainerGenerator.ContainerFromItem(events) as MultiSelectionBoxItemExtended;
                    // The parent is added only when it is not already checked, so the same entry
                    // is never added to the selection twice.
                    if (parent != null && !parent.IsChecked)
                    {
                        parent.IsChecked = true;
                        selected.Add(events);
                    }
                }
            }
        }

        /// <summary>
        /// Update all other Items checked in collection based on ItemExtended CheckBox Checked property.
        /// </summary>
        /// <param name="events">
        /// The events.
        /// </param>
        /// <param name="selected">
        /// The selected.
        /// </param>
        private void UpdateAllOtherCheck(dynamic events, IList selected)
        {
            // update all other items in collection
            foreach (object item in this.Items)
            {
                // Items are compared through their SelectedValuePath value, because the selected
                // collection holds values rather than the bound items.
                dynamic val = this.GetMemberPathValue(item, this.SelectedValuePath) as dynamic;

                // The two entries named "All on shift" and "Selected number(s)" with KindAssigned
                // Inverted keep their check state; every other entry is unchecked and dropped from
                // the selection.
                if (!((val.KindAssigned == KindAssignedEnum.Inverted && val.Name == "All on shift")
                    || (val.KindAssigned == KindAssignedEnum.Inverted && val.Name == "Selected number(s)"))) // this is heavy coded for the all standardization
                {
                    MultiSelectionBoxItemExtended control = this.ItemContainerGenerator.ContainerFromItem(item) as MultiSelectionBoxItemExtended;
                    bool wasAdded = selected.Contains(val); // optimization, instead of call remove, which does a search and find ..
                    // The control is unchecked whether or not its value was selected, so stale
                    // check marks are cleared too.
                    if (control != null)
                    {
                        control.IsChecked = false; // unchecking the control
                    }
                    if (wasAdded)
                    {
                        selected.Remove(val);
                    }
                }
            }
        }

        /// <summary>
        /// Update the Filter Text 
        /// </summary>
        private void UpdateFilterText()
        {
            if (this.SelectedItems != null)
            {
                // create a list of all allowed selected items
                List<object> selected = new List<object>();
                foreach (object value in (this.SelectedItems as IList))
                {
                    // Selected values that match no item in Items are left out, so neither the
                    // count nor the names include them.
                    object item = this.GetItemBasedOnValue(value);
                    if (item != null)
                    {
                        selected.Add(item);
                    }
                }

                // default format if no format specified
                string format = SelectionFormat.IsNullOrEmpty() ? "{0} selected" : SelectionFormat;

                if (filterTextBlock != null)
                {
                    // More than one selection shows the count through the format, exactly one
                    // shows its display name, and none shows an empty string. For example, with
                    // the default format, three selections read "3 selected".
                    filterTextBlock.Text = selected.Count > 1 ? format.Args(selected.Count) : selected.Count == 1 ? this.GetMemberPathValue(selected[0], this.DisplayMemberPath).ToString() : string.Empty;
                }

                // update selection text property to reflect changes
                this.SelectionText = selected.Any() ? string.Join(", ", (from item in selected select this.GetMemberPathValue(item, this.DisplayMemberPath).ToString()).OrderBy(text => text, new NaturalSortComparer()).ToArray()) : null;
            }
        }

        /// <summary>
        /// Iterates through all items in the ComboBox and subscribes to IsCheckedChanged when a MultiSelectionBoxExtendedItem is found.
        /// </summary>
        private void SubscribeToEvents()
        {
            if (this.SelectedItems != null)
            {
                // The selection collection is observed so that the filter text can follow changes
                // made outside the checkboxes.
                this.SelectedItems.CollectionChanged += this.OnNotifySelectedItemsChanged;
            }

            foreach (object item in this.Items)
            {
                // Only containers that are already generated get a handler, so items whose
                // containers do not exist yet are not hooked up by this pass.
                var control = this.ItemContainerGenerator.ContainerFromItem(item) as MultiSelectionBoxItemExtended;
                if (control != null)
                {
                    control.IsCheckedChanged += this.OnItemIsCheckedChanged;
                }
            }
        }

        /// <summary>
        /// Iterates through all items in the ComboBox and unsubscribes from IsCheckedChanged when a MultiSelectionBoxItemExtended is found.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            if (this.SelectedItems != null)
            {
                // This mirrors SubscribeToEvents. It must run against the same SelectedItems
                // instance, or the old handler stays attached.
                this.SelectedItems.CollectionChanged -= this.OnNotifySelectedItemsChanged;
            }

            foreach (object item in this.Items)
            {
                var control = this.ItemContainerGenerator.ContainerFromItem(item) as MultiSelectionBoxItemExtended;
                if (control != null)
                {
                    control.IsCheckedChanged -= this.OnItemIsCheckedChanged;
                }
            }
        }

        /// <summary>
        /// Gets the item based on value.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The item
        /// </returns>
        private object GetItemBasedOnValue(object value)
        {
            foreach (object item in this.Items)
            {
                // Equals is used so that boxed value types such as ids compare by value rather
                // than by reference. The first matching item wins.
                if (Equals(this.GetMemberPathValue(item, this.SelectedValuePath), value))
                {
                    return item;
                }
            }

            return null;
        }
    }
}
