using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using Ascom.Unite.CriticalAlarm.Presentation.Common;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Constants;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls.Telligence;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Properties;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Services.Proxies;
using Ascom.Unite.Presentation.Common.Controls.Converters.ViewModels;
using Ascom.Unite.Presentation.Common.Controls.Explorer;
using Ascom.Unite.Presentation.Common.Controls.Models.ViewModels;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Controls.Models;
using Ascom.Unite.Presentation.SystemSetup.Interfaces;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Helpers;
using AutoMapper;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.ServiceLocation;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence
{
    public partial class TelligenceLocationMappingViewModel : BindableBase
    {
        /// <summary>
        /// Gets selectable source department and locations
        /// </summary>
        /// <param name="pattern">The search text</param>
        /// <returns>The selectable source departmnet</returns>
        public async Task<List<LocationUiMappingModel>> GetSelectableSourceDepartment(string pattern)
        {
            // Without a selected department the search yields an empty list rather than null.
            if (this.selectedDepartment != null)
            {
                // Flattens the location hierarchy of every map belonging to the selected
                // department before filtering.
                var flatString = listOfLocationMaps.Where(x => x.Organization.Id == this.selectedDepartment.Id)
                .SelectMany(i => i.AllocationFamily.FlattenHierarchy(f => f.Locations)).ToList();

                // Matching is a case-insensitive prefix match on the name, so an empty pattern
                // returns every location of the department.
                var filteredLocations = flatString.Where(item => item.Name.StartsWith(pattern, StringComparison.InvariantCultureIgnoreCase)).ToList();

                foreach (var item in filteredLocations)
                {
                    // A location already used as the remote side of any map is shown but disabled,
                    // so it cannot be mapped twice.
                    if (listOfLocationMaps.Any(x => x.RemoteId == item.PkId.ToString(CultureInfo.InvariantCulture)))
                    {
                        item.IsEnabled = false;
                    }
                }

                // The work is synchronous; Task.FromResult only fits the asynchronous signature.
                return await Task.FromResult(filteredLocations);
            }

            return await Task.FromResult(new List<LocationUiMappingModel>());
        }

        /// <summary>
        /// Gets the source department and locations
        /// </summary>
        /// <param name="parentNode">The parent node</param>
        /// <returns>The department</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = StyleCopRuleJustification.IncorrectWarning)]
        public async Task<List<LocationUiMappingModel>> GetSourceDepartmentAndLocations(LocationUiMappingModel parentNode)
        {
            // For initial(top most) locations where parent node will be null.
            var topParentSourceIds = this.listOfDepartments.Select(x => x.SourceId);
            // With no parent node, the top-level locations are those whose parent is one of the
            // departments; otherwise children must match both the parent id and its module.
            var topSourceLocations = this.listOfSourceLocation.Where(
                    x => (parentNode == null) ? topParentSourceIds.Contains(x.ParentSourceId) : x.ParentSourceId == parentNode.Id && x.Module.Id == parentNode.ModuleId)
                .Select(Mapper.Map<LocationUiMappingModel>).ToList();

            return await Task.FromResult(topSourceLocations);
        }

        /// <summary>
        /// Move maps from one location to another.
        /// </summary>
        /// <param name="mapItem">The map Item</param>
        /// <returns>Returns a task with result</returns>
        public async Task MoveMap(LocationUiMappingModel mapItem)
        {
            // Validation state is reset before the move, since the mapping changes.
            this.IsValidationStateChanged(false);
            // The RemoteId string is parsed as the target location id; a non-numeric value throws
            // here, before the hub is called.
            await telligenceHubProxy.MoveMap(mapItem.RelationalMapId, int.Parse(mapItem.RemoteId, CultureInfo.InvariantCulture)).ContinueWith(async task =>
            {
                // Faulted or not, the map list is reloaded so the screen reflects the server; only
                // a successful move drops the local entry first.
                if (!task.IsFaulted)
                {
                    this.DataChanged = true;
                    var itemToRemove = this.listOfLocationMaps.FirstOrDefault(item => item.Id == mapItem.RelationalMapId && item.Kind == MapKind.Location);
                    // Top nodes are kept in the local list even after a successful move.
                    if (itemToRemove != null && !itemToRemove.IsTopNode)
                    {
                        this.listOfLocationMaps.Remove(itemToRemove);
                        this.ClearTelligenceMapping(itemToRemove);
                        await this.RefreshListOfMapsAndOwnerInfo();
                    }
                }
                else
                {
                    await this.RefreshListOfMapsAndOwnerInfo();
                }
            }).Unwrap();
        }
    }
}
