/*
 * A bindable model of a competence credential. Its scalar properties raise change notifications
 * through SetProperty, and its two role collections keep their own instances, which are refilled
 * in name order. AutoMapper maps CompetenceCredentialContract onto it but skips both collections,
 * so callers fill UserRoles and AssignmentRoleOrganizations after mapping. The joined-name string
 * properties have no backing fields and are computed on each read, so every change to a collection
 * must raise their notifications explicitly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Linq;
using AutoMapper;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.NewModels;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;


namespace Ascom.Unite.Presentation.Facade.NewModels
{

    public class CompetenceCredentialNewModel : ValidationObject, IHaveCustomMappings
    {

        private int id;

        public int Id
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        private string abbreviation;

        public string Abbreviation
        {
            get { return abbreviation; }
            set { SetProperty(ref abbreviation, value); }
        }

        private int? typeId;

        public int? TypeId
        {
            get { return typeId; }
            set { SetProperty(ref typeId, value); }
        }

        private string type;

        public string Type
        {
            get { return type; }
            set { SetProperty(ref type, value); }
        }

        /// <summary>
        /// Readonly, so bindings always see one instance; the setter replaces its contents instead
        /// of the collection.
        /// </summary>
        private readonly ObservableCollection<IdNameNewModel> userRoles
            = new ObservableCollection<IdNameNewModel>();

        public ICollection<IdNameNewModel> UserRoles
        {
            get { return userRoles; }
            set
            {
                // ObservableCollection uses reference equality here. Assigning the collection to
                // itself returns early, because otherwise Clear would empty the source before
                // AddRange reads it.
                if (Equals(value, userRoles))
                {
                    return;
                }
                userRoles.Clear();
                // Items are stored sorted by Name with NaturalSortComparer. Items later added
                // straight to the returned collection are not re-sorted.
                userRoles.AddRange(value
                    .OrderBy(item => item.Name, new NaturalSortComparer()));

                // The collection raises only CollectionChanged itself, so property listeners and
                // the derived string need these notifications.
                OnPropertyChanged(nameof(UserRoles));
                OnPropertyChanged(nameof(UserRolesString));
            }
        }

        public string UserRolesString
        {
            // Roles named "A" and "B" give "A, B"; an empty collection gives an empty string.
            get { return string.Join(", ", UserRoles.Select(item => item.Name)); }
        }

        private readonly ObservableCollection<IdNameNewModel> assignmentRoleOrganizations
            = new ObservableCollection<IdNameNewModel>();

        public ICollection<IdNameNewModel> AssignmentRoleOrganizations
        {
            get { return assignmentRoleOrganizations; }
            set
            {
                if (Equals(value, assignmentRoleOrganizations))
                {
                    return;
                }
                assignmentRoleOrganizations.Clear();
                assignmentRoleOrganizations.AddRange(value.OrderBy(item => item.Name
                    , new NaturalSortComparer()));

                OnPropertyChanged(nameof(AssignmentRoleOrganizations));
                OnPropertyChanged(nameof(AssignmentRoleOrganizationsString));
            }
        }

        public string AssignmentRoleOrganizationsString
        {
            get { return string.Join(", ", AssignmentRoleOrganizations.Select(item => item.Name)); }
        }

        public void CreateMappings(IConfiguration configuration)
        {
            // Both collections are ignored, so mapping leaves their current contents unchanged.
            configuration.CreateMap<CompetenceCredentialContract, CompetenceCredentialNewModel>()
                .ForMember(d => d.AssignmentRoleOrganizations
                    , c => c.Ignore())
                .ForMember(d => d.UserRoles
                    , c => c.Ignore());
        }

        public void RemoveUserRolesIfNecessary(IEnumerable<int> userRoleIds)
        {
            // The matches are copied with ToList first, because removing items while enumerating
            // UserRoles would throw. For example, with roles 1, 2 and 3 and ids {2, 5}, only role
            // 2 is removed. Notifications are raised only when something was removed.
            var itemsToRemove = UserRoles.Where(item => userRoleIds.Contains(item.Id)).ToList();

            if (itemsToRemove.Any())
            {
                itemsToRemove.ForEach(item => UserRoles.Remove(item));
                OnPropertyChanged(nameof(UserRoles));
                OnPropertyChanged(nameof(UserRolesString));
            }
        }
    }
}
