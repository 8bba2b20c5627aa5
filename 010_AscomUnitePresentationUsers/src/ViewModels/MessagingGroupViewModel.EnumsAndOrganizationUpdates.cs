/*
 * Keeps the organization and settings-group lists of the messaging group view model in step with
 * the server and with edits, and holds its search and data mode enumerations.
 * RefreshActivatedOrganizations clears the activated organizations and queries a site's assignment
 * areas in the background. On the dispatcher it then filters those areas, maps them to department
 * models and raises AssignOrganizationsRefreshed with the raw areas. OnUpdated and
 * OnUserSettingUpdated replace matching entries in SettingsGroupPriorities at their existing
 * index, so each group's place in the priority order is kept.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Common.Helpers;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.Models;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.Queries.Assign;
using Ascom.Unite.Services.Commands.QueryResults.Assign;
using Ascom.Unite.Services.DataContracts;
using static Ascom.Unite.Services.DataContracts.Notification.SettingsGroupsNotification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Common;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using Prism.Regions;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    public partial class MessagingGroupViewModel : SearchViewModel<MessagingGroupMemberOrCandidateModel, InvalidPagingServiceFault>,
        INotifyDataErrorInfo,
        INavigationAware,
        INotifyServiceFaultInfo
    {
        public enum SearchModeEnum
        {
            /// <summary>
            /// Projections from users.
            /// </summary>
            Users,

            /// <summary>
            /// Projections from groups.
            /// </summary>
            Groups,

            /// <summary>
            /// Projections from assignment roles.
            /// </summary>
            AssignmentRoles,

            /// <summary>
            /// Represent Group members
            /// </summary> 
            Members,

            /// <summary>
            /// Represent settings per user
            /// </summary>
            UserSettings,

            DeviceTypes,
            CustomAccessConfig,

            Unknown
        }

        public enum DataModeEnum
        {
            NoSite,
            CreateNormal,
            CreateUnit,
            EditNormal,
            EditUnit
        }        

        private void RefreshActivatedOrganizations(SiteModel site)
        {
            // Clearing first means a null site or a failed query leaves the list empty instead of
            // showing the previous site's organizations.
            this.ActivatedOrganizations.Clear();

            if (site == null)
                return;

            var assignmentAreaLiteQuery = new AssignmentAreaLiteQuery()
            {
                IncludeAssignmentRoles = true,
                IncludeExtendedStructure = true,
                SiteId = site.Id
            };

            // The query runs asynchronously, and its continuation is posted to the dispatcher so
            // that ActivatedOrganizations and the assignmentAreas field are changed on the
            // dispatcher thread.
            var query = Facades.CommandFacade.Instance.SendQuery(assignmentAreaLiteQuery);
            query.ContinueWith(task => Dispatcher.BeginInvoke(() =>
            {
                // A faulted or null result returns quietly: the list stays empty, no event is
                // raised and assignmentAreas keeps its earlier value.
                if (task.IsFaulted || task.Result == null)
                    return;

                // The areas are kept in the assignmentAreas field and are also passed unfiltered
                // to AssignOrganizationsRefreshed subscribers.
                assignmentAreas = (task.Result as AssignmentAreaLiteQueryResult)?.AssignmentAreas;

                // An area is kept when it has no work shift or a shared one, or is not a work
                // group, and at least one of its roles is manual patrol or cleaning. For example,
                // a work group with any other shift strategy is dropped even if it has a cleaning
                // role, and a department with neither role type is dropped.
                var list = assignmentAreas
                    .Where(
                        item => (item.WorkShiftStrategy.OneOf(
                                        WorkShiftStrategyV2DataContract.NoWorkShift,
                                        WorkShiftStrategyV2DataContract.SharedWorkShift)
                                || item.OrganizationKind != OrganizationKindEnum.WorkGroup)
                                && item.AssignmentRoles.Select(ar => ar.AssignmentRoleType).Any(ar =>
                                        ar.OneOf(
                                                AssignmentRoleTypeEnumDataContract.ManualPatrol,
                                            AssignmentRoleTypeEnumDataContract.Cleaning)))
                    .Select(item => new OrganizationModel
                    {
                        Id = item.Organization.Id,
                        Name = item.Organization.Name,
                        Kind = OrganizationKindModel.Department
                    })
                    .ToList();

                // Every kept area becomes a Department model, whatever its own organization kind.
                ActivatedOrganizations.AddRange(list);
                AssignOrganizationsRefreshed?.Invoke(this, assignmentAreas);
            }));
        }

        private void OnUpdated(object sender,
            DetailsUpdatedCommandModel<SettingsGroupModel> updatedDetails)
        {
            // The edited group is matched to a priority entry by comparing its GroupId with the
            // entry's Id.
            var group = updatedDetails.Details;
            var updatedGroup = group.ToSettingsGroup();

            // When no entry matches, FirstOrDefault gives null and IndexOf gives -1, so updates
            // for groups not in the list are ignored.
            var index = SettingsGroupPriorities.IndexOf(
                SettingsGroupPriorities.FirstOrDefault(x => x.Id == updatedGroup.GroupId));

            if (index >= 0)
            {
                // The entry is replaced at the same index, so its priority position is kept;
                // GetUpdatedWith builds the new entry from the old one and the updated group.
                SettingsGroupPriorities[index] = SettingsGroupPriorities[index].GetUpdatedWith(updatedGroup);
            }
        }

        private void OnUserSettingUpdated(string name, int id)
        {
            var updatedPriority = SettingsGroupPriorities.FirstOrDefault(x => x.Id == id);

            if (updatedPriority != null)
            {
                updatedPriority.Name = name;
                var index = SettingsGroupPriorities.IndexOf(updatedPriority);
                // The rename is made on the object, and the entry is then removed and reinserted
                // at the same index. This keeps its position while making the change register on
                // the list itself, not only on the object.
                SettingsGroupPriorities.RemoveAt(index);
                SettingsGroupPriorities.Insert(index, updatedPriority);
            }
        }
    }
}
