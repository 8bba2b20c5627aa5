/*
 * Loads the data an Active Directory setup screen needs: settings groups, organizations, device
 * types with categories and Active Directory groups. Most Get methods first check that a model
 * exists and that the view is visible, not in a full refresh and not already fetching. If any
 * check fails they set a needs…Refresh flag and return a completed task, so the load can run again
 * later. A load that starts turns on a busy state keyed by a method name and sets an isGetting
 * flag. Its callback, run on the synchronization context captured at call time, clears these,
 * fills a keyed collection, raises change notification and often calls PopulateGroupConfiguration
 * and CheckForRefreshNeeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using Ascom.Unite.Presentation.Common.Events;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.Models.Fields;
using Ascom.Unite.Presentation.Facades.Views;
using Ascom.Unite.Presentation.Localization;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.Views;
using Ascom.Unite.Presentation.WPF.Views;
using Ascom.Unite.Services.Commands.Access;
using Ascom.Unite.Services.Commands.Messaging;
using Ascom.Unite.Services.Commands.SystemSetup;
using Ascom.Unite.Services.Commands.User;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.QueryModels;
using Ascom.Unite.Services.DataContracts.QueryModels.Messaging;
using Ascom.Unite.Services.DataContracts.QueryModels.SystemSetup;
using Ascom.Unite.Services.DataContracts.QueryModels.Users;
using Ascom.Unite.Services.DataContracts.ResultModels;
using Ascom.Unite.Services.DataContracts.ResultModels.SystemSetup;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.AutoMapper;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
	public partial class ActiveDirectoryViewModel
	{
		#region Private methods
		/// <summary>
		/// Runs once per batch of the settings-group search. On a fault it drops the busy state and
		/// the fetching flag, and CheckForRefreshNeeds can start loads that were held back
		/// meanwhile.
		/// </summary>
		private void OnSearchSettingsGroups(Task<Tuple<IEnumerable<MessagingGroupModel>, SearchStateModel>> task)
		{
			if (task.IsFaulted)
			{
				Dispatcher.BeginInvoke(() => { BusyWaiter.SetBusyState(nameof(GetSettingsGroups), false); });
				isGettingSettingsGroups = false;
				CheckForRefreshNeeds();
				return;
			}

			if (task.Result != null)
			{
				// Entries named "[Default settings]" are left out of SettingsGroups. Items from
				// every batch are added to the same collection, which GetSettingsGroups emptied
				// first.
				foreach (var settingsGroup in task.Result.Item1.Where(item => item.Name != "[Default settings]"))
				{
					SettingsGroups.Add(settingsGroup.Id, settingsGroup);
				}

				// While the returned index is below the total count, the next batch is chained and
				// the method returns early, so the busy state stays on across the whole sequence.
				// For example, a returned index of 1000 with a total count of 2500 starts another
				// search from index 1000.
				if (task.Result.Item2.Index < task.Result.Item2.TotalCount)
				{
					settingsGroupsSearchState.Index = task.Result.Item2.Index;
					SearchSettingsGroupsBatch();
					return;
				}

				Dispatcher.BeginInvoke(() => { BusyWaiter.SetBusyState(nameof(GetSettingsGroups), false); });
				isGettingSettingsGroups = false;

				OnPropertyChanged(() => SettingsGroups);
				PopulateGroupConfiguration();
				CheckForRefreshNeeds();
			}
		}

		/// <summary>
		/// Starts a fresh paged search for messaging groups whose send kind is Settings, beginning
		/// at index 0 with batches of 1000.
		/// </summary>
		private Task GetSettingsGroups()
		{
			if (ActiveDirectoryModel==null)
			{
				needsSettingsGroupsRefresh = true;
				return Task.CompletedTask;
			}
			// A request made while hidden, during a full refresh or during an earlier fetch is
			// only recorded, not started.
			if (!isVisible || isDoingFullRefresh || isGettingSettingsGroups)
			{
				needsSettingsGroupsRefresh = true;
				return Task.CompletedTask;
			}

			messagingGroupSearchFilterModels = new List<MessagingGroupSearchFilterModel>();
			messagingGroupSearchFilterModels.Add(new MessagingGroupSearchFilterModel
			{
				SendKinds = new List<MessagingGroupSendKindModel>{MessagingGroupSendKindModel.Settings}
			});
			settingsGroupsSearchState = new SearchStateModel {Index = 0, BatchCount = 1000};

			SettingsGroups.Clear();

			Dispatcher.BeginInvoke(() => { BusyWaiter.SetBusyState(nameof(GetSettingsGroups), true); });
			isGettingSettingsGroups = true;
			return SearchSettingsGroupsBatch();
		}

		/// <summary>
		/// The continuation uses a scheduler taken from the current synchronization context, so
		/// OnSearchSettingsGroups runs there and can update bound collections. This needs a caller
		/// that has such a context.
		/// </summary>
		private Task SearchSettingsGroupsBatch()
		{
			return UserFacade.Instance.SearchMessagingGroups(string.Empty, settingsGroupsSearchState, messagingGroupSearchFilterModels).ContinueWith(OnSearchSettingsGroups, TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// Unsubscribes from the organization cache's Refreshed event before reading root nodes.
		/// OnGetOrganizations subscribes again, so the handler is attached once and cache refreshes
		/// during the load do not start another load.
		/// </summary>
		private Task GetOrganizations()
		{
			if (ActiveDirectoryModel==null)
			{
				needsOrganizationsRefresh = true;
				return Task.CompletedTask;
			}
			if (!isVisible || isDoingFullRefresh || isGettingOrganizations)
			{
				needsOrganizationsRefresh = true;
				return Task.CompletedTask;
			}

			Dispatcher.BeginInvoke(() => { BusyWaiter.SetBusyState(nameof(GetOrganizations), true); });
			isGettingOrganizations = true;
			CacheFacade.Instance.Organizations.Refreshed -= OrganizationsRefreshed;
			return CacheFacade.Instance.Organizations.GetRootNodes().ContinueWith(OnGetOrganizations, TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// Cache refreshes are ignored while no site is set; otherwise organizations are reloaded
		/// through the usual guards.
		/// </summary>
		private void OrganizationsRefreshed(object sender, CacheRefreshEventArgs<OrganizationExModel> e)
		{
			if (site == null)
			{
				return;
			}

			GetOrganizations();
		}

		/// <summary>
		/// Waits for every task from GetDeviceTypeWithCategories, then dispatches
		/// OnMiscDataComplete.
		/// </summary>
		private void GetDeviceTypesAndCategories()
		{
			if (!isVisible || isGettingDeviceTypeWithCategories)
			{
				needsDeviceTypeWithCategoriesRefresh = true;
				return;
			}

			// Skipped paths in GetDeviceTypeWithCategories still return one completed task, so
			// ContinueWhenAll always has a task to wait on.
			var tasks = GetDeviceTypeWithCategories();
			Task.Factory.ContinueWhenAll(tasks.ToArray(), tasks1 => { Dispatcher.BeginInvoke(OnMiscDataComplete); });
		}

		/// <summary>
		/// Returns a list of tasks, not a single task, so callers can wait on all of them together.
		/// </summary>
		private List<Task> GetDeviceTypeWithCategories()
		{
			if (ActiveDirectoryModel==null)
			{
				needsDeviceTypeWithCategoriesRefresh = true;
				return new List<Task>{Task.CompletedTask};
			}
			if (!isVisible || isDoingFullRefresh || isGettingDeviceTypeWithCategories)
			{
				needsDeviceTypeWithCategoriesRefresh = true;
				return new List<Task> { Task.CompletedTask };
			}

			Dispatcher.BeginInvoke(() => { BusyWaiter.SetBusyState(nameof(OnGetDeviceTypeWithCategories), true); });
			var tasks = new List<Task>();

			isGettingDeviceTypeWithCategories = true;
			tasks.Add(SystemSetupFacade.Instance.GetDeviceTypeWithCategories(site).ContinueWith(OnGetDeviceTypeWithCategories, TaskScheduler.FromCurrentSynchronizationContext()));
			return tasks;
		}

		/// <summary>
		/// With no model this returns without marking a refresh as needed, unlike the other
		/// loaders. The query uses the model's Id and the site's server endpoint.
		/// </summary>
		private Task GetGroups()
		{
			if (ActiveDirectoryModel==null)
			{
				return Task.CompletedTask;
			}
			if (!isVisible || isDoingFullRefresh || isGettingGroups)
			{
				needsGroupsRefresh = true;
				return Task.CompletedTask;
			}

			Dispatcher.BeginInvoke(() => { BusyWaiter.SetBusyState(nameof(GetGroups), true); });
			isGettingGroups = true;
			return SystemSetupFacade.Instance.GetActiveDirectoryGroups(ActiveDirectoryModel.Id, site.ServerEndpoint).ContinueWith(OnGetGroups, TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// Loads nothing itself; it only runs the completion step OnMiscDataComplete.
		/// </summary>
		private void GetSyncActiveDirectoryUsersAndGroups()
		{
			OnMiscDataComplete();
		}

		private void GetSyncActiveDirectoryUsers()
		{
			if (ActiveDirectoryModel==null)
			{
				return;
			}
			if (!isVisible || isDoingFullRefresh || isGettingSyncActiveDirectoryUsers)
			{
				needsSyncActiveDirectoryUsersRefresh = true;
				return;
			}

			// Only users of groups currently in the list are requested, so this depends on
			// GetGroups having filled currentActiveDirectoryGroups.
			var groupIds = currentActiveDirectoryGroups.Select(u => u.Id).ToList();
			Dispatcher.BeginInvoke(() => { BusyWaiter.SetBusyState(nameof(GetSyncActiveDirectoryUsers), true); });
			isGettingSyncActiveDirectoryUsers = true;
			// No scheduler is passed here, unlike the other loads, so OnSyncActiveDirectoryUsers
			// is not routed through the captured synchronization context.
			SynchronizationFacade.Instance.GetSyncActiveDirectoryUsersIncludingOrphans(groupIds).ContinueWith(OnSyncActiveDirectoryUsers);
		}

		private void OnValidateActiveDirectoryDomain(Task<ActiveDirectoryValidationModel> task)
		{
			// A failed or empty validation leaves the previous ActiveDirectoryStatus unchanged.
			if (task.IsFaulted || task.Result == null)
			{
				return;
			}

			ActiveDirectoryStatus = task.Result;
		}

		private void OnGetDeviceTypeWithCategories(Task<IEnumerable<DeviceTypeWithCategoryModel>> task)
		{
			// The busy state is cleared before the fault check, so it goes off whether the call
			// succeeds or fails.
			Dispatcher.BeginInvoke(() => { BusyWaiter.SetBusyState(nameof(OnGetDeviceTypeWithCategories), false); });

			if (task.IsFaulted)
			{
				return;
			}

			if (task.Result != null)
			{
				DeviceTypesWithCategory.Clear();
				// The collection is rebuilt with a "None" entry keyed -1 first, followed by the
				// results sorted by name.
				DeviceTypesWithCategory.Add(-1, new DeviceTypeWithCategoryModel { Id = -1, Name = "None" });
				foreach (var deviceTypeWithCategory in task.Result.OrderBy(item => item.Name))
				{
					DeviceTypesWithCategory.Add(deviceTypeWithCategory.Id, deviceTypeWithCategory);
				}

				OnPropertyChanged(() => DeviceTypesWithCategory);
				PopulateGroupConfiguration();
			}
		}

		private void OnGetOrganizations(Task<IReadOnlyList<OrganizationExModel>> task)
		{
			// Re-subscribing before the fault check keeps refresh events wired even when the load
			// failed.
			CacheFacade.Instance.Organizations.Refreshed += OrganizationsRefreshed;
			Dispatcher.BeginInvoke(() => { BusyWaiter.SetBusyState(nameof(GetOrganizations), false); });
			isGettingOrganizations = false;

			if (task.IsFaulted)
			{
				CheckForRefreshNeeds();
				return;
			}

			if (task.Result != null)
			{
				Organizations.Clear();
				// Each root's organization tree is flattened. The ContainsKey check adds an
				// organization that appears more than once only a single time.
				foreach (var org in task.Result
				                         .SelectMany(item => item.FlattenHierarchy(model => model.Organizations)))
				{
					if (!Organizations.ContainsKey(org.Id))
					{
						Organizations.Add(org.Id, org);
					}
				}

				OnPropertyChanged(() => Organizations);
				PopulateGroupConfiguration();
				CheckForRefreshNeeds();
			}
		}

		private void OnGetAccessRightsGroups(Task<IEnumerable<AccessRightGroupModel>> task)
		{

			if (task.IsFaulted)
			{
				return;
			}

			if (task.Result != null)
			{
				// The dictionary is replaced wholesale, keyed by Id. ToDictionary throws if two
				// results share an Id.
				existingAccessRightsGroups = task.Result.ToDictionary(item => item.Id);

				OnPropertyChanged(() => AccessRightsGroups);
			}
		}

		/// <summary>
		/// Merges the server's groups into currentActiveDirectoryGroups. Known groups are updated
		/// in place, new ones are added, and groups missing from the result are removed further
		/// down.
		/// </summary>
		private void OnGetGroups(Task<IEnumerable<ActiveDirectoryGroupModel>> task)
		{
			Dispatcher.BeginInvoke(() => { BusyWaiter.SetBusyState(nameof(GetGroups), false); });
			isGettingGroups = false;

			if (task.IsFaulted)
			{
				CheckForRefreshNeeds();
				return;
			}

			if (task.Result != null)
			{
				var thereAreActiveDirectoryPermissionIssues = false;
				var busy = false; 
				var hasError = false;
				foreach (var group in task.Result)
				{
					var existingGroup = currentActiveDirectoryGroups.SingleOrDefault(item => item.Id == group.Id);
					if (existingGroup != null)
					{
						ActiveDirectoryGroupConverter.Populate(existingGroup, group);
						// Repointing the selection to the updated instance and calling the
						// selection handler refreshes the fields that depend on the selected
						// group.
						if (SelectedGroupForConfiguration != null && SelectedGroupForConfiguration.Id == existingGroup.Id)
						{
							SelectedGroupForConfiguration = existingGroup;
						}

						if (SelectedGroupForConfiguration != null)
						{
							MessagingNumberOrDeviceType_SelectionChanged(null, null);
						}
					}
					else
					{
						existingGroup = new ActiveDirectoryGroupUiModel(group);
						currentActiveDirectoryGroups.Add(existingGroup);
					}
					// The warning is reset before the switch, so only the current import state
					// decides the marker.
					existingGroup.ShowWarning = FeedbackType.None;
					switch (group.State)
					{
						case ActiveDirectoryImportStateModel.SyncRequired:
							{
								existingGroup.ShowWarning = FeedbackType.Warning;
								break;
							}
						case ActiveDirectoryImportStateModel.InProgress:
							{
								busy = true;
								break;
							}
						case ActiveDirectoryImportStateModel.Failed:
							{
								hasError = true;
								break;
							}
						case ActiveDirectoryImportStateModel.ActiveDirectoryPermissionIssue:
							{
								thereAreActiveDirectoryPermissionIssues = true;
								existingGroup.ShowWarning = FeedbackType.Failure;
								break;
							}
					}
				}

				// Module state follows a precedence order: a permission issue sets Running, else a
				// failure sets Idle, else an import in progress sets Syncing, else Configured. For
				// example, one Failed group plus one InProgress group yields Idle. A module that
				// is NotInstalled is left as it is.
				if (activeDirectoryModel.State != ModuleStateKind.NotInstalled)
				{
					if (thereAreActiveDirectoryPermissionIssues)
					{
						activeDirectoryModel.State = ModuleStateKind.Running;
					}
					else if (hasError)
					{
						activeDirectoryModel.State = ModuleStateKind.Idle;
					}
					else if (busy)
					{
						activeDirectoryModel.State = ModuleStateKind.Syncing;
					}
					else
					{
						activeDirectoryModel.State = ModuleStateKind.Configured;
					}

				}

				currentActiveDirectoryGroups.RemoveWhere(group => task.Result.All(item => item.Id != group.Id));
				if(activeDirectoryModel!=null)
				{
					numberOfGroupsToSync = currentActiveDirectoryGroups.Count;
					activeDirectoryModel.NumberOfGroupsToSync = numberOfGroupsToSync;
				}

				// A just-added group is selected once it shows up by name. The name is cleared
				// only when the group is found, so later loads keep trying.
				if (!string.IsNullOrEmpty(lastAddedGroupName))
				{
					var lastItem = currentActiveDirectoryGroups.SingleOrDefault(g => g.GroupName == lastAddedGroupName);
					if (lastItem != null)
					{
						SelectedGroupForConfiguration = lastItem;
						lastAddedGroupName = string.Empty;
					}
				}

				OnPropertyChanged(() => ShowAdGroups);

				CheckForRefreshNeeds();
			}
		}

		/// <summary>
		/// Only switches off the busy state for the import; the task's outcome is not inspected.
		/// </summary>
		private void OnRunImportGroups(Task task)
		{
			Dispatcher.BeginInvoke(() => { BusyWaiter.SetBusyState(nameof(OnRunImportGroups), false); });
		}
		#endregion
	}
}
