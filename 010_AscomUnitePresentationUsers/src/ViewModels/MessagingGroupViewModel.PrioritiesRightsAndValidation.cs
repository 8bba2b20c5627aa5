/*
 * Keeps the settings-group priority list, the access-right group state and the OpenId flag of a
 * messaging group in step with the backend, and validates the group's name and call id. Priority
 * edits go through RefreshSettingsGroupsPriorities, which holds a lock and the nonUserUpdate flag
 * while it clears and restores the selection. Custom access rights are rebuilt from the cache, and
 * each entry's PropertyChanged handler sends add or remove calls to the server, rolling back on
 * failure. Validation stores messages per property in the errors dictionary and mirrors them as a
 * "MessagingGroupFault" service fault. A nested cache keeps search state per search mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Security.Claims;
using System.Windows;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.Resources;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.DataContracts.Assign;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Regions;
using Prism.Ioc;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    public partial class MessagingGroupViewModel : SearchViewModel<MessagingGroupMemberOrCandidateModel, Services.DataContracts.ServiceFaults.InvalidPagingServiceFault>, INotifyDataErrorInfo, INavigationAware, INotifyServiceFaultInfo
    {
        /// <summary>
        /// Acts only when a group is loaded and its send kind is Settings. The rename runs inside
        /// RefreshSettingsGroupsPriorities, so the selection is cleared and restored around it.
        /// This happens even when no entry has the given id, in which case the list is left as it
        /// was.
        /// </summary>
        private void RefreshSettingsGroupsPrioritiesMember(int id, string name)
        {
            // Reads the property once, so both checks test the same instance.
            MessagingGroupModel messagingGroupModel = MessagingGroupModel;
            if (messagingGroupModel == null || messagingGroupModel.SendKind != MessagingGroupSendKindModel.Settings)
            {
                return;
            }
            RefreshSettingsGroupsPriorities(delegate
            {
                SettingGroupPriorityDataContract settingGroupPriorityDataContract = SettingsGroupPriorities.FirstOrDefault((SettingGroupPriorityDataContract x) => x.Id == id);
                if (settingGroupPriorityDataContract != null)
                {
                    settingGroupPriorityDataContract.Name = name;
                    // Removing the entry and inserting it again at the same index makes the
                    // collection itself report a change at that position, so observers of the
                    // collection see the new name and not only the changed field.
                    int index = SettingsGroupPriorities.IndexOf(settingGroupPriorityDataContract);
                    SettingsGroupPriorities.RemoveAt(index);
                    SettingsGroupPriorities.Insert(index, settingGroupPriorityDataContract);
                }
            });
        }

        /// <summary>
        /// Setting selected item in datacontext to null to avoid spaming and triggering selection-changed.
        /// </summary>
        private void RefreshSettingsGroupsPriorities(Action refreshAction)
        {
            // Refreshes are serialized by this lock. nonUserUpdate stays true for the whole block,
            // including refreshAction, and is reset only after the selection has been restored.
            lock (messagingGroupPrioritiesLock)
            {
                nonUserUpdate = true;
                SelectedSettingsGroupPriority = null;
                refreshAction();
                if (MessagingGroupModel != null)
                {
                    // Reselects the entry whose Id equals the group's own Id. If there is no such
                    // entry, the selection stays null.
                    SelectedSettingsGroupPriority = SettingsGroupPriorities.FirstOrDefault((SettingGroupPriorityDataContract x) => x.Id == MessagingGroupModel.Id);
                }
                nonUserUpdate = false;
                // Priority editing is enabled again after every refresh, whatever refreshAction
                // changed.
                AllowedToModifyPriority = true;
            }
        }

        /// <summary>
        /// The continuation runs on the UI context and evaluates the group through
        /// GetFilledOutGroups for its single id. This method can only set ConflictingAccessRights
        /// to true, never back to false. The second continuation clears IsBusy even when the first
        /// one failed, for example when task.Result throws for a faulted fetch. The awaited task is
        /// that second continuation, so such failures do not reach the caller.
        /// </summary>
        private async Task RefreshAccessRightGroup()
        {
            base.IsBusy = true;
            await CacheFacade.Instance.AccessRightGroups.GetAccessRightGroup(MessagingGroupModel.AccessRightGroup.Id).ContinueWith(delegate (Task<AccessRightGroupModel> task)
            {
                AccessRightGroupModel result = task.Result;
                if (!AccessRightGroupConnection.GetFilledOutGroups(new List<Guid> { MessagingGroupModel.AccessRightGroup.Id }, new List<AccessRightGroupModel> { result }, false).First().Enabled)
                {
                    ConflictingAccessRights = true;
                }
                OnPropertyChanged(() => ConflictingAccessRights);
                OnPropertyChanged(() => AddUsersTabVisibility);
                FixEnabledInGui(messagingGroupMemberList);
            }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(delegate
            {
                base.IsBusy = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Loads every access right group and fills out only the ids in CustomGroupChildrenIds. It
        /// passes OpenIdRoleEnabled, so the result depends on whether RefreshOpenIdSettings has
        /// already completed. IsBusy is reset by a second continuation, the same way as in
        /// RefreshAccessRightGroup.
        /// </summary>
        private async Task RefreshCustomAccessRightGroups()
        {
            base.IsBusy = true;
            await CacheFacade.Instance.AccessRightGroups.GetAll().ContinueWith(delegate (Task<IEnumerable<AccessRightGroupModel>> task)
            {
                List<AccessRightGroupModel> list = task.Result.ToList();
                var filledOutGroups = AccessRightGroupConnection.GetFilledOutGroups(MessagingGroupModel.AccessRightGroup.CustomGroupChildrenIds.ToList(), list, OpenIdRoleEnabled);
                // Handlers are detached from the old connections before the list is cleared, so
                // objects that have been dropped no longer call RightPropertyChanged.
                foreach (AccessRightGroupConnection right in rights)
                {
                    right.PropertyChanged -= RightPropertyChanged;
                }
                rights.Clear();
                // Entries of kind Group are left out; only the remaining kinds appear in the
                // rights view.
                rights.AddRange(filledOutGroups.Where((AccessRightGroupConnection r) => r.AccessRightGroup.Kind != AccessRightGroupModel.GroupKind.Group));
                // Handlers are attached only after the list is fully rebuilt, so filling it sends
                // no add or remove calls to the server.
                foreach (AccessRightGroupConnection right in rights)
                {
                    right.PropertyChanged += RightPropertyChanged;
                }
                // Exists is nullable. "!= false" matches both true and null, so a disabled entry
                // counts as a conflict unless it is explicitly marked as not existing.
                ConflictingAccessRights = rights.Any((AccessRightGroupConnection item) => !item.Enabled && item.Exists != false);
                OnPropertyChanged(() => ConflictingAccessRights);
                OnPropertyChanged(() => AddUsersTabVisibility);
                FixEnabledInGui(messagingGroupMemberList);
                OnPropertyChanged(() => RightsViewLeft);
                OnPropertyChanged(() => RightsViewRight);
            }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(delegate
            {
                base.IsBusy = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Fire-and-forget query for the platform's OpenId integration settings. If it fails,
        /// OpenIdRoleEnabled keeps its previous value.
        /// </summary>
        private void RefreshOpenIdSettings()
        {
            ApplicationSettingLiteQuery query = new ApplicationSettingLiteQuery
            {
                ApplicationIdentifier = Constants.PlatformApplicationIdentifierGuid,
                CategoryKey = "OpenIdIntegrationParameters"
            };
            CommandFacade.SendQuery<ApplicationSettingLiteQueryResult>(query).ContinueWith(delegate (Task<ApplicationSettingLiteQueryResult> task)
            {
                if (!task.IsFaulted)
                {
                    IEnumerable<ApplicationSettingLiteContract> items = task.Result.Items;
                    // Missing keys fall back to false or to an empty string, so a category with no
                    // entries leaves OpenId disabled.
                    bool enableOpenIdSetting = items.FirstOrDefault((ApplicationSettingLiteContract setting) => setting.SettingKey == "IsEnabled")?.BoolValue ?? false;
                    string accessRightsGroupFieldSetting = items.FirstOrDefault((ApplicationSettingLiteContract setting) => setting.SettingKey == "AccessRightsGroupField")?.StringValue ?? string.Empty;
                    string authorityFieldSetting = items.FirstOrDefault((ApplicationSettingLiteContract setting) => setting.SettingKey == "Authority")?.StringValue ?? string.Empty;
                    Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(delegate
                    {
                        // All three conditions must hold. For example, IsEnabled true with an
                        // Authority but an empty AccessRightsGroupField gives false.
                        OpenIdRoleEnabled = (enableOpenIdSetting && !string.IsNullOrEmpty(authorityFieldSetting) && !string.IsNullOrEmpty(accessRightsGroupFieldSetting));
                    });
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// The handler ignores e.PropertyName and acts on the current Exists value. True adds the
        /// custom child on the server, false removes it, and null does nothing.
        /// </summary>
        private void RightPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            AccessRightGroupConnection accessRightGroupConnection = sender as AccessRightGroupConnection;
            if (accessRightGroupConnection != null)
            {
                if (accessRightGroupConnection.Exists == true)
                {
                    base.IsBusy = true;
                    UserFacade.Instance.AddAccessRightCustomChild(MessagingGroupModel.AccessRightGroup.Id, accessRightGroupConnection.AccessRightGroup.Id, CacheFacade.Instance.CurrentSite.ServerEndpoint).ContinueWith(delegate (Task task)
                    {
                        if (task.IsFaulted)
                        {
                            // On failure, Exists is reverted while the handler is detached.
                            // Otherwise the revert would trigger the opposite server call.
                            accessRightGroupConnection.PropertyChanged -= RightPropertyChanged;
                            accessRightGroupConnection.Exists = false;
                            accessRightGroupConnection.PropertyChanged += RightPropertyChanged;
                        }
                        // The continuation is given no scheduler, so IsBusy is reset through the
                        // dispatcher.
                        Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(delegate
                        {
                            base.IsBusy = false;
                        });
                    });
                }
                else if (accessRightGroupConnection.Exists == false)
                {
                    base.IsBusy = true;
                    UserFacade.Instance.RemoveAccessRightCustomChild(MessagingGroupModel.AccessRightGroup.Id, accessRightGroupConnection.AccessRightGroup.Id, CacheFacade.Instance.CurrentSite.ServerEndpoint).ContinueWith(delegate (Task task)
                    {
                        if (task.IsFaulted)
                        {
                            accessRightGroupConnection.PropertyChanged -= RightPropertyChanged;
                            accessRightGroupConnection.Exists = true;
                            accessRightGroupConnection.PropertyChanged += RightPropertyChanged;
                        }
                        Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(delegate
                        {
                            base.IsBusy = false;
                        });
                    });
                }
            }
        }

        public bool ShowModules => false;

        /// <summary>
        /// ErrorsChanged is raised only when an entry for the property actually existed.
        /// </summary>
        private void RemoveError(string propertyName)
        {
            if (errors.ContainsKey(propertyName))
            {
                errors.Remove(propertyName);
                RaiseErrorsChanged(propertyName);
            }
        }

        /// <summary>
        /// Duplicate messages are ignored. Errors are inserted at the front, so the first message
        /// is always an error. Warnings are appended at the end and raise no ErrorsChanged. For
        /// example, with [w1] stored, adding error e1 gives [e1, w1].
        /// </summary>
        private void AddError(string propertyName, string error, bool isWarning)
        {
            if (!errors.ContainsKey(propertyName))
            {
                errors[propertyName] = new List<string>();
            }
            if (!errors[propertyName].Contains(error))
            {
                if (isWarning)
                {
                    errors[propertyName].Add(error);
                    return;
                }
                errors[propertyName].Insert(0, error);
                RaiseErrorsChanged(propertyName);
            }
        }

        /// <summary>
        /// Takes the property name from a lambda such as () =&gt; MessagingGroupName. Bodies that
        /// are not member accesses are silently ignored.
        /// </summary>
        private void RemoveError<T>(Expression<Func<T>> ex)
        {
            if (ex.Body is MemberExpression memberExpression)
            {
                string propertyName = memberExpression.Member.Name;
                RemoveError(propertyName);
            }
        }

        private void AddError<T>(Expression<Func<T>> ex, string errorMessage)
        {
            if (ex.Body is MemberExpression memberExpression)
            {
                string propertyName = memberExpression.Member.Name;
                AddError(propertyName, errorMessage, isWarning: false);
            }
        }

        /// <summary>
        /// Validate fields one by one. No conditions allowed behind state checks (errors) for properties.
        /// </summary>
        private void Validate<T>(Expression<Func<T>> ex, Action onSuccess = null, Action onFailure = null)
        {
            if (ex.Body is MemberExpression memberExpression)
            {
                // Only these two names add errors. Validate never removes errors, so callers must
                // clear a property's errors before validating it again.
                switch (memberExpression.Member.Name)
                {
                    case "MessagingGroupName":
                        if (string.IsNullOrEmpty(messagingGroupModel.Name))
                        {
                            AddError(() => MessagingGroupName, LocalizationResource.Users_MessagingGroups_ValidationErrorGroupNameEmpty);
                            // Both checks report under the same fault key, so a single fault
                            // stands for any number of field errors.
                            ServiceFaultInfoHandler.AddFault("MessagingGroupFault", ServiceFaultKind.Normal, LocalizationResource.Users_MessagingGroups_ValidationErrorGroupNameEmpty);
                        }
                        break;
                    case "MessagingGroupCallId":
                        if (string.IsNullOrEmpty(messagingGroupModel.CallId) && !GroupCallIdIsOptional)
                        {
                            AddError(() => MessagingGroupCallId, LocalizationResource.Users_MessagingGroups_ValidationErrorCallIdEmpty);
                            ServiceFaultInfoHandler.AddFault("MessagingGroupFault", ServiceFaultKind.Normal, LocalizationResource.Users_MessagingGroups_ValidationErrorCallIdEmpty);
                        }
                        break;
                }
            }
            // The fault is removed only when no property has any entry left, warnings included.
            if (!errors.Any())
            {
                ServiceFaultInfoHandler.RemoveFault("MessagingGroupFault");
            }
            // Both callbacks look at the whole errors dictionary, not just the validated property.
            // For example, a valid name still leads to onFailure while a call-id error remains.
            if (errors.Count == 0 && onSuccess != null)
            {
                onSuccess();
            }
            if (errors.Count > 0 && onFailure != null)
            {
                onFailure();
            }
        }

        /// <summary>
        /// Every group in the notification is forwarded as an Updated notification. The priority
        /// list is then renamed only for a Settings-kind group, only when the notification came
        /// from this session's originator, and only when the name actually differs.
        /// </summary>
        private void MessagingGroupsReloadCallback(NotificationData data)
        {
            using (IEnumerator<SettingsGroupsNotification.SettingsGroup> enumerator = SettingsGroupsNotification.Parse(data).Groups.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    SettingsGroupsNotification.SettingsGroup updatedGroup = enumerator.Current;
                    HandleMessagingGroupUpdatedNotification(data.OriginatorId, MessagingGroupNotification.Updated(updatedGroup.GroupId, updatedGroup.Timestamp, string.Empty, updatedGroup.Name, false));
                    // Read again on each iteration, since forwarding the update can run before the
                    // check.
                    MessagingGroupModel messagingGroupModel = MessagingGroupModel;
                    if (messagingGroupModel == null || messagingGroupModel.SendKind != MessagingGroupSendKindModel.Settings || data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
                    {
                        continue;
                    }
                    SettingGroupPriorityDataContract settingGroupPriorityDataContract = SettingsGroupPriorities.FirstOrDefault((SettingGroupPriorityDataContract x) => x.Id == updatedGroup.GroupId);
                    if (settingGroupPriorityDataContract != null && settingGroupPriorityDataContract.Name != updatedGroup.Name)
                    {
                        RefreshSettingsGroupsPrioritiesMember(settingGroupPriorityDataContract.Id, updatedGroup.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the setting groups from the backend.
        /// </summary>
        private void RefreshMessagingGroupPriorities()
        {
            // Blocks on .Result until the query returns. The list is sorted by ascending priority,
            // and null priorities come first.
            SettingGroupPriorityQuery query = new SettingGroupPriorityQuery
            {
                SendKind = (int)MessagingGroupSendKindModel.Settings
            };
            List<SettingGroupPriorityDataContract> list = ((SettingGroupPriorityQueryResult)CommandFacade.Instance.SendQuery(query).Result).SettingGroups.OrderBy((SettingGroupPriorityDataContract x) => x.SettingGroupPriority).ToList();
            if (list != null && list.Count() > 0)
            {
                // Appends an entry with Id int.MaxValue, no name and the last priority plus one.
                // For example, priorities 1, 2, 3 give a new entry with priority 4. If the last
                // priority is null, the new one is null too.
                int? settingGroupPriority = list.Last().SettingGroupPriority;
                list.Add(new SettingGroupPriorityDataContract
                {
                    Id = int.MaxValue,
                    SettingGroupPriority = settingGroupPriority + 1
                });
            }
            // An empty result clears the collection and adds no extra entry.
            SettingsGroupPriorities.Clear();
            SettingsGroupPriorities.AddRange(list);
        }

        /// <summary>
        /// Holds search settings for one search mode, so that a mode's state can be restored when
        /// the user switches back to it.
        /// </summary>
        protected class SearchModeCache
        {
            private SortDescriptionCollection sort;

            /// <summary>
            /// Index into the batch-count array used by Init. The default of 1 picks the second
            /// count.
            /// </summary>
            private int batchCountPosition = 1;

            public bool NeedsResearch
            {
                get;
                set;
            }

            public string[] HiddenColumns
            {
                get;
                set;
            }

            public SearchStateModel SearchState
            {
                get;
                set;
            }

            public string SearchText
            {
                get;
                set;
            }

            public int BatchCountPosition
            {
                get
                {
                    return batchCountPosition;
                }
                set
                {
                    batchCountPosition = value;
                }
            }

            public string OrderBy
            {
                get;
                set;
            }

            /// <summary>
            /// Created on first access and has no setter, so every caller sorts the same instance.
            /// </summary>
            public SortDescriptionCollection SortDescriptions
            {
                get
                {
                    if (sort == null)
                    {
                        sort = new SortDescriptionCollection();
                    }
                    return sort;
                }
            }

            /// <summary>
            /// Resets only NeedsResearch, SearchText and SearchState. HiddenColumns, OrderBy and
            /// the sort descriptions keep their values.
            /// </summary>
            internal void Init(ICollectionView batchCounts)
            {
                NeedsResearch = true;
                SearchText = string.Empty;
                int[] counts = batchCounts.SourceCollection as int[];
                // If the source collection is an int array, the page size comes from it. For
                // example, {10, 20, 50} with position 1 gives 20. For any other source, 20 is
                // used.
                SearchState = SearchStateModel.Empty(counts != null ? counts[BatchCountPosition] : 20);
            }
        }
    }
}
