/*
 * Keeps the list of organizations the user may assign for the current site, and keeps a one-entry
 * selection among them in step with OrganizationSelectedEvent. A site change, or one of the
 * assignment-area notifications from the same originator, starts a refresh. The refresh clears the
 * lists, filters the fetched organizations by the user's claims and strategy, rebuilds
 * ActivatedOrganizations, and then restores or auto-picks the selection. The selectedByCode flag
 * is shared by SelectUnit, the refresh and the collection handler, so a selection made in code is
 * not published back as a user choice. A separate set of waiting sources drives IsBusy.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Events;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class OrganizationSelectorViewModel : BindableBase
    {
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Filtered result of the latest refresh; ActivatedOrganizations is built from it, and user
        /// picks are looked up in it by Id.
        /// </summary>
        private readonly List<OrganizationWithParentLightModel> assignOrganizations =
           new List<OrganizationWithParentLightModel>();

        private ObservableCollection<OrganizationModel> selectedOrganizations;

        private SiteModel selectedSite;
        private bool isBusy;
        /// <summary>
        /// Set while code changes the lists or publishes, so SelectUnit and
        /// SelectedOrganizations_CollectionChanged ignore changes this class caused itself.
        /// </summary>
        private bool selectedByCode;
        /// <summary>
        /// Remembered choice that outlives refreshes; SetActivatedOrganizations reapplies it to
        /// each rebuilt list.
        /// </summary>
        private OrganizationWithParentLightModel lastSelectedOrganizationWithParentLightModel;
        /// <summary>
        /// Sources that reported an unfinished update; IsBusy stays true until every one of them
        /// has reported finishing.
        /// </summary>
        private readonly HashSet<string> busyWaitFor = new HashSet<string>();
        private readonly object lockObject = new object();
        /// <summary>
        /// Incremented by each refresh; a fetch result is applied only if no later refresh has
        /// started since.
        /// </summary>
        private int refreshVersion;

        public ObservableCollection<OrganizationModel> ActivatedOrganizations { get; private set; } =
            new ObservableCollection<OrganizationModel>();

        [ImportingConstructor]
        public OrganizationSelectorViewModel(IEventAggregator eventAggregator,
            LastSiteSelectedEvent lastSiteSelectedEvent)
        {
            this.eventAggregator = eventAggregator;
            // The getter creates the collection on first use, so the handler is attached before
            // any selection can be made.
            SelectedOrganizations.CollectionChanged += SelectedOrganizations_CollectionChanged;
            this.eventAggregator.GetEvent<WaitForAssignmentAreaChangedToCompleteEvent>()
                .Subscribe(OnWaitForApplicationUpdates);
            eventAggregator.GetEvent<SiteSelectedEvent>().
                Subscribe(OnSiteSelected);
            eventAggregator.GetEvent<OrganizationSelectedEvent>().Subscribe(SelectUnit);
            const string widget = "CCF8F918-E36B-4E76-9087-290724F92DB1";
            const string userInterfaceDelegatedClientAgent = "7B591CA4-450C-4BA1-850F-AC835F27135E";
            // All five notifications lead to the same refresh of the current site, filtered by
            // originator in HandleAssignmentAreaChanges.
            PublishSubscribeFacade.Instance.Subscribe($"AssignmentAreaAdded {widget}",
                data => HandleAssignmentAreaChanges(data), false);
            PublishSubscribeFacade.Instance.Subscribe($"AssignmentAreaChanged {widget}",
                data => HandleAssignmentAreaChanges(data), false);
            PublishSubscribeFacade.Instance.Subscribe($"AssignmentAreaReset {widget}",
                data => HandleAssignmentAreaChanges(data), false);
            PublishSubscribeFacade.Instance.Subscribe($"AssignmentAreaDeleted {widget}",
                data => HandleAssignmentAreaChanges(data), false);
            PublishSubscribeFacade.Instance.Subscribe($"AssignmentsDeleted {userInterfaceDelegatedClientAgent}",
                data => HandleAssignmentAreaChanges(data), false);

            // Applies the site chosen before this shared instance existed; if that payload and the
            // stored site are both null, OnSiteSelected returns without a refresh.
            OnSiteSelected(lastSiteSelectedEvent.Payload);
        }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                OnPropertyChanged(() => IsBusy);
            }
        }

        public ObservableCollection<OrganizationModel> SelectedOrganizations
        {
            get => selectedOrganizations ?? (selectedOrganizations = new ObservableCollection<OrganizationModel>());
            // Moves the change handler from the old collection to the new one, so only the bound
            // collection reports user picks.
            set
            {
                if (selectedOrganizations != null)
                {
                    selectedOrganizations.CollectionChanged -= SelectedOrganizations_CollectionChanged;
                }

                selectedOrganizations = value;

                if (selectedOrganizations != null)
                {
                    selectedOrganizations.CollectionChanged += SelectedOrganizations_CollectionChanged;
                }

                OnPropertyChanged(() => SelectedOrganizations);
            }
        }

        public string ResourceString => string.Empty;

        /// <summary>
        /// Replaces the selection with the activated organization whose Id matches the unit; if
        /// none matches, the selection ends up empty. A null unit, or a call made while
        /// selectedByCode is set, changes nothing, which stops an event published by this class
        /// from being applied a second time.
        /// </summary>
        public void SelectUnit(OrganizationWithParentLightModel unit)
        {
            if (!selectedByCode && unit != null)
            {
                selectedByCode = true;
                lastSelectedOrganizationWithParentLightModel = unit;
                SelectedOrganizations.Clear();
                SelectedOrganizations.AddRange(ActivatedOrganizations.Where(o => o.Id == unit?.Id));
                selectedByCode = false;
            }
        }

        public void OnSiteSelected(SiteModel site)
        {
            // Null-safe Id comparison: a site with the current Id, or null when no site is
            // current, causes no refresh.
            if (site?.Id == selectedSite?.Id)
            {
                return;
            }

            RefreshAssignOrganizations(site);
        }

        /// <summary>
        /// Example: sources A and B start, so IsBusy is true; A finishes while B remains, so it
        /// stays true; B finishes, the set is empty and IsBusy becomes false. A repeated start from
        /// one source is stored once, so a single finish clears it.
        /// </summary>
        public void OnWaitForApplicationUpdates(WaitForUpdatesCompleteEventArgs args)
        {
            if (!args.IsFinished)
            {
                IsBusy = true;
                lock (lockObject)
                {
                    busyWaitFor.Add(args.Source);
                }
            }
            else
            {
                lock (lockObject)
                {
                    busyWaitFor.Remove(args.Source);
                }

                if (!busyWaitFor.Any())
                {
                    IsBusy = false;
                }
            }
        }

        private void RefreshAssignOrganizations(SiteModel site)
        {
            // The whole refresh is deferred through Dispatcher.BeginInvoke, and selectedSite
            // changes only when the deferred work runs.
            Dispatcher.BeginInvoke(() =>
            {
                selectedSite = site;
                var version = ++refreshVersion;
                // Flagged so that clearing the lists is not taken as a user change.
                selectedByCode = true;
                assignOrganizations.Clear();
                ActivatedOrganizations.Clear();
                selectedByCode = false;

                if (selectedSite == null)
                {
                    return;
                }

                // A wildcard service claim lets the user see every organization, whatever
                // organization claims they hold.
                var hasAllOrgs = ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(item =>
                    item.Type == "urn:claim:unite/service" &&
                    (item.Value == "UserAssignmentUpdate@*" || item.Value == "AssignmentActivate@*"));

                // Lazy query: the organization claims are parsed to ints only when the filter
                // below enumerates them, inside the continuation.
                var ids = ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims
                    .Where(item => item.Type == "urn:claim:unite/organization")
                    .Select(item => int.Parse(item.Value));

                // Role-based organizations need both the activate claim and a claim whose value
                // starts with the update service name.
                var mayUseRoleBasedAssign = ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims
                    .Any(item => item.Type == "urn:claim:unite/service" &&
                                 item.Value == "AssignmentActivate") &&
                                            ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(item =>
                                                                             item.Type == "urn:claim:unite/service" &&
                                                                             item.Value.StartsWith("UserAssignmentUpdate"));

                SystemSetupFacade.Instance.GetOrganizationsUsingUniteAssignApplication(site).ContinueWith(task =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        // Example: refresh 1 starts a fetch, then refresh 2 starts before that
                        // fetch returns and sets refreshVersion to 2; fetch 1's continuation sees
                        // 1 != 2 and drops its result.
                        if (version != refreshVersion || task.Exception != null || task.IsCanceled)
                        {
                            return;
                        }

                        // A failed fetch, or one overtaken by a later refresh, is skipped above, so
                        // only the latest refresh fills the list.
                        assignOrganizations.Clear();
                        // An organization is kept if the user may see it and its strategy is
                        // patient- or team-based, or role-based when mayUseRoleBasedAssign holds;
                        // for example, a role-based unit is dropped for a user with only the
                        // activate claim.
                        assignOrganizations.AddRange(
                            task.Result.Where(item => hasAllOrgs || ids.Contains(item.Id)).Where(item =>
                                (mayUseRoleBasedAssign && item.Strategy == WorkShiftStrategy.RoleBased) ||
                                item.Strategy.OneOf(WorkShiftStrategy.PatientBased, WorkShiftStrategy.TeamBased)));
                        SetActivatedOrganizations();
                    });
                });
            });
        }

        /// <summary>
        /// Refreshes the current site only when the notification's originator equals the session's
        /// originator.
        /// </summary>
        private void HandleAssignmentAreaChanges(Services.DataContracts.Notification.NotificationData data)
        {
            var originatorId = ClaimsIdentitySessionManager.Current.OriginatorId;
            if (data.OriginatorId == originatorId)
            {
                RefreshAssignOrganizations(selectedSite);
            }
        }

        private void SetActivatedOrganizations()
        {
            // A new collection replaces the one cleared at the start of the refresh, so the
            // property change is raised for bindings to pick it up.
            ActivatedOrganizations = new ObservableCollection<OrganizationModel>(assignOrganizations.Select(ol =>
                new OrganizationModel
                {
                    Id = ol.Id,
                    Name = ol.Name,
                    Kind = OrganizationKindModel.Unit
                }));
            OnPropertyChanged(nameof(ActivatedOrganizations));

            // With no earlier choice and exactly one allowed organization, that organization is
            // chosen and announced; otherwise the earlier choice is reapplied, and SelectUnit
            // ignores it when it is null.
            if (lastSelectedOrganizationWithParentLightModel == null && assignOrganizations.Count() == 1)
            {
                SelectUnit(assignOrganizations.First());
                eventAggregator.GetEvent<OrganizationSelectedEvent>()
                    .Publish(lastSelectedOrganizationWithParentLightModel);
            }
            else
            {
                SelectUnit(lastSelectedOrganizationWithParentLightModel);
            }
        }

        private void SelectedOrganizations_CollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!selectedByCode && e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                // Only the first added item is read, and only OrganizationExModel items are
                // handled.
                var item = e.NewItems[0];
                if (item is OrganizationExModel newItem)
                {
                    // May be null when the Id is not in the filtered list; that null is still
                    // stored and published.
                    var organization =
                        assignOrganizations.FirstOrDefault(
                            item2 => item2.Id == newItem.Id);
                    // The flag makes SelectUnit ignore the event if it is delivered during
                    // Publish, so the selection the user made is not rebuilt.
                    selectedByCode = true;
                    lastSelectedOrganizationWithParentLightModel = organization;
                    eventAggregator.GetEvent<OrganizationSelectedEvent>()
                        .Publish(lastSelectedOrganizationWithParentLightModel);
                    selectedByCode = false;
                }
            }
        }
    }
}
