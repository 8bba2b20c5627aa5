/*
 * Undoes a mapping between a Unite location and a Telligence location across the mapping screen's
 * two trees and its map lists. ClearTelligenceMapping finds the removed map's Telligence reference
 * and rebuilds it as a fresh unmapped entry. It then either puts an assignment area back at the
 * root of TelligenceLocationsList or restores a parent and child, and finally clears mapped flags
 * in both trees for the selected Unite node. CheckAndRemoveTopNodeMapping separately drops a
 * top-node map, and UpdateTopNodeDeletedMapping resets the matching root-level Unite entry. The
 * listWithMappingsRemoved field carries a snapshot from ClearTelligenceMapping to
 * AddChildBackToList.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence;

public partial class TelligenceLocationMappingViewModel : BindableBase
{
    /// <summary>
    /// For each non-skipped top-node location map, finds its Unite location by Id string and
    /// flattens that location's descendants. The top-node map is removed when the deleted item lies
    /// in that subtree and another non-top-node location map with a different RemoteId also points
    /// into it. The method returns after one removal, so at most one top-node map goes per call.
    /// </summary>
    private void CheckAndRemoveTopNodeMapping(TelligenceDeptMappingModel itemToDelete)
    {
        // The filtered maps are copied with ToList before the loop, whose body may remove an entry
        // from listOfLocationMaps.
        foreach (var listOfLocationMap in listOfLocationMaps.Where(x=> x.AscomId != SkippedAscomId && x.Kind == MapKind.Location && x.IsTopNode).ToList())
        {
            var getMapping = uniteLocationsWithUnits.FirstOrDefault(x => x.Id.ToString(CultureInfo.InvariantCulture) == listOfLocationMap.AscomId);

            if (getMapping == null)
            {
                continue;
            }

            // Only getMapping's child locations and what FlattenHierarchy yields from them are
            // searched, not getMapping itself.
            var flatUniteLocations = getMapping.Locations.SelectMany(x => x.FlattenHierarchy(model => model.Locations).Where(y=> y.Id.ToString(CultureInfo.InvariantCulture) == itemToDelete.AscomId)).ToList();

            if (flatUniteLocations.Count > 0)
            {
                var currentNode = getMapping.Locations.SelectMany(itemx=> itemx.FlattenHierarchy(model => model.Locations)).ToList();

                var currentMapItem = listOfLocationMap;

                if (listOfLocationMaps.Where(x => x.AscomId != SkippedAscomId && x.Kind == MapKind.Location && !x.IsTopNode && x.RemoteId != currentMapItem.RemoteId).Any(mapping => currentNode.Any(x => x.Id.ToString(CultureInfo.InvariantCulture) == mapping.AscomId)))
                {
                    UpdateTopNodeDeletedMapping(listOfLocationMap);
                    return;
                        
                }
            }        
        }
    }
    /// <summary>
    /// Removes the map from both listOfLocationMaps and listOfTopNodesForMapList, then resets the
    /// matching Unite entry. Only root items of UniteLocationsList are checked, and the reference
    /// is looked up among root references only. If no root reference has the map's RemoteId, the
    /// map is still removed but no Unite entry is reset.
    /// </summary>
    private void UpdateTopNodeDeletedMapping(TelligenceDeptMappingModel selectedNodeMap)
    {
        listOfLocationMaps.Remove(selectedNodeMap);
        listOfTopNodesForMapList.Remove(selectedNodeMap);

        var selectedReferenceMatch = telligenceLocationsReferenceList
            .FirstOrDefault(x => x.PkId.ToString(CultureInfo.InvariantCulture) == selectedNodeMap.RemoteId);

        foreach (var item in UniteLocationsList)
        {
            var info = item.Item as LocationUiMappingModel;
            if (info!=null && selectedReferenceMatch != null)
            {
                // All three must match: for example, a map with RemoteId "12" and AscomId "5"
                // resets only the root entry with Id 5 whose TelligenceId is 12 in the reference's
                // module.
                if (info.TelligenceId != selectedReferenceMatch.PkId || info.ModuleId != selectedReferenceMatch.ModuleId) continue;
                if (info.Id.ToString(CultureInfo.InvariantCulture) != selectedNodeMap.AscomId) continue;
                info.IsMapped = false;
                info.IsMappedTopNode = false;
                info.TelligenceId = 0;
                info.TelligenceName = null;
                info.RelationalMapId = 0;
                info.DisplayDeleteButton = false;
            }
        }
    }

    private void ClearTelligenceMapping(TelligenceDeptMappingModel itemToDelete)
    {
        // Read before anything changes; both status updates at the end use it.
        var selectedNode = SelectedMap.Item as LocationUiMappingModel;

        // Unlike UpdateTopNodeDeletedMapping, the reference is searched in the whole flattened
        // reference tree.
        var flatReferenceList = telligenceLocationsReferenceList.SelectMany(itemx => itemx.FlattenHierarchy(model => model.Locations)).ToList();

        var selectedReferenceMatch = flatReferenceList.FirstOrDefault(x => x.PkId.ToString(CultureInfo.InvariantCulture) == itemToDelete.RemoteId);

        if (selectedReferenceMatch != null)
        {
            var newlocation = new LocationUiMappingModel()
            {
                Id = selectedReferenceMatch.Id,
                IsMapped = selectedReferenceMatch.IsMapped,
                DisplayDeleteButton = false,
                Type = selectedReferenceMatch.Type,
                Name = AddLabelToName(selectedReferenceMatch),
                Parent = selectedReferenceMatch.Parent,
                PkId = selectedReferenceMatch.PkId,
                ModuleId = selectedReferenceMatch.ModuleId,
                OrganizationId = selectedDepartment.Id,
                IsExpanded = true,
            };

            // Snapshot of the Telligence tree taken before anything is added back;
            // AddChildBackToList checks it for the removed location.
            listWithMappingsRemoved = TelligenceLocationsList.SelectMany(itemx=> itemx.FlattenHierarchy(model => model.Locations)).ToList();

            // Assignment areas are matched at the root of TelligenceLocationsList by Id and
            // ModuleId. An existing entry only loses IsMappedWithUnmappedChild; a missing one is
            // added, and the list is replaced by a name-sorted copy.
            if (newlocation.Type == SourceLocationTypeModel.AssignmentArea)
            {
                var matchLocation = TelligenceLocationsList.FirstOrDefault(x => x.Id == newlocation.Id && x.ModuleId == newlocation.ModuleId);

                if (matchLocation != null)
                {
                    matchLocation.IsMappedWithUnmappedChild = false;
                }
                else
                {
                    TelligenceLocationsList.Add(newlocation);
                    TelligenceLocationsList =
                        new ObservableCollection<LocationUiMappingModel>(TelligenceLocationsList.OrderBy(x => x.Name));
                }
                    
            }
            else
            {
                AddParentBackToList(newlocation);
                AddChildBackToList(newlocation, itemToDelete);
            }
        }

        // Order matters: UpdateStatusOfUnmappedItem reads selectedNode.TelligenceId.
        // UpdateTheMappingList can set that to 0 when selectedNode is itself the matched tree
        // entry, and then Telligence items with PkId 0 would match. Both calls run even when no
        // reference matched.
        UpdateStatusOfUnmappedItem(selectedNode);
        UpdateTheMappingList(selectedNode);
    }


    /// <summary>
    /// The label is appended directly, with no separator.
    /// </summary>
    private string AddLabelToName(LocationUiMappingModel location)
    {
        var label = GetLocationLabel(location);
        return location.Name + label;
    }

    /// <summary>
    /// Every flattened Telligence node whose PkId equals mapItem.TelligenceId is marked unmapped
    /// with its delete button hidden; null entries are skipped.
    /// </summary>
    private void UpdateStatusOfUnmappedItem(LocationUiMappingModel mapItem)
    {
        foreach (var itemx in TelligenceLocationsList.SelectMany(itemx => itemx.FlattenHierarchy(model => model.Locations)).ToList())
        {
            if (itemx == null || itemx.PkId != mapItem.TelligenceId) continue;
            itemx.IsMapped = false;
            itemx.DisplayDeleteButton = false;
        }
    }

    /// <summary>
    /// Flattens the Unite tree through Children and resets entries matching mapItem by Id and
    /// ModuleId. Only entries that are both mapped and showing a delete button are reset, and those
    /// are also expanded; the rest are left as they are.
    /// </summary>
    private void UpdateTheMappingList(LocationUiMappingModel mapItem)
    {
        foreach (var item in UniteLocationsList.SelectMany(itemx => itemx.FlattenHierarchy(model => model.Children)).ToList())
        {
            var locationMapped = item.Item as LocationUiMappingModel;

            if (locationMapped!= null)
            {
                if (locationMapped.Id != mapItem.Id || locationMapped.ModuleId != mapItem.ModuleId) continue;
                if (locationMapped is {IsMapped: true, DisplayDeleteButton: true})
                {
                    locationMapped.IsMapped = false;
                    locationMapped.DisplayDeleteButton = false;
                    locationMapped.TelligenceId = 0;
                    locationMapped.TelligenceName = null;
                    locationMapped.RelationalMapId = 0;
                    locationMapped.IsExpanded = true;
                }
            }

            
        }
    }

    /// <summary>
    /// locationWithoutMapping is a deferred query over the snapshot. If no snapshot entry's PkId
    /// equals the removed map's RemoteId, locationAdded is reset and locationToAdd is passed to
    /// FindParentAndAddToLocationsList for each root. Otherwise the first matching entry is marked
    /// unmapped in place, and nothing is added.
    /// </summary>
    private void AddChildBackToList(LocationUiMappingModel locationToAdd, TelligenceDeptMappingModel itemToDelete)
    {
        var locationWithoutMapping = listWithMappingsRemoved.Where(x=> x.PkId.ToString(CultureInfo.InvariantCulture) == itemToDelete.RemoteId);

        if (!locationWithoutMapping.Any())
        {
            locationAdded = false;

            foreach (var item in TelligenceLocationsList)
            {
                FindParentAndAddToLocationsList(item, locationToAdd);
            }
        }
        else
        {
            var parent = locationWithoutMapping.FirstOrDefault();
            if (parent != null)
            {
                parent.IsMapped = false;
                parent.IsMappedWithUnmappedChild = false;
            }
        }
    }
}
