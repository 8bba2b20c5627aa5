/*
 * Backs a searchable, paged grid that shows every competence credential of the current site and
 * whether the selected user holds it directly, only dynamically, or not at all, and lets the user
 * toggle direct assignments. Site, user and navigation events decide when to load; loading is
 * deferred through flags while the view is not shown. Two lists are kept apart: the user's
 * assignment contracts and one row per credential, and MatchLists merges the first into the
 * second. Search filters the rows by text and type into a filtered list, and Refresh sorts that
 * list and cuts out the current page. Publish/subscribe notifications patch both lists in place
 * and then re-run the search.
 */
using AutoMapper;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facade;
using Ascom.Unite.Presentation.Facade.NewModels;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.CompositeEvents;
using Ascom.Unite.Presentation.Users.Events;
using Ascom.Unite.Presentation.Users.Models;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.EntityFramework;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
	using CompetenceCredentialNewModel = Presentation.Facade.NewModels.CompetenceCredentialNewModel;

	/// <summary>
	/// Exported as a shared part, so one instance serves every navigation to this view and keeps
	/// its cached lists and flags between visits.
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class UserCompetenceCredentialsViewModel : SearchViewModel<UserCompetenceCredentialUiModel, InvalidPagingServiceFault>, INavigationAware
	{
		#region Fields

		/// <summary>
		/// The selected user's assignment contracts. GetUserCompetenceCredentials reloads them and
		/// user notifications patch them; MatchLists reads them to set each row's state.
		/// </summary>
		private readonly List<UserCompetenceCredentialContract> userCompetenceCredentials = new List<UserCompetenceCredentialContract>();

		/// <summary>
		/// One row per competence credential of the site, whether or not the user holds it; Search
		/// filters this list.
		/// </summary>
		private readonly ObservableCollection<UserCompetenceCredentialUiModel> userCompetenceCredentialUiModels = new ObservableCollection<UserCompetenceCredentialUiModel>();

		/// <summary>
		/// Rows that passed the last Search, in unsorted order; Refresh sorts and pages them.
		/// </summary>
		private ObservableCollection<UserCompetenceCredentialUiModel> filteredUserCompetenceCredentialUiModels =
			new ObservableCollection<UserCompetenceCredentialUiModel>();

		/// <summary>
		/// The page shown in the grid. Its sort descriptions only record the requested order;
		/// Refresh does the actual sorting over the whole filtered list.
		/// </summary>
		private SortableCollectionView<UserCompetenceCredentialUiModel> filteredUserCompetenceCredentialsPage =
			new SortableCollectionView<UserCompetenceCredentialUiModel>();

		private SiteModel site;

		/// <summary>
		/// True while the view is shown; site and directory changes arriving while it is false are
		/// only flagged for later.
		/// </summary>
		private bool isNavigatedTo;

		private bool needsSiteRefresh;

		private bool needsADRefresh;

		private bool needsRefresh;

		/// <summary>
		/// Zero means no user is selected, and GetUserCompetenceCredentials then yields an empty
		/// assignment list.
		/// </summary>
		private int userId;

		/// <summary>
		/// True when the user has a non-empty directory SID; the Managed-by properties require it.
		/// </summary>
		private bool userHasSidAd;

		private UserDetailsViewModel userDetailsViewModel;

		private ActiveDirectoryModel activeDirectory;

		#endregion

		#region Constructors


		/// <summary>
		/// Subscribes to site and user events and to the credential, role, conflict and directory
		/// topics. The topic strings must match the publishers exactly, and the credential ones are
		/// compared again in RefreshCompetenceCredentials and RefreshUserCompetenceCredentials, so
		/// they must stay in step.
		/// </summary>
		[ImportingConstructor]
		public UserCompetenceCredentialsViewModel(IEventAggregator eventAggregator, LastSiteSelectedEvent lastSiteSelectedEvent)
			: base(new[] { 10, 20, 50, 100, 250, 500 }, 3)
		{
			ServiceFaultInfoHandler = new ServiceFaultInfoHandler();
			site = lastSiteSelectedEvent.Payload;
			eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(SiteSelected);
			eventAggregator.GetEvent<UserSelectedEvent>().Subscribe(RefreshUser);

			eventAggregator.GetEvent<AddedUserEvent>().Subscribe(OnUserAdded);

			AddOrRemoveUserCompetenceCredentialCommand = new DelegateCommand<UserCompetenceCredentialUiModel>(AddOrRemoveUserCompetenceCredential);

			// Reloads using the stored site, which goes through the same deferral and loading path
			// as a real site change.
			RefreshAllCommand = new DelegateCommand(() => SiteSelected(site));

			PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
													  async data =>
														  {
															  await RefreshCompetenceCredentials(data);
														  });
			PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2",
													  async data =>
														  {
															  await RefreshCompetenceCredentials(data);
														  });
			PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142",
													  async data =>
														  {
															  await RefreshCompetenceCredentials(data);
														  });
			PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialUserAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
													  RefreshUserCompetenceCredentials);
			PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialUserDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142",
													  RefreshUserCompetenceCredentials);
			PublishSubscribeFacade.Instance.Subscribe("UserRoleAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
													  data => { GetAffectedCompetenceCredentialsByAddOrUpdateUserRoleNotification(data); });
			PublishSubscribeFacade.Instance.Subscribe("UserRoleUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2",
													  data => { GetAffectedCompetenceCredentialsByAddOrUpdateUserRoleNotification(data); });
			PublishSubscribeFacade.Instance.Subscribe("UserRoleDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142",
													  UserRoleDeleted);
			PublishSubscribeFacade.Instance.Subscribe("CompetenceCredentialsConflict CCF8F918-E36B-4E76-9087-290724F92DB1", WarnAboutCompetenceCredentialsConflict);
			PublishSubscribeFacade.Instance.Subscribe("ActiveDirectoryUpdated 7B7C03AC-32A7-47D5-A6EB-9C883CBBC9CF", OnActiveDirectoryUpdated);
			// Default order is by assignment state, matching the sort reset in OnNavigatedTo.
			filteredUserCompetenceCredentialsPage.SortDescriptions.Add(new SortDescription(nameof(UserCompetenceCredentialUiModel.UserHasCredential), ListSortDirection.Ascending));
			// Sorting is done in Refresh, so a column-sort request from the view has to trigger a
			// new search.
			filteredUserCompetenceCredentialsPage.OnRefresh += FilteredUserCompetenceCredentialsPage_OnRefresh;
		}

		/// <summary>
		/// The argument is never read here, so other methods call this with null to reload the
		/// directory settings. If the view is hidden or there is no site, the reload is flagged and
		/// OnNavigatedTo repeats it later.
		/// </summary>
		private void OnActiveDirectoryUpdated(NotificationData data)
		{
			if (site == null || !isNavigatedTo)
			{
				needsADRefresh = true;
				return;
			}

			// The continuation runs on the captured synchronization context so that the
			// property-change notifications are raised on the UI thread. On a fault or a null
			// result needsADRefresh is left as it was and activeDirectory keeps its old value.
			SystemSetupFacade.Instance.GetActiveDirectory(site, site.ServerEndpoint).ContinueWith(task =>
			{
				if (task.IsFaulted || task.Result is null)
				{
					return;
				}

				needsADRefresh = false;
				activeDirectory = task.Result;
				RefreshADandSCIMproperties();
			}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// The three Managed-by properties are computed, so each needs its own change notification
		/// whenever the user flag or the directory settings change.
		/// </summary>
		private void RefreshADandSCIMproperties()
		{
			OnPropertyChanged(() => CompetenceCredentialsManagedByAD);
			OnPropertyChanged(() => CompetenceCredentialsManagedBySCIM);
			OnPropertyChanged(() => CompetenceCredentialsManagedByADorSCIM);
		}

		/// <summary>
		/// True for a user with a directory SID when the loaded directory is not of the
		/// MicrosoftEntraId context type and has credential sync enabled. With settings loaded,
		/// this and the SCIM property cannot both be true, because they test opposite sides of the
		/// context type.
		/// </summary>
		public bool CompetenceCredentialsManagedByAD
		{
			get
			{
				return userHasSidAd &&
				activeDirectory != null &&
				activeDirectory.DomainContextType != DomainContextTypeModelEnum.MicrosoftEntraId
				&& activeDirectory.EnableCompetenceCredentialsSetting;
			}
		}

		public bool CompetenceCredentialsManagedBySCIM
		{
			get
			{
				return userHasSidAd &&
				activeDirectory != null &&
				activeDirectory.DomainContextType == DomainContextTypeModelEnum.MicrosoftEntraId
				&& activeDirectory.EnableCompetenceCredentialsSetting;
			}
		}

		public bool CompetenceCredentialsManagedByADorSCIM => CompetenceCredentialsManagedByAD || CompetenceCredentialsManagedBySCIM;

		/// <summary>
		/// Only records the new user's id and directory flag; no assignments are loaded here.
		/// </summary>
		private void OnUserAdded(UserModel model)
		{
			userId = model.Id;
			userHasSidAd = !string.IsNullOrEmpty(model.SidAd);
			RefreshADandSCIMproperties();
		}

		/// <summary>
		/// A refresh with no sort descriptions is ignored. The search is queued on the dispatcher
		/// rather than run inside the view's refresh handler.
		/// </summary>
		private void FilteredUserCompetenceCredentialsPage_OnRefresh(object sender, Common.RefreshEventArgs e)
		{
			if (e.SortDescriptions.Count > 0)
			{
				Dispatcher.BeginInvoke(() => ReSearchCommand.Execute());
			}
		}


		public IEnumerable<UserCompetenceCredentialUiModel> FilteredUserCompetenceCredentialsPage => filteredUserCompetenceCredentialsPage;

		#endregion

		#region Commands

		public DelegateCommand RefreshAllCommand { get; private set; }

		public DelegateCommand<UserCompetenceCredentialUiModel> AddOrRemoveUserCompetenceCredentialCommand { get; private set; }

		#endregion

		#region Properties

		public ObservableCollection<CompetenceCredentialTypeFilterModel> CompetenceCredentialTypeFilters { get; private set; } = new ObservableCollection<CompetenceCredentialTypeFilterModel>();

		public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; }

		#endregion

		#region Methods

		/// <summary>
		/// Always true, so Prism reuses this shared instance instead of creating a new view model.
		/// </summary>
		public bool IsNavigationTarget(NavigationContext navigationContext)
		{
			return true;
		}

		/// <summary>
		/// Stops loading on later site or directory events and clears shown faults. RefreshUser
		/// also calls this with a null context when the user is cleared.
		/// </summary>
		public void OnNavigatedFrom(NavigationContext navigationContext)
		{
			isNavigatedTo = false;
			ServiceFaultInfoHandler.RemoveAllFaults();
		}

		public void OnNavigatedTo(NavigationContext navigationContext)
		{
			isNavigatedTo = true;
			// Each visit starts sorted by assignment state ascending, whatever sort was chosen
			// last time.
			filteredUserCompetenceCredentialsPage.SortDescriptions.Clear();
			filteredUserCompetenceCredentialsPage.SortDescriptions.Add(new(nameof(UserCompetenceCredentialUiModel.UserHasCredential), ListSortDirection.Ascending));

			// A deferred site change needs a full reload of credentials and assignments, and
			// SiteSelected does both, so the cheaper path below is skipped.
			if (needsSiteRefresh)
			{
				needsSiteRefresh = false;
				SiteSelected(site);
				return;
			}

			if (needsADRefresh)
			{
				OnActiveDirectoryUpdated(null);
			}

			// Only the user's assignments change between visits here, so the credential rows are
			// kept and just re-matched. The continuation has no scheduler and may run off the UI
			// thread, so the search is sent to the dispatcher.
			GetUserCompetenceCredentials().ContinueWith(task =>
			{
				MatchLists(userCompetenceCredentialUiModels);

				Dispatcher.BeginInvoke(() => ReSearchCommand.Execute());
			});
		}

		public bool NeedsRefresh
		{
			get => needsRefresh;
			set
			{
				needsRefresh = value;
				OnPropertyChanged(() => NeedsRefresh);
			}
		}

		/// <summary>
		/// Called by the search base class with the results. First sets the page bounds in the
		/// state, then sorts the whole filtered list, then copies one page. Example: BatchCount 20,
		/// page index 2 and 45 matches give Index = min(60, 45) = 45 and Count = min(45 - 40,
		/// BatchCount) = 5, and Skip(40).Take(20) yields those 5 rows.
		/// </summary>
		protected override void Refresh(IEnumerable<UserCompetenceCredentialUiModel> items, SearchStateModel state)
		{
			if (CurrentPageIndex <= 0)
			{
				state.Index = Math.Min(BatchCount, state.TotalCount);
				state.Count = Math.Min(state.BatchCount, state.TotalCount);
			}
			else
			{
				state.Index = Math.Min(BatchCount * (CurrentPageIndex + 1), state.TotalCount);
				state.Count = Math.Min(state.TotalCount - BatchCount * CurrentPageIndex, state.BatchCount);
			}

			filteredUserCompetenceCredentialsPage.Clear();

			IEnumerable<UserCompetenceCredentialUiModel> sortedItems = filteredUserCompetenceCredentialUiModels;

			// Only the first sort description is honoured. An unknown property name leaves the
			// filtered order unchanged, and ties are broken by natural name order wherever a
			// ThenBy is given.
			if (filteredUserCompetenceCredentialsPage.SortDescriptions.Any())
			{
				switch (filteredUserCompetenceCredentialsPage.SortDescriptions[0].PropertyName)
				{
					case nameof(UserCompetenceCredentialUiModel.UserHasCredential):
						sortedItems = filteredUserCompetenceCredentialsPage.SortDescriptions[0].Direction == ListSortDirection.Descending
						? filteredUserCompetenceCredentialUiModels.OrderByDescending(item => item.UserHasCredentialOrder)
						.ThenByDescending(item => item.CompetenceCredential.Name, new NaturalSortComparer())
						: filteredUserCompetenceCredentialUiModels.OrderBy(item => item.UserHasCredentialOrder)
						.ThenBy(item => item.CompetenceCredential.Name, new NaturalSortComparer());
						break;
					case "CompetenceCredential.Name":
						sortedItems = filteredUserCompetenceCredentialsPage.SortDescriptions[0].Direction == ListSortDirection.Ascending
						? filteredUserCompetenceCredentialUiModels.OrderBy(item => item.CompetenceCredential.Name, new NaturalSortComparer())
						: filteredUserCompetenceCredentialUiModels.OrderByDescending(item => item.CompetenceCredential.Name, new NaturalSortComparer());
						break;
					case "CompetenceCredential.Abbreviation":
						sortedItems = filteredUserCompetenceCredentialsPage.SortDescriptions[0].Direction == ListSortDirection.Ascending
						? filteredUserCompetenceCredentialUiModels.OrderBy(item => item.CompetenceCredential.Abbreviation, new NaturalSortComparer())
						: filteredUserCompetenceCredentialUiModels.OrderByDescending(item => item.CompetenceCredential.Abbreviation, new NaturalSortComparer());
						break;
					case "CompetenceCredential.Type":
						sortedItems = filteredUserCompetenceCredentialsPage.SortDescriptions[0].Direction == ListSortDirection.Ascending
						? filteredUserCompetenceCredentialUiModels.OrderBy(item => item.CompetenceCredential.Type, new NaturalSortComparer())
						                                          .ThenBy(item => item.CompetenceCredential.Name, new NaturalSortComparer())
						: filteredUserCompetenceCredentialUiModels.OrderByDescending(item => item.CompetenceCredential.Type, new NaturalSortComparer())
						                                          .ThenByDescending(item => item.CompetenceCredential.Name, new NaturalSortComparer());
						break;
				}
			}

			// With fewer matches than one page, everything is shown and paging is skipped.
			if (filteredUserCompetenceCredentialUiModels.Count < BatchCount)
			{
				filteredUserCompetenceCredentialsPage.AddRange(sortedItems);
			}
			else
			{
				filteredUserCompetenceCredentialsPage.AddRange(sortedItems
				                                               .Skip(CurrentPageIndex * BatchCount)
				                                               .Take(BatchCount));
			}

			OnPropertyChanged(() => FilteredUserCompetenceCredentialsPage);
		}

		/// <summary>
		/// Runs synchronously over the cached rows and returns an already completed task. Text and
		/// type conditions are combined with AND. Assignment state plays no part in the filtering.
		/// </summary>
		protected override Task<Tuple<IEnumerable<UserCompetenceCredentialUiModel>, SearchStateModel>> Search(
			string pattern,
			SearchStateModel searchState)
		{
			NeedsRefresh = false;

			ServiceFaultInfoHandler.RemoveAllFaults();

			if (userCompetenceCredentialUiModels == null)
			{
				return null;
			}

			if (searchState == null)
			{
				return null;
			}

			CompareInfo propertyNameComparer = CultureInfo.CurrentCulture.CompareInfo;

			// Create and use a specification for type and matching name
			Specification<UserCompetenceCredentialUiModel> specification = new(Utility.True<UserCompetenceCredentialUiModel>());

			// Case-insensitive substring match in the current culture on name, abbreviation (when
			// present) or type name. For example, the pattern "icu" matches a name "Basic ICU
			// care".
			if (!string.IsNullOrEmpty(pattern))
			{
				specification &=
					new Specification<UserCompetenceCredentialUiModel>(ucc => propertyNameComparer.IndexOf(ucc.CompetenceCredential.Name, pattern, CompareOptions.IgnoreCase) > -1
																			  || ucc.CompetenceCredential.Abbreviation != null && propertyNameComparer.IndexOf(ucc.CompetenceCredential.Abbreviation, pattern, CompareOptions.IgnoreCase) > -1
																			  || propertyNameComparer.IndexOf(ucc.CompetenceCredential.Type, pattern, CompareOptions.IgnoreCase) > -1);
			}

			// Selected type filters are OR'd together, starting from a false specification, and
			// the result is ANDed with the text condition. The filter with a null Id is shown as
			// "<No type>", so it matches rows whose type name is empty rather than that label.
			if (CompetenceCredentialTypeFilters.Any(f => f.IsSelected))
			{
				Specification<UserCompetenceCredentialUiModel> typeSpecification = new(Utility.False<UserCompetenceCredentialUiModel>());

				foreach (CompetenceCredentialTypeFilterModel filter in CompetenceCredentialTypeFilters.Where(f => f.IsSelected))
				{
					typeSpecification = typeSpecification |
										(filter.Id is null
											 ? new Specification<UserCompetenceCredentialUiModel>(ucc => ucc.CompetenceCredential.Type == string.Empty)
											 : new Specification<UserCompetenceCredentialUiModel>(ucc => ucc.CompetenceCredential.Type == filter.Name));
				}

				specification &= typeSpecification;
			}

			List<UserCompetenceCredentialUiModel> matchingItems = userCompetenceCredentialUiModels
			                                                      .AsQueryable()
			                                                      .Where(specification.EvalPredicate)
			                                                      .ToList();

			filteredUserCompetenceCredentialUiModels.Clear();
			filteredUserCompetenceCredentialUiModels.AddRange(matchingItems);

			// The total is the number of matches. Index is capped at one batch so that the first
			// page is the starting point.
			searchState.TotalCount = filteredUserCompetenceCredentialUiModels.Count;
			searchState.Index = Math.Min(filteredUserCompetenceCredentialUiModels.Count, searchState.BatchCount);

			Tuple<IEnumerable<UserCompetenceCredentialUiModel>, SearchStateModel> result =
				new(filteredUserCompetenceCredentialUiModels, searchState);
			TaskCompletionSource<Tuple<IEnumerable<UserCompetenceCredentialUiModel>, SearchStateModel>> taskSource = new();
			taskSource.SetResult(result);
			return taskSource.Task;
		}

		/// <summary>
		/// A null site is stored but loads nothing. Assignments are fetched before all credentials
		/// so that the MatchLists call inside GetAllCompetenceCredentials sees the new user's data.
		/// </summary>
		private void SiteSelected(SiteModel obj)
		{
			site = obj;

			if (site != null)
			{
				if (!isNavigatedTo)
				{
					needsSiteRefresh = true;
					return;
				}

				GetUserCompetenceCredentials().ContinueWith(
					task => GetAllCompetenceCredentials());
				OnActiveDirectoryUpdated(null);
			}
		}

		/// <summary>
		/// A null user resets the id to 0 and acts as leaving the view. Otherwise the directory
		/// flag is updated and the same reload runs as on navigation.
		/// </summary>
		private void RefreshUser(UserModel obj)
		{
			userId = obj?.Id ?? 0;

			if (obj is null)
			{
				OnNavigatedFrom(null);
				return;
			}

			userHasSidAd = !string.IsNullOrEmpty(obj.SidAd);
			RefreshADandSCIMproperties();
			OnNavigatedTo(null);
		}

		/// <summary>
		/// Optimistically changes the row's state before the command completes and puts oldValue
		/// back if the task or the command result is faulted. Removing a credential that is also
		/// held dynamically shows the null state, and otherwise shows false.
		/// </summary>
		private void AddOrRemoveUserCompetenceCredential(UserCompetenceCredentialUiModel obj)
		{
			bool? oldValue = obj.UserHasCredential;

			if (obj.UserHasCredential == true)
			{
				// Remove
				obj.UserHasCredential = userCompetenceCredentials.Any(ucc => ucc.CompetenceCredentialId == obj.CompetenceCredential.Id && ucc.IsDynamic) ? (bool?)null : false;

				CommandFacade.Instance.SendCommand(
					new UserCompetenceCredentialDeleteCommand(
						userId,
						obj.CompetenceCredential.Id,
						false)).ContinueWith(task =>
																   {
																	   if (task.IsFaulted || task.Result.IsFaulted)
																	   {
																		   obj.UserHasCredential = oldValue;
																	   }
																   });
			}
			else
			{
				// Add
				obj.UserHasCredential = true;
				CommandFacade.Instance.SendCommand(
					new UserCompetenceCredentialAddCommand(
						userId,
						obj.CompetenceCredential.Id,
						false)).ContinueWith(task =>
																   {
																	   if (task.IsFaulted || task.Result.IsFaulted)
																	   {
																		   obj.UserHasCredential = oldValue;
																	   }
																   });
			}
		}

		/// <summary>
		/// Replaces the cached assignments. A faulted query leaves the list empty, so every row
		/// will then show as not held.
		/// </summary>
		private async Task GetUserCompetenceCredentials()
		{
			UserCompetenceCredentialQueryResult result;

			if (userId == 0)
			{
				result = new UserCompetenceCredentialQueryResult { Items = new List<UserCompetenceCredentialContract>() };
			}
			else
			{
				result = await CommandFacade.SendQuery<UserCompetenceCredentialQueryResult>(
					new UserCompetenceCredentialQuery { UserId = userId });
			}

			userCompetenceCredentials.Clear();

			if (!result.IsFaulted)
			{
				userCompetenceCredentials.AddRange(result.Items);
			}
		}

		/// <summary>
		/// Fetches every credential in one batch by using int.MaxValue. The rows are rebuilt on the
		/// dispatcher; on a fault the list stays empty, and the search still runs so that the grid
		/// empties too.
		/// </summary>
		private async Task GetAllCompetenceCredentials()
		{
			CompetenceCredentialQueryResult result = await CommandFacade.SendQuery<CompetenceCredentialQueryResult>(new CompetenceCredentialQuery
																													{
																														Index = 0,
																														BatchCount = int.MaxValue,
																														IncludeAssignmentRoleOrganizations = false
																													});

			Dispatcher.BeginInvoke(() =>
			{
				userCompetenceCredentialUiModels.Clear();

				if (!result.IsFaulted)
				{
					userCompetenceCredentialUiModels.AddRange(
						result.CompetenceCredentials.Select(item => new UserCompetenceCredentialUiModel
						{
							CompetenceCredential = Mapper.Map<CompetenceCredentialNewModel>(item)
						}));
					MatchLists(userCompetenceCredentialUiModels);
					FixTypeFilters();
				}

				ReSearchCommand.Execute();
			});
		}

		/// <summary>
		/// Rebuilds one filter per type name, in natural order, with counts, and re-selects filters
		/// whose type id was selected before. Example: types "A", "A", "B" and an empty type with a
		/// null id give "&lt;No type&gt;" (1), "A" (2) and "B" (1). A single type offers nothing to
		/// narrow, so the list is cleared.
		/// </summary>
		private void FixTypeFilters()
		{
			List<int?> selectedMemory = CompetenceCredentialTypeFilters.Where(item => item.IsSelected).Select(item => item.Id).ToList();

			CompetenceCredentialTypeFilters.Clear();

			CompetenceCredentialTypeFilters.AddRange(userCompetenceCredentialUiModels.GroupBy(item => item.CompetenceCredential.Type)
			                                                                         .OrderBy(g => g.Key, new NaturalSortComparer())
			                                                                         .Select(g => new CompetenceCredentialTypeFilterModel
			                                                                         {
				                                                                         Id = g.First().CompetenceCredential.TypeId,
				                                                                         Name = g.First().CompetenceCredential.TypeId == null ? "<No type>" : g.Key,
				                                                                         IsSelected = selectedMemory.Contains(g.First().CompetenceCredential.TypeId),
				                                                                         Count = g.Count()
			                                                                         }));

			if (CompetenceCredentialTypeFilters.Count == 1)
			{
				CompetenceCredentialTypeFilters.Clear();
			}
		}

		/// <summary>
		/// Updated and deleted credentials are removed from the rows, and added and updated ones
		/// are fetched again, so an update is a removal followed by a re-add of fresh data.
		/// </summary>
		private async Task RefreshCompetenceCredentials(NotificationData data)
		{
			CompetenceCredentialNotification notification = CompetenceCredentialNotification.Parse(data);

			if (notification.Topic != "CompetenceCredentialAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E")
			{
				userCompetenceCredentialUiModels.Where(ucc => notification.CompetenceCredentialIds.Contains(ucc.CompetenceCredential.Id))
				                                .ToList().ForEach(item => userCompetenceCredentialUiModels.Remove(item));
			}

			if (notification.Topic != "CompetenceCredentialDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142")
			{
				userCompetenceCredentialUiModels.AddRange(await GetUserCompetenceCredentialUiModels(notification.CompetenceCredentialIds));
			}

			Dispatcher.BeginInvoke(() =>
			{
				FixTypeFilters();
				ReSearchCommand.Execute();
			});
		}

		/// <summary>
		/// Queries only the given ids and sets each new row's state from the cached assignments. A
		/// faulted query gives an empty list.
		/// </summary>
		private async Task<List<UserCompetenceCredentialUiModel>> GetUserCompetenceCredentialUiModels(IEnumerable<int> competenceCredentialIds)
		{

			CompetenceCredentialQueryResult result = await CommandFacade.SendQuery<CompetenceCredentialQueryResult>(
				new CompetenceCredentialQuery(competenceCredentialIds.ToArray())
				{
					IncludeAssignmentRoleOrganizations = false
				});

			if (!result.IsFaulted)
			{
				List<UserCompetenceCredentialUiModel> items = result.CompetenceCredentials.Select(item => new UserCompetenceCredentialUiModel
				{
					CompetenceCredential = Mapper.Map<CompetenceCredentialNewModel>(item)
				}).ToList();

				MatchLists(items);

				return items;
			}

			return new List<UserCompetenceCredentialUiModel>();
		}

		/// <summary>
		/// Ignores notifications for other users. Additions keep the notification's dynamic flag. A
		/// deletion removes only entries with the same dynamic flag, so a credential held both
		/// directly and dynamically keeps its dynamic entry and is then shown in the null state.
		/// </summary>
		private void RefreshUserCompetenceCredentials(NotificationData data)
		{
			CompetenceCredentialNotification notification = CompetenceCredentialNotification.Parse(data);
			if (notification.UserId != userId)
			{
				return;
			}

			if (notification.Topic == "CompetenceCredentialUserAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E")
			{
				userCompetenceCredentials.AddRange(
					notification.CompetenceCredentialIds.Select(
						item => new UserCompetenceCredentialContract(userId,
																	 item,
																	 notification.IsDynamic)));
			}
			else if (notification.Topic == "CompetenceCredentialUserDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142")
			{
				userCompetenceCredentials.RemoveAll(ucc => ucc.UserId == userId &&
														  notification.CompetenceCredentialIds
																	  .Contains(ucc.CompetenceCredentialId) &&
														  ucc.IsDynamic == notification.IsDynamic);
			}

			MatchLists(userCompetenceCredentialUiModels);
			Dispatcher.BeginInvoke(() => ReSearchCommand.Execute());
		}

		/// <summary>
		/// Sets each row's three-state value from the assignments for its credential id: any direct
		/// (non-dynamic) entry gives true, no entries give false, and only dynamic entries give
		/// null. For example, one dynamic entry for credential 7 makes its row null.
		/// </summary>
		private void MatchLists(ICollection<UserCompetenceCredentialUiModel> userCompetenceCredentialUiModels)
		{
			foreach (UserCompetenceCredentialUiModel item in userCompetenceCredentialUiModels)
			{
				List<UserCompetenceCredentialContract> current =
					userCompetenceCredentials
						.Where(ucc => ucc.CompetenceCredentialId == item.CompetenceCredential.Id).ToList();

				if (current.Any(ucc => !ucc.IsDynamic))
				{
					item.UserHasCredential = true;
				}
				else if (!current.Any())
				{
					item.UserHasCredential = false;
				}
				else
				{
					item.UserHasCredential = default;
				}
			}
		}

		/// <summary>
		/// Fetches the credentials linked to the added or updated roles and copies their role list
		/// onto the matching rows already shown.
		/// </summary>
		async Task GetAffectedCompetenceCredentialsByAddOrUpdateUserRoleNotification(NotificationData data)
		{
			IEnumerable<int> userRoleIds = UserRoleNotification.Parse(data).UserRoleIds;

			CompetenceCredentialQueryResult result =
				await CommandFacade.SendQuery<CompetenceCredentialQueryResult>(
									   new CompetenceCredentialQuery(
										   new CompetenceCredentialFilter
										   {
											   UserRoleIds = userRoleIds
										   }));

			result.Items.Select(item => Mapper.Map<CompetenceCredentialNewModel>(item))
				  .ForEach(item =>
				  {
					  UserCompetenceCredentialUiModel vmItem =
						  userCompetenceCredentialUiModels.FirstOrDefault(ucc => ucc.CompetenceCredential.Id == item.Id);

					  if (vmItem == null)
					  {
						  vmItem = new UserCompetenceCredentialUiModel();
						  vmItem.CompetenceCredential = item;
					  }

					  vmItem.CompetenceCredential.UserRoles = item.UserRoles;
				  });
		}

		/// <summary>
		/// Hands the deleted role ids to every credential row so that it can drop those roles.
		/// </summary>
		void UserRoleDeleted(NotificationData data)
		{
			UserRoleNotification userRoleNotification = UserRoleNotification.Parse(data);

			userCompetenceCredentialUiModels.ForEach(ucc => ucc.CompetenceCredential
															   .RemoveUserRolesIfNecessary(userRoleNotification.UserRoleIds));

		}

		/// <summary>
		/// Acts only on conflicts raised by this session's own changes to a user, and passes them
		/// to the shared warning on CompetenceCredentialsViewModel.
		/// </summary>
		void WarnAboutCompetenceCredentialsConflict(NotificationData data)
		{
			if (data.OriginatorId != ClaimsIdentitySessionManager.Current.OriginatorId)
			{
				return;
			}

			AssignmentAreasNotification notification = AssignmentAreasNotification.Parse(data);

			if (notification.ChangedEntityType != "User")
			{
				return;
			}

			CompetenceCredentialsViewModel.WarnAboutCompetenceCredentialsConflict(notification);
		}
		#endregion
	}
}
