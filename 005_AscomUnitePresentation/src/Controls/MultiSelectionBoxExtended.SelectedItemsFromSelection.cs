/*
 * Keeps the SelectedItems list in step with the checked state of the drop-down's item containers.
 * A first pass over Items finds the special entries: the kind-All entries named "All on shift" and
 * "Selected number(s)", and the root entries (role id 0) of kinds Selected, Adaptive and
 * AllInactive. A second pass compares each realized container's IsChecked with list membership,
 * then adds or removes the value and passes the change up to a root or down to children.
 * Afterwards "All on shift" is dropped once other selections exceed a threshold, and the filter
 * text is refreshed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Controls
{	
	public partial class MultiSelectionBoxExtended : ComboBox
	{		
		private void UpdateSelectedItemsFromSelection()
        {
            // If SelectedItems is not an IList, nothing is synced and the filter text is not
            // refreshed either.
            IList list = SelectedItems as IList;
            if (list == null) return;
            dynamic adaptiveRoot = null;
            dynamic selectedRoot = null;
            dynamic inactiveRoot = null;
            dynamic allOnShiftId = null;
            object allOnShiftItem = null;
            dynamic selectedNumbersId = null;

            // When several items match the same test, the last one wins.
            foreach (object item in this.Items)
		    {
                // Values are dynamic, so KindAssigned, Name and Role are resolved at runtime, and
                // a value lacking KindAssigned fails at that point.
                dynamic id = GetMemberPathValue(item, SelectedValuePath);

                if (id.KindAssigned == KindAssignedEnum.All && id.Name == "All on shift")
                {
                    allOnShiftId = id;
                    allOnShiftItem = item;
                }

                if (id.KindAssigned == KindAssignedEnum.All && id.Name == "Selected number(s)")
                    selectedNumbersId = id;

                if (id.KindAssigned == KindAssignedEnum.Selected && id.Role.Id == 0)
                    selectedRoot = id;

                if (id.KindAssigned == KindAssignedEnum.Adaptive && id.Role.Id == 0)
                    adaptiveRoot = id;

                if (id.KindAssigned == KindAssignedEnum.AllInactive && id.Role.Id == 0)
                    inactiveRoot = id;
		    }

			foreach (object item in ( Items ))
			{
				dynamic itemID = GetMemberPathValue( item, SelectedValuePath );
				// Membership is tested by the value from SelectedValuePath, not by the item
				// object.
				bool currentlySelected = list.Contains( itemID );
                // Only generated containers are inspected, so items whose container is not
                // realized are left unsynced.
                MultiSelectionBoxItemExtended itemContainer = ItemContainerGenerator.ContainerFromItem(item) as MultiSelectionBoxItemExtended;

				if ( itemContainer != null )
				{
					if ( itemContainer.IsChecked && !currentlySelected )
					{
						list.Add( itemID );

                        if (itemID.KindAssigned == KindAssignedEnum.All && itemID.Name == "All on shift")
                        {
                            UpdateAllOtherCheck(this, allOnShiftId, list);
                            // The break ends the second pass here, so items after "All on shift"
                            // are not reconciled in this call.
                            break;
                        }

                        // A non-root member of a group (role id other than 0) hands its group's
                        // root to UpdateParentsCheck.
                        if (itemID.KindAssigned == KindAssignedEnum.Selected && itemID.Role.Id != 0)
                        {
                            UpdateParentsCheck(this, selectedRoot, list);
                        }
                        else if (itemID.KindAssigned == KindAssignedEnum.Adaptive && itemID.Role.Id != 0)
                        {
                            UpdateParentsCheck(this, adaptiveRoot, list);
                        }
                        else if (itemID.KindAssigned == KindAssignedEnum.AllInactive && itemID.Role.Id != 0)
                        {
                            UpdateParentsCheck(this, inactiveRoot, list);
                        }
                        else
                        {
                            // Roots and any other items cascade the check to realized, unchecked
                            // children, adding each child object itself to the list.
                            IList children = itemID.Children as IList;
                            if (children != null)
                            {
                                foreach (object child in children)
                                {
                                    MultiSelectionBoxItemExtended childContainer = ItemContainerGenerator.ContainerFromItem(child) as MultiSelectionBoxItemExtended;

                                    if (childContainer != null && !childContainer.IsChecked)
                                    {
                                        childContainer.IsChecked = true;
                                        list.Add(child);
                                    }
                                }
                            }
                        }                        
                    }

					else if ( !itemContainer.IsChecked && currentlySelected )
					{
						// Mirrors the check path: non-root members notify their group's root, and
						// anything else unchecks its realized children.
						list.Remove( itemID );

                        if (itemID.KindAssigned == KindAssignedEnum.Selected && itemID.Role.Id != 0)
                        {
                            UpdateParentsUnCheck(this, selectedRoot, list);
                        }
                        else if (itemID.KindAssigned == KindAssignedEnum.Adaptive && itemID.Role.Id != 0)
                        {
                            UpdateParentsUnCheck(this, adaptiveRoot, list);
                        }
                        else if (itemID.KindAssigned == KindAssignedEnum.AllInactive && itemID.Role.Id != 0)
                        {
                            UpdateParentsUnCheck(this, inactiveRoot, list);
                        }
                        else
                        {
                            IList children = itemID.Children as IList;
                            if (children != null)
                            {
                                foreach (object child in children)
                                {
                                    MultiSelectionBoxItemExtended childContainer = ItemContainerGenerator.ContainerFromItem(child) as MultiSelectionBoxItemExtended;

                                    if (childContainer != null && childContainer.IsChecked)
                                    {
                                        childContainer.IsChecked = false;
                                        list.Remove(child);
                                    }
                                }
                            }
                        }
                    }
				}
			}

            if (allOnShiftId != null)
			{
                // The "Selected number(s)" entry may sit beside "All on shift", so it raises the
                // allowed count. For example, {All on shift, Selected number(s)} has 2 items and
                // keeps "All on shift", while adding one more entry gives 3 > 2 and clears it.
                int threshold = list.Contains(selectedNumbersId) ? 2 : 1;
                if (list.Count > threshold)
				{
                    list.Remove(allOnShiftId);
                    // The stored item, not its value, is needed to find the container that gets
                    // unchecked.
                    MultiSelectionBoxItemExtended allOnShiftContainer = ItemContainerGenerator.ContainerFromItem(allOnShiftItem) as MultiSelectionBoxItemExtended;
                    if (allOnShiftContainer != null)
                        allOnShiftContainer.IsChecked = false;
				}
            }
            // Runs after every list change so the displayed text matches the final selection.
            UpdateFilterText();
        }
	}
}
