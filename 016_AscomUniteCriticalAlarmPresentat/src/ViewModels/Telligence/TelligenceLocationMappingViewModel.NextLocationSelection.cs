/*
 * Loads Telligence source locations for the selected department, builds them into the location
 * tree shown in the data grid, and walks that tree to pick the next location the user should
 * handle. LoadSelectedDepartmentsLocations(int) fetches the organization from SourceTopologyCache,
 * then fills the tree from the organizations mapped to the department, or from the organization
 * alone, and calls CreateUniteLocationLists. The navigation methods compare nodes by Id together
 * with ModuleId and look at descendants first, then siblings, then ancestors, then the next
 * top-level entry. listOfLocationMaps is shared state read by the mapping checks and replaced by
 * RefreshMapsAndOwnerAndSetApplyChangeState.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Cache;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Events;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence
{
    public partial class TelligenceLocationMappingViewModel : BindableBase
    {
        #region MethodsOrFunctions

        /// <summary>
        /// Depth-first search that returns true as soon as any node in the subtree has a direct
        /// child that CheckForUnmappedChild reports as unmapped. A tree with no children returns
        /// false.
        /// </summary>
        private bool HasUnmappedChildren(LocationUiMappingModel node)
        {
            var result = CheckForUnmappedChild(node);

            if (!result)
            {
                foreach (var item in node.Locations.ToList())
                {
                    result = HasUnmappedChildren(item);

                    if (result)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        private bool CheckForUnmappedChild(LocationUiMappingModel node)
        {
            // A child counts as unmapped when every map either has a different RemoteId or has
            // AscomId equal to SkippedAscomId. For example, a child with PkId 42 whose only map is
            // RemoteId "42" with SkippedAscomId still counts as unmapped. Returns false when node
            // has no children.
            var result = node.Locations.Any(item =>
                listOfLocationMaps.All(x => x.RemoteId != item.PkId.ToString(CultureInfo.InvariantCulture) || x.AscomId == SkippedAscomId));

            return result;
        }

        /// <summary>
        /// Fetches the ids one after another, so results come back in the order of ids. A faulted
        /// fetch is dropped without notice, so the list can be shorter than ids. The continuation
        /// is scheduled on the current synchronization context, so the caller needs one.
        /// </summary>
        private async Task<List<SourceOrganizationDataContract>> LoadSelectedDepartmentsLocations(List<int> ids)
        {
            var orgList = new List<SourceOrganizationDataContract>();

            foreach (var id in ids)
            {
                await SourceTopologyCache.Instance.GetSourceOrganizationById(id).ContinueWith(
                    task =>
                    {
                        if (!task.IsFaulted)
                        {
                            orgList.Add(task.Result);
                        }
                        
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }

            return orgList;
        }

        private async Task LoadSelectedDepartmentsLocations(int id)
        {
            // The busy handle is released once the continuation, including its awaited work,
            // finishes.
            using (BusyWaiterHandleHelper.CreateBusyHandle(eventAggregator))
            {
                // Unwrap is needed because the continuation is an async lambda that returns a
                // Task. Without it, the outer await and the busy handle would end when the lambda
                // reaches its first await, not when the list building finishes.
                await SourceTopologyCache.Instance.GetSourceOrganizationById(id).ContinueWith(
                    async task =>
                    {
                        if (!task.IsFaulted)
                        {
                            // selectedOrganization is set on both branches, and the second
                            // overload of BuildTelligenceLocationsList reads it.
                            selectedOrganization = task.Result;

                            if (listOfOrganizationMaps != null && listOfOrganizationMaps.Count > 0 && selectedDepartment != null)
                            {
                                // RemoteId values of this department's organization maps are
                                // parsed as integers. A non-numeric value throws inside the
                                // continuation, and the exception surfaces through the unwrapped
                                // task at the await.
                                var list = listOfOrganizationMaps.Where(x => x.Organization.Id == selectedDepartment.Id).Select(x => int.Parse(x.RemoteId)).ToList();                        

                                var org = await LoadSelectedDepartmentsLocations(list);

                                BuildTelligenceLocationsList(org);

                                await CreateUniteLocationLists();
                            }
                            else
                            {
                                // With no organization maps or no selected department, the tree is
                                // built from the fetched organization's own locations.
                                BuildTelligenceLocationsList();
                                await CreateUniteLocationLists();
                            }
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext()).Unwrap();
            }
        }

        /// <summary>
        /// The tree is rebuilt only when there are locations. With none, TelligenceLocationsList is
        /// simply left empty.
        /// </summary>
        private void BuildTelligenceLocationsList()
        {

            telligenceLocations.Clear();
            telligenceLocations.AddRange(selectedOrganization.Locations);

            TelligenceLocationsList.Clear();
            if (telligenceLocations.Count > 0)
            {
                var ParentSourceIds = new[] { 0 };

                // A root is a location whose ParentSourceId matches no SourceId in the same
                // module. For example, A (SourceId 5, ParentSourceId 1, module 2) and B (SourceId
                // 7, ParentSourceId 5, module 2) make A the only root, so ParentSourceIds becomes
                // {1}.
                var rootLocations = telligenceLocations.Where(a => telligenceLocations.All(b => b.SourceId != a.ParentSourceId || b.Module.Id != a.Module.Id)).ToList();

                // If no root is found, the default parent id 0 stays in use. This happens when
                // every parent is itself in the set.
                if (rootLocations.Any())
                    ParentSourceIds = rootLocations.Select(l => l.ParentSourceId).Distinct().ToArray();

                telligenceLocationsReferenceList.Clear();
                // The reference list is built from the unsorted collection, before
                // telligenceLocations is replaced by its sorted copy.
                BuildTreeViewReferenceList(telligenceLocations, null, ParentSourceIds);

                // The field is reassigned to a new collection sorted by Description, so the grid
                // tree below is built in that order.
                telligenceLocations = new ObservableCollection<SourceLocationDataContract>(telligenceLocations.OrderBy(i => i.Description));

                this.BuildTreeViewForDataGrid(telligenceLocations, null, ParentSourceIds);

                // Flattening yields every node at every depth, so labelling and removal of mapped
                // items reach nested locations too.
                var flattenedItems = TelligenceLocationsList.SelectMany(itemx => itemx.FlattenHierarchy(model => model.Locations)).ToList();

                this.LabelListOfLocationsUsigLocationKindModel(flattenedItems);

                RemoveMappedTelligenceItemsFromList(flattenedItems);
            }
        }
        /// <summary>
        /// Same steps as the parameterless overload, but the locations of all given organizations
        /// are merged first. Root detection therefore runs across organizations, still keyed on
        /// SourceId and Module.Id.
        /// </summary>
        private void BuildTelligenceLocationsList(ICollection<SourceOrganizationDataContract> organizations)
        {

            telligenceLocations.Clear();

            foreach (var source in organizations)
            {
                telligenceLocations.AddRange(source.Locations);
            }

            TelligenceLocationsList.Clear();
            if (telligenceLocations.Count > 0)
            {
                var ParentSourceIds = new[] { 0 };

                var rootLocations = telligenceLocations.Where(a => telligenceLocations.All(b => b.SourceId != a.ParentSourceId || b.Module.Id != a.Module.Id)).ToList();

                if (rootLocations.Any())
                    ParentSourceIds = rootLocations.Select(l => l.ParentSourceId).Distinct().ToArray();

                telligenceLocationsReferenceList.Clear();
                BuildTreeViewReferenceList(telligenceLocations, null, ParentSourceIds);

                telligenceLocations = new ObservableCollection<SourceLocationDataContract>(telligenceLocations.OrderBy(i => i.Description));

                this.BuildTreeViewForDataGrid(telligenceLocations, null, ParentSourceIds);

                var flattenedItems = TelligenceLocationsList.SelectMany(itemx => itemx.FlattenHierarchy(model => model.Locations)).ToList();

                this.LabelListOfLocationsUsigLocationKindModel(flattenedItems);

                RemoveMappedTelligenceItemsFromList(flattenedItems);
            }
        }
        /// <summary>
        /// Climbs toward the root. It returns the first direct child of node that is neither mapped
        /// nor skipped and is not selectedLocation. If there is none, it repeats the search on the
        /// parent, and at the top level it moves to the next top-level entry.
        /// </summary>
        private LocationUiMappingModel FindNextLocationToSelectViaParent(LocationUiMappingModel node, LocationUiMappingModel selectedLocation)
        {
            var sNextLocationToSelect = CheckForChildLocationNotSkipped(node, selectedLocation);

            if (sNextLocationToSelect == null)
            {
                if (node.Parent != null)
                {
                    sNextLocationToSelect = FindNextLocationToSelectViaParent(node.Parent, selectedLocation);
                }
                else if (node.Parent == null)
                {
                    var index = TelligenceLocationsList.IndexOf(node);
                    index++;
                    // The next top-level entry is returned whatever its mapped or skipped state.
                    // Only after the last entry does it fall back to the first non-skipped entry
                    // other than node. For example, with three entries and node at index 2, index
                    // 3 equals Count and the fallback is used.
                    sNextLocationToSelect = index < TelligenceLocationsList.Count
                        ? TelligenceLocationsList[index]
                        : TelligenceLocationsList.FirstOrDefault(x => !x.IsSkipped && !x.IsSkipped &&
                                                                      (x.Id != node.Id || x.ModuleId != node.ModuleId));
                }
            }

            return sNextLocationToSelect;
        }

        /// <summary>
        /// Looks only at direct children, not deeper descendants. Returns null when no child
        /// qualifies.
        /// </summary>
        private LocationUiMappingModel CheckForChildLocationNotSkipped(LocationUiMappingModel node, LocationUiMappingModel selectedLocation)
        {
            LocationUiMappingModel locationToSelect = null;

            var nodeLocationsList = node.Locations.ToList();
            if (nodeLocationsList.Count != 0)
            {
                foreach (var childNode in nodeLocationsList)
                {
                    if (!childNode.IsMapped && !childNode.IsSkipped)
                    {
                        if (childNode.Id != selectedLocation.Id || childNode.ModuleId != selectedLocation.ModuleId)
                        {
                            locationToSelect = childNode;
                            break;
                        }
                    }
                }
            }

            return locationToSelect;
        }

        /// <summary>
        /// Pre-order search that returns node itself when it is unmapped, not skipped and not the
        /// selected location. Otherwise it returns the first such descendant, or null.
        /// </summary>
        private LocationUiMappingModel FindNextLocationToSelect(LocationUiMappingModel node, LocationUiMappingModel selectedLocation)
        {
            LocationUiMappingModel locationToSelect = null;

            if (!node.IsMapped && !node.IsSkipped)
            {
                if (node.Id != selectedLocation.Id || node.ModuleId != selectedLocation.ModuleId)
                {
                    locationToSelect = node;
                    return locationToSelect;
                }
            }

            var nodeLocationsList = node.Locations.ToList();
            if (nodeLocationsList.Count != 0)
            {
                foreach (var childNode in nodeLocationsList)
                {
                    locationToSelect = this.FindNextLocationToSelect(childNode, selectedLocation);

                    if (locationToSelect != null)
                    {
                        break;
                    }
                }
            }

            return locationToSelect;
        }

        /// <summary>
        /// Order of the search: a childless top-level location moves to the next top-level entry; a
        /// childless nested location searches its siblings' subtrees and then climbs through the
        /// parent; a location with children searches its own subtree first.
        /// </summary>
        private LocationUiMappingModel MoveToTheNextLocationInList(LocationUiMappingModel selectedLocation)
        {
            var itemToSelect = new LocationUiMappingModel();
            if (!selectedLocation.Locations.Any())
            {
                if (selectedLocation.Parent == null)
                {
                    // IndexOf gives -1 when the location is not a top-level entry, so the
                    // increment then selects entry 0.
                    var index = TelligenceLocationsList.IndexOf(selectedLocation);
                    index++;
                    itemToSelect = index < TelligenceLocationsList.Count
                        ? TelligenceLocationsList[index]
                        : TelligenceLocationsList.FirstOrDefault(x => !x.IsSkipped && !x.IsSkipped && 
                                                                      (x.Id != selectedLocation.Id || x.ModuleId != selectedLocation.ModuleId));
                }
                else
                {
                    var parentNodeLocations = selectedLocation.Parent.Locations.ToList();

                    foreach (var item in parentNodeLocations)
                    {
                        itemToSelect = this.FindNextLocationToSelect(item, selectedLocation);

                        if (itemToSelect != null)
                        {
                            break;
                        }
                    }

                    if (itemToSelect == null)
                    {
                        itemToSelect = this.FindNextLocationToSelectViaParent(selectedLocation.Parent, selectedLocation);
                    }
                }
            }
            else
            {
                var nodeLocationsList = selectedLocation.Locations.ToList();

                foreach (var item in nodeLocationsList)
                {
                    itemToSelect = this.FindNextLocationToSelect(item, selectedLocation);

                    if (itemToSelect != null)
                    {
                        break;
                    }
                }

                if (itemToSelect == null)
                {
                    // For a top-level location the climb starts at the location itself, so its
                    // children are checked once more before moving to the next top-level entry.
                    var parent = selectedLocation.Parent ?? selectedLocation;

                    itemToSelect = this.FindNextLocationToSelectViaParent(parent, selectedLocation);

                    if (itemToSelect == null)
                    {
                        // Last resort, which can still be null when every top-level entry is
                        // skipped or is the selected one.
                        itemToSelect = TelligenceLocationsList.FirstOrDefault(x => !x.IsSkipped && !x.IsSkipped && (x.Id != selectedLocation.Id || x.ModuleId != selectedLocation.ModuleId));
                    }
                }
            }

            return itemToSelect;
        }
        /// <summary>
        /// Walks the whole subtree under node. It inserts a copy of nodeToAdd under each node whose
        /// Id and ModuleId equal those of nodeToAdd.Parent. nodeToAdd.Parent and selectedDepartment
        /// must be non-null.
        /// </summary>
        private void FindParentAndAddSkippedToLocationsList(LocationUiMappingModel node, LocationUiMappingModel nodeToAdd)
        {
            if (node.Id == nodeToAdd.Parent.Id && node.ModuleId == nodeToAdd.Parent.ModuleId)
            {
                // IsMapped is written on nodeToAdd from whether the parent's PkId appears as a
                // RemoteId. The copy built below does not set IsMapped.
                nodeToAdd.IsMapped =
                    listOfLocationMaps.Any(x => x.RemoteId == nodeToAdd.Parent.PkId.ToString(CultureInfo.InvariantCulture));

                var skippedLocation = new LocationUiMappingModel
                {
                    Id = nodeToAdd.Id,
                    DisplayDeleteButton = false,
                    Type = nodeToAdd.Type,
                    Name = nodeToAdd.Name,
                    Parent = node,
                    PkId = nodeToAdd.PkId,
                    ModuleId = nodeToAdd.ModuleId,
                    OrganizationId = selectedDepartment.Id,
                    IsExpanded = true,
                    IsSkipped = nodeToAdd.IsSkipped,
                    IsMappedWithUnmappedChild = nodeToAdd.IsMappedWithUnmappedChild,
                };

                // The copy's Name gets the location label appended, so the sort on the next lines
                // uses the labelled name.
                var labelString = GetLocationLabel(skippedLocation);

                skippedLocation.Name += labelString;

                node.Locations.Add(skippedLocation);
                // Locations is replaced by a new sorted collection instead of being sorted in
                // place, and the recursion below walks this new collection, including the added
                // copy.
                node.Locations = new ObservableCollection<LocationUiMappingModel>(node.Locations.OrderBy(i => i.Name));

                // locationAdded is only set here and is never cleared in this method.
                locationAdded = true;
            }

            foreach (var item in node.Locations.ToList())
            {
                FindParentAndAddSkippedToLocationsList(item, nodeToAdd);
            }
        }
        private void RefreshMapsAndOwnerAndSetApplyChangeState()
        {
            // Runs without being awaited, so callers continue before the maps are refreshed. The
            // continuation runs on the current synchronization context.
            RelationalMappingCache.Instance.GetMapsByKind(mapOwner.Id, MapKind.Location).ContinueWith(
                task =>
                {
                    // On a faulted fetch, null maps or no selected department, listOfLocationMaps
                    // and mapOwner are left as they were.
                    if (!task.IsFaulted && task.Result.Maps != null && selectedDepartment != null)
                    {
                        listOfLocationMaps = task.Result.Maps.ToList().Select(item => TelligenceMapConverter.Convert(item)).ToList();

                        // The owner is replaced and a change is reported only when MapVersion
                        // differs. NotifyDataChanged runs before DataChanged is set to true.
                        if (!mapOwner.MapVersion.Equals(task.Result.MapOwner.MapVersion))
                        {
                            mapOwner = task.Result.MapOwner;

                            NotifyDataChanged();

                            DataChanged = true;
                        }
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion
    }
}
