using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Cache;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence
{
    /// <summary>
    /// Present the list of all maps
    /// </summary>
    public partial class TelligenceLocationMappingViewModel : BindableBase
    {
        /// <summary>
        /// Walks the tree depth-first from node and removes the first child of the matching node's
        /// parent whose Id and ModuleId both equal locToRemove's. A skipped location is never
        /// removed here, so the walk continues into its children instead.
        /// </summary>
        private void RemoveLocationFromList(LocationUiMappingModel node, LocationUiMappingModel locToRemove)
        {
            if (node.Id == locToRemove.Id && node.ModuleId == locToRemove.ModuleId && !locToRemove.IsSkipped)
            {
                // The match needs a non-null Parent, so calling this with a root that itself
                // matches would fail.
                node.Parent.Locations.RemoveFirstWhere(x =>
                    x.Id == locToRemove.Id && x.ModuleId == locToRemove.ModuleId);

                return;
            }

            // Iterates over a copy because the recursive call can remove an entry from
            // node.Locations while the loop is still running.
            var nodes = node.Locations.ToList();
            foreach (var c in nodes)
            {
                RemoveLocationFromList(c, locToRemove);
            }
        }

        /// <summary>
        /// Selects the first child row of the given location.
        /// </summary>
        /// <param name="selectLocation"></param>
        private void SelectNextRowAfterRoomWithNoMapsDeleted(LocationUiMappingModel selectLocation)
        {
            var selectNextItem = selectLocation.Locations.FirstOrDefault();
            if (selectNextItem != null)
            {
                selectNextItem.IsSelected = true;
            }
        }

        private void SelectNextItemAfterMappedBedRemoved(LocationUiMappingModel selectedItem, int postionOfRemovedItem)
        {
            if (selectedItem == null)
            {
                return;
            }

            var selectNextItem = selectedItem.Locations.FirstOrDefault();
            if (selectNextItem != null)
            {
                selectNextItem.IsSelected = true;
            }
            else
            {
                if (selectedItem.Parent == null)
                {
                    return;
                }

                // postionOfRemovedItem is the index the removed row had among its siblings. After
                // removal the row that followed it now sits at that index. For example, removing
                // index 2 of 5 selects the new index 2, the former index 3.
                var siblingsCount = selectedItem.Parent.Locations.Count();
                // When the removed row was the last sibling, the index is now out of range, so
                // selection falls back to the first sibling.
                if (postionOfRemovedItem >= 0 && postionOfRemovedItem < siblingsCount)
                {
                    selectedItem.Parent.Locations[postionOfRemovedItem].IsSelected = true;
                    return;
                }

                var nextItem = selectedItem.Parent.Locations.FirstOrDefault();
                if (nextItem != null)
                {
                    nextItem.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Refreshes all maps.
        /// </summary>
        private async Task RefreshListOfMapsAndOwnerInfo()
        {
            // The busy handle is disposed only after the continuation below has run, because the
            // await covers the ContinueWith task and not just the fetch.
            using (BusyWaiterHandleHelper.CreateBusyHandle(eventAggregator))
            {
                await RelationalMappingCache.Instance.GetMapsByKind(mapOwner.Id, MapKind.Location)
                    .ContinueWith(task =>
                        {
                            // Results that arrive after the department selection has been cleared
                            // are dropped, so the lists keep their previous content.
                            if (!task.IsFaulted && task.Result.Maps != null && selectedDepartment != null)
                            {
                                listOfLocationMaps = task.Result.Maps.ToList()
                                    .Select(item => TelligenceMapConverter.Convert(item))
                                    .ToList();
                                mapOwner = task.Result.MapOwner;
                            }
                        },
                        TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Add top node to list.
        /// </summary>
        private void AddTopNodeToList()
        {
            // Finds an existing map for the department and adds that same instance to the list
            // again.
            var map = listOfLocationMaps.FirstOrDefault(x =>
                x.Kind == MapKind.Location && x.Organization.Id == selectedDepartment.Id);
            if (map != null)
            {
                listOfLocationMaps.Add(map);
            }
        }

        /// <summary>
        /// Refreshes the map lists.
        /// </summary>
        private void RefreshMapLists()
        {
            if (selectedIntegration == null)
            {
                return;
            }

            if (mapOwner == null)
            {
                // With no owner yet, the owner is looked up by name first, and the grids are
                // refreshed only once it arrives.
                GetOwnerAndRefreshLists();
            }
            else
            {
                RefreshListOfMapsAndOwnerInfoRefreshDatGrids();
            }
        }

        /// <summary>
        /// Gets the owner by name and refreshes lists.
        /// </summary>
        private void GetOwnerAndRefreshLists()
        {
            if (selectedIntegration == null || selectedIntegration.Template == null)
            {
                return;
            }

            RelationalMappingCache.Instance.GetOwnerByName(mapOwnerName).ContinueWith(task =>
                {
                    if (!task.IsFaulted && task.Result != null)
                    {
                        mapOwner = task.Result;
                        RefreshListOfMapsAndOwnerInfoRefreshDatGrids();
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Integration have been updated.
        /// </summary>
        private void IntegrationUpdated()
        {
            // The pending-change flags on the integration are cleared only when this view holds no
            // unsaved data.
            if (!DataChanged && selectedIntegration != null)
            {
                selectedIntegration.HasChangesToApplyToModule = false;
                selectedIntegration.HasPendingChanges = false;
            }
        }

        /// <summary>
        /// Refreshes the list of maps and owner information.
        /// </summary>
        private void RefreshListOfMapsAndOwnerInfoRefreshDatGrids()
        {
            if (selectedIntegration == null || mapOwner == null)
            {
                return;
            }

            RelationalMappingCache.Instance.GetMapsByOwner(mapOwner.Id).ContinueWith(task =>
                {
                    if (!task.IsFaulted && task.Result.Maps != null && selectedDepartment != null)
                    {
                        listOfAllMaps = task.Result.Maps.ToList()
                            .Select(item => TelligenceMapConverter.Convert(item))
                            .ToList();

                        // Clear runs on the old list instance before a new list is assigned, so
                        // any other holder of that old reference also sees it emptied.
                        listOfLocationMaps.Clear();
                        // Filters the raw maps rather than listOfAllMaps, and keeps only location
                        // maps for the selected department.
                        listOfLocationMaps = task.Result.Maps
                            .Where(x => x.Kind == MapKind.Location && x.Organization.Id == selectedDepartment.Id)
                            .Select(item => TelligenceMapConverter.Convert(item)).ToList();

                        listOfOrganizationMaps.Clear();

                        listOfOrganizationMaps = listOfAllMaps.Where(x => x.Kind == MapKind.Organization).ToList();

                        mapOwner = task.Result.MapOwner;

                        // The unmapped counter is recalculated only when the selected department
                        // itself has an organization map.
                        if (listOfOrganizationMaps.Any(x =>
                            x.AscomId == selectedDepartment.Id.ToString(CultureInfo.InvariantCulture)))
                        {
                            UnmappedLocationCounter();
                        }
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Refreshes the list of all maps.
        /// </summary>
        private void RefreshListOfAllMaps()
        {
            if (mapOwner != null)
            {
                RelationalMappingCache.Instance.GetMapsByOwner(mapOwner.Id).ContinueWith(task =>
                    {
                        if (!task.IsFaulted && task.Result.Maps != null)
                        {
                            listOfAllMaps = task.Result.Maps.ToList()
                                .Select(item => TelligenceMapConverter.Convert(item)).ToList();

                            // Unlike the refresh above, this keeps location maps of every
                            // department.
                            listOfLocationMaps = listOfAllMaps.Where(x => x.Kind == MapKind.Location).ToList();
                        }
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// For each top node item with a map, add a map to the list.
        /// </summary>
        private void AddAMapToTheListForTopNodeItems()
        {
            // Iterates over a snapshot, because MapTopNode may be extended to change
            // listOfLocationMaps.
            foreach (var locationMap in listOfLocationMaps.Where(x => x.Organization.Id == selectedDepartment.Id)
                .ToList())
            {
                if (locationMap.AscomId != SkippedAscomId)
                {
                    var treeItem = uniteLocations.SelectMany(item =>
                        item.FlattenHierarchy(model => model.Locations)).FirstOrDefault(item =>
                        item.Id.ToString(CultureInfo.InvariantCulture) == locationMap.AscomId);

                    if (treeItem == null)
                    {
                        // A map without a matching tree item is skipped, and the remaining maps
                        // are still processed.
                        continue;
                    }

                    MapTopNode(treeItem, locationMap);
                }
            }
        }

        /// <summary>
        /// Map the top node by adding the map to the list
        /// </summary>
        /// <param name="treeItem"></param>
        /// <param name="locationMap"></param>
        private void MapTopNode(LocationUiMappingModel treeItem, TelligenceDeptMappingModel locationMap)
        {
            var selectedUniteLocationsParent = new LocationUiMappingModel();
            if (treeItem.Parent == null)
            {
                // Resolves treeItem to the root of its tree. A node with no parent is its own
                // root.
                selectedUniteLocationsParent = treeItem;
            }
            else
            {
                for (var parent = treeItem.Parent; parent != null; parent = parent.Parent)
                {
                    selectedUniteLocationsParent = parent;
                }
            }

            // A top-node map for this root may already exist in listOfLocationMaps, or may have
            // been added to listOfTopNodesForMapList earlier in the same pass.
            if (listOfLocationMaps.Concat(listOfTopNodesForMapList).Any(x =>
                x.AscomId == selectedUniteLocationsParent.Id.ToString(CultureInfo.InvariantCulture) &&
                x.IsTopNode))
            {
                //// Already added
                return;
            }

            var topNodeMap = telligenceLocationsReferenceList
                .SelectMany(itemx => itemx.FlattenHierarchy(model => model.Locations)).ToList().FirstOrDefault(x =>
                    x.PkId.ToString(CultureInfo.InvariantCulture) == locationMap.RemoteId);

            // When topNodeMap is missing, this stays a fresh model, and RemoteId takes that
            // model's default PkId.
            var selectedTelligenceLocationsParent = new LocationUiMappingModel();
            if (topNodeMap != null)
            {
                // A matching node that is itself a root is its own root.
                selectedTelligenceLocationsParent = topNodeMap;
                for (var parent = topNodeMap.Parent; parent != null; parent = parent.Parent)
                {
                    selectedTelligenceLocationsParent = parent;
                }
            }

            var topNodeLocationMap = new TelligenceDeptMappingModel
            {
                AscomId = selectedUniteLocationsParent.Id.ToString(CultureInfo.InvariantCulture),
                RemoteId = selectedTelligenceLocationsParent.PkId.ToString(CultureInfo.InvariantCulture),
                Organization = locationMap.Organization,
                Kind = MapKind.Location,
                IsTopNode = true,
            };
            listOfTopNodesForMapList.Add(topNodeLocationMap);
        }

        /// <summary>
        /// Loads the list of organization maps.
        /// </summary>
        private void LoadListOfOrganizationMaps()
        {
            RelationalMappingCache.Instance.GetMapsByKind(mapOwner.Id, MapKind.Organization).ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        // Maps is not null-checked here, unlike the other refreshes.
                        listOfOrganizationMaps = task.Result.Maps.ToList()
                            .Select(item => TelligenceMapConverter.Convert(item)).ToList();
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
