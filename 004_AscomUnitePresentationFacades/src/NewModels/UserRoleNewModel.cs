/*
 * Bindable model of a user role, mapped from UserRoleContract by the map registered in
 * CreateMappings. Scalar properties go through SetProperty. The three IdNameNewModel lists are
 * readonly ObservableCollections created once, so their setters replace the contents rather than
 * the reference, in name order. Each list has a string property that joins its names with ", ".
 * The map ignores all three lists, so mapping leaves them as they were and only assigning the
 * properties fills them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ascom.Unite.UtilityLibrary.Extensions;
using AutoMapper;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.NewModels
{
    public class UserRoleNewModel : ValidationObject, IHaveCustomMappings
    {
        private int id;
        private string name;
        private bool inUseByUniteAssign;

        /// <summary>
        /// Readonly and never replaced, so views bound to the collection keep the same instance
        /// across every set.
        /// </summary>
        readonly ObservableCollection<IdNameNewModel> onCallRoleOrganizations = new ObservableCollection<IdNameNewModel>();

        readonly ObservableCollection<IdNameNewModel> responseTeamOrganizations = new ObservableCollection<IdNameNewModel>();

        readonly ObservableCollection<IdNameNewModel> competenceCredentials = new ObservableCollection<IdNameNewModel>();

        public int Id
        {
            get { return id; }
            set { SetProperty(ref id, value, nameof(Id)); }
        }

        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value, nameof(Name)); }
        }

        public bool InUseByUniteAssign
        {
            get { return inUseByUniteAssign; }
            set { SetProperty(ref inUseByUniteAssign, value, nameof(InUseByUniteAssign)); }
        }

        public ICollection<IdNameNewModel> OnCallRoleOrganizations
        {
            get
            {
                return onCallRoleOrganizations;
            }
            set
            {
                // ObservableCollection compares by reference here, so assigning the getter's own
                // collection back returns at once. Without this check, Clear would empty the
                // source before AddRange reads it. A null value passes this test, gets cleared,
                // and then makes OrderBy throw, leaving the list empty.
                if (Equals(value, onCallRoleOrganizations))
                {
                    return;
                }
                onCallRoleOrganizations.Clear();
                // Items are added after sorting by Name with NaturalSortComparer, so the
                // collection and the joined string follow that order rather than the input order.
                onCallRoleOrganizations.AddRange(value.OrderBy(item => item.Name, new UtilityLibrary.Comparers.NaturalSortComparer()));
                // Notifies the collection property only. OnCallRoleOrganizationsString gets no
                // notification here, unlike the CompetenceCredentials setter, which raises its
                // string property as well.
                OnPropertyChanged(() => OnCallRoleOrganizations);
            }
        }

        /// <summary>
        /// Joins the names in the collection's stored sorted order with ", ". An empty list gives
        /// an empty string.
        /// </summary>
        public string OnCallRoleOrganizationsString
        {
            get { return string.Join(", ", OnCallRoleOrganizations.Select(item => item.Name)); }
        }

        public ICollection<IdNameNewModel> ResponseTeamOrganizations
        {
            get
            {
                return responseTeamOrganizations;
            }
            set
            {
                if (Equals(value, responseTeamOrganizations))
                {
                    return;
                }
                responseTeamOrganizations.Clear();
                responseTeamOrganizations.AddRange(value.OrderBy(item => item.Name, new UtilityLibrary.Comparers.NaturalSortComparer()));
                // As with the on-call list, ResponseTeamOrganizationsString is not notified when
                // this changes.
                OnPropertyChanged(() => ResponseTeamOrganizations);
            }
        }

        public string ResponseTeamOrganizationsString
        {
            get { return string.Join(", ", ResponseTeamOrganizations.Select(item => item.Name)); }
        }

        public ICollection<IdNameNewModel> CompetenceCredentials
        {
            get
            {
                return competenceCredentials;
            }
            set
            {
                if (Equals(value, competenceCredentials))
                {
                    return;
                }
                competenceCredentials.Clear();
                competenceCredentials.AddRange(value.OrderBy(item => item.Name, new UtilityLibrary.Comparers.NaturalSortComparer()));
                // Both notifications use string literals, so renaming either property means
                // updating these literals. The second one refreshes the joined text bound to
                // CompetenceCredentialsString.
                OnPropertyChanged("CompetenceCredentials");
                OnPropertyChanged("CompetenceCredentialsString");
            }
        }

        public string CompetenceCredentialsString
        {
            get { return string.Join(", ", CompetenceCredentials.Select(item => item.Name)); }
        }

        /// <summary>
        /// Registers the UserRoleContract to UserRoleNewModel map. Ignoring the three collection
        /// members keeps their instances and contents untouched by mapping. All other members map
        /// by AutoMapper's default name matching.
        /// </summary>
        public void CreateMappings(IConfiguration configuration)
        {
            configuration.CreateMap<UserRoleContract, UserRoleNewModel>()
                         .ForMember(d => d.CompetenceCredentials, pk =>
                         {
                             pk.Ignore();
                         })
                         .ForMember(d => d.OnCallRoleOrganizations, pk =>
                         {
                             pk.Ignore();
                         })
                         .ForMember(d => d.ResponseTeamOrganizations, pk =>
                         {
                             pk.Ignore();
                         });
        }
    }
}
