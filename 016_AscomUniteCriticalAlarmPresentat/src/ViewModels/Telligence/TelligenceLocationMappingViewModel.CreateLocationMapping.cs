/*
 * Handles mapping of remote (Telligence or other nurse-call) locations onto Unite locations for
 * the selected department. It first fetches the map owner from RelationalMappingCache, then loads
 * that owner's department maps into listOfLocationMaps and rebuilds the location lists. Mapping a
 * location validates the selected remote location, saves a new relational map and marks the Unite
 * tree item as mapped. It then prunes fully mapped entries from the remote tree and moves the
 * selection. Continuations are scheduled on the captured synchronization context, so mapOwner, the
 * map lists and the tree models are changed on the caller's thread, and mapOwner must be set
 * before any map lookup or save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Cache;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using GalaSoft.MvvmLight.CommandWpf;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence
{
    /// <summary>
    /// Reference View Model for Location mapping view
    /// </summary>
    public partial class TelligenceLocationMappingViewModel : BindableBase
    {
        /// <summary>
        /// This method will add the skipped locations back to the list if the locations are populate with search criteria.
        /// </summary>
        private void AddingSkippedLocationsBackToList()
        {
            // Flattens every top-level reference location and its nested Locations into one list,
            // so a skipped map's RemoteId can be matched at any depth.
            var listOfMappedLocations = telligenceLocationsReferenceList.SelectMany(itemx => itemx.FlattenHierarchy(model => model.Locations)).ToList();

            // Only maps whose AscomId equals SkippedAscomId count as skipped; each one is re-added
            // unless the active search rules it out.
            foreach (var skippedItem in listOfLocationMaps.Where(skippedItem => skippedItem.AscomId == SkippedAscomId))
            {
                if (!string.IsNullOrEmpty(telligenceSearchPattern))
                {
                    // The location is matched by rendering its PkId in invariant culture and
                    // comparing it with RemoteId; for example, PkId 42 matches RemoteId "42".
                    var existingITem = listOfMappedLocations.FirstOrDefault(x => x.PkId.ToString(CultureInfo.InvariantCulture) == skippedItem.RemoteId);

                    // A found location whose name does not start with the pattern
                    // (case-insensitive) stays hidden; with pattern "ward", "Ward 3" is kept and
                    // "ICU 1" is skipped. A skipped map with no matching location falls through
                    // and is still added.
                    if (existingITem != null && !existingITem.Name.StartsWith(telligenceSearchPattern, StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }
                }

                AddSkippedItemBackToList(skippedItem);
            }

            // Once skipped items are back in the list, the toggle button offers to hide them
            // again.
            ShowSkipButtonText = resourceManager.GetStringSafe("Integrations.Hide.Skipped");
        }

        /// <summary>
        /// This will fetch the owner
        /// </summary>
        private void GetMapOwner()
        {
            // Without an integration or its template there is nothing to look up, and mapOwner is
            // left unchanged.
            if (selectedIntegration == null || selectedIntegration.Template == null)
            {
                return;
            }

            // TaskScheduler.FromCurrentSynchronizationContext needs a synchronization context on
            // the calling thread, so this must be called from the UI thread.
            RelationalMappingCache.Instance.GetOwnerByName(mapOwnerName).ContinueWith(task =>
            {
                // The owner is stored and the lists refreshed only when the lookup returned an
                // owner.
                if (task.Result != null && !task.IsFaulted)
                {
                    mapOwner = task.Result;
                    RefreshListOfAllMaps();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// This method will get the map owner required for the mapping of the locations after the department has been selected.
        /// </summary>
        /// <returns>The task.</returns>
        private async Task GetMapOwnerAfterSelectingDepartment()
        {
            if (selectedIntegration == null || selectedIntegration.Template == null)
            {
                return;
            }

            // Same lookup as GetMapOwner, but it is followed by the department-specific refresh
            // that also rebuilds the lists.
            await RelationalMappingCache.Instance.GetOwnerByName(mapOwnerName).ContinueWith(async task =>
            {
                if (task.Result != null && !task.IsFaulted)
                {
                    mapOwner = task.Result;
                    // The refresh reads mapOwner.Id, so the owner has to be stored before it runs.
                    await RefreshListOfMapsAfterDeptSelectionAndLoadLists();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// This method will refresh the list of telligence locations with the mapped option after the department has been selected.
        /// </summary>
        /// <returns>The task.</returns>
        private async Task RefreshListOfMapsAfterDeptSelectionAndLoadLists()
        {
            // Requests Departments-kind maps for the current owner; mapOwner must already be set,
            // or mapOwner.Id dereferences null.
            await RelationalMappingCache.Instance.GetMapsByKind(mapOwner.Id, MapKind.Departments).ContinueWith(async task =>
            {
                // A faulted request, a result without Maps, or no selected department leaves
                // listOfLocationMaps and the lists as they were.
                if (!task.IsFaulted && task.Result.Maps != null && selectedDepartment != null)
                {
                    // Replaces listOfLocationMaps wholesale with the converted maps, so entries
                    // loaded for an earlier department do not remain.
                    listOfLocationMaps = task.Result.Maps.ToList().Select(item =>
                    {
                        return TelligenceMapConverter.Convert(item);
                    }).ToList();

                    // The owner returned with the maps replaces the stored one.
                    mapOwner = task.Result.MapOwner;

                    // The lists are rebuilt only after listOfLocationMaps holds this department's
                    // maps.
                    await LoadLists();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Loads the lists.
        /// </summary>
        /// <returns>The task.</returns>
        private async Task LoadLists()
        {
            // The busy handle lives for the whole block and is disposed when the block exits,
            // including after the awaited list creation.
            using (BusyWaiterHandleHelper.CreateBusyHandle(eventAggregator))
            {
                if (selectedDepartment != null)
                {
                    // Resets the skipped-display state and the button before any list is built.
                    CheckForSkippedLocations();

                    // Locations are built only when an organization map has the department Id as
                    // its AscomId (Id 7 compares as "7"); otherwise the mapping counters are
                    // cleared.
                    if (listOfOrganizationMaps.Any(x => x.AscomId == selectedDepartment.Id.ToString(CultureInfo.InvariantCulture)))
                    {
                        await CreateTelligenceLocationLists(selectedDepartment.Id);
                    }
                    else
                    {
                        ClearLocationAndEventMappingCounters();
                    }
                }
            }
        }

        /// <summary>
        /// This checks for skipped locations.
        /// </summary>
        private void CheckForSkippedLocations()
        {
            // Each department load starts with skipped locations hidden.
            showSkippedLocations = false;

            // The show/hide button appears only if listOfAllMaps has a Departments-kind map for
            // this department marked with SkippedAscomId.
            if (listOfAllMaps.Any(x => x.Organization.Id == selectedDepartment.Id && x.AscomId == SkippedAscomId && x.Kind == MapKind.Departments))
            {
                DisplayTheShowHideButton = true;
                ShowSkipButtonText = "Hide Skipped";
            }
            else
            {
                DisplayTheShowHideButton = false;
            }
        }

        /// <summary>
        /// Creates a unit item mock as a top node.
        /// </summary>
        /// <param name="organization">Organization that the key belongs to.</param>
        private void AddUnitToList(OrganizationGuiModel organization)
        {
            // The organization itself becomes a synthetic top node, flagged as top node and not
            // mappable, and holds the organization's root locations.
            var organizationTopNode =
                new LocationUiMappingModel { Id = organization.Id, Name = organization.Name, IsTopNode = true, IsNotMappable = true };

            // Root locations are the ones without a parent whose primary organization is this
            // organization.
            var locations = uniteLocations.Where(x => x.Parent == null && x.PrimaryOrganization.Id == organization.Id);

            // Reuses the sequence if it already is a list; otherwise it is materialized once, so
            // Any and foreach do not run the query twice.
            var unitLocations = locations as IList<LocationUiMappingModel> ?? locations.ToList();

            // An organization without root locations gets no top node.
            if (unitLocations.Any())
            {
                foreach (var item in unitLocations)
                {
                    if (item != null)
                    {
                        if (item.PrimaryOrganization.Id.Equals(organization.Id))
                        {
                            organizationTopNode.Locations.Add(item);
                        }
                    }
                }

                // The top node is added at most once per Id and ModuleId pair, so repeated calls
                // for the same organization do not duplicate it.
                if (!uniteLocationsWithUnits.Any(x => x.Id == organizationTopNode.Id && x.ModuleId == organizationTopNode.ModuleId))
                {
                    uniteLocationsWithUnits.Add(organizationTopNode);
                }
            }
        }

        /// <summary>
        /// Labels the list of locations usig location kind model.
        /// </summary>
        /// <param name="listForLabeling">The location list for labeling.</param>
        private void LabelListOfLocationsUsigLocationKindModel(IEnumerable<LocationUiMappingModel> listForLabeling)
        {
            foreach (var item in listForLabeling)
            {
                var typename = GetLocationLabel(item);
                // The label is appended to Name in place, so labeling the same items twice appends
                // it twice.
                item.Name += typename;
            }
        }

        /// <summary>
        /// Maps locations together. Used only during manual mapping operation.
        /// </summary>
        private void CreateLocationMapping()
        {
            // Without a selected remote location a warning dialog is shown and nothing is mapped.
            if (SelectedTelligenceLocation == null)
            {
                CommonDialogHelpers.ShowInformationDialog(resourceManager, SelectedIntegrationName, "Mapping.Error.Title", "Location.Not.Selected.Statement", ModalDialogIconType.Warning);
                return;
            }

            // ValidateLocation shows its own dialog when it rejects the selection.
            if (ValidateLocation())
            {
                // For Telligence the target must be a bed, room or assignment area; for other
                // integrations only top nodes are excluded.
                if (selectedIntegration.Kind == IntegrationKindModel.Telligence)
                {
                    MapTheLocationForTelligence();
                }
                else
                {
                    MapTheLocationNurseCallIntegration();
                }

                // After a mapping attempt, the skip control is enabled only when the selected
                // remote location is not skipped.
                SkipVisibleEnableCollapsed = !selectedTelligenceLocation.IsSkipped;
            }
        }

        /// <summary>
        /// Validates the location to be mapped.
        /// </summary>
        /// <returns><c>true</c> if validation was successful, otherwise <c>false</c>.</returns>
        private bool ValidateLocation()
        {
            // The checks are exclusive in the order top node, skipped, already mapped, so at most
            // one dialog is shown.
            var valid = true;

            if (SelectedTelligenceLocation.IsTopNode)
            {
                CommonDialogHelpers.ShowInformationDialog(resourceManager, SelectedIntegrationName, "Warning.Title", "Location.Mapping.DutyArea.Statement", ModalDialogIconType.Information);
                valid = false;
            }
            else if (SelectedTelligenceLocation.IsSkipped)
            {
                CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.Department.Skipped.Title", "Integrations.Department.Skipped.Message", ModalDialogIconType.Information);
                valid = false;
            }
            else if (SelectedTelligenceLocation.IsMapped)
            {
                CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.Location.Already.Mapped.Title", "Integrations.Location.Already.Mapped.Message", ModalDialogIconType.Information);
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Maps the location.
        /// </summary>
        private void MapTheLocationForTelligence()
        {
            // The Unite-side target is the item of the currently selected map.
            var selectedUniteLocation = SelectedMap.Item as LocationUiMappingModel;

            var flatList = UniteLocationsList.SelectMany(itemx => itemx.FlattenHierarchy(model => model.Children)).ToList();

            // Iterates a copy, so entries can be removed from flatList inside the loop. Entries
            // whose item is a location of any type other than Bed, Room or AssignmentArea are
            // dropped.
            foreach (var allLocations in flatList.ToList())
            {
                var item = allLocations.Item as LocationUiMappingModel;

                if (item != null && item.Type != SourceLocationTypeModel.Bed && item.Type != SourceLocationTypeModel.Room && item.Type != SourceLocationTypeModel.AssignmentArea)
                {

                    flatList.Remove(allLocations);
                }
            }

            foreach (var uniteLocation in flatList)
            {
                var model = uniteLocation.Item as LocationUiMappingModel;

                // The first remaining entry with the same Id and ModuleId as the selection that is
                // not yet mapped gets the map and the search stops; if none matches, nothing
                // happens.
                if (selectedUniteLocation != null && (model != null && (model.Id == selectedUniteLocation.Id && model.ModuleId == selectedUniteLocation.ModuleId) && !model.IsMapped))
                {
                    AddMaps(model, selectedUniteLocation.Id);
                    break;
                }
            }
        }

        /// <summary>
        /// Maps the location for nurse call integration.
        /// </summary>
        private void MapTheLocationNurseCallIntegration()
        {
            var selectedUniteLocation = SelectedMap.Item as LocationUiMappingModel;

            // A selected top node cannot be mapped, so the method returns without a dialog.
            if (selectedUniteLocation != null && selectedUniteLocation.IsTopNode)
            {
                return;
            }

            var flatList = UniteLocationsList.SelectMany(itemx => itemx.FlattenHierarchy(model => model.Children)).ToList();

            foreach (var uniteLocation in flatList.ToList())
            {
                var model = uniteLocation.Item as LocationUiMappingModel;

                if (selectedUniteLocation != null && (model != null && (model.Id == selectedUniteLocation.Id && model.ModuleId == selectedUniteLocation.ModuleId) && !model.IsMapped))
                {
                    // A matching entry that is a top node is passed over, and the search continues
                    // with the next entry.
                    if (!model.IsTopNode)
                    {
                        AddMaps(model, selectedUniteLocation.Id);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the mapping after.
        /// </summary>
        /// <param name="treeItem">The tree item.</param>
        /// <param name="locationId">The location identifier.</param>
        private async Task AddMaps(LocationUiMappingModel treeItem, int locationId)
        {
            // Pairs the Unite location Id (AscomId) with the selected remote location's PkId
            // (RemoteId), both in invariant culture; locationId 15 and PkId 301 give "15" and
            // "301".
            var newlyMappedLocation = new RelationalMapDataContract
            {
                AscomId = locationId.ToString(CultureInfo.InvariantCulture),
                RemoteId = SelectedTelligenceLocation.PkId.ToString(CultureInfo.InvariantCulture),
                Kind = MapKind.Departments,
                Owner = mapOwner
            };

            var list = new List<RelationalMapDataContract> { newlyMappedLocation };

            using (BusyWaiterHandleHelper.CreateBusyHandle(eventAggregator))
            {
                // Saves the map through the cache for the selected department and integration, and
                // handles the result on the captured context.
                await RelationalMappingCache.Instance.AddMapsByIntegrationId(list, mapOwner, selectedDepartment.Id, selectedIntegration.Id).ContinueWith(async task =>
                {
                    // On success DataChanged is raised and the owner returned by the save replaces
                    // the stored one.
                    if (!task.IsFaulted && task.Result.Maps != null)
                    {
                        DataChanged = true;
                        mapOwner = task.Result.MapOwner;

                        if (task.Result.Maps.Count() > 0)
                        {
                            // Only the first returned map is used, and its Id becomes the tree
                            // item's RelationalMapId.
                            var newMapping = task.Result.Maps.FirstOrDefault();

                            if (newMapping != null)
                            {
                                // Refreshes the maps before the tree item is updated, so later
                                // pruning sees the new map in listOfLocationMaps.
                                await RefreshListOfMapsAndOwnerInfo();

                                // The Unite tree item takes the remote location's Id, name, module
                                // and type, and is shown as mapped with its delete button.
                                treeItem.TelligenceId = SelectedTelligenceLocation.Id;
                                treeItem.TelligenceName = SelectedTelligenceLocation.Name;
                                treeItem.ModuleId = SelectedTelligenceLocation.ModuleId;
                                treeItem.IsMapped = true;
                                treeItem.DisplayDeleteButton = true;
                                treeItem.RelationalMapId = newMapping.Id;
                                treeItem.Type = SelectedTelligenceLocation.Type;

                                // Prunes the remote list only after the tree item reflects the new
                                // map.
                                UpdateTelligenceMappingList();
                            }
                        }
                    }
                    else
                    {
                        // On a fault or missing Maps, the lists are still refreshed, so the view
                        // follows the cache state.
                        await RefreshListOfMapsAndOwnerInfo();
                    }

                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Used to update the mapping list after new item was mapped.
        /// </summary>
        private void UpdateTelligenceMappingList()
        {
            // A remote location without child Locations leaves the list. One that has children
            // stays and is flagged as mapped with unmapped children.
            if (SelectedTelligenceLocation.Locations.Count == 0)
            {
                // If no top-level entry has children left, the current entry is removed and the
                // selection moves on.
                if (!TelligenceLocationsList.Any(x => x.Locations.Count > 0))
                {
                    RemoveCurrentLocationsAndSelectNextInList();
                    return;
                }

                if (SelectedTelligenceLocation.Parent == null)
                {
                    return; //// Don´t remove top node.
                }

                if (SelectedTelligenceLocation.Locations.Count == 0)
                {
                    RemoveMappedLocationFromList(SelectedTelligenceLocation);
                }
            }
            else
            {
                // The parent stays visible so that its child locations can still be mapped.
                SelectedTelligenceLocation.IsMapped = true;
                SelectedTelligenceLocation.IsMappedWithUnmappedChild = true;

                SelectNextRowAfterRoomWithNoMapsDeleted(SelectedTelligenceLocation);
            }
        }

        /// <summary>
        /// Removes the current telligence locations and select the next item in the list.
        /// </summary>
        private void RemoveCurrentLocationsAndSelectNextInList()
        {
            // Removes the selected entry from the top-level list.
            TelligenceLocationsList.Remove(SelectedTelligenceLocation);

            if (SelectedTelligenceLocation == null)
            {
                return;
            }

            // Selects the first child of the removed entry, if it has one.
            var nextRowForSelection = SelectedTelligenceLocation.Locations.FirstOrDefault();

            if (nextRowForSelection != null)
            {
                nextRowForSelection.IsSelected = true;
            }
        }

        /// <summary>
        /// Removes the mapped location from list.
        /// </summary>
        private void RemoveMappedLocationFromList(LocationUiMappingModel location)
        {
            // The row index is captured before removal and is used to choose the next selection.
            var rowNumber = location.Parent.Locations.IndexOf(location);

            var itemRemoved = location.Parent.Locations.Remove(SelectedTelligenceLocation);

            // When the parent is left empty, the index becomes the parent's position within the
            // grandparent, so the selection lands near where the parent was.
            if (!location.Parent.Locations.Any())
            {
                var parent = location.Parent;

                if (parent.Parent != null)
                {
                    rowNumber = parent.Parent.Locations.IndexOf(parent);
                }
            }

            if (itemRemoved)
            {
                // Walks up from the parent, pruning emptied and mapped ancestors; the lastParent
                // recorded there, together with rowNumber, guides the next selection.
                RemoveParentsWithChildrenRemoved(location.Parent);

                SelectNextItemAfterMappedBedRemoved(lastParent, rowNumber);
            }
        }

        /// <summary>
        /// Removes the parents with children removed.
        /// </summary>
        /// <param name="node">The node.</param>
        private void RemoveParentsWithChildrenRemoved(LocationUiMappingModel node)
        {
            // Recomputes the node's mapped flag by comparing its PkId, in invariant culture, with
            // the RemoteId of every location map.
            node.IsMapped = listOfLocationMaps.Any(x => x.RemoteId == node.PkId.ToString(CultureInfo.InvariantCulture));

            if (node.Parent == null)
            {
                var locationMaps = listOfTopNodesForMapList.Any(x => x.RemoteId == node.PkId.ToString(CultureInfo.InvariantCulture));

                // A root is removed from the top-level list only when it has no children left, is
                // mapped and is not skipped; lastParent is left unchanged at a root.
                if (!node.Locations.Any() && node.IsMapped && !node.IsSkipped)
                {
                    TelligenceLocationsList.Remove(node);
                }
            }
            else
            {
                // An emptied, mapped non-root node is removed from every top-level subtree, and
                // then its parent is examined the same way.
                if (!node.Locations.Any() && node.IsMapped)
                {
                    LocationUiMappingModel nextParentToExamine = node.Parent;

                    if (node.Parent != null)
                    {
                        foreach (var item in TelligenceLocationsList)
                        {
                            RemoveLocationFromList(item, node);
                        }
                    }

                    RemoveParentsWithChildrenRemoved(nextParentToExamine);
                }
                else
                {
                    // The walk stops at the first ancestor that still has children or is not
                    // mapped, and that ancestor becomes the anchor for choosing the next row.
                    lastParent = node;
                }
            }
        }
    }
}
