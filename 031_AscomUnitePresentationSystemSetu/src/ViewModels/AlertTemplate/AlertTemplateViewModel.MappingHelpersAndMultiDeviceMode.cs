/*
 * Helpers for mapping between an alert template contract and this view model. They turn the
 * contract's repetition numbers into display strings and flag recipients that did not load. They
 * flatten the organization and location trees into entries for only the selected nodes, load
 * recipient entries through parallel queries, and convert the response option and category. The
 * multi-device mode properties are kept consistent with their validation rule.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate.AlertKinds;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
using AutoMapper;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Prism.Mvvm;
using CategoryExtension = Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate.AlertKinds.CategoryExtension;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public partial class AlertTemplateViewModel : BindableBase, IMapTo<AlertTemplateViewModel>, IHaveCustomMappings, System.ComponentModel.INotifyDataErrorInfo
    {
        private void FixNumberOfIndicationsAndSecondsInbetweenIndications(AlertTemplateContract src, AlertTemplateViewModel dest)
        {
            // The indication count shown is the repetition count plus one, so a
            // RepetitionsMaxNumber of 2 displays "3"; both fields are blank when the contract has
            // no indication.
            dest.NumberOfIndications = src.Indication.HasValue ? (src.RepetitionsMaxNumber + 1).ToString() : string.Empty;
            dest.SecondsInbetweenIndications = src.Indication.HasValue ? src.RepetitionsIntervalTime.ToString() : string.Empty;
        }

        /// <summary>
        /// Destination.Recipients must already be filled before this runs, because the flag
        /// compares it against the number of ids in the contract.
        /// </summary>
        private static void CheckIfRecipientsHasBeenRemoved(AlertTemplateContract source, AlertTemplateViewModel destination)
        {
            // A team recipient counts as one id; with a team, 2 users and 1 group the contract
            // holds 4, so if only 3 recipients were loaded the flag becomes true.
            destination.RecipientsHasBeenRemoved = ((source.TeamRecipientId.HasValue ? 1 : 0) 
                                                    + source.UserRecipientIds.Count 
                                                    + source.GroupRecipientIds.Count) 
                                                    != destination.Recipients.Count;
        }
        
        
        /// <summary>
        /// The prefix order is fixed from organization down to room, whatever the caller's order;
        /// all false gives an empty sequence.
        /// </summary>
        private IEnumerable<LocationParentKindContract> RetrieveLocationPrefix(bool prefixWithOrganization,
            bool prefixWithDutyArea,
            bool prefixWithBuilding,
            bool prefixWithFloor,
            bool prefixWithCorridor,
            bool prefixWithRoom)
        {
            var result = new List<LocationParentKindContract>();

            if (prefixWithOrganization)
            {
                result.Add(LocationParentKindContract.Organization);
            }

            if (prefixWithDutyArea)
            {
                result.Add(LocationParentKindContract.DutyArea);
                    
            }

            if (prefixWithBuilding)
            {
                result.Add(LocationParentKindContract.Building);
            }

            if (prefixWithFloor)
            {
                result.Add(LocationParentKindContract.Floor);
            }
            
            if (prefixWithCorridor)
            {
                result.Add(LocationParentKindContract.Corridor);
            }

            if (prefixWithRoom)
            {
                result.Add(LocationParentKindContract.Room);
            }

            return result;
        }

        private IEnumerable<AlertOrganizationOrLocationWithOptionsContract> GetSelectedOrganizationsFromTree(ObservableCollection<NodeBaseViewModel> locations)
        {
            // Only the top-level organizations are copied here; the recursive helper walks their
            // descendants.
            var organizations = new List<OrganizationNodeViewModel>(GetOrganizationTopNode(locations).Organizations);

            return TakeOnlySelectedOrganizationNodesAndFlatten(organizations);
        }

        private static OrganizationTopNodeViewModel GetOrganizationTopNode(ObservableCollection<NodeBaseViewModel> locations)
        {
            // Matches by exact runtime type, so a subclass of the top node is not found, and First
            // throws if no such node exists.
            return locations.Where(node => node.GetType() == typeof(OrganizationTopNodeViewModel)).Cast<OrganizationTopNodeViewModel>().First();
        }
        
        /// <summary>
        /// Returns a depth-first list with each parent before its descendants.
        /// </summary>
        private IEnumerable<AlertOrganizationOrLocationWithOptionsContract> TakeOnlySelectedOrganizationNodesAndFlatten(IEnumerable<OrganizationNodeViewModel> organizationNodes)
        {
            var result = new List<AlertOrganizationOrLocationWithOptionsContract>();

            foreach (var organizationNode in organizationNodes)
            {
                // A node yields an entry when it is selected itself or marks all child locations,
                // and its children are visited in either case.
                if (organizationNode.IsSelected || organizationNode.SelectAllChildLocations)
                {
                    result.Add(new AlertOrganizationOrLocationWithOptionsContract
                    {
                        Id = organizationNode.Id,
                        Include = organizationNode.IsSelected,
                        IncludeChildren = organizationNode.SelectAllChildLocations
                    });    
                }
                
                result.AddRange(TakeOnlySelectedOrganizationNodesAndFlatten(organizationNode.Organizations));
            }

            return result;
        }
        
        private IEnumerable<AlertOrganizationOrLocationWithOptionsContract> GetSelectedLocationsFromTree(ObservableCollection<NodeBaseViewModel> locations)
        {
            var selectedLocations = new List<LocationNodeViewModel>(GetLocationTopNode(locations).Locations);

            return TakeOnlySelectedLocationNodesAndFlatten(selectedLocations);
        }

        private static LocationTopNodeViewModel GetLocationTopNode(ObservableCollection<NodeBaseViewModel> locations)
        {
            return locations.Where(node => node.GetType() == typeof(LocationTopNodeViewModel)).Cast<LocationTopNodeViewModel>().First();
        }
        
        /// <summary>
        /// A disabled node is skipped together with its whole subtree.
        /// </summary>
        private IEnumerable<AlertOrganizationOrLocationWithOptionsContract> TakeOnlySelectedLocationNodesAndFlatten(IEnumerable<LocationNodeViewModel> locationNodes)
        {
            var result = new List<AlertOrganizationOrLocationWithOptionsContract>();

            foreach (var locationNode in locationNodes)
            {
                if (locationNode.IsEnabled)
                {
                    if (locationNode.IsSelected || locationNode.IncludeChildren)
                    {
                        result.Add(new AlertOrganizationOrLocationWithOptionsContract
                        {
                            Id = locationNode.Id,
                            Include = locationNode.IsSelected,
                            IncludeChildren = locationNode.IncludeChildren
                        });

                        // Once a node includes its children, its descendants are not listed
                        // separately. A node that is only selected still gets its children
                        // examined.
                        if (locationNode.IncludeChildren)
                        {
                            continue;
                        }
                    }

                    result.AddRange(TakeOnlySelectedLocationNodesAndFlatten(locationNode.Locations));
                }
            }

            return result;
        }
        
        private IEnumerable<RecipientSearchHitViewModel> RetrieveRecipients(ICollection<int> userRecipientIds, ICollection<int> groupRecipientIds, int? teamRecipientId)
        {
            // When a team is given, it replaces the group ids and is looked up the same way a
            // messaging group is.
            var groupAndUserIds = teamRecipientId == null ? groupRecipientIds : new List<int> { teamRecipientId.Value };
            var timeStamp = System.Diagnostics.Stopwatch.StartNew();
            var recipients = new List<RecipientSearchHitViewModel>();

            // With no user and no group ids, no queries are started and an empty list is returned.
            if (userRecipientIds.Count <= 0 && groupAndUserIds.Count <= 0)
            {
                return recipients;
            }
            
            // The task list holds the single user query first, if there are users, followed by one
            // lookup per group id in order.
            var tasks = GetUsersAndGroupTasks(userRecipientIds, groupAndUserIds);

            try
            {
                // This blocks the calling thread until every query ends. The exception is
                // discarded so that each task's fault state can be checked below and only failed
                // lookups are dropped.
                Task.WhenAll(tasks).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                // do nothing
            }

            if (userRecipientIds.Any())
            {
                // The user query is always at index 0 when user ids exist. If it faulted, no users
                // are added.
                var userResult = tasks.First() as Task<UserQueryResult>;

                if (!userResult.IsFaulted)
                {
                    var users = userResult.Result.Users.Select(u => new RecipientSearchHitUserViewModel(u.Id, u.CallId, u.Firstname, u.Lastname, u.Title));
                    recipients.AddRange(users);
                }
            }

            if (groupAndUserIds.Any())
            {
                // Group tasks start after the user task, so 2 users and 3 groups give 4 tasks and
                // the group tasks are the last 3.
                var groupTaskStartIndex = userRecipientIds.Any() ? 1 : 0;
                var groupTasks = tasks.Skip(groupTaskStartIndex);
                // Faulted group lookups are left out silently, so the result can be shorter than
                // the id lists; the removed-recipients check reports that mismatch.
                var groups = groupTasks.Where(t => !t.IsFaulted).Cast<Task<MessagingGroupModel>>().Select(ft => new RecipientSearchHitGroupViewModel(ft.Result.Id, ft.Result.CallId, ft.Result.Name, ft.Result.SendKind));
                recipients.AddRange(groups);
            }

            return recipients;
        }
        
        private List<Task> GetUsersAndGroupTasks(ICollection<int> userRecipientIds, ICollection<int> groupRecipientIds)
        {
            var tasks = new List<Task>();

            if (userRecipientIds.Any())
            {
                // All users are fetched in one batched query, while groups are fetched one task
                // per id.
                tasks.Add(Task.Run(() => CommandFacade.SendQuery<UserQueryResult>(new UserQuery(userRecipientIds.ToArray()))));
            }

            foreach (var groupId in groupRecipientIds)
            {
                // HandleError returns true for any exception; what GetMessagingGroup does with
                // that result is decided there.
                tasks.Add(Task.Run(() => UserFacade.Instance.GetMessagingGroup(groupId, Site, HandleError)));
            }

            return tasks;
        }

        private bool HandleError(Exception arg)
        {
            return true;
        }
        
        /// <summary>
        /// A missing response option maps to null instead of a view model.
        /// </summary>
        private MessageResponseOptionViewModel RetrieveResponseOption(AlertResponseOptionEnum? responseOption)
        {
            if (responseOption is not null)
            {
                return new MessageResponseOptionViewModel(responseOption.Value);
            }

            return null;
        }
                
        
        /// <summary>
        /// Only the first category in the collection is used; a null or empty collection gives
        /// null.
        /// </summary>
        private CategoryBaseViewModel RetrieveCategory(ICollection<AlertCategoryEnum> categoryList)
        {
            if (categoryList is null || !categoryList.Any())
            {
                return null;
            }

            var category = categoryList.First();

            return CategoryExtension.Convert(category);
        }


        #region MultiDeviceMode

        public MultiDeviceModeViewModel MultiDeviceMode
        {
            get => multiDeviceMode;
            // Validation runs after the new value is stored, so the error state always reflects
            // the current value.
            set
            {
                SetProperty(ref multiDeviceMode,value);
                ValidateMultiDeviceModeProperty(value);
            }
        }

        public bool MultiDeviceModePredefined
        {
            get => multidevicemodePredefined;
            // The field is set before the mode is cleared, so the validation triggered by clearing
            // sees the updated flag and passes.
            set
            {
                SetProperty(ref multidevicemodePredefined, value);
                // Turning off predefined mode clears any chosen mode; turning it on keeps the
                // current mode, which may still be null.
                if(!value) MultiDeviceMode = null;
                SetIsFastSendingAccordingToPredefinedSettings();
            }
        }

        private void ValidateMultiDeviceModeProperty(MultiDeviceModeViewModel value)
        {
            // The rule holds when predefined mode is off or a mode has been chosen, so predefined
            // mode with a null mode reports the localized error on MultiDeviceMode.
            ValidateInternal(()=>!multidevicemodePredefined || value!=null,
                nameof(MultiDeviceMode),
                LocalizationResource.AlertTemplate_ValidationError_SelectMultiDeviceMode);
        }

        #endregion
        
        /// <summary>
        /// Holds one immutable rule: a predicate that returns true when the property is valid, the
        /// property it applies to, and the message shown when the predicate returns false.
        /// </summary>
        private class ValidationRule
        {
            private readonly Func<bool> isValidIfTrueFunc;
            private readonly string propertyName;
            private readonly string invalidMessage;

            public ValidationRule(Func<bool> isValidIfTrueFunc, string propertyName, string invalidMessage)
            {
                this.isValidIfTrueFunc = isValidIfTrueFunc;
                this.propertyName = propertyName;
                this.invalidMessage = invalidMessage;
            }

            internal Func<bool> ValidationFunc => isValidIfTrueFunc;

            internal string PropertyName => propertyName;

            internal string InvalidMessage => invalidMessage;
        }
    }
}
