/*
 * Loads the units the current user may assign to and keeps the organization selection in step with
 * them. Initialize stores the services, aligns the cache's site with the facade's site, then
 * starts LoadDataAsync. Loading pairs units with their assignment areas and filters them by
 * work-shift strategy. It then fills Units and ActivatedOrganizations and preselects the shell's
 * current unit. Adding an organization to SelectedOrganizations moves SelectedUnit to the matching
 * unit, and OkCommand is enabled only while SelectedUnit is set.
 */
using Ascom.Unite.Presentation.ViewModels;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;

namespace Ascom.Unite.Assign.ApplicationParts.OrganizationSelector
{
	public class OrganizationSelectorViewModel : ViewModelBase
	{
        private OrganizationWithParentLightModel selectedUnit;
	    private ObservableCollection<OrganizationModel> activatedOrganizations;
        private ObservableCollection<OrganizationModel> selectedOrganizations;

        public ObservableCollection<OrganizationWithParentLightModel> Units { get; } = new ObservableCollection<OrganizationWithParentLightModel>();

		public OrganizationSelectorViewModel()
		{
            // In the designer, three sample units with the second one selected give the XAML
            // something to show.
            if (InDesignMode)
            {
                var testData = new []
                {
                    new OrganizationWithParentLightModel { Name = "Unit A", ParentName = "Department 1" },
                    new OrganizationWithParentLightModel { Name = "Unit B", ParentName = "Department 1" },
                    new OrganizationWithParentLightModel { Name = "Unit C", ParentName = "Department 2" }
                };

                Units.AddRange(testData);
		        SelectedUnit = testData[1];
		    }

		    BusyWaiter = new BusyWaiter(true);

		    // ObservesProperty makes Prism re-query CanExecute whenever SelectedUnit changes, so
		    // OK turns on and off with the selection.
		    OkCommand = new DelegateCommand(() => ShellViewModel.GoToAssignmentsLoading(SelectedUnit), () => SelectedUnit != null)
		        .ObservesProperty(() => SelectedUnit);
		    CancelCommand = new DelegateCommand(() => ShellViewModel.CancelOrganizationSelection());

            // Reading SelectedOrganizations here creates the collection lazily, so the handler is
            // attached to it from the start.
            SelectedOrganizations.CollectionChanged += SelectedOrganizations_CollectionChanged;
		}

	    private void SelectedOrganizations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Only the first added item is checked, and only when it is an
                // OrganizationExModel. If no unit has its Id, SelectedUnit becomes null and OK is
                // disabled.
                if (e.NewItems[0] is OrganizationExModel organizationModel)
                    SelectedUnit = Units.FirstOrDefault(item => item.Id == organizationModel.Id);
            }
        }

	    public override async void Initialize(IShellViewModel shellViewModel, IUniteFacade uniteFacade)
		{
            // The base call must come first, because the site check and LoadDataAsync read
            // UniteFacade.
            base.Initialize(shellViewModel, uniteFacade);

		    // The site is copied only when the Ids differ. A null site on either side compares as
		    // a null Id.
		    if (CacheFacade.Instance.CurrentSite?.Id != UniteFacade.CurrentSite?.Id)
		    {
				CacheFacade.Instance.CurrentSite = UniteFacade.CurrentSite;
			}

		    // Initialize is async void, so callers cannot await it; code that needs Units filled
		    // awaits LoadingTask instead.
		    LoadingTask = LoadDataAsync();
		    await LoadingTask;
		}

	    /// <summary>
	    /// The loading started by Initialize; Units is complete once it has finished.
	    /// </summary>
	    public Task LoadingTask { get; private set; }

	    public BusyWaiter BusyWaiter { get; }

		public OrganizationWithParentLightModel SelectedUnit
        {
            get { return selectedUnit; }
            set { SetProperty(ref selectedUnit, value); }
        }

	    public ObservableCollection<OrganizationModel> ActivatedOrganizations
	    {
		    get { return activatedOrganizations ?? (activatedOrganizations = new ObservableCollection<OrganizationModel>()); }
		    set
		    {
			    activatedOrganizations = value;
			    OnPropertyChanged(() => ActivatedOrganizations);
		    }
	    }

	    public ObservableCollection<OrganizationModel> SelectedOrganizations
        {
            // The collection is created on first read, so the getter never returns null.
            get { return selectedOrganizations ?? (selectedOrganizations = new ObservableCollection<OrganizationModel>()); }
            set
            {
                // The handler is moved from the old collection to the new one, so only the current
                // collection drives SelectedUnit.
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

        public DelegateCommand OkCommand { get; }
	    public DelegateCommand CancelCommand { get; }

        private async Task LoadDataAsync()
	    {
            // Units is emptied before fetching, so a repeated load does not duplicate entries.
            Units.Clear();

	        BusyWaiter.SetBusyState(nameof(LoadDataAsync));
	        try
	        {
	        var units = await UniteFacade.Organizations.GetUnitsWithAssignRightsForUser(UniteFacade.CurrentUser);
            var areas = await UniteFacade.AssignmentAreas.GetAll();
	        // Each unit is paired with an area by matching the unit's Id to the area's
	        // Organization Id.
	        var organizationAreaPairs = units.PairOnIdWith(areas, org => org.Id, area => area.Organization.Id);

            // Exclude organizations for roles based invite and no role based assign
            bool mayUseRoleBasedAssign = UniteFacade.CurrentUser.HasActivationAccess && UniteFacade.CurrentUser.HasUpdatorAccess;
            // RoleBasedInvite units are always dropped. RoleBasedAssign units stay only if the
            // user has both activation and updater access; with just one of these, they are
            // dropped too.
            var activatedOrganizationsPairs = organizationAreaPairs
                .Where(pair => pair.Item2.WorkShiftStrategy != WorkShiftStrategy.RoleBasedInvite)
                .Where(pair => mayUseRoleBasedAssign || pair.Item2.WorkShiftStrategy != WorkShiftStrategy.RoleBasedAssign);

            ActivatedOrganizations = new ObservableCollection<OrganizationModel>(
                activatedOrganizationsPairs.Select(pair => pair.Item1)
            );

            // Each unit is flattened into a light model that also carries the paired area's
            // strategy.
            var lightModels = activatedOrganizationsPairs.Select(pair => new OrganizationWithParentLightModel
			{
				Id = pair.Item1.Id,
                ModelOperation = pair.Item1.ModelOperation,
                Name = pair.Item1.Name,
                ParentId = pair.Item1.ParentId,
                ParentName = pair.Item1.ParentName,
		        Strategy = pair.Item2.WorkShiftStrategy
            }).ToList();

	        Units.AddRange(lightModels);

            // The user object is given the Ids of exactly the units shown in the list.
            UniteFacade.CurrentUser.SetOrganizationIdsForAssign(lightModels.Select(u => u.Id));

            // When the shell has no current unit, the lookup uses Id 0. If nothing matches,
            // SelectedUnit stays null.
            SelectedUnit = Units.FirstOrDefault(item => item.Id == (this.ShellViewModel.CurrentUnit?.Id ?? 0));
	        }
	        finally
	        {
	            // Busy is cleared whether loading succeeds or throws.
	            BusyWaiter.SetBusyState(nameof(LoadDataAsync), false);
	        }
	    }
	}
}
