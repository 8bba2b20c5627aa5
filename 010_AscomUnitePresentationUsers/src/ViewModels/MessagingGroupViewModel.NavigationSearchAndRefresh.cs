/*
 * Loads a messaging group into the editor, picks which search tab is active, runs the search for
 * that tab and routes the results into the list that tab shows. Navigating to the view calls
 * RefreshView, which resets the per-mode search caches. RefreshView then calls
 * RefreshMessagingGroup, which swaps in a fresh MessagingGroupModel, moves the PropertyChanged
 * subscription to it and chooses SearchMode from the group's kind and contents. Search and Refresh
 * both branch on SearchMode, so the mode must be set before a search runs. Service calls finish in
 * continuations, and their effects on bound collections and items are posted back through
 * Dispatcher.BeginInvoke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ComponentModel.Composition;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.CompositeEvents;
using Ascom.Unite.Presentation.Users.Events;
using Ascom.Unite.Presentation.Users.Resources;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Prism.Commands;
using Prism.Regions;
using Prism.Events;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
	public partial class MessagingGroupViewModel : SearchViewModel<MessagingGroupMemberOrCandidateModel, InvalidPagingServiceFault>, INotifyDataErrorInfo, INavigationAware, INotifyServiceFaultInfo
	{
		public string MulticastStatusFeedbackContent
		{
			get
			{
				// Errors take precedence over pending status. For example, errorCount 2 with
				// pendingCount 0 uses the errors-only template, while errorCount 2 with
				// pendingCount 3 uses the combined template with both counts. The result is an
				// empty string when both counts are zero or below.
				if (this.errorCount > 0)
				{
					if (this.pendingCount <= 0)
					{
						return string.Format(LocalizationResource.Users_MessagingGroupsInformation_MulticastGroupWithErrors_ToolTipTemplate, this.errorCount);
					}
					return string.Format(LocalizationResource.Users_MessagingGroupsInformation_MulticastGroupWithErrorsAndPendingStatus_ToolTipTemplate, this.errorCount, this.pendingCount);
				}
				if (this.pendingCount > 0)
				{
					return string.Format(LocalizationResource.Users_MessagingGroupsInformation_MulticastGroupWithPendingStatus_ToolTipTemplate, this.pendingCount);
				}
				return string.Empty;
			}
		}

		public string MulticastMessagingGroupNumberMessage
		{
			get
			{
				// A message is produced only for multicast groups whose multicast number differs
				// from the call id. In every other case the result is null.
				if (!MessagingGroupModel.IsMulticast)
				{
					return null;
				}
				if (MessagingGroupModel.CallId == MessagingGroupModel.MulticastMessagingGroupNumber)
				{
					return null;
				}
				return string.Format(LocalizationResource.Users_MessagingGroupsInformation_MulticastMessagingGroupNumberMessage_Template, MessagingGroupModel.MulticastMessagingGroupNumber);
			}
		}

		public ICollection<UserSearchFilterModel> UserSearchFilters => userSearchFilters;

		public ICollection<MessagingGroupSearchFilterModel> MessagingGroupSearchFilters => messagingGroupSearchFilters;

		public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

		public IEnumerable<MessagingGroupMemberOrCandidateModel> MessagingGroupUserMembersOrCandidates => messagingGroupUsersMemberOrCandidateCollectionView;

		public IEnumerable<MessagingGroupMemberOrCandidateModel> MessagingGroupGroupMembersOrCandidates => messagingGroupGroupsMemberOrCandidateCollectionView;

		public IEnumerable<MessagingGroupMemberOrCandidateModel> MessagingGroupRoleMembersOrCandidates => messagingGroupAssignmentRolesMemberOrCandidateCollectionView;

		public IEnumerable<MessagingGroupMemberOrCandidateModel> MessagingGroupMembers => messagingGroupMemberList;

		public IEnumerable<MessagingGroupBroadcastMemberOrCandidateModel> MessagingGroupBroadcastMemberOrCandidates
		{
			get => messagingGroupBroadcastMemberOrCandidates;
			set
			{
				// The existing collection instance is refilled rather than replaced, so anything
				// bound to it keeps the same object.
				messagingGroupBroadcastMemberOrCandidates.Clear();
				messagingGroupBroadcastMemberOrCandidates.AddRange(value);
				OnPropertyChanged(() => MessagingGroupBroadcastMemberOrCandidates);
			}
		}

		public bool OpenIdRoleEnabled
		{
			get { return openIdRoleEnabled; }
			set
			{
				openIdRoleEnabled = value;
				OnPropertyChanged(() => OpenIdRoleEnabled);
				// Custom access right groups depend on this flag, so they are reloaded whenever it
				// changes while the group uses custom access.
				if (MessagingGroupModel.SendKind == MessagingGroupSendKindModel.CustomAccess)
				{
					RefreshCustomAccessRightGroups();
				}
			}
		}

		public OrganizationModel SelectedOrganization
		{
			get => MessagingGroupModel.Organization;
			set
			{
				MessagingGroupModel.Organization = value;
				OnPropertyChanged(() => SelectedOrganization);
				ClearOrganizationCommand.RaiseCanExecuteChanged();
			}
		}

		public DelegateCommand ChangeSearchModeCommand { get; private set; }

		public DelegateCommand MembersSearchModeToggleCommand { get; private set; }

		public DelegateCommand<bool?> RefreshCommand { get; private set; }

		public DelegateCommand<MessagingGroupMemberOrCandidateModel> AddOrRemoveMemberCommand { get; private set; }

		public DelegateCommand<MessagingGroupBroadcastMemberOrCandidateModel> AddOrRemoveBroadcastCategoryCommand { get; private set; }

		public DelegateCommand ClearOrganizationCommand { get; private set; }

		protected DataModeEnum CurrentDataMode { get; set; }

		/// <summary>
		/// A null argument means create mode, and create mode needs a selected site. A non-null
		/// argument is projected into a new model and drives the choice of search tab.
		/// </summary>
		public void RefreshMessagingGroup(MessagingGroupModel messagingGroup)
		{
			if (MessagingGroupModel != null)
			{
				// Detaching from the old instance stops it from calling MessagingGroupModelChanged
				// once it has been replaced.
				MessagingGroupModel.PropertyChanged -= MessagingGroupModelChanged;
			}
			// Faults and the conflicting-access flag belong to the previous group, so they are
			// cleared before the new one is loaded.
			ServiceFaultInfoHandler.RemoveAllFaults();
			ConflictingAccessRights = false;
			OnPropertyChanged(() => ConflictingAccessRights);
			MessagingGroupModel = new MessagingGroupModel();
			MessagingGroupModel.PropertyChanged += MessagingGroupModelChanged;
			if (messagingGroup != null)
			{
				CurrentDataMode = DataModeEnum.EditNormal;
				ProjectToMessagingGroupModelAndRaisePropertyChanged(messagingGroup);
				// This runs after the projection, so the access and visibility properties are read
				// against the loaded group.
				RaiseAccessFlags();
				// Broadcast groups always open on device types. Default settings groups open on
				// user settings. Other settings groups keep UserSettings if it is already chosen,
				// and otherwise open on Members when MemberCountInGroup is above zero, or on
				// Users.
				if (MessagingGroupModel.IsBroadcast)
				{
					SearchMode = SearchModeEnum.DeviceTypes;
				}
				else if (MessagingGroupModel.IsSettings)
				{
					if (IsDefaultSettingsGroup)
					{
						SearchMode = SearchModeEnum.UserSettings;
					}
					else if (SearchMode != SearchModeEnum.UserSettings)
					{
						SearchMode = ((MessagingGroupModel.MemberCountInGroup > 0) ? SearchModeEnum.Members : SearchModeEnum.Users);
					}
				}
				else if (MessagingGroupModel.IsAccess)
				{
					// CustomAccessConfig survives only while the group still uses custom access.
					// For example, a group that was on CustomAccessConfig but now has another send
					// kind falls back to Members or Users.
					if (SearchMode != SearchModeEnum.CustomAccessConfig || MessagingGroupModel.SendKind != MessagingGroupSendKindModel.CustomAccess)
					{
						SearchMode = ((MessagingGroupModel.MemberCountInGroup > 0) ? SearchModeEnum.Members : SearchModeEnum.Users);
					}
					if (MessagingGroupModel.SendKind == MessagingGroupSendKindModel.CustomAccess)
					{
						RefreshCustomAccessRightGroups();
					}
					else
					{
						RefreshAccessRightGroup();
					}
				}
				else if (MessagingGroupModel.Users.Any() || MessagingGroupModel.MessagingGroupChildren.Any() || MessagingGroupModel.AssignmentRoles.Any())
				{
					SearchMode = SearchModeEnum.Members;
				}
				else if (ClaimsIdentitySessionManager.Current.User.HasAccessToModule(MessagingGroupModel.ModuleId))
				{
					SearchMode = SearchModeEnum.Users;
				}
				else
				{
					SearchMode = SearchModeEnum.Members;
				}
			}
			else
			{
				RaiseAccessFlags();
				CurrentDataMode = DataModeEnum.CreateNormal;
				// Create mode throws InvalidOperationException when no site has been selected; the
				// access flags and data mode are already set by then.
				if (lastSiteSelectedEvent.Payload == null)
				{
					throw new InvalidOperationException();
				}
				SearchMode = SearchModeEnum.Users;
			}
		}

		public void OnNavigatedTo(NavigationContext navigationContext)
		{
			// The view is rebuilt from the last published messaging group selection.
			RefreshView(lastMessagingGroupSelectedEvent.Payload);
			eventAggregator.GetEvent<SetUserNavigationMenuEvent>().Publish(-1);
		}

		public bool IsNavigationTarget(NavigationContext navigationContext)
		{
			// Returning true makes Prism reuse this instance for every navigation request to the
			// region.
			return true;
		}

		public void OnNavigatedFrom(NavigationContext navigationContext)
		{
			if (MessagingGroupModel != null)
			{
				MessagingGroupModel.PropertyChanged -= MessagingGroupModelChanged;
				// The backing field is assigned directly, so no property change is raised for the
				// model here. The subscription then moves to the new instance through the property
				// getter.
				messagingGroupModel = new MessagingGroupModel();
				MessagingGroupModel.PropertyChanged += MessagingGroupModelChanged;
			}
			// The current mode is remembered, and the mode cache is stored, before every result
			// list is emptied.
			previousSearchMode = searchMode;
			StoreToSearchModeCache(searchMode);
			messagingGroupUsersMemberOrCandidateCollectionView.Clear();
			messagingGroupGroupsMemberOrCandidateCollectionView.Clear();
			messagingGroupAssignmentRolesMemberOrCandidateCollectionView.Clear();
			messagingGroupMemberList.Clear();
			messagingGroupBroadcastMemberOrCandidates.Clear();
		}

		public IEnumerable GetErrors(string propertyName)
		{
			// A null property name is looked up under the empty-string key, which
			// INotifyDataErrorInfo uses for entity-level errors. A property with no entry gets an
			// empty list.
			if (!errors.ContainsKey(propertyName ?? string.Empty))
			{
				return new List<string>();
			}
			return errors[propertyName ?? string.Empty];
		}

		public void RaiseErrorsChanged(string propertyName)
		{
			if (ErrorsChanged != null)
			{
				ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
			}
		}

		protected override Task<Tuple<IEnumerable<MessagingGroupMemberOrCandidateModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
		{
			// Each facade call gets this callback, which hands exceptions to the facade's handler
			// tagged with the operation name.
			Func<Exception, bool> error = exception => UserFacade.Instance.HandleKnownAndUnknownExceptions(exception, "SearchMessagingGroupMembers");
			switch (SearchMode)
			{
				case SearchModeEnum.Groups:
					return UserFacade.Instance.SearchMessagingGroupsForMessagingGroup(MessagingGroupModel.Id, pattern, searchState, messagingGroupSearchFilters, error);

				case SearchModeEnum.AssignmentRoles:
					return UserFacade.Instance.SearchAssignmentRolesForMessagingGroup(MessagingGroupModel.Id, pattern, searchState, assignmentRoleSearchFilters, error);

				// The members list is kept by the view model itself.
				case SearchModeEnum.Members:
					// Members mode makes no service call: it wraps the locally held member list in
					// a completed task and returns the search state unchanged.
					return Task.FromResult(Tuple.Create<IEnumerable<MessagingGroupMemberOrCandidateModel>, SearchStateModel>(messagingGroupMemberList, searchState));

				default:
					// The default branch covers Users and any other mode not listed above.
					// Settings and custom access groups search users with their own filter set.
					var filters = MessagingGroupModel.SendKind is MessagingGroupSendKindModel.Settings or MessagingGroupSendKindModel.CustomAccess
						? settingsOrAccessUserSearchFilters
						: userSearchFilters;
					return UserFacade.Instance.SearchUsersForMessagingGroup(MessagingGroupModel, pattern, searchState, filters, error);
			}
		}

		protected override void Refresh(IEnumerable<MessagingGroupMemberOrCandidateModel> items, SearchStateModel state)
		{
			// Results go into the collection of the active mode. Members mode leaves its list
			// alone because that list was itself the search result, and modes not listed ignore
			// the items.
			switch (SearchMode)
			{
				case SearchModeEnum.Users:
					messagingGroupUsersMemberOrCandidateCollectionView.Clear();
					messagingGroupUsersMemberOrCandidateCollectionView.AddRange(items);
					FixEnabledInGui(messagingGroupUsersMemberOrCandidateCollectionView);
					break;

				case SearchModeEnum.Groups:
					messagingGroupGroupsMemberOrCandidateCollectionView.Clear();
					messagingGroupGroupsMemberOrCandidateCollectionView.AddRange(items);
					CheckGroupsModuleKind();
					break;

				case SearchModeEnum.AssignmentRoles:
					messagingGroupAssignmentRolesMemberOrCandidateCollectionView.Clear();
					messagingGroupAssignmentRolesMemberOrCandidateCollectionView.AddRange(items);
					break;

				case SearchModeEnum.Members:
					break;
			}
		}

		private void CheckGroupsModuleKind()
		{
			// ModuleKindCheck returns false while the module kind is still unknown, so
			// restrictions apply until the lookup proves a client license key module.
			if (ModuleKindCheck(MessagingGroupModel.ModuleId, ModuleKind.ClientLicenseKey))
			{
				return;
			}

			Dispatcher.BeginInvoke(new Action(() =>
			{
				foreach (MessagingGroupMemberOrCandidateModel mg in MessagingGroupGroupMembersOrCandidates)
				{
					// A group is selectable only when it has no assignment team and no assignment
					// roles.
					mg.IsSelectable = mg.MessagingGroup.AssignmentTeam == null && !mg.MessagingGroup.AssignmentRoles.Any();
				}
			}));
		}

		private void RefreshAssignOrganizations(SiteModel site)
		{
			Dispatcher.BeginInvoke(new Action(() =>
			{
				// This assumes userSearchFilters holds at least one filter; First throws if it is
				// empty.
				UserSearchFilterModel usersSearchFilter = userSearchFilters.First();
				if (usersSearchFilter.AssignmentRestrictions == null)
				{
					usersSearchFilter.AssignmentRestrictions = new UserAssignmentRestrictionKindsFilterModel();
				}
				// Organization assignment is required only when the site has branches enabled and
				// the user can access the Users module. Otherwise the filter sets DontCare.
				usersSearchFilter.AssignmentRestrictions.AssignOrganizations =
					site.BranchEnabled && ClaimsIdentitySessionManager.Current.User.HasAccessToModule(ModuleKinds.EnumToId(ModuleKind.Users))
					? AssignmentRestrictionKind.Assign
					: AssignmentRestrictionKind.DontCare;

				// The user results are cleared so that rows found under the old restriction are
				// not shown before the next search.
				messagingGroupUsersMemberOrCandidateCollectionView.Clear();
				messagingGroupUsersMemberOrCandidateCollectionView.Refresh();
				RefreshGroupsAndRoles(site);
			}));
		}

		private bool ModuleKindCheck(int moduleId, ModuleKind wantedModuleKind)
		{
			// Without a selected site the check fails at once and no lookup starts.
			if (lastSiteSelectedEvent.Payload == null)
			{
				return false;
			}
			if (!moduleKindCash.TryGetValue(moduleId, out var moduleKind))
			{
				// Storing Unknown before the lookup starts means later calls for the same id find
				// a cache entry and start no second request; they return false until the real kind
				// arrives.
				moduleKindCash[moduleId] = ModuleKind.Unknown;
				SystemSetupFacade.Instance.GetModule(moduleId, lastSiteSelectedEvent.Payload).ContinueWith(task =>
				{
					// ReSharper disable once PossibleNullReferenceException
					if (!task.IsFaulted)
					{
						// Once the real kind is cached, the properties that depend on it are
						// raised again and group selectability is re-evaluated. After a failed
						// lookup the entry stays Unknown.
						moduleKindCash[moduleId] = task.Result.Kind;
						// If the cash has been updated during lifetime of this view:
						// Refresh the tab visibility that depends on it
						OnPropertyChanged(() => AddAssignmentRolesTabVisibility);
						OnPropertyChanged(() => ChatTeamSettingsVisibility);
						OnPropertyChanged(() => GroupCallIdIsOptional);

						CheckGroupsModuleKind();
					}
				});
				return false;
			}
			return moduleKind == wantedModuleKind;
		}

		private void OnActiveDirectoryUpdated(NotificationData notification)
		{
			if (lastSiteSelectedEvent.Payload == null)
			{
				return;
			}

			// update AD for search purposes (not necessarily linked to the selected messaging group)
			SystemSetupFacade.Instance.GetActiveDirectory(lastSiteSelectedEvent.Payload, lastSiteSelectedEvent.Payload.ServerEndpoint)
				.ContinueWith(
					task =>
					{
						// Faulted lookups and null results are ignored. Otherwise the directory is
						// cached and the view is rebuilt for the current group.
						if (task.IsFaulted || task.Result == null)
						{
							return;
						}

						activeDirectory = task.Result;

						// ReSharper disable once PossibleNullReferenceException
						Dispatcher.BeginInvoke(new Action(() =>
						{
							RefreshView(MessagingGroupModel);
						}));
					},
					TaskScheduler.FromCurrentSynchronizationContext());
		}

		private void RefreshModelAndView(bool refreshView = true)
		{
			(MessagingGroupModel.SendKind == MessagingGroupSendKindModel.Multicast
				? UserFacade.Instance.GetMessagingGroupAndCheckMulticastStatus(MessagingGroupModel.Id, MessagingGroupModel.Site, ex => false)
				: UserFacade.Instance.GetMessagingGroup(MessagingGroupModel.Id, MessagingGroupModel.Site, ex => false))
				.ContinueWith(
					task =>
					{
						if (!task.IsFaulted)
						{
							var messagingGroupToBeEdited = new MessagingGroupModel();
							// The fetched group is projected into a new model, and that model is
							// published as the selection. The view is rebuilt from it only when
							// refreshView is true. A faulted fetch changes nothing.
							MessagingGroupConverter.Project(task.Result, messagingGroupToBeEdited); // retrieved group needs to be cloned
							eventAggregator.GetEvent<MessagingGroupSelectedEvent>().Publish(messagingGroupToBeEdited);
							if (refreshView)
							{
								Dispatcher.BeginInvoke(new Action(() =>
								{
									RefreshView(messagingGroupToBeEdited);
								}));
							}
						}
					});
		}

		private void RefreshView(MessagingGroupModel newModel)
		{
			// All search state is reset before the group loads: research flags, the paging warning
			// and the previous mode are cleared, and each mode cache is reinitialised with
			// BatchCounts.
			NeedsResearch = false;
			membersSearchModeCache.NeedsResearch = false;
			pagingUserAddedWarningHasBeenShown = false;
			previousSearchMode = SearchModeEnum.Unknown;
			usersSearchModeCache.Init(BatchCounts);
			groupsSearchModeCache.Init(BatchCounts);
			assignmentRolesSearchModeCache.Init(BatchCounts);
			RefreshMessagingGroup(newModel);
			RefreshSettingsGroupsPrioritiesWithReload();
		}

		private void RaiseAccessFlags()
		{
			// Raises every access-dependent and tab-visibility property so that bindings read them
			// again after the group changes.
			OnPropertyChanged(() => AllowedToModifyGroupFields);
			OnPropertyChanged(() => AddUsersTabVisibility);
			OnPropertyChanged(() => AddGroupsTabVisibility);
			OnPropertyChanged(() => AddAssignmentRolesTabVisibility);
			OnPropertyChanged(() => ChatTeamSettingsVisibility);
			OnPropertyChanged(() => AddUserSettingsTabVisibility);
			OnPropertyChanged(() => CustomAccessConfigTabVisibility);
			OnPropertyChanged(() => GroupCallIdIsOptional);
		}

		private bool RemoveMemberExceptionHandler(Exception exception, MessagingGroupMemberOrCandidateModel memberOrCandidate)
		{
			// Any exception re-enables the item in the GUI. A module fault with OperationStatus
			// 106 counts as handled, other exceptions go to MessagingGroupExceptionHandler, and a
			// null exception returns false.
			if (exception != null)
			{
				Dispatcher.BeginInvoke(new Action(() =>
				{
					memberOrCandidate.IsEnabledInGui = true;
				}));

				if (exception is FaultException<ModuleOperationServiceFault> fault && fault.Detail.OperationStatus == 106)
				{
					return true;
				}

				return MessagingGroupExceptionHandler(exception);
			}
			return false;
		}

		private bool AddMemberExceptionHandler(Exception exception, MessagingGroupMemberOrCandidateModel memberOrCandidate)
		{
			if (exception != null)
			{
				Dispatcher.BeginInvoke(new Action(() =>
				{
					memberOrCandidate.IsEnabledInGui = true;
				}));

				// If the item already exists, it is marked as not a member and an information
				// dialog is queued on the dispatcher. The exception is then reported as handled.
				if (exception is FaultException<ModuleOperationServiceFault> fault && fault.Detail.OperationStatus == ModuleOperationStatus.ItemExists)
				{
					Dispatcher.BeginInvoke(new Action(() =>
					{
						memberOrCandidate.IsMember = false;
						Dispatcher.BeginInvoke(new Action(() =>
						{
							CommonDialogHelpers.ShowInformationDialog(
								LocalizationResource.Users_MessagingGroups_MessagingGroupServiceFault_Error_Title.ToString,
								LocalizationResource.Users_MessagingGroups_CallIdAlreadyExists.ToString,
								ModalDialogIconType.Information);
						}));
					}));
					return true;
				}

				return MessagingGroupExceptionHandler(exception);
			}
			return false;
		}
	}
}
