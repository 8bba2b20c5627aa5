/*
 * Shows the current unit and user in the navigation bar and decides whether the user is offered a
 * unit change. Initialize takes the unit from the shell and the user from the facade, and only
 * when both exist loads the user's assignable units and all assignment areas. It keeps units whose
 * paired area's work-shift strategy is not Disabled and sets IsMemberOfMultipleUnits when more
 * than one remains. Load failures are wrapped in InitializeViewModelException, which Initialize
 * catches to log, report and return to the main view.
 */
using Ascom.Unite.Presentation.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;

namespace Ascom.Unite.Assign.ApplicationParts.NavigationBar
{
    public class NavigationBarViewModel : ViewModelBase
    {
        #region Private/internal members

        private OrganizationModel unit;
        private Data.Login.UserInfo user;
        private bool isMemberOfMultipleUnits;

        #endregion

        #region Construction

        public NavigationBarViewModel()
        {
            BusyWaiter = new BusyWaiter(true);
            // Sample values so the designer has something to render; at runtime these come from
            // Initialize.
            if (InDesignMode)
            {
                Unit = new OrganizationModel { Name = "Neonatal A" };
                User = new Data.Login.UserInfo("admin", "Alex", "Sample",
                    isview: true, iscallcustomer: true, isassigntarget: true, isassign: true,
                    ismanagestaff: true, organizationIdsForAssign: new[] { 2, 3 });
                IsMemberOfMultipleUnits = true;
            }

            // The lambdas read ShellViewModel when the command runs, so they act on whatever shell
            // Initialize set.
            LogoutCommand = new DelegateCommand(() => ShellViewModel.ConfirmLogoutAndRestart());
            ChangeUnitCommand = new DelegateCommand(() => ShellViewModel.GoToOrganizationSelection());
        }

        public override async void Initialize(IShellViewModel shellViewModel, Data.IUniteFacade facade)
        {
            base.Initialize(shellViewModel, facade);
            try
            {
                Unit = ShellViewModel.CurrentUnit;
                User = facade.CurrentUser;
                if (User != null && Unit != null) // we might invoke Initialize during the restart routine and have no current user yet
                {
                    await LoadUnitsForUser();
                }
            }
            catch (InitializeViewModelException e)
            {
                // The wrapper carries the original exception and the view and method where loading
                // failed, so history records the real cause while the user sees the wrapper's
                // formatted configuration message.
                ShellViewModel.History.AddException(e.InnerException, e.ViewName, e.MethodName);
                ShellViewModel.ShowInformationDialog(LocalizedResources.Strings.ApplicationName, e.Message, Controls.FeedbackKind.Error);
                ShellViewModel.GoToMain();
            }
            catch (Exception e)
            {
                // Any other failure is logged against this view and shown with a generic
                // load-failure message; both paths then navigate to the main view.
                ShellViewModel.History.AddException(e, nameof(NavigationBarView), nameof(Initialize));
                ShellViewModel.ShowInformationDialog(LocalizedResources.Strings.ApplicationName, LocalizedResources.Strings.NavigationBar_LoadFail_Message, Controls.FeedbackKind.Error);
                ShellViewModel.GoToMain();
            }
        }

        #endregion

        #region Public members

        public DelegateCommand LogoutCommand { get; }

        public DelegateCommand ChangeUnitCommand { get; }

        public BusyWaiter BusyWaiter { get; }

        public OrganizationModel Unit
        {
            get { return unit; }
            set { SetProperty(ref unit, value); }
        }

        public Data.Login.UserInfo User
        {
            get { return user; }
            set { SetProperty(ref user, value); }
        }

        public bool IsMemberOfMultipleUnits
        {
            get { return isMemberOfMultipleUnits; }
            set { SetProperty(ref isMemberOfMultipleUnits, value); }
        }

        #endregion

        #region Private/internal methods

        private async Task LoadUnitsForUser()
        {
            try
            {
                // ConfigureAwait(true) resumes on the captured UI context, so the bound property
                // set below changes on the UI thread.
                var units = await UniteFacade.Organizations.GetUnitsWithAssignRightsForUser(UniteFacade.CurrentUser).ConfigureAwait(true);
                var areas = await UniteFacade.AssignmentAreas.GetAll().ConfigureAwait(true);
                // Each unit is paired with an area by matching the unit Id to the area's
                // Organization.Id. Example: units 2 and 3 both pair, and unit 2's area is
                // Disabled, so only unit 3 remains and the flag becomes false.
                var orgs = units.PairOnIdWith(areas, org => org.Id, area => area.Organization.Id)
                    .Where(pair => pair.Item2.WorkShiftStrategy != WorkShiftStrategy.Disabled)
                    .Select(pair => pair.Item1);
                // The query is deferred and is only enumerated here; with zero or one remaining
                // unit the flag is false.
                IsMemberOfMultipleUnits = orgs.Count() > 1;
            }
            catch (Exception eLoadUnitsAndAreasFail)
            {
                // Any failure here, including from the pairing, is rethrown as the wrapper; the
                // current unit's name fills the message placeholder.
                throw new InitializeViewModelException(nameof(NavigationBarView), nameof(LoadUnitsForUser),
                    string.Format(LocalizedResources.Strings.Common_Dialog_Configuration_Error + Environment.NewLine + 
                    LocalizedResources.Strings.NavigationBar_LoadUnitsAndAreasFail_Message,
                    ShellViewModel.CurrentUnit.Name), eLoadUnitsAndAreasFail);
            }
        }

        #endregion
    }
}
