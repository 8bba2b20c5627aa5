/*
 * Loads the Telligence-to-Unite location mappings for the selected department, builds the location
 * trees shown in the grid, and lets the user skip a Telligence location or enable it again.
 * LoadMappedUniteList filters listOfLocationMaps by department, LoadTheUniteMapping copies
 * Telligence ids, names and type labels onto matching Unite locations, and then the Unite tree is
 * rebuilt. BuildTreeViewForDataGrid and BuildTreeViewReferenceList turn flat
 * SourceLocationDataContract lists into parent/child trees by recursion. SkipLocation stores a
 * Disabled map whose AscomId is SkippedAscomId, and EnableSkippedLocation finds that map by
 * RemoteId and deletes it. Both server calls hold a busy handle and finish on the UI
 * synchronization context, where they refresh maps, update mapOwner and flags, and recompute the
 * show/hide button.
 */
#region Usings

using System;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls.Telligence;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    using Microsoft.Practices.ServiceLocation;

    using Prism.Events;
    using Prism.Mvvm;

    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Cache;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;

    using Ascom.Unite.Presentation;
    using Ascom.Unite.Presentation.Common;
    using Ascom.Unite.Presentation.Common.Extensions;
    using Ascom.Unite.Presentation.Events;
    using Ascom.Unite.Presentation.Extensions;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.UtilityLibrary.Extensions;

    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    using Ascom.Unite.Presentation.Facades.Models;

    #endregion

    public partial class TelligenceLocationMappingViewModel : BindableBase
    {
        #region Methods

    
        /// <summary>
        /// Rebuilds locationMappings for selectedDepartment and refreshes UniteLocationsList;
        /// selectedDepartment must be set, and when listOfLocationMaps is null nothing is cleared
        /// or reloaded.
        /// </summary>
        private void LoadMappedUniteList()
        {
            if (this.listOfLocationMaps == null) return;


            // Cleared first so that repeated loads don't append the same maps twice.
            this.locationMappings.Clear();

            // list of mapped departments from the template file.
            IEnumerable<TelligenceDeptMappingModel> telligenceList =
                this.listOfLocationMaps.Where(x => x.Organization.Id == this.selectedDepartment.Id);

            // If the department has no entry in listOfOrganizationMaps the loop body never runs,
            // so locations stays the empty list and nothing is stamped or added.
            IEnumerable<TelligenceDeptMappingModel> organizationList =
                this.listOfOrganizationMaps.Where(x => x.Organization.Id == this.selectedDepartment.Id);

            IEnumerable<TelligenceDeptMappingModel> locations = new List<TelligenceDeptMappingModel>();
            foreach (var organization in organizationList)
            {
                // A Where result is not an IList, so ToList materializes the filter once instead
                // of re-running it in LoadTheUniteMapping and AddRange.
                locations = telligenceList as IList<TelligenceDeptMappingModel> ?? telligenceList.ToList();
            }

            // Stamps the matching Unite locations before the maps are published in
            // locationMappings.
            this.LoadTheUniteMapping(locations);

            this.locationMappings.AddRange(locations);

            // if the unite list is greater than 0
            // continue to load list from unite ca
            if (this.uniteLocations.Count > 0)
            {
                // The gate checks uniteLocations, but the tree is built from
                // uniteLocationsWithUnits ordered by Name.
                List<LocationUiMappingModel> list =
                    this.uniteLocationsWithUnits.OrderBy(x => x.Name).ToList();
                // The selector supplies each node's children from Locations; an item that is not a
                // LocationUiMappingModel gets null children.
                this.UniteLocationsList = new LocationTreeData(list, item => (item as LocationUiMappingModel)?.Locations).LocationTreeList;


            }
        }

        /// <summary>
        /// For each mapping, flattens the whole UniteLocationsList tree through Children and marks
        /// top nodes whose Id matches AscomId; a root node (no Parent) also loses IsMappedTopNode
        /// and its delete button. The tree is flattened again for every mapping, so cost grows with
        /// mappings times nodes.
        /// </summary>
        private void SetIsMappedFlagAndPropertiesForTopNode(IEnumerable<TelligenceDeptMappingModel> telligenceDeptMappingModels)
        {
            foreach (var mapping in telligenceDeptMappingModels)
            {
                foreach (var itemLins in this.UniteLocationsList.SelectMany(itemx => itemx.FlattenHierarchy(model => model.Children)).ToList())
                {
                    if (itemLins.Item is LocationUiMappingModel model)
                    {
                        // Ids are compared as invariant strings, so Id 42 matches AscomId "42" but
                        // not "042".
                        if (model.Id.ToString(CultureInfo.InvariantCulture) == mapping.AscomId && model.IsTopNode)
                        {
                            model.IsMapped = true;
                            
                            if (model.Parent == null)
                            {
                                model.IsMappedTopNode = false;
                                model.DisplayDeleteButton = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches each map to a Unite location anywhere in the uniteLocations hierarchy and, when
        /// the Telligence side also exists, marks it mapped with a labelled Telligence name.
        /// </summary>
        private void LoadTheUniteMapping(IEnumerable<TelligenceDeptMappingModel> listOfMapsForDepartment)
        {
            foreach (TelligenceDeptMappingModel location in listOfMapsForDepartment)
            {
                // Skipped maps carry SkippedAscomId instead of a Unite id, so there is no Unite
                // location to stamp.
                if (location.AscomId == SkippedAscomId) continue;


                // FirstOrDefault takes the first match in depth-first flattened order, so only one
                // location is updated per map.
                LocationUiMappingModel locationToCheck = this.uniteLocations
                    .SelectMany(item => item.FlattenHierarchy(model => model.Locations))
                    .FirstOrDefault(
                        item =>
                            item.Id.ToString(CultureInfo.InvariantCulture) == location.AscomId

                            );

                if (locationToCheck != null)
                {
                    // Convert.ToInt32 returns 0 for a null RemoteId and throws FormatException for
                    // non-numeric text.
                    locationToCheck.TelligenceId = Convert.ToInt32(location.RemoteId);
                    locationToCheck.RelationalMapId = location.Id;

                    // The ids are stored even when no Telligence location matches; IsMapped and
                    // the delete button change only on a match.
                    if (this.telligenceLocations.Count > 0)
                    {
                        SourceLocationDataContract telligenceLocation = this.telligenceLocations.FirstOrDefault(
                            item =>
                                item.Id == locationToCheck.TelligenceId);

                        if (telligenceLocation != null)
                        {
                            locationToCheck.TelligenceName = telligenceLocation.Description;
                            locationToCheck.IsMapped = true;
                            locationToCheck.DisplayDeleteButton = true;

                            string labeledType = this.GetLocationLabel(locationToCheck);
                            // A Floor whose Telligence description is "Ward 3" ends up named "Ward
                            // 3 (FL)".
                            locationToCheck.TelligenceName = locationToCheck.TelligenceName + labeledType;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like LoadTheUniteMapping, but searches only the top level of uniteLocationsWithUnits
        /// without flattening and always appends " (DA)"; it returns silently when nothing matches.
        /// </summary>
        private void LoadTheTopNodeMapping(TelligenceDeptMappingModel location)
        {
            LocationUiMappingModel locationToCheck = this.uniteLocationsWithUnits.FirstOrDefault(
                item =>
                    item.Id.ToString(CultureInfo.InvariantCulture) == location.AscomId && (item.Type != SourceLocationTypeModel.Bed || item.Type != SourceLocationTypeModel.Room));

            if (locationToCheck == null) return;

            locationToCheck.TelligenceId = Convert.ToInt32(location.RemoteId);
            locationToCheck.RelationalMapId = location.Id;

            if (this.telligenceLocations.Count > 0)
            {
                SourceLocationDataContract telligenceLocation =
                    this.telligenceLocations.FirstOrDefault(item => item.Id == locationToCheck.TelligenceId);

                if (telligenceLocation != null)
                {
                    locationToCheck.TelligenceName = telligenceLocation.Description + " (DA)";
                    locationToCheck.IsMapped = true;
                    locationToCheck.DisplayDeleteButton = true;
                }
            }
        }

        /// <summary>
        /// At the root call (parentNode null) it takes items with no ParentId or whose Id is in
        /// topParentSourceIds and adds them to TelligenceLocationsList; deeper calls take items
        /// whose ParentId equals the parent's PkId and append them to its Locations. For items 1
        /// (no parent), 2 (parent 1) and 3 (parent 2), 1 becomes a root, 2 its child and 3 a
        /// grandchild.
        /// </summary>
        private void BuildTreeViewForDataGrid(
            IEnumerable<SourceLocationDataContract> telligenceLocationList,
            LocationUiMappingModel parentNode,
            IEnumerable<int> topParentSourceIds)
        {
            // Materialized once and passed down, but each level still scans the whole list;
            // ParentId links must not form a cycle or the recursion never ends.
            var allLocations = telligenceLocationList.ToList();

            foreach (SourceLocationDataContract item in allLocations
                .Where(item => parentNode == null
                    ? item.ParentId == null || topParentSourceIds.Contains(item.Id)
                    : item.ParentId == parentNode.PkId))
            {
                // The module and organization are read from item.Module and selectedDepartment, so
                // both must be non-null.
                var locationModel = new LocationUiMappingModel()
                {
                    Id = item.SourceId,
                    Name = item.Description,
                    PkId = item.Id,
                    ModuleId = item.Module.Id,
                    OrganizationId = this.selectedDepartment.Id,
                    Type = LocationMappingConverter.Convert(item.Type),
                    IsExpanded = true,
                    IsTopNode = false
                };

                if (parentNode == null)
                {
                    // Root rows start collapsed while every descendant keeps IsExpanded true from
                    // the initializer.
                    locationModel.IsExpanded = false;
                    this.TelligenceLocationsList.Add(locationModel);
                }
                else
                {
                    parentNode.Locations.Add(locationModel);
                }

                // Recurses with the new node as parent, so the depth of the call stack equals the
                // depth of the tree.
                this.BuildTreeViewForDataGrid(allLocations, locationModel, topParentSourceIds);
            }
        }

        /// <summary>
        /// Maps a location type to a short suffix with a leading space, ready to append to a name;
        /// any type not listed gives an empty string, so the name is unchanged.
        /// </summary>
        private string GetLocationLabel(LocationUiMappingModel location)
        {
            var typeLabel = string.Empty;
            switch (location.Type)
            {
                case SourceLocationTypeModel.Bed:
                    typeLabel = " (BD)";
                    break;

                case SourceLocationTypeModel.Building:
                    typeLabel = " (BLDG)";
                    break;

                case SourceLocationTypeModel.Corridor:
                    typeLabel = " (COR)";
                    break;

                case SourceLocationTypeModel.Floor:
                    typeLabel = " (FL)";
                    break;

                case SourceLocationTypeModel.Room:
                    typeLabel = " (RM)";
                    break;

                case SourceLocationTypeModel.Toilet:
                    typeLabel = " (TL)";
                    break;

                case SourceLocationTypeModel.AssignmentArea:
                    typeLabel = " (Area)";
                    break;

                default:
                    typeLabel = string.Empty;
                    break;
            }

            return typeLabel;
        }

        /// <summary>
        /// Same selection and recursion as BuildTreeViewForDataGrid, but fills
        /// telligenceLocationsReferenceList and leaves OrganizationId, IsExpanded and IsTopNode at
        /// their defaults.
        /// </summary>
        private void BuildTreeViewReferenceList(
            IEnumerable<SourceLocationDataContract> telligenceLocationList,
            LocationUiMappingModel parentNode,
            IEnumerable<int> topParentSourceIds)
        {
            var allLocations = telligenceLocationList.ToList();

            foreach (SourceLocationDataContract item in allLocations
                         .Where(item => parentNode == null
                             ? item.ParentId == null || topParentSourceIds.Contains(item.Id)
                             : item.ParentId == parentNode.PkId))
            {
                var locationModel = new LocationUiMappingModel()
                {
                    Id = item.SourceId,
                    Name = item.Description,
                    PkId = item.Id,
                    ModuleId = item.Module.Id,
                    Type = LocationMappingConverter.Convert(item.Type)
                };

                if (parentNode == null)
                {
                    
                    this.telligenceLocationsReferenceList.Add(locationModel);
                }
                else
                {
                    parentNode.Locations.Add(locationModel);
                }

                this.BuildTreeViewReferenceList(allLocations, locationModel, topParentSourceIds);
            }
        }

        /// <summary>
        /// Enables the selected skipped location again by deleting its skipped mapping.
        /// </summary>
        /// <remarks>A "Fire and Forget" command.</remarks>
        private void EnableSkippedLocation()
        {
            // A skip map stores the Telligence PkId as an invariant string in RemoteId, so that is
            // the lookup key; SelectedTelligenceLocation must not be null, and only the first
            // match is deleted.
            TelligenceDeptMappingModel location = this.listOfLocationMaps.FirstOrDefault(x =>
                                                                                              x.RemoteId ==
                                                                                              this.SelectedTelligenceLocation.PkId
                                                                                                  .ToString(CultureInfo
                                                                                                      .InvariantCulture));
            // With no skip map for the selection, nothing happens and no message is shown.
            if (location != null)
            {
                var deleteList = new List<int> { location.Id };
                this.DeleteSkippedEventMapping(deleteList);
            }
        }

        /// <summary>
        /// Deletes the skipped event mapping.
        /// </summary>
        /// <remarks>A "Fire and Forget" command.</remarks>
        private async void DeleteSkippedEventMapping(List<int> deleteList)
        {
            // The busy handle stays open until the continuation finishes, because the outer await
            // waits for the unwrapped inner task of the continuation.
            using (this.eventAggregator.CreateBusyHandle())
            {
                // The continuation is scheduled on the synchronization context current at the
                // call, so this must start on the UI thread for the property updates to run there.
                await RelationalMappingCache.Instance.DeleteMapsByIntegrationId(deleteList, this.mapOwner,
                        this.selectedIntegration.Id)
                    .ContinueWith(async (task) =>

                    {
                        // A faulted delete changes no state and shows nothing to the user.
                        if (!task.IsFaulted)
                        {
                            this.DataChanged = true;
                            // The owner returned by the server replaces the cached one, so later
                            // add and delete calls send the current owner.
                            this.mapOwner = task.Result.MapOwner;
                            // Awaited before the flags are reset, so the refreshed lists are in
                            // place when the counters below run.
                            await RefreshListOfMapsAndOwnerInfo().ConfigureAwait(true);

                            this.SelectedTelligenceLocation.IsSkipped = false;
                            this.SelectedTelligenceLocation.IsMapped = false;

                            this.SkipVisibleEnableCollapsed = true;

                            // remove the old entry for the map
                            int deleteId = deleteList.FirstOrDefault();
                            // Only the first id is removed locally, which matches
                            // EnableSkippedLocation passing exactly one.
                            TelligenceDeptMappingModel deleted = this.listOfLocationMaps.FirstOrDefault(item => item.Id == deleteId);
                            this.listOfLocationMaps.Remove(deleted);

                            // Recounted after the local list changes, so the counter and the
                            // show/hide button reflect the deletion.
                            this.UnmappedLocationCounter();
                            this.CheckForSkippedMappings();
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext()).Unwrap().ConfigureAwait(true);
            }
        }

        private void CheckForSkippedMappings()
        {
            // The show/hide button stays visible while any Disabled map with SkippedAscomId
            // remains.
            this.DisplayTheShowHideButton = this.listOfLocationMaps.Any(x => x.AscomId == SkippedAscomId && x.Kind == MapKind.Disabled);
        }

        /// <summary>
        /// Skip the selected location from being mapped.
        /// </summary>
        /// <remarks>A "Fire and Forget" command.</remarks>
        private async void SkipLocation()
        {
            // A location that already has a mapping can't be skipped; the user gets a warning and
            // no map is created.
            if (this.SelectedTelligenceLocation?.IsMapped == true)
            {
                CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Integrations.Location.Already.Mapped.Title", "Integrations.Not.Skipped.Location.Mapped.Message", ModalDialogIconType.Warning);
                return;
            }

            // Nothing happens when no location is selected or it is already skipped.
            if (this.SelectedTelligenceLocation != null && this.SelectedTelligenceLocation.IsSkipped == false)
            {
                // The skip is a Disabled map with SkippedAscomId and the PkId as RemoteId, the
                // same key EnableSkippedLocation and CheckForSkippedMappings look for.
                var newMap = new RelationalMapDataContract()
                {
                    AscomId = SkippedAscomId,
                    RemoteId = this.SelectedTelligenceLocation.PkId.ToString(CultureInfo.InvariantCulture),
                    Kind = MapKind.Disabled,
                    Owner = this.mapOwner
                };
                List<RelationalMapDataContract> relationalMaps = new List<RelationalMapDataContract>() { newMap };

                using (this.eventAggregator.CreateBusyHandle())
                {
                    // Unlike the delete, the add also passes selectedDepartment's Id; the
                    // continuation again runs on the UI context.
                    await RelationalMappingCache.Instance.AddMapsByIntegrationId(relationalMaps, this.mapOwner,
                            this.selectedDepartment.Id, this.selectedIntegration.Id)
                        .ContinueWith(async (task) =>
                        {
                            // A fault or a null result leaves every list and flag unchanged.
                            if (!task.IsFaulted && task.Result != null)
                            {
                                this.DataChanged = true;

                                await this.RefreshListOfMapsAndOwnerInfo().ConfigureAwait(true);
                                // Marks the tree rows for the returned maps as skipped, after the
                                // refresh has run.
                                this.UpdateTelligenceLocationForSkippedItem(task.Result);

                                this.DisplayTheShowHideButton = true;

                                // Once a skipped map exists, the toggle text switches to its hide
                                // form.
                                this.ShowSkipButtonText = ResourceManagerExtensions.GetStringSafe(this.resourceManager, "Integrations.Hide.Skipped");
                                // get a map from the list to add it to the mapping list keep references
                                var map = task.Result.Maps.FirstOrDefault();
                                this.listOfLocationMaps.Add(LocationMappingConverter.ConvertToMappingModel(map));
                                // Set from the selection's IsSkipped after the tree update, so it
                                // is false when the selection is one of the rows just marked.
                                this.SkipVisibleEnableCollapsed = !this.selectedTelligenceLocation.IsSkipped;
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext()).Unwrap().ConfigureAwait(true);
                }
            }
        }

        /// <summary>
        /// Flattens TelligenceLocationsList through Locations and sets IsSkipped on every node
        /// whose PkId, as an invariant string, equals a returned map's RemoteId. It only ever sets
        /// the flag and never clears it.
        /// </summary>
        private void UpdateTelligenceLocationForSkippedItem(MapResultDataContract map)
        {
            var allLocations = this.TelligenceLocationsList.SelectMany(itemx => itemx.FlattenHierarchy(model => model.Locations)).ToList();

            foreach (RelationalMapDataContract item in map.Maps)
            {
                foreach (var location in allLocations)
                {
                    if (item.RemoteId == location.PkId.ToString(CultureInfo.InvariantCulture))
                    {
                        location.IsSkipped = true;
                    }
                }
            }
        }
        #endregion
    }
}
