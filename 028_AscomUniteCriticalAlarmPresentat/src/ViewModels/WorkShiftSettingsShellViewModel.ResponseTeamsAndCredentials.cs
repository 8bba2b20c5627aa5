/*
 * Fills the shell's four role collections (by unit, by location, general and on-call) with
 * response teams and competence credentials fetched through CommandFacade queries.
 * GetResponseTeams queries messaging groups for roles that have a discipline, maps them to models,
 * loads each group's organization from the cache and appends matching teams to every role.
 * GetCompetenceCredentials queries credentials by user role id and replaces each matching role's
 * credential list. GetAllAssignmentRolesUiModel merges the four collections into one sequence,
 * skipping entries without an assignment role.
 */
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.Queries.MessagingGroups;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.Commands.QueryResults.MessagingGroups;
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    public partial class WorkShiftSettingsShellViewModel : ValidationObject
    {
        private async Task GetResponseTeams(IEnumerable<AssignmentRoleModel> roleModels)
        {
            // Only roles with a DisciplineId are sent, and the role Id (not UserRole_Id) is what
            // the filter matches on; with no such role no query is made.
            var ids = roleModels.Where(item => item.DisciplineId is not null).Select(item => item.Id).ToList();

            if (!ids.Any())
                return;

            var messagingGroupsResult = await CommandFacade.SendQuery<MessagingGroupsMiniQueryResult>(new MessagingGroupsMiniQuery(new MessagingGroupsFilter { AssignmentRoleIdsInDiscipline = ids }));

            // An empty result leaves every role's ResponseTeams as it was.
            if (!messagingGroupsResult.Items.Any())
                return;

            // Each discipline role keeps only its assignment role Id, which is all the matching
            // below needs; a null OrganizationId becomes 0.
            var messagingGroups = messagingGroupsResult.MessagingGroupMinis.Select(item =>
            new MessagingGroupModel
            {
                Id = item.Id,
                Name = item.Name,
                Organization = new OrganizationModel { Id = item.OrganizationId ?? default },
                MessagingGroupDisciplines = item.MessagingGroupDisciplines.Select(disipline =>
                        new MessagingGroupDisciplineModel
                        {
                            Name = disipline.Name,
                            MessagingGroupDisciplineRoles = disipline.MessagingGroupDisciplineRoles.Select(ar =>
                            new MessagingGroupDisciplineRoleModel
                            {
                                AssignmentRole = new AssignmentRoleModel { Id = ar.AssignmentRole.Id }
                            }).ToList()
                        }).ToList()
            }).ToList();

            // Groups whose organization id is 0 keep the placeholder model with only Id set; the
            // others are replaced by the cached organization, awaited one at a time.
            foreach (var mg in messagingGroups.Where(item => item.Organization.Id > 0))
            {
                mg.Organization = await Ascom.Unite.Presentation.DataCache.CacheFacade.Instance.Organizations.GetOrganization(mg.Organization.Id);
            }

            // The same group list is matched against all four collections.
            DecorateRolesWithResponseTeams(AssignmentRolesByUnit, messagingGroups);
            DecorateRolesWithResponseTeams(AssignmentRolesByLocation, messagingGroups);
            DecorateRolesWithResponseTeams(GeneralRoles, messagingGroups);
            DecorateRolesWithResponseTeams(OnCallRoles, messagingGroups);
        }

        private void DecorateRolesWithResponseTeams(ObservableCollection<AssignmentRoleUiModel> assignmentRoles, IEnumerable<MessagingGroupModel> messagingGroups)
        {
            // Teams are appended to the existing ResponseTeams without clearing it first, unlike
            // the credential decoration below.
            foreach (var role in assignmentRoles.Where(ar => ar.AssignmentRole != null))
            {
                // A group matches when any of its disciplines lists the role's id, and Disciplines
                // names only those disciplines. For example, a group with discipline A holding
                // role 5 and discipline B holding role 7 gives role 5 an entry whose Disciplines
                // is built from A alone.
                role.ResponseTeams.AddRange(messagingGroups.Where(item =>
                item.MessagingGroupDisciplines.Any(d => d.MessagingGroupDisciplineRoles.Any(ar => ar.AssignmentRole.Id == role.AssignmentRole.Id)))
                    .Select(item =>
                    new AssignmentRoleUiModel.ResponseTeamDetails()
                    {
                        Name = item.Name,
                        Organization = item.Organization.Name,
                        Disciplines = item.MessagingGroupDisciplines.Where(d => d.MessagingGroupDisciplineRoles.Any(ar => ar.AssignmentRole.Id == role.AssignmentRole.Id))
                                                                    .ToString(d => d.Name)
                    }));
            }
        }

        private async Task GetCompetenceCredentials(IEnumerable<AssignmentRoleModel> roleModels)
        {
            // UserRole_Id is taken from every role without filtering, so repeated ids are kept as
            // they are.
            var userRoleIds = roleModels.Select(item => item.UserRole_Id).ToList();
            if (!userRoleIds.Any())
                return;

            await GetCompetenceCredentialsByUserRoleIds(userRoleIds);
        }

        private async Task GetCompetenceCredentialsByUserRoleIds(List<int> userRoleIds)
        {
            // One query covers all requested user role ids, and its Items are reused for each
            // collection.
            var competenceCredentialQueryResult = await CommandFacade.SendQuery<CompetenceCredentialQueryResult>(new CompetenceCredentialQuery(new CompetenceCredentialFilter { UserRoleIds = userRoleIds }));

            DecorateRolesWithCompetenceCredentials(AssignmentRolesByUnit, competenceCredentialQueryResult.Items, userRoleIds);
            DecorateRolesWithCompetenceCredentials(AssignmentRolesByLocation, competenceCredentialQueryResult.Items, userRoleIds);
            DecorateRolesWithCompetenceCredentials(GeneralRoles, competenceCredentialQueryResult.Items, userRoleIds);
            DecorateRolesWithCompetenceCredentials(OnCallRoles, competenceCredentialQueryResult.Items, userRoleIds);
        }

        private void DecorateRolesWithCompetenceCredentials(ObservableCollection<AssignmentRoleUiModel> assignmentRoles, IEnumerable<CompetenceCredentialContract> competenceCredentials,
            List<int> userRoleIds)
        {
            // Roles whose UserRole_Id was not requested are left untouched, so their existing
            // credentials stay.
            foreach (var role in assignmentRoles.Where(ar => ar.AssignmentRole != null && userRoleIds.Contains(ar.AssignmentRole.UserRole_Id)))
            {
                // Clearing first means a repeated call replaces the list instead of adding
                // duplicates.
                role.CompetenceCredentials.Clear();
                // A credential applies to a role when any of its UserRoles has that role's
                // UserRole_Id.
                role.CompetenceCredentials.AddRange(competenceCredentials.Where(competenceCredential => competenceCredential.UserRoles.Any(userRole => userRole.Id == role.AssignmentRole.UserRole_Id))
                                                                         .Select(competenceCredential => new AssignmentRoleUiModel.CompetenceCredentialDetails
                                                                         {
                                                                             Name = competenceCredential.Name,
                                                                             Abbreviation = competenceCredential.Abbreviation,
                                                                             Type = competenceCredential.Type
                                                                         }));
            }
        }

        private IEnumerable<AssignmentRoleModel> GetAllAssignmentRoles()
        {
            // Entries without an AssignmentRole are already dropped by the helper, so no null
            // models come out of the projection.
            return GetAllAssignmentRolesUiModel().Select(role => role.AssignmentRole);
        }

        private IEnumerable<AssignmentRoleUiModel> GetAllAssignmentRolesUiModel()
        {
            // Union returns on-call roles first, then general, by unit and by location, and drops
            // items equal to one already returned, using the default equality of
            // AssignmentRoleUiModel.
            return OnCallRoles.Where(role => role.AssignmentRole != null)
                              .Union(GeneralRoles.Where(role => role.AssignmentRole != null))
                              .Union(AssignmentRolesByUnit.Where(role => role.AssignmentRole != null))
                              .Union(AssignmentRolesByLocation.Where(role => role.AssignmentRole != null));
        }
    }
}
