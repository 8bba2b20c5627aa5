using System;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls.Telligence;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Events;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence
{
    public partial class TelligenceLocationMappingViewModel : BindableBase
    {
        /// <summary>
        /// Rebuilds both location trees for one department while a busy indicator is shown; the
        /// handle is disposed on every path, including the early return.
        /// </summary>
        private async Task CreateTelligenceLocationLists(int departmentId)
        {
            using (BusyWaiterHandleHelper.CreateBusyHandle(eventAggregator))
            {
                TelligenceDeptMappingModel organizationMap = null;

                if (this.listOfOrganizationMaps != null && this.listOfOrganizationMaps.Count > 0)
                {
                    // Get departments
                    List<int> selectedDepartmentsIds =
                        this.listOfOrganizationMaps.Where(x => x.Organization.Id == departmentId).Select(x => int.Parse(x.RemoteId))
                            .ToList();
                    List<SourceOrganizationDataContract> departments = await this.LoadSelectedDepartmentsLocations(selectedDepartmentsIds);

                    // Create Telligence list
                    this.BuildTelligenceLocationsList(departments);
                    // The platform tree is rebuilt after the nurse-call tree, inside the same busy
                    // handle.
                    await this.CreateUniteLocationLists();
                }
                else if (this.newMap != null)
                {
                    organizationMap = this.newMap;
                }
                else
                {
                    return;
                }

                // Only the pending new map is loaded here; a non-numeric remote id is quietly
                // ignored.
                if (organizationMap != null && int.TryParse(organizationMap.RemoteId, out int organizationId))
                {
                    await this.LoadSelectedDepartmentsLocations(organizationId);
                }
            }
        }

        /// <summary>
        /// A non-empty pattern gives a flat, sorted list of prefix matches; an empty or null
        /// pattern leaves search mode and rebuilds the full tree.
        /// </summary>
        private void SearchTelligenceLocations(string pattern)
        {
            if (string.IsNullOrEmpty(pattern) == false)
            {
                this.isSearching = true;
                this.telligenceSearchPattern = pattern;
                List<LocationUiMappingModel> allLocaions =
                    this.telligenceLocationsReferenceList.SelectMany(i => i.FlattenHierarchy(x => x.Locations)).ToList();
                // Only maps for the selected department are considered.
                List<TelligenceDeptMappingModel> listOflocs = this.listOfLocationMaps.Where(
                    x => x.Organization.Id == this.selectedDepartment.Id).ToList();
                this.TelligenceLocationsList.Clear();
                foreach (var item in allLocaions.Where(x => x.Name.StartsWith(pattern, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // The match is on the remote id as an invariant-culture string of PkId, the
                    // same form the department maps store it in.
                    var indexMap = listOflocs.FirstOrDefault(x => x.RemoteId.Equals(item.PkId.ToString(CultureInfo.InvariantCulture)));
                    // A detached copy is shown so appending the label to Name does not change the
                    // reference tree used for later searches.
                    LocationUiMappingModel location = new LocationUiMappingModel
                    {
                        PkId = item.PkId,
                        ModuleId = item.ModuleId,
                        Name = item.Name,
                        Type = item.Type,
                        Id = item.Id,
                        Parent = item.Parent
                    };

                    var itemLabel = this.GetLocationLabel(location);
                    location.Name += itemLabel;

                    // Add items to its list if the site is not yet mapped
                    if (indexMap == null)
                    {
                        this.TelligenceLocationsList.Add(location);
                    }
                    else if (indexMap.AscomId == SkippedAscomId && this.showSkippedLocations == false)
                    {
                        location.IsSkipped = true;
                        this.TelligenceLocationsList.Add(location);
                    }
                }

                // The list is replaced rather than sorted in place, so bindings see a new
                // collection ordered by the labelled name.
                this.TelligenceLocationsList = new ObservableCollection<LocationUiMappingModel>(this.TelligenceLocationsList.OrderBy(i=>i.Name));
            }
            else
            {
                this.isSearching = false;
                this.telligenceSearchPattern = pattern;

                // no search pattern, so reset search list
                this.CreateTelligenceLocationLists(this.selectedDepartment.Id);
            }
        }

        /// <summary>
        /// A prefix search gives a flat list of platform locations; an empty pattern reloads the
        /// mapped tree.
        /// </summary>
        private void SearchUniteLocations(string pattern)
        {
            if (string.IsNullOrEmpty(pattern) == false)
            {
                List<LocationUiMappingModel> allUniteLocaions =
                    this.uniteLocations.SelectMany(itemx => itemx.FlattenHierarchy(model => model.Locations)).ToList();

                this.UniteLocationsList.Clear();
                foreach (var locationsItem in allUniteLocaions.Where(
                    item => item.Name.StartsWith(pattern, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // Each match is wrapped with no parent, so results show as flat entries rather
                    // than in their hierarchy.
                    var item = new LocationTreeItem(locationsItem, null, 1);
                    UniteLocationsList.Add(item);
                }
            }
            else
            {
                this.LoadMappedUniteList();
            }
        }

        private async void RefreshUniteLocations()
        {
            await this.CreateUniteLocationLists();
        }

        /// <summary>
        /// In search mode the list is flat, so skipped entries are removed directly; otherwise the
        /// tree is pruned branch by branch.
        /// </summary>
        private void RemoveSkippedLocationsFromList()
        {
            if (this.isSearching)
            {
                // go through list and take out any skipped items
                foreach (var item in this.TelligenceLocationsList.ToList())
                {
                    if (item.IsSkipped)
                    {
                        this.TelligenceLocationsList.RemoveWhere(x => x.Id == item.Id && x.ModuleId == item.ModuleId);
                    }
                }
            }
            else
            {
                // go through list and take out any skipped items
                foreach (var item in this.TelligenceLocationsList.ToList())
                {
                    this.RemoveSkippedItemsFromList(item);
                }
            }

            this.ShowSkipButtonText = this.resourceManager.GetStringSafe("Integrations.Show.Skipped");
        }

        private void RemoveSkippedItemsFromList(LocationUiMappingModel node)
        {
            // A node stays when it, or any descendant, is not skipped; only fully skipped branches
            // are detached from their parent or from the root list.
            bool hasChild = this.CheckForChildNotSkipped(node);
            if (hasChild == false && node.Parent != null)
            {
                node.Parent.Locations.RemoveFirstWhere(x => x.Id == node.Id && x.ModuleId == node.ModuleId);
            }
            else if (hasChild == false && node.Parent == null)
            {
                this.TelligenceLocationsList.RemoveWhere(x => x.Id == node.Id && x.ModuleId == node.ModuleId);
            }

            // Children are walked even after the node itself was removed, so a kept node can still
            // lose its fully skipped sub-branches; ToList copies the children so removal during
            // the walk is allowed.
            foreach (var childNode in node.Locations.ToList())
            {
                this.RemoveSkippedItemsFromList(childNode);
            }
        }

        /// <summary>
        /// Returns true as soon as this node or any descendant is not skipped; a skipped leaf
        /// returns false.
        /// </summary>
        private bool CheckForChildNotSkipped(LocationUiMappingModel node)
        {
            bool hasChild = false;
            if (node.IsSkipped == false)
            {
                return true;
            }

            foreach (var childNode in node.Locations.ToList())
            {
                hasChild = this.CheckForChildNotSkipped(childNode);
                if (hasChild)
                {
                    break;
                }
            }

            return hasChild;
        }

        /// <summary>
        /// Looks the skipped map up in the full reference tree by remote id; nothing happens if no
        /// location has that PkId.
        /// </summary>
        private void AddSkippedItemBackToList(TelligenceDeptMappingModel skippedItem)
        {
            // Add the item back to the Telligence list
            if (this.isSearching)
            {
                this.AddLocationBackToSearchedTelligenceList(skippedItem);
                return;
            }

            var itemToAdd = this.telligenceLocationsReferenceList.SelectMany(itemx => itemx.FlattenHierarchy(itemx1 => itemx1.Locations))
                .ToList().FirstOrDefault(x => x.PkId.ToString(CultureInfo.InvariantCulture) == skippedItem.RemoteId);
            if (itemToAdd != null)
            {
                itemToAdd.IsSkipped = true;
                this.AddSkippedLocationBackToNurseCall(itemToAdd);
            }
        }

        private void AddLocationBackToSearchedTelligenceList(TelligenceDeptMappingModel skippedItem)
        {
            var itemToAdd = this.telligenceLocationsReferenceList.SelectMany(itemx => itemx.FlattenHierarchy(itemx1 => itemx1.Locations))
                .ToList().FirstOrDefault(x => x.PkId.ToString(CultureInfo.InvariantCulture) == skippedItem.RemoteId);
            if (itemToAdd != null)
            {
                LocationUiMappingModel newlocation = new LocationUiMappingModel()
                {
                    Id = itemToAdd.Id,
                    IsMapped = false,
                    Type = itemToAdd.Type,
                    Name = itemToAdd.Name,
                    PkId = itemToAdd.PkId,
                    ModuleId = itemToAdd.ModuleId,
                    OrganizationId = this.selectedDepartment.Id,
                    IsSkipped = true,
                    Parent = itemToAdd.Parent,
                    TelligenceId = itemToAdd.Id
                };
                var itemLabel = this.GetLocationLabel(newlocation);
                    newlocation.Name += itemLabel;
                // The location is added only if no entry with the same Id and ModuleId is present,
                // so repeated restores do not duplicate it.
                if (this.TelligenceLocationsList.All(x => x.Id != newlocation.Id || x.ModuleId != newlocation.ModuleId))
                {
                    this.TelligenceLocationsList.Add(newlocation);
                }
                this.TelligenceLocationsList = new ObservableCollection<LocationUiMappingModel>(this.TelligenceLocationsList.OrderBy(i => i.Name));
            }
        }

        private void AddSkippedLocationBackToNurseCall(LocationUiMappingModel locationToAdd)
        {
            if (locationToAdd != null)
            {
                // The visible tree is flattened to find whether the location is already shown
                // anywhere, not just at the root.
                var check = this.TelligenceLocationsList.SelectMany(item => item.FlattenHierarchy(itemx => itemx.Locations)).ToList()
                    .Where(x => x.Id == locationToAdd.Id && x.ModuleId == locationToAdd.ModuleId).ToList();
                if (check.Any() == false)
                {
                    // see if we can find the parent in the list already
                    if (locationToAdd.Parent == null)
                    {
                        var itemLabel = this.GetLocationLabel(locationToAdd);
                        string fullName = locationToAdd.Name + itemLabel;
                        LocationUiMappingModel newItem = new LocationUiMappingModel()
                        {
                            Id = locationToAdd.Id,
                            IsMapped = locationToAdd.IsMapped,
                            Type = locationToAdd.Type,
                            Name = fullName,
                            Parent = null,
                            PkId = locationToAdd.PkId,
                            ModuleId = locationToAdd.ModuleId,
                            OrganizationId = this.selectedDepartment.Id,
                            IsSkipped = true
                        };
                        this.TelligenceLocationsList.Add(newItem);
                        this.TelligenceLocationsList = new ObservableCollection<LocationUiMappingModel>(this.TelligenceLocationsList.OrderBy(x => x.Name));
                    }
                    else
                    {
                        // The flag is reset before the search so the fallback below runs only when
                        // no visible node accepted the location.
                        this.locationAdded = false;
                        foreach (var item in this.TelligenceLocationsList)
                        {
                            // Search mapped list for the parent site
                            this.FindSkippedNodesParentAddToLocationsList(item, locationToAdd);
                        }

                        // Location wasn't added, look for ancestors
                        if (this.locationAdded == false)
                        {
                            // Create a list of already added items
                            this.GetListOfParent(locationToAdd.Parent);

                            foreach (var item in this.TelligenceLocationsList)
                            {
                                // Find a skipped location node (were just looking for the parents in list)
                                this.LookForParentsAndAddChild(item, locationToAdd);
                            }
                        }
                    }
                }
                else
                {
                    // A location already visible is only marked as skipped again.
                    var itemToRemoveSkipped = check.FirstOrDefault();
                    if (itemToRemoveSkipped != null)
                    {
                        itemToRemoveSkipped.IsSkipped = true;
                    }
                }
            }
        }
    }
}
