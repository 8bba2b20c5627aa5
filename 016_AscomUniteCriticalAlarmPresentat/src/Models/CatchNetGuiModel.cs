/*
 * Presents one alarm event's CatchNet procedure for editing: who gets the event (all on shift, or
 * a redirection chain) and which device addresses. It also searches for devices that can be added.
 * Each edit changes the wrapped procedure model and the bound DeviceAddresses list together, then
 * calls Save with a second action that undoes the edit if the save fails. Event levels, other
 * procedures, the organization's devices and the busy flag all come from the parent
 * IntegrationsViewModel. Device and user searches run in the background, and their results are
 * applied through Dispatcher.BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using Prism.Commands;
using Prism.Mvvm;

using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Ascom.Unite.UtilityLibrary;

using Equality = Ascom.Unite.UtilityLibrary.Comparers.Equality;
using Functional = Ascom.Unite.UtilityLibrary.Functional;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public partial class CatchNetGuiModel : BindableBase
    {
        private readonly IntegrationsViewModel parentViewModel;

        /// <summary>
        /// Replaced by RefreshFromSource, so every member reads the procedure most recently
        /// supplied by the parent.
        /// </summary>
        private CatchNetProcedureModel catchNetProcedure;

        /// <summary>
        /// Only the ErrorMessage setter writes this, which keeps it in step with whether a message
        /// is set.
        /// </summary>
        private Visibility errorVisible = Visibility.Collapsed;
        private string currentSearchText;
        private string errorMessage;
        private bool isEditing;
        /// <summary>
        /// A local opt-in flag that lets the device address section show before any address is
        /// stored in the model.
        /// </summary>
        private bool usesDeviceAddresses;
        private bool isEnabledForAssign = true;
        private bool isWebAssign = true;

        public CatchNetGuiModel(CatchNetProcedureModel catchNetProcedureModel, IntegrationsViewModel parent)
        {
            catchNetProcedure = catchNetProcedureModel;
            parentViewModel = parent;

            AddNumberCommand = new DelegateCommand<CatchNetDeviceGuiModel>(AddDeviceAddress);
            // The last remaining address can be deleted only while all-on-shift or
            // redirection-chain assignment is in effect, so the procedure keeps at least one
            // recipient.
            DeleteNumberCommand = new DelegateCommand<CatchNetDeviceGuiModel>(
                DeleteDeviceAddress,
                model => DeviceAddresses.Count > 1 || UsesAllOnShift || AccordingToRedirectionChain);
            SearchForDevicesCommand = new DelegateCommand(SearchForDevices);
            CopyFromCommand = new DelegateCommand<CatchNetGuiModel>(CopyAllFromOther);

            // Both collections must exist before RefreshFromSource runs, because it fills them.
            DeviceAddresses = new ObservableCollection<CatchNetDeviceGuiModel>();
            SearchResultDevices = new ObservableCollection<CatchNetDeviceGuiModel>();

            RefreshFromSource(catchNetProcedureModel);
        }

        public DelegateCommand<CatchNetDeviceGuiModel> AddNumberCommand
        {
            get;
            private set;
        }

        public DelegateCommand<CatchNetDeviceGuiModel> DeleteNumberCommand
        {
            get;
            private set;
        }

        public DelegateCommand SearchForDevicesCommand
        {
            get;
            private set;
        }

        public DelegateCommand<CatchNetGuiModel> CopyFromCommand
        {
            get;
            private set;
        }

        public CatchNetProcedureModel BaseModel => catchNetProcedure;

        public string EventName => catchNetProcedure.Event.Name;

        public bool AllOnShiftEnabled => DeviceAddresses.Any();

        public bool IsWebAssign
        {
            get
            {
                return isWebAssign;
            }
            set
            {
                if (isWebAssign != value)
                {
                    isWebAssign = value;
                    OnPropertyChanged(() => IsWebAssign);
                }
            }
        }

        public bool SelectNumbersEnabled => UsesAllOnShift || AccordingToRedirectionChain;

        public bool UsesAllOnShift
        {
            get { return catchNetProcedure.UsesAllOnShift; }
            set
            {
                // Turning all-on-shift off with no device addresses is ignored and raises no
                // change notification.
                if (!value && !DeviceAddresses.Any())
                    return;

                // The old value is kept so the failure action can restore both the model and the
                // bound properties.
                bool saved = catchNetProcedure.UsesAllOnShift;
                catchNetProcedure.UsesAllOnShift = value;

                Save(() =>
                {
                    OnPropertyChanged("UsesAllOnShift");
                    OnPropertyChanged(() => AccordingToRedirectionChain);
                    DeleteNumberCommand.RaiseCanExecuteChanged();
                },
                () =>
                {
                    catchNetProcedure.UsesAllOnShift = saved;
                    OnPropertyChanged("UsesAllOnShift");
                    OnPropertyChanged(() => AccordingToRedirectionChain);
                    DeleteNumberCommand.RaiseCanExecuteChanged();
                });
            }
        }

        /// <summary>
        /// Reads as true when all-on-shift is set, or when the parent has a level for this event
        /// with Level -1 and a nonzero assignment role.
        /// </summary>
        public bool AccordingToRedirectionChain
        {
            get
            {
                return catchNetProcedure.UsesAllOnShift ||
                       parentViewModel.EventLevels.Any(item => item.Event.Id == Event.Id && item.Level == -1 && item.AssignmentRoleId.GetValueOrDefault() != 0);
            }
            set
            {
                // Clearing runs asynchronously; ClearEventLevels turns off all-on-shift only after
                // the server clears the levels.
                if (!value)
                {
                    ClearEventLevels();
                    return;
                }

                if (!UsesAllOnShift)
                {
                    UsesAllOnShift = true;
                }
            }
        }

        public bool IsEnabledForAssign
        {
            get
            {
                return isEnabledForAssign;
            }
            set
            {
                if (isEnabledForAssign != value)
                {
                    isEnabledForAssign = value;
                    OnPropertyChanged(() => IsEnabledForAssign);
                }
            }
        }
        public ObservableCollection<CatchNetDeviceGuiModel> DeviceAddresses
        {
            get;
            private set;
        }

        public ObservableCollection<CatchNetDeviceGuiModel> SearchResultDevices
        {
            get;
            private set;
        }

        public string HeaderValueText
        {
            get
            {
                // For example, with all-on-shift set, IsWebAssign false and addresses 101 and 102,
                // this yields "All on Shift, 101, 102"; with neither mode and no addresses it is
                // an empty string.
                var enumerable = UsesAllOnShift || AccordingToRedirectionChain
                    ? new[] { IsWebAssign ? "According to the redirection chain configuration" : "All on Shift" }
                    : Enumerable.Empty<string>();

                enumerable = enumerable.Concat(DeviceAddresses.Select(da => da.CallId));

                return string.Join(", ", enumerable);
            }
        }

        public string CurrentSearchText
        {
            get { return currentSearchText; }
            set
            {
                currentSearchText = value;
                OnPropertyChanged(() => CurrentSearchText);
                AddNumberCommand.RaiseCanExecuteChanged();
                // Typing a new search hides any earlier error.
                ErrorMessage = null;
            }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                errorMessage = value;
                errorVisible = value != null ? Visibility.Visible : Visibility.Collapsed;

                OnPropertyChanged(() => ErrorMessage);
                OnPropertyChanged(() => ErrorVisible);
            }
        }

        public IEnumerable<CatchNetGuiModel> AllCatchNets
        {
            get
            {
                // Lists the candidates for the copy-from command, leaving out this procedure
                // itself.
                return
                    from cnp in parentViewModel.CatchNetProcedures
                    where cnp != this
                    orderby cnp.EventName
                    select cnp;
            }
        }

        public EventLiteModel Event => catchNetProcedure.Event;

        public Visibility ErrorVisible => errorVisible;

        public bool UsesDeviceAddresses
        {
            get
            {
                // Also true whenever the model already holds addresses, so setting the flag false
                // hides nothing while addresses remain.
                return usesDeviceAddresses || catchNetProcedure.DeviceAddresses.Any();
            }

            set
            {
                usesDeviceAddresses = value;
                // Enabling fills the search list from the organization's devices; disabling
                // removes every assigned address.
                if (value)
                    LoadUnitDevicesToSearchResult();
                else
                    ClearDeviceAddresses();
            }
        }

        public bool IsEditing
        {
            get
            {
                return isEditing;
            }

            set
            {
                if (isEditing != value)
                {
                    isEditing = value;
                    OnPropertyChanged(() => IsEditing);

                    // Leaving edit mode tells the parent this procedure may have changed.
                    if (!isEditing)
                        parentViewModel.RaiseCatchNetProceduresChanged(this);
                }
            }
        }

        public void RefreshFromSource(CatchNetProcedureModel catchNetProcedureSource)
        {
            // Must be assigned before UsesDeviceAddresses is read below, since that getter reads
            // the model's addresses.
            catchNetProcedure = catchNetProcedureSource;

            DeviceAddresses.ClearWithNotification();
            DeviceAddresses.AddRange(catchNetProcedureSource.DeviceAddresses.Select(da => new CatchNetDeviceGuiModel(da)));

            // Search results are loaded only once; later refreshes leave an existing result list
            // as it is.
            if (UsesDeviceAddresses && !SearchResultDevices.Any())
                LoadUnitDevicesToSearchResult();

            OnPropertyChanged(() => UsesAllOnShift);
            OnPropertyChanged(() => AccordingToRedirectionChain);
            OnPropertyChanged(() => HeaderValueText);
            OnPropertyChanged(() => DeviceAddresses);
        }

        public void LoadUnitDevicesToSearchResult()
        {
            SearchResultDevices.ClearWithNotification();

            // A device is left out when its own call id or its user's call id is already assigned,
            // so DeviceAddresses must be filled before this runs.
            SearchResultDevices.AddRange((from da in parentViewModel.DevicesForCurrentOrganization
                                          where !IsAssignedDeviceAddress(da.CallId)
                                          where !IsAssignedDeviceAddress(da.User.CallId)
                                          select new CatchNetDeviceGuiModel(da)).OrderBy(deviceGuiModel => deviceGuiModel.CallId));
        }
        
        /// <summary>
        /// Changes only local state and does not call Save; CopyAllFromOther adds the save and
        /// rollback.
        /// </summary>
        public void UpdateFrom(CatchNetProcedureModel other)
        {
            catchNetProcedure.UsesAllOnShift = other.UsesAllOnShift;
            // This copies the other procedure's collection, so later edits through this model do
            // not reach the other one.
            catchNetProcedure.DeviceAddresses = new ObservableCollection<DeviceAddressModel>(other.DeviceAddresses);

            DeviceAddresses.ClearWithNotification();
            DeviceAddresses.AddRange(other.DeviceAddresses.Select(da => new CatchNetDeviceGuiModel(da)));

            OnPropertyChanged(() => UsesAllOnShift);
            OnPropertyChanged(() => UsesDeviceAddresses);
            OnPropertyChanged(() => HeaderValueText);
            OnPropertyChanged(() => AccordingToRedirectionChain);
        }

        public override string ToString()
        {
            return BaseModel?.ToString() ?? "null";
        }

        private void AddToDeviceAddresses(CatchNetDeviceGuiModel device)
        {
            catchNetProcedure.DeviceAddresses.Add(device.DeviceAddress);
            DeviceAddresses.Add(device);
        }

        private void RemoveFromDeviceAddresses(CatchNetDeviceGuiModel device)
        {
            catchNetProcedure.DeviceAddresses.Remove(device.DeviceAddress);
            DeviceAddresses.Remove(device);
        }

        private void ClearDeviceAddresses()
        {
            // The wrappers are copied first so the failure action can put them back.
            var saved = DeviceAddresses.ToList();

            catchNetProcedure.DeviceAddresses.Clear();
            DeviceAddresses.ClearWithNotification();

            // A procedure with Id 0 returns here without calling Save, so clearing it stays local.
            if (catchNetProcedure.Id == 0)
                return;

            Save(null, () =>
            {
                catchNetProcedure.DeviceAddresses.AddRange(saved.Select(deviceGuiModel => deviceGuiModel.DeviceAddress));
                DeviceAddresses.AddRange(saved);
            });
        }

        private void AddDeviceAddress(CatchNetDeviceGuiModel device)
        {
            AddToDeviceAddresses(device);

            // The index is taken before removal so a failed save reinserts the device at its old
            // place in the search list.
            var position = SearchResultDevices.IndexOf(device);

            SearchResultDevices.Remove(device);

            Save(null, () =>
            {
                RemoveFromDeviceAddresses(device);
                SearchResultDevices.Insert(position, device);
            });
        }

        private void DeleteDeviceAddress(CatchNetDeviceGuiModel device)
        {
            // On failure, both the bound list and the procedure model are restored.
            var position = DeviceAddresses.IndexOf(device);

            RemoveFromDeviceAddresses(device);

            Save(null, () =>
            {
                catchNetProcedure.DeviceAddresses.Add(device.DeviceAddress);
                DeviceAddresses.Insert(position, device);
            });
        }

        private bool IsAssignedDeviceAddress(string callid)
        {
            // This uses an exact match, so callid "1234" counts as assigned only when "1234" is
            // assigned.
            return DeviceAddresses.Any(deviceGuiModel => callid == deviceGuiModel.CallId);
        }

        private void SearchForDevices()
        {
            // Stands in for the device search when the text has letters; it completes at once with
            // a null list, which the continuation never reads because it checks isUserSearch.
            Func<Task<Tuple<IEnumerable<DeviceAddressModel>, SearchStateModel>>> emptyDeviceSearch = () =>
            {
                var taskSource = new TaskCompletionSource<Tuple<IEnumerable<DeviceAddressModel>, SearchStateModel>>();
                taskSource.SetResult(new Tuple<IEnumerable<DeviceAddressModel>, SearchStateModel>(null, null));
                return taskSource.Task;
            };

            parentViewModel.IsBusy = true;
            var searchPattern = CurrentSearchText ?? string.Empty;
            // Any letter makes this a user search by name; otherwise the text is read as numbers
            // and ranges.
            var isUserSearch = searchPattern.Any(char.IsLetter);

            var deviceFilter = new DeviceAddressSearchFilterModel
            {
                ServerEndpoint = parentViewModel.SelectedIntegration.Site.ServerEndpoint
            };

            var userFilter = new UserSearchFilterModel
            {
                ServerEndpoint = deviceFilter.ServerEndpoint,
                MessageCapableMainDevice = true
            };

            // In a number search the user query runs with an empty pattern, and its users'
            // addresses are then kept only when their call id is one of the expanded numbers.
            var userSearchTask = UserFacade.Instance.SearchUsers(
                isUserSearch ? searchPattern : string.Empty,
                SearchStateModel.Empty(1000),
                new[] { userFilter });


            var deviceSearchTask = isUserSearch
                ? emptyDeviceSearch()
                : SystemSetupFacade.Instance.SearchDeviceAddresses(
                    searchPattern,
                    SearchStateModel.Empty(1000),
                    new[] { deviceFilter },
                    false);

            Task.Factory.ContinueWhenAll(
                new Task[]
                {
                    userSearchTask,
                    deviceSearchTask
                },
                tasks =>
                {
                    // The busy flag is cleared whether or not either search faulted.
                    Dispatcher.BeginInvoke(() => parentViewModel.IsBusy = false);

                    var filteredDevices = new List<CatchNetDeviceGuiModel>();

                    if (!deviceSearchTask.IsFaulted && !isUserSearch)
                    {
                        // Only devices that have a user with a non-empty call id are offered.
                        filteredDevices = deviceSearchTask.Result.Item1
                            .Where(device => device.User != null && !string.IsNullOrEmpty(device.User.CallId))
                            .Select(da => new CatchNetDeviceGuiModel(da))
                            .ToList();
                    }

                    if (!userSearchTask.IsFaulted)
                    {
                        // For example, "12, 20-22" expands to "12" followed by the range that
                        // Functional.Seq.Enumerate produces from 20 to 22; text with letters
                        // expands to nothing and is not used.
                        var includedNumbers = ExpandSearchPatternToNumbers(searchPattern).ToList();

                        var fromUsers = userSearchTask.Result.Item1.ToList().SelectMany(user => user.DeviceAddresses).Select(da => new CatchNetDeviceGuiModel(da))
                            .Where(model => isUserSearch || includedNumbers.Contains(model.CallId));

                        filteredDevices.AddRange(fromUsers);
                    }

                    Dispatcher.BeginInvoke(() =>
                    {
                        SearchResultDevices.ClearWithNotification();

                        // Results from both searches are merged without duplicate call ids,
                        // already assigned numbers are dropped, and the rest is sorted by call id.
                        SearchResultDevices.AddRange(filteredDevices.Distinct(Equality.With<CatchNetDeviceGuiModel>((d1, d2) => d1.CallId == d2.CallId, d => d.CallId.GetHashCode()))
                            .Where(da => !IsAssignedDeviceAddress(da.CallId))
                            .OrderBy(deviceGuiModel => deviceGuiModel.CallId));

                        AddNumberCommand.RaiseCanExecuteChanged();
                    });
                });
        }

        private void CopyAllFromOther(CatchNetGuiModel copyFrom)
        {
            // The snapshot must be taken before UpdateFrom overwrites the model and the list.
            var saved = new { UsesAllOnShift, DeviceAddresses = DeviceAddresses.ToList() };

            UpdateFrom(copyFrom.BaseModel);

            Save(null,
                () =>
                {
                    catchNetProcedure.UsesAllOnShift = saved.UsesAllOnShift;
                    // A new collection is built from the snapshot because UpdateFrom replaced the
                    // model's collection with a copy of the other procedure's.
                    catchNetProcedure.DeviceAddresses = new ObservableCollection<DeviceAddressModel>(saved.DeviceAddresses.Select(da => da.DeviceAddress));
                    DeviceAddresses.ClearWithNotification();
                    DeviceAddresses.AddRange(saved.DeviceAddresses);

                    OnPropertyChanged(() => UsesAllOnShift);
                    OnPropertyChanged(() => UsesDeviceAddresses);
                    OnPropertyChanged(() => AccordingToRedirectionChain);
                });
        }

        public void ClearEventLevels()
        {
            // The continuation runs on the synchronization context current at the call; if the
            // call faults, EventLevels and all-on-shift are left unchanged.
            UserAssignmentFacade.Instance
                .ClearEventLevelsByEventIdAndAssignmentArea(parentViewModel.SelectedIntegrationAssignmentArea.Id, Event.Id)
                .ContinueWith((task1) =>
                {
                    if (!task1.IsFaulted)
                    {
                        parentViewModel.EventLevels = new ObservableCollection<EventLevelModel>(task1.Result.ToList());
                        // After the parent's levels are replaced, AccordingToRedirectionChain
                        // reads false unless all-on-shift is still set, which this assignment then
                        // turns off.
                        UsesAllOnShift = false;
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        private IEnumerable<string> ExpandSearchPatternToNumbers(string searchPattern)
        {
            // Chunks are split on commas; a chunk of whitespace trims to an empty string, which
            // passes the digit test and is yielded as "".
            var chunks = searchPattern.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var chunk in chunks)
            {
                var s = chunk.Trim();
                if (s.All(char.IsDigit))
                {
                    yield return s;
                    continue;
                }

                // Only a chunk that is exactly two digit-only terms joined by hyphens becomes a
                // range; chunks such as "1-2-3" or "a-5" yield nothing.
                var hyphenTerms = s.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);

                if (hyphenTerms.Length == 2 && hyphenTerms[0].All(char.IsDigit) && hyphenTerms[1].All(char.IsDigit))
                {
                    foreach (var n in Functional.Seq.Enumerate(int.Parse(hyphenTerms[0]), int.Parse(hyphenTerms[1]), 1))
                        yield return n.ToString(CultureInfo.InvariantCulture);
                }
            }
        }
    }
}
