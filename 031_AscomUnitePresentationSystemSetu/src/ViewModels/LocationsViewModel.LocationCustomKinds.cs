/*
 * Loads every location custom kind from the command facade in pages, maps them to
 * LocationCustomKindNewModel and, through dispatcher callbacks, swaps them into
 * LocationCustomKinds before rebuilding the per-kind filtered collections, the kind list and each
 * dropdown's default selection, and then running SearchCommand. The filtering callbacks read
 * LocationCustomKinds inside their own callbacks, which are posted after the one that refills it.
 * Change notifications either strip the listed Ids from every collection in place or start a full
 * reload, and then always refresh locations and organizations. FilterLocationKinds builds the list
 * of kinds a new child of the selected location may have from the filtered LocationKinds view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.ExtensionMethods;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.Popups;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Extensions;
using AutoMapper;
using Ascom.Unite.Presentation.Facades.Localization;
using Ascom.Unite.Presentation.Localization;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.UtilityLibrary.CommonDataTypes;
using Ascom.Unite.UtilityLibrary.Logging;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows.Threading;
using System.Windows;
using Ascom.Unite.Presentation.Facades.NewModels;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    public partial class LocationsViewModel : BindableBase, INotifyServiceFaultInfo, INavigationAware
    {
        /// <summary>
        /// Pages through the query until the running index reaches the server's TotalCount. For
        /// example, with TotalCount 2500 the queries use Index 0, 1000 and 2000 and the loop stops
        /// at 2500. With TotalCount 0, one query returns no items and 0 &gt;= 0 ends the loop.
        /// </summary>
        private async Task GetLocationCustomKindsIfNecessary()
        {
            // Results are gathered in a local list and only handed to the bound collection once
            // paging is complete.
            var locationCustomKinds = new List<LocationCustomKindNewModel>();
            // Get all available LocationCustomKinds
            var finished = false;
            var index = 0;
            while (!finished)
            {
                var locationCustomKindsQuery = new LocationCustomKindQuery
                {
                    Index = index,
                    BatchCount = 1000
                };
                // Each batch is awaited before the next request, so batches are added in index
                // order.
                var locationCustomKindsQueryResult = await Presentation.Facades.CommandFacade.SendQuery<LocationCustomKindQueryResult>(locationCustomKindsQuery);
                locationCustomKinds.AddRange(Mapper.Map<IEnumerable<LocationCustomKindNewModel>>(locationCustomKindsQueryResult.Items));

                // The index moves by the number of items actually returned rather than by
                // BatchCount, so a short final batch still lines up with TotalCount.
                index += locationCustomKindsQueryResult.Items.Count();
                finished = index >= locationCustomKindsQueryResult.TotalCount;
            }
            // The bound collection is cleared and refilled on the dispatcher rather than on the
            // thread that ran the queries.
            Presentation.Facades.Dispatcher.BeginInvoke(
                () =>
                {
                    LocationCustomKinds.Clear();
                    LocationCustomKinds.AddRange(locationCustomKinds);
                });

            // Custom is filtered first into FilteredLocationCustomKinds, which never gets a
            // placeholder entry because of the Custom check in the filter method.
            FilterLocationCustomKindsForLocationType(LocationKindModel.Custom, FilteredLocationCustomKinds);
            // Filter kind
            Presentation.Facades.Dispatcher.BeginInvoke(() => FilterLocationKinds());
            // Filter custom kind for Building
            FilterLocationCustomKindsForLocationType(LocationKindModel.Building, FilteredLocationCustomKindsForBuilding);
            // Filter custom kind for Floor
            FilterLocationCustomKindsForLocationType(LocationKindModel.Floor, FilteredLocationCustomKindsForFloor);
            // Filter custom kind for Corridor
            FilterLocationCustomKindsForLocationType(LocationKindModel.Corridor, FilteredLocationCustomKindsForCorridor);
            // Filter custom kind for Room
            FilterLocationCustomKindsForLocationType(LocationKindModel.Room, FilteredLocationCustomKindsForRoom);
            // Filter custom kind for Bed
            FilterLocationCustomKindsForLocationType(LocationKindModel.Bed, FilteredLocationCustomKindsForBed);
            // Filter custom kind for Toilet
            FilterLocationCustomKindsForLocationType(LocationKindModel.Toilet, FilteredLocationCustomKindsForToilet);
            // Filter location for the dropdown
            FilterLocationCustomKindDropdown();
        }

        /// <summary>
        /// Picks the default item for each per-kind dropdown and then runs a search. For each kind
        /// it prefers an entry whose Name equals the enum name, such as the "Room" placeholder or a
        /// custom kind named "Room". Otherwise it takes the first entry, or null when that list is
        /// empty.
        /// </summary>
        private void FilterLocationCustomKindDropdown()
        {
            Presentation.Facades.Dispatcher.BeginInvoke(() =>
            {
                // These Where queries are lazy, so Count and First below each enumerate the
                // filtered collection again. Names are compared with the current culture.
                var filteredBuildingCustomKinds = FilteredLocationCustomKindsForBuilding.Where(p => string.Equals(p.Name, LocationKindModel.Building.ToString(),StringComparison.CurrentCulture));
                var filteredFloorCustomKinds = FilteredLocationCustomKindsForFloor.Where(p => string.Equals(p.Name, LocationKindModel.Floor.ToString(), StringComparison.CurrentCulture));
                var filteredCorridorCustomKinds = FilteredLocationCustomKindsForCorridor.Where(p => string.Equals(p.Name, LocationKindModel.Corridor.ToString(), StringComparison.CurrentCulture));
                var filteredRoomCustomKinds = FilteredLocationCustomKindsForRoom.Where(p => string.Equals(p.Name, LocationKindModel.Room.ToString(), StringComparison.CurrentCulture));
                var filteredBedCustomKinds = FilteredLocationCustomKindsForBed.Where(p => string.Equals(p.Name, LocationKindModel.Bed.ToString(), StringComparison.CurrentCulture));
                var filteredToiletCustomKinds = FilteredLocationCustomKindsForToilet.Where(p => string.Equals(p.Name, LocationKindModel.Toilet.ToString(), StringComparison.CurrentCulture));

                FilteredLocationCustomKindForBuilding = filteredBuildingCustomKinds.Count() > 0 ? filteredBuildingCustomKinds.First() : FilteredLocationCustomKindsForBuilding.FirstOrDefault();
                FilteredLocationCustomKindForFloor = filteredFloorCustomKinds.Count() > 0 ? filteredFloorCustomKinds.First() : FilteredLocationCustomKindsForFloor.FirstOrDefault();
                FilteredLocationCustomKindForCorridor = filteredCorridorCustomKinds.Count() > 0 ? filteredCorridorCustomKinds.First() : FilteredLocationCustomKindsForCorridor.FirstOrDefault();
                FilteredLocationCustomKindForRoom = filteredRoomCustomKinds.Count() > 0 ? filteredRoomCustomKinds.First() : FilteredLocationCustomKindsForRoom.FirstOrDefault();
                FilteredLocationCustomKindForBed = filteredBedCustomKinds.Count() > 0 ? filteredBedCustomKinds.First() : FilteredLocationCustomKindsForBed.FirstOrDefault();
                FilteredLocationCustomKindForToilet = filteredToiletCustomKinds.Count() > 0 ? filteredToiletCustomKinds.First() : FilteredLocationCustomKindsForToilet.FirstOrDefault();

                // The search runs inside the same callback, after all six selections have been
                // assigned.
                SearchCommand.Execute();
            });
        }

        /// <summary>
        /// Refills the given collection on the dispatcher with the custom kinds whose Kind equals
        /// the requested kind, reading LocationCustomKinds when the callback runs rather than when
        /// it is posted.
        /// </summary>
        private void FilterLocationCustomKindsForLocationType(LocationKindModel locationKindModel, ObservableCollection<LocationCustomKindNewModel> filteredLocationCustomKindsForLocationType)
        {
            Presentation.Facades.Dispatcher.BeginInvoke(
                () =>
                {
                    filteredLocationCustomKindsForLocationType.Clear();
                    filteredLocationCustomKindsForLocationType.AddRange(LocationCustomKinds.Where(ur => ur.Kind == locationKindModel));

                    // Display default value
                    if (filteredLocationCustomKindsForLocationType.Count <= 0 && locationKindModel != LocationKindModel.Custom)
                    {
                        // The placeholder leaves Id at its default and takes the enum name. For
                        // example, with no Bed custom kinds the list holds one entry, Name "Bed"
                        // and Kind Bed, which FilterLocationCustomKindDropdown then selects.
                        filteredLocationCustomKindsForLocationType.Add(
                            new LocationCustomKindNewModel
                            {
                                Name = locationKindModel.ToString(),
                                Kind = locationKindModel
                            }
                        );
                    }
                });
        }

        /// <summary>
        /// Handles a custom-kind notification parsed from the raw data. The in-place removal runs
        /// directly on the calling thread, not through the dispatcher.
        /// </summary>
        public void RefreshLocationCustomKinds(NotificationData data)
        {
            var notification = LocationCustomKindNotification.Parse(data);
            // Only a topic equal to this fixed string is treated as a deletion. Every other topic
            // triggers a full reload.
            if (notification.Topic == "LocationCustomKindDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142")
            {
                // The same Id set is removed from the master list and from every derived
                // collection, so none of them keeps a deleted kind. Placeholder entries keep their
                // default Id and stay unless that Id is listed.
                LocationCustomKinds.RemoveWhere(x => notification.LocationCustomKindIds.Contains(x.Id));
                FilteredLocationCustomKinds.RemoveWhere(x => notification.LocationCustomKindIds.Contains(x.Id));
                FilteredLocationKinds.RemoveWhere(x => notification.LocationCustomKindIds.Contains(x.Id));
                FilteredLocationCustomKindsForBuilding.RemoveWhere(x => notification.LocationCustomKindIds.Contains(x.Id));
                FilteredLocationCustomKindsForFloor.RemoveWhere(x => notification.LocationCustomKindIds.Contains(x.Id));
                FilteredLocationCustomKindsForCorridor.RemoveWhere(x => notification.LocationCustomKindIds.Contains(x.Id));
                FilteredLocationCustomKindsForRoom.RemoveWhere(x => notification.LocationCustomKindIds.Contains(x.Id));
                FilteredLocationCustomKindsForBed.RemoveWhere(x => notification.LocationCustomKindIds.Contains(x.Id));
                FilteredLocationCustomKindsForToilet.RemoveWhere(x => notification.LocationCustomKindIds.Contains(x.Id));
            }
            else
            {
                // The reload is started without awaiting it, so RefreshLocationsAndOrganizations
                // below is called before its queries finish.
                GetLocationCustomKindsIfNecessary();
            }
            RefreshLocationsAndOrganizations();
        }

        /// <summary>
        /// Expands and selects tree nodes after an update. A null match changes nothing.
        /// </summary>
        private void ExpandAndSelectOnUpdate(LocationExUiModel match)
        {
            if (match != null)
            {
                // A current selection with a nonzero Id is expanded in place of the match itself.
                if (SelectedLocation != null && SelectedLocation.Id != 0)
                {
                    SelectedLocation.IsExpanded = true;
                }
                else
                {
                    match.IsExpanded = true;
                }
                // A Bed match is not selected itself. Instead the current selection, if any, is
                // selected again.
                if (match.Kind != LocationKindModel.Bed)
                {
                    match.IsSelected = true;
                }
                else if (SelectedLocation != null)
                {
                    // select parent
                    SelectedLocation.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds FilteredLocationKinds from the kinds left in LocationKinds.View after its
        /// filter is set from the selected location. When nothing is selected, the filter stays as
        /// it was left by the previous call.
        /// </summary>
        private void FilterLocationKinds()
        {
            // On Trigger LocationKinds.View.Refresh
            FilteredLocationKinds.Clear();
            if (selectedLocation != null)
            {
                if (selectedLocation.Kind == LocationKindModel.Custom)/* Not applicable for Organization */
                {
                    // With a Custom row selected, only enum values numerically below Custom stay
                    // visible.
                    LocationKinds.View.Filter = (ur) => (int)ur < (int)LocationKindModel.Custom;
                }
                else if (selectedLocation.Kind == LocationKindModel.Custom)
                {
                    // Get only LocationCustomKinds for Custom row kind
                    FilteredLocationKinds.AddRange(LocationCustomKinds.Where((locKind) => (int)locKind.Kind >= (int)LocationKindModel.Custom));
                    // Filter to remove Location Kind enum
                    LocationKinds.View.Filter = (ur) => ur.ToString().StartsWith("c");
                }
                else
                {
                    // Keeps enum values numerically greater than the selected location's kind. The
                    // predicate reads the selectedLocation field when the view evaluates it, not
                    // when it is created.
                    LocationKinds.View.Filter = new Predicate<object>(ur => (int)ur > (int)selectedLocation.Kind);
                    FilteredLocationKinds.RemoveWhere((locKind) => (int)locKind.Kind <= (int)selectedLocation.Kind);
                }
            }

            // For each visible kind, its custom kinds are copied as new models with the same Id,
            // Name and Kind. When a kind has no custom kinds, one entry named after the enum value
            // is added instead, in the same way as the per-kind placeholders.
            foreach (var locationKind in LocationKinds.View)
            {
                // View items are objects, so they are cast to a nullable LocationKindModel before
                // being compared with each custom kind's Kind.
                if (LocationCustomKinds.Where(p => p.Kind == (locationKind as LocationKindModel?)).Count() > 0)
                {
                    LocationCustomKinds
                    .Where(p => p.Kind == (locationKind as LocationKindModel?))
                    .ForEach((locKnd) =>
                    {
                        FilteredLocationKinds.Add(new LocationCustomKindNewModel
                        {
                            Id = locKnd.Id,
                            Name = locKnd.Name,
                            Kind = locKnd.Kind
                        });
                    });
                }
                else
                {
                    FilteredLocationKinds.Add(new LocationCustomKindNewModel
                    {
                        Name = locationKind.ToString(),
                        Kind = (LocationKindModel)locationKind
                    });
                }
            }
        }
    }
}
