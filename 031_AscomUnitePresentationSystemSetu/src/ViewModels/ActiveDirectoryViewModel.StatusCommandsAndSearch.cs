/*
 * Supplies the Active Directory part of the view model: status flags, command availability,
 * refresh and group-import calls, and an in-memory search over the synchronized users.
 * RefreshActiveDirectory either only records a pending full refresh or shows the busy state,
 * re-queries every command's CanExecute on the dispatcher and starts GetMiscData, with
 * OnMiscDataComplete run on the dispatcher once all of its tasks finish. Search filters
 * SyncActiveDirectoryUsers locally and returns an already-completed task. Refresh(items, state)
 * keeps the filtered list and derives the current page's Index and Count from CurrentPageIndex and
 * the batch size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using Prism.Commands;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Prism.Regions;
using Dispatcher = Ascom.Unite.Presentation.Facades.Dispatcher;
using System.ComponentModel.Composition;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    public partial class ActiveDirectoryViewModel : SearchViewModel<SyncActiveDirectoryUserUiModel, InvalidPagingServiceFault>, INavigationAware
    {
        public ActiveDirectoryValidationModel ActiveDirectoryStatus
        {
            get => activeDirectoryStatus;
            // Both notifications are raised because IsActiveDirectoryOk is computed from this
            // value and has no setter of its own.
            set
            {
                activeDirectoryStatus = value;
                OnPropertyChanged(() => ActiveDirectoryStatus);
                OnPropertyChanged(() => IsActiveDirectoryOk);
            }
        }

        /// <summary>
        /// A missing status counts as not OK, so bindings never hit a null reference.
        /// </summary>
        public bool IsActiveDirectoryOk => ActiveDirectoryStatus != null && ActiveDirectoryStatus.IsValid;

        public DelegateCommand AddToUniteAdminCommand { get; private set; }

        public DelegateCommand AddActiveDirectoryGroupCommand { get; private set; }

        public DelegateCommand RemoveActiveDirectoryGroupCommand { get; private set; }

        public DelegateCommand UpdateActiveDirectoryGroupCommand { get; private set; }

        public DelegateCommand DeleteSyncUserCommand { get; private set; }

        public CollectionViewSource AllActiveDirectoryGroupsViewSource => AllActiveDirectoryGroups;

        /// <summary>
        /// Returns the same AllActiveDirectoryGroups source as AllActiveDirectoryGroupsViewSource.
        /// </summary>
        public CollectionViewSource AllActiveDirectoryGroupsViewSource1 => AllActiveDirectoryGroups;

        public void RefreshActiveDirectory(ActiveDirectoryModel model)
        {
            ActiveDirectoryModel = model;
            // The model is stored in every case, but nothing is loaded until both it and the site
            // exist.
            if (ActiveDirectoryModel != null && site != null)
            {
                // While the view is hidden or a full refresh is already running, this only records
                // that one is pending, so fetches never overlap.
                if (!isVisible || isDoingFullRefresh)
                {
                    needsFullRefresh = true;
                }
                else
                {
                    Dispatcher.BeginInvoke(
                        () =>
                        {
                            BusyWaiter.SetBusyState(nameof(RefreshActiveDirectory), true);
                            DeleteSyncUserCommand.RaiseCanExecuteChanged();
                            AddToUniteAdminCommand.RaiseCanExecuteChanged();
                            AddActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
                            RemoveActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
                            UpdateActiveDirectoryGroupCommand.RaiseCanExecuteChanged();
                        });
                    // Set before GetMiscData starts, so any call arriving during the fetch takes
                    // the deferred branch above.
                    isDoingFullRefresh = true;
                    // ContinueWhenAll waits for every task from GetMiscData, then
                    // OnMiscDataComplete is marshalled to the UI dispatcher.
                    Task.Factory.ContinueWhenAll(GetMiscData(), tasks => Dispatcher.BeginInvoke(OnMiscDataComplete));
                }
            }
        }

        public void RunImportGroups(ActiveDirectoryModel model)
        {
            // Checks the stored ActiveDirectoryModel, which RefreshActiveDirectory sets.
            if (ActiveDirectoryModel == null)
            {
                return;
            }
            Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(
                () =>
                {
                    BusyWaiter.SetBusyState(nameof(OnRunImportGroups), true);
                });
            // Ids of the groups currently held, so an empty list is sent if none are loaded.
            List <int> activeDirectoryGroupIds = currentActiveDirectoryGroups.Select(u => u.Id).ToList();
            // The continuation runs on the current synchronization context, so OnRunImportGroups
            // can update bound state directly.
            SystemSetupFacade.Instance.SetActiveDirectoryGroupRunImport(activeDirectoryGroupIds, site.ServerEndpoint).ContinueWith(OnRunImportGroups, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void Refresh(ServerEndpointModel model)
        {
            site.ServerEndpoint = model;
            // Groups from the previous endpoint are dropped; reloading happens only while the view
            // is visible.
            currentActiveDirectoryGroups.Clear();
            if (isVisible)
            {
               RefreshActiveDirectory(ActiveDirectoryModel);
            }
        }

        protected override Task<Tuple<IEnumerable<SyncActiveDirectoryUserUiModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
        {
            // Returns null rather than a task when there is no user list or no search state.
            if (SyncActiveDirectoryUsers == null)
            {
                return null;
            }

            if (searchState == null)
            {
                return null;
            }

            Tuple<IEnumerable<SyncActiveDirectoryUserUiModel>, SearchStateModel> searchResult;

            // With no pattern every user is returned; e.g. 250 users and BatchCount 100 give
            // TotalCount 250 and Index 100.
            if (string.IsNullOrEmpty(pattern))
            {
                searchState.TotalCount = SyncActiveDirectoryUsers.Count;
                searchState.Index = Math.Min(SyncActiveDirectoryUsers.Count, searchState.BatchCount);
                searchResult = new Tuple<IEnumerable<SyncActiveDirectoryUserUiModel>, SearchStateModel>(SyncActiveDirectoryUsers, searchState);
            }
            else
            {
                // Case-insensitive substring match on SidAd, UserName, FirstName, LastName or
                // CallId, skipping null fields.
                string patternLower = pattern.ToLowerInvariant();
                List<SyncActiveDirectoryUserUiModel> filteredUsers = SyncActiveDirectoryUsers.Where(u => (u.SidAd != null && u.SidAd.ToLowerInvariant().Contains(patternLower)) || (u.UserName != null && u.UserName.ToLowerInvariant().Contains(patternLower))
                    || (u.FirstName != null && u.FirstName.ToLowerInvariant().Contains(patternLower))
                    || (u.LastName != null && u.LastName.ToLowerInvariant().Contains(patternLower))
                    || (u.CallId != null && u.CallId.ToLowerInvariant().Contains(patternLower))
                    ).ToList();

                if (filteredUsers != null)
                {
                    searchState.TotalCount = filteredUsers.Count;
                    searchState.Index = Math.Min(filteredUsers.Count, searchState.BatchCount);
                }
                searchResult = new Tuple<IEnumerable<SyncActiveDirectoryUserUiModel>, SearchStateModel>(filteredUsers, searchState);
            }

            Task<Tuple<IEnumerable<SyncActiveDirectoryUserUiModel>, SearchStateModel>> task = new Task<Tuple<IEnumerable<SyncActiveDirectoryUserUiModel>, SearchStateModel>>(() => searchResult);
            // RunSynchronously completes the task on the calling thread, so the caller always
            // receives a finished task.
            task.RunSynchronously();
            return task;
        }

        protected override void Refresh(IEnumerable<SyncActiveDirectoryUserUiModel> items, SearchStateModel state)
        {
            filtredActiveDirectoryUsers = items.ToList();

            // E.g. BatchCount 100, TotalCount 250: page 0 gives Index 100, Count 100; page 2 gives
            // Index min(300,250)=250 and Count min(250−200,100)=50.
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
            OnPropertyChanged(() => FiltredSyncActiveDirectoryUsersPages);
        }
    }
}
