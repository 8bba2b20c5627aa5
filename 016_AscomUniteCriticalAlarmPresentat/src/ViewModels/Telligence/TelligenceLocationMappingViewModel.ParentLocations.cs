/*
 * Puts nurse-call locations and their ancestors back into the shown tree of
 * TelligenceLocationsList, and takes mapped locations out of it. GetListOfParent fills the shared
 * listOfParents field. LookForParentsAndAddChild then reads that list, and it relies on the shared
 * locationAdded flag, which stops it after the first insertion. Shown nodes are matched to source
 * nodes by Id together with ModuleId. Ancestors are rebuilt as new LocationUiMappingModel copies,
 * and each changed collection is replaced by a new one sorted by name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence
{
    public partial class TelligenceLocationMappingViewModel
    {
        /// <summary>
        /// Tells the organization mapping that the location maps changed.
        /// </summary>
        private void NotifyDataChanged()
        {
            // The payload is always true.
            eventAggregator.GetEvent<CheckDataChangeInLocationMappingEvent>().Publish(true);
        }

        /// <summary>
        /// Hands both arguments unchanged to FindParentAndAddSkippedToLocationsList.
        /// </summary>
        private void FindSkippedNodesParentAddToLocationsList(LocationUiMappingModel node, LocationUiMappingModel nodeToAdd)
        {
            FindParentAndAddSkippedToLocationsList(node, nodeToAdd);
        }

        /// <summary>
        /// Does the same as the method above, with the same delegation.
        /// </summary>
        private void FindParentAndAddToLocationsList(LocationUiMappingModel node, LocationUiMappingModel nodeToAdd)
        {
            FindParentAndAddSkippedToLocationsList(node, nodeToAdd);
        }

        /// <summary>
        /// Fills listOfParents with the ancestors of a location, the nearest first.
        /// </summary>
        private void GetListOfParent(LocationUiMappingModel parent)
        {
            // Clearing first makes sure that entries from an earlier location never remain in the
            // list.
            listOfParents.Clear();
            // The loop starts with the given node itself, so index 0 holds that node and the root
            // is last. For the chain Ward > Floor > Building, called with Ward, the list is [Ward,
            // Floor, Building].
            for (var node = parent; node != null; node = node.Parent)
            {
                listOfParents.Add(node);
            }
        }

        /// <summary>
        /// Puts a location back under the nearest of its ancestors (listOfParents) that the list shows, re-adding the ancestors in between.
        /// </summary>
        private void LookForParentsAndAddChild(LocationUiMappingModel node, LocationUiMappingModel nodeToAdd)
        {
            // Children are visited before the node. The deepest matching shown node, which is the
            // nearest ancestor, therefore inserts first. ToList takes a snapshot because
            // insertions change Locations during the walk.
            foreach (var item in node.Locations.ToList())
            {
                LookForParentsAndAddChild(item, nodeToAdd);
            }

            // The index tells how many ancestor levels are missing below this shown node.
            var index = listOfParents.ToList().FindIndex(x => x.Id == node.Id && x.ModuleId == node.ModuleId);
            // Once locationAdded is set, every later call returns at this point, so the flag must
            // be false before a search starts. Shown nodes that are not ancestors (index -1) are
            // skipped.
            if (locationAdded || index < 0)
            {
                return;
            }

            var shownParent = node;
            // Walks from the ancestor just below the match down to -1, which stands for nodeToAdd
            // itself. Example: with listOfParents = [Ward, Floor, Building] and a match on
            // Building at index 2, the loop adds Floor under Building, Ward under Floor and
            // nodeToAdd under Ward. With a match at index 0, only nodeToAdd is added.
            for (var i = index - 1; i >= -1; i--)
            {
                var source = i >= 0 ? listOfParents[i] : nodeToAdd;
                // A location counts as mapped when any map's RemoteId equals its PkId written with
                // the invariant culture.
                var copy = new LocationUiMappingModel
                {
                    Id = source.Id,
                    Type = source.Type,
                    Name = source.Name + GetLocationLabel(source),
                    Parent = shownParent,
                    PkId = source.PkId,
                    ModuleId = source.ModuleId,
                    OrganizationId = selectedDepartment.Id,
                    IsExpanded = true,
                    IsSkipped = source.IsSkipped,
                    IsMapped = listOfLocationMaps.Any(x => x.RemoteId == source.PkId.ToString(CultureInfo.InvariantCulture))
                };
                shownParent.Locations.Add(copy);
                // Replaces the collection with a new one sorted by the labelled names. The copy
                // has already been added, so it is part of the sorted result.
                shownParent.Locations = new ObservableCollection<LocationUiMappingModel>(shownParent.Locations.OrderBy(x => x.Name));
                // The next level hangs under the copy just made, not under the source node.
                shownParent = copy;
            }

            locationAdded = true;
        }

        /// <summary>
        /// Shows the ancestors of a location again when a removed map brings the location back.
        /// </summary>
        private void AddParentBackToList(LocationUiMappingModel location)
        {
            var parent = location.Parent;
            // Stops at a root, or when the parent is already shown anywhere in the tree. The check
            // compares Id and ModuleId after flattening every top-level item.
            if (parent == null || TelligenceLocationsList.SelectMany(x => x.FlattenHierarchy(model => model.Locations)).Any(x => x.Id == parent.Id && x.ModuleId == parent.ModuleId))
            {
                return;
            }

            // Recursing first makes sure the grandparent is shown before the parent is placed
            // under it.
            AddParentBackToList(parent);
            if (parent.Parent == null)
            {
                // A parent without its own parent becomes a new top-level entry, and the list is
                // then re-sorted by name.
                TelligenceLocationsList.Add(new LocationUiMappingModel
                {
                    Id = parent.Id,
                    Type = parent.Type,
                    Name = AddLabelToName(parent),
                    PkId = parent.PkId,
                    ModuleId = parent.ModuleId,
                    OrganizationId = selectedDepartment.Id,
                    IsExpanded = true
                });
                TelligenceLocationsList = new ObservableCollection<LocationUiMappingModel>(TelligenceLocationsList.OrderBy(x => x.Name));
                return;
            }

            foreach (var item in TelligenceLocationsList.ToList())
            {
                // Each top-level item is given to FindParentAndAddSkippedToLocationsList, which
                // handles the placement under the shown grandparent.
                FindParentAndAddSkippedToLocationsList(item, parent);
            }
        }

        /// <summary>
        /// Takes mapped nurse-call locations out of the list; a mapped location that still has unmapped children stays, flagged as such.
        /// </summary>
        private void RemoveMappedTelligenceItemsFromList(List<LocationUiMappingModel> flattenedItems)
        {
            // The loop runs over the passed list, not over the collections it removes from.
            foreach (var item in flattenedItems)
            {
                // Maps whose AscomId equals SkippedAscomId do not count as mapped.
                var isMapped = listOfLocationMaps.Any(x => x.RemoteId == item.PkId.ToString(CultureInfo.InvariantCulture) && x.AscomId != SkippedAscomId);
                if (!isMapped)
                {
                    continue;
                }

                // A mapped location with unmapped children stays in the tree so that those
                // children remain reachable.
                if (HasUnmappedChildren(item))
                {
                    item.IsMappedWithUnmappedChild = true;
                }
                else if (item.Parent != null)
                {
                    item.Parent.Locations.Remove(item);
                }
                else
                {
                    TelligenceLocationsList.Remove(item);
                }
            }
        }
    }
}
