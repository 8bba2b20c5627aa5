/*
 * Represents one location row in the assignment view with its roles, patients, auto-assigned
 * locations and position in the location tree. The constructor wraps each assignment role in a
 * LocationRoleAssignmentModel bound to this row; Initialize passes the shell and facade on to
 * those roles and then works out the swing state. A location counts as swung when its current
 * organization differs from the shell's current unit, and that flag is copied onto every role so
 * their tooltips can mention it. Child rows are held in ChildLocationsWithRoles, which starts
 * empty and is what role assignments inherit through.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Assign.Models
{
    public class LocationWithRolesModel : Common.ViewModelBase
    {
        private string currentOwnerName;
        private bool isHighlighted;
        private bool isSwung;
        private bool isHidden;
        /// <summary>
        /// Extra locations covered by this row; ContainsLocation matches them as well as the row's
        /// own location.
        /// </summary>
        readonly List<LocationModel> autoAssignLocations = new List<LocationModel>();

        public LocationWithRolesModel(bool isHidden, int treeLevel, LocationWithRolesModel parent, LocationModel location, IReadOnlyList<AssignmentRoleModel> assignmentRoles, PatientDemographicsDataModel patient = null)
        {
            IsHidden = isHidden;
            TreeLevel = treeLevel;
            Parent = parent;

            Location = location;
            LocationName = location.Name;
            CanBeCopiedOrPasted = true;
            // Passing this lets each role reach its location, parent and children when its
            // assignment changes.
            Roles = new ObservableCollection<LocationRoleAssignmentModel>(assignmentRoles.Select(role => new LocationRoleAssignmentModel(this, role)));
            Patients = new PatientCollection(this);
            ChildLocationsWithRoles = new List<LocationWithRolesModel>();

            if (patient != null)
                Patients.Add(patient);

            // Design-time only: derives a sample swing state from the location name so the
            // designer shows both states.
            if (InDesignMode)
            {
                IsSwung = Location.Name.IndexOf("102", System.StringComparison.Ordinal) > 0; 
                Roles.ForEach(role => role.IsSwung = IsSwung);
            }
        }
        /// <summary>
        /// Role initialization comes first so the roles are ready before their swing flag is set;
        /// as an async void method, callers cannot wait for the swing state.
        /// </summary>
        public override async void Initialize(IShellViewModel svm, IUniteFacade facade)
        {
            base.Initialize(svm, facade);

            Roles.ForEach(lram => lram.Initialize(svm, facade));
            await SetSwingState();
        }

        public async Task SetSwingState()
        {
            try
            {
                if (Location.CurrentOrganization != null)
                {
                    // Swung means the location is currently owned by an organization other than
                    // the shell's current unit.
                    IsSwung = Location.CurrentOrganization.Id != ShellViewModel.CurrentUnit.Id;
                    // Fetches the full organization when only its id is known, so the owner name
                    // is available for the tooltip.
                    if (string.IsNullOrEmpty(Location.CurrentOrganization.Name))
                        Location.CurrentOrganization = await UniteFacade.Organizations.GetOrganization(Location.CurrentOrganization.Id);
                    currentOwnerName = Location.CurrentOrganization?.Name;
                }
                else
                {
                    IsSwung = false;
                    currentOwnerName = ShellViewModel.CurrentUnit.Name;
                }
            }
            catch
            {
                // On any failure, a swung location shows an unknown-owner text; otherwise the
                // owner name is left null.
                currentOwnerName = IsSwung
                    ? Strings.AssignmentView_SwingLocation_OrgUnknown_Text
                    : null;
            }

            // Runs after the try block, so roles get the swing flag even when fetching the owner
            // name failed.
            Roles.ForEach(role => role.IsSwung = IsSwung);
        }

        public void AddAutoAssignedLocation(LocationModel location)
        {
            autoAssignLocations.Add(location);
        }

        public LocationModel Location { get; }
        public IReadOnlyList<LocationModel> AutoAssignLocations => autoAssignLocations;
        public ObservableCollection<LocationRoleAssignmentModel> Roles { get; }
        public PatientCollection Patients { get; }
        public List<LocationWithRolesModel> ChildLocationsWithRoles { get; }
        public int TreeLevel { get; }
        public LocationWithRolesModel Parent { get; }

        public bool IsHighlighted
        {
            get { return isHighlighted; }
            set { SetProperty(ref isHighlighted, value); }
        }

        public bool IsNewGroup { get; set; }

        public bool ContainsLocation(int locationId)
        {
            // True for the row's own location id or any auto-assigned location id.
            return Location.Id == locationId || AutoAssignLocations.Any(aal => aal.Id == locationId);
        }

        public bool ContainsPatientInfo(string patientInformationId)
        {
            return Patients.ContainsPatientInfo(patientInformationId);
        }

        public bool IsSwung
        {
            get { return isSwung; }
            set { SetProperty(ref isSwung, value); }
        }

        public bool IsHidden
        {
            get { return isHidden; }
            set { SetProperty(ref isHidden, value); }
        }

        public string LocationName { get; set; }

        public bool IsExtraRow { get; set; }

        public bool CanBeDeleted { get; set; }

        public bool CanBeCopiedOrPasted { get; set; }

        public string Tooltip
        {
            get
            {
#pragma warning disable CS0618
                // The format takes the location name and the current owner name; a location that
                // is not swung has no tooltip.
                if (IsSwung)
                    return string.Format(Strings.AssignmentView_SwingLocation_Tooltip 
                                         + System.Environment.NewLine + Strings.AssignmentView_SwingLocation_Tooltip_Cont, Location.Name, currentOwnerName);
#pragma warning restore CS0618
                return "";
            }
        }

        /// <summary>
        /// A row without roles is treated as a header.
        /// </summary>
        public bool IsHeaderRow => !Roles.Any();

        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3}", Location.Id, Location.Name, Patients.Text, Roles.ToString(r => $"{r.Role.Name} -> ({r.Assigned}") + ")");
        }

        [Conditional("DEBUG")]
        void ValidateState()
        {
        }
    }
}
