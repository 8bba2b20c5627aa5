/*
 * Shared lookup service for the response-team view models. It keeps three maps: organizations by
 * id, loaded from the organization cache; assignment areas to their organization, supplied by the
 * caller; and assignment roles by id, filled as roles are fetched. Role added and updated
 * notifications re-fetch those roles into the cache and raise AssignmentRolesUpdated once per
 * notification. Deletions are only forwarded as AssignmentRolesDeleted. Organization display names
 * are built by walking parent links into a breadcrumb path, optionally shortened to about 35
 * characters. lockObj guards the area map and the organization lookups.
 */
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.DataCache.Caches;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts.Assign;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
namespace Ascom.Unite.Presentation.Users.ViewModels.ResponseTeam
{
    public class ResponseTeamHelper
    {
        public event EventHandler OrganizationsUpdated;
        public event EventHandler AssignmentRolesUpdated;
        public event EventHandler<IEnumerable<int>> AssignmentRolesDeleted;

        /// <summary>
        /// Stays null until the first asynchronous load completes.
        /// </summary>
        Dictionary<int, OrganizationExModel> orgDict;
        private Dictionary<int, Services.Commands.DataContracts.IdNameContract> assignmentAreaIdToOrganizationDict =
            new Dictionary<int, Services.Commands.DataContracts.IdNameContract>();
        /// <summary>
        /// Filled only by GetRoles and by role notifications. GetRole throws for any id that has
        /// not passed through one of them.
        /// </summary>
        private readonly Dictionary<int, AssignmentRoleModel> assignmentRoleNameDict = 
            new Dictionary<int, AssignmentRoleModel>();
        readonly object lockObj = new object();
        
        const string OrganizationDelimiter = " > ";
        const string Truncator = "…";

        public ResponseTeamHelper(ObservableCollection<OrganizationModel> activatedOrganizations)
        {
            ActivatedOrganizations = activatedOrganizations;
            // Not awaited, so the constructor returns before orgDict is filled.
            // OrganizationsUpdated fires once the load is done.
            RefreshOrganizations();
            PublishSubscribeFacade.Instance.Subscribe("AssignmentRoleUpdated A776C6EB-40E9-4A63-9CF8-69804AF68BC9", OnAssignmentRoleUpdated,false);
            PublishSubscribeFacade.Instance.Subscribe("AssignmentRoleDeleted E8BE570B-5575-4D8E-A4A1-3BC70B0E4B0F", OnAssignmentRoleDeleted, false);
            // Added and updated roles take the same path: fetch each role and cache it.
            PublishSubscribeFacade.Instance.Subscribe("AssignmentRoleAdded AE900189-461E-4813-AB98-358D0BA4BD2E", OnAssignmentRoleUpdated, false);
        }

        private void OnAssignmentRoleDeleted(NotificationData data)
        {
            var notificationData = AssignmentRoleNotification.Parse(data);
            // Only forwards the ids; the role cache still keeps those entries.
            AssignmentRolesDeleted?.Invoke(this, notificationData.AssignmentRoleIds.ToList());
        }

        /// <summary>
        /// Fetches each role in turn and caches every non-null result. It then raises
        /// AssignmentRolesUpdated a single time after all of them.
        /// </summary>
        private async void OnAssignmentRoleUpdated(NotificationData data)
        {
            var notificationData = AssignmentRoleNotification.Parse(data);
            foreach (var id in notificationData.AssignmentRoleIds)
            {
                var role = await UserAssignmentFacade.Instance.GetAssignmentRole(id);

                AddToCache(role);
            }

            AssignmentRolesUpdated?.Invoke(this, null);
        }

        public AssignmentRoleModel GetRole(int id)
        {
            return assignmentRoleNameDict[id];
        }

        public async Task<IEnumerable<AssignmentRoleModel>> GetRoles(int orgId)
        {
            // Looks up the area whose organization id matches. If none matches, FirstOrDefault
            // yields the default pair, whose key is 0, so area 0 is queried. Location roles are
            // then filtered out.
            var assignmentAreaId = assignmentAreaIdToOrganizationDict?.FirstOrDefault(x=>x.Value.Id==orgId).Key ?? 0;
            
            var roles = 
                (await UserAssignmentFacade.Instance.GetAssignmentRolesByAssignmentAreaEx(assignmentAreaId))
                .Where(ar=>ar.AssignmentRoleType!=AssignmentRoleTypeEnumModel.Location).ToList();
            AddToCache(roles);
            return roles;
        }

        public void RefreshOrganizations(IEnumerable<AssignmentAreaLiteContract> assignmentAreas)
        {
            lock (lockObj)
            {                          
                    // Replaces the whole map. A null input sets the map to null, after which every
                    // organization lookup returns null. Duplicate area ids make ToDictionary
                    // throw.
                    assignmentAreaIdToOrganizationDict = assignmentAreas?.ToDictionary(aa => aa.Id, //ASSIGNMENTAREAID
                        aa => aa.Organization);
            }

            OrganizationsUpdated?.Invoke(this, null);
        }

       

        public OrganizationExModel GetOrganizationFromAssignmentAreaId(int assignmentAreaId)
        {
            lock (lockObj)
            {
                // Both maps must be loaded before any area can be resolved.
                if (assignmentAreaIdToOrganizationDict == null || orgDict == null)
                    return null;
                if (!assignmentAreaIdToOrganizationDict.TryGetValue(assignmentAreaId, out var aa))
                    return null;
                orgDict.TryGetValue(aa.Id, out var organizationEx);
                return organizationEx;
            }
        }

        public string GetOrganizationNameFromAssignmentAreaId(int assignmentAreaId,bool isShortened=false)
        {
            var organizatoinEx = GetOrganizationFromAssignmentAreaId(assignmentAreaId);
            if(organizatoinEx==null)
                return string.Empty;
            lock (lockObj)
            {
                // The plain organization name is returned only if orgDict is null by the time this
                // check runs.
                if (orgDict != null)
                    return isShortened ? GetShortName(organizatoinEx.Id) : GetFullName(organizatoinEx.Id);
            }
            return organizatoinEx.Name;
        }

        public ObservableCollection<OrganizationModel> ActivatedOrganizations { get; }

        public string GetFullName(int orgId)
        {
            var crumbs = GetBreadCrumbName(orgId);
            return string.Join(OrganizationDelimiter, crumbs);
        }

        public string GetShortName(int orgId)
        {
            var crumbs = GetBreadCrumbName(orgId);
            return crumbs == null ? string.Empty : Shorten(crumbs.ToArray());
        }


        /// <summary>
        /// Climbs from the organization through ParentId, prepending each name so the result reads
        /// root first. It stops at ParentId 0 or at a parent missing from orgDict, and an unknown
        /// start id gives an empty sequence. For example, "Ward" whose parent is "Hospital", with
        /// ParentId 0, yields ["Hospital", "Ward"].
        /// </summary>
        IEnumerable<string> GetBreadCrumbName(int organizationId, IEnumerable<string> names = null)
        {
            if (!orgDict.TryGetValue(organizationId, out var organization))
                return names.NullAsEmpty();

            if (organization.ParentId == 0 || !orgDict.TryGetValue(organization.ParentId, out var parentOrganization))
                return names.NullAsEmpty().Prepend(organization.Name);

            return GetBreadCrumbName(parentOrganization.Id,
                names.NullAsEmpty().Prepend(organization.Name));
        }

        /// <summary>
        /// Keeps at most the last three crumbs and caps a single crumb at 30 characters. While the
        /// path joined with " &gt; " exceeds 35 characters, it truncates the first crumb, then the
        /// second, then the third, returning as soon as the path fits.
        /// </summary>
        private string Shorten(string[] crumbs)
        {
            if (crumbs.Length > 3)
            {
                crumbs = new[] { crumbs[crumbs.Length - 3], crumbs[crumbs.Length - 2], crumbs[crumbs.Length - 1] };
            }

            if (crumbs.Length == 1)
            {
                crumbs[0] = crumbs[0].Truncate(30, Truncator);                
            }

            if (string.Join(OrganizationDelimiter, crumbs).Length <= 35)
            {
                return string.Join(OrganizationDelimiter, crumbs);
            }
            // For crumbs of 26, 10 and 7 characters, the joined path is 49 characters. Their plain
            // concatenation is 43, and CalculateTruncateLength(10, 43, 30) gives 10 as the target
            // for the first crumb.
            crumbs[0] = crumbs[0].Truncate(this.CalculateTruncateLength(10, string.Join(string.Empty, crumbs).Length, 30), Truncator);

            if (string.Join(OrganizationDelimiter, crumbs).Length <= 35)
            {
                return string.Join(OrganizationDelimiter, crumbs);
            }
            crumbs[1] = crumbs[1].Truncate(CalculateTruncateLength(20,
                string.Join(string.Empty, crumbs).Length, 30), Truncator);

            if (string.Join(OrganizationDelimiter, crumbs).Length <= 35)
            {
                return string.Join(OrganizationDelimiter, crumbs);
            }
            crumbs[2] = crumbs[2].Truncate(CalculateTruncateLength(20, 
                string.Join(string.Empty, crumbs).Length, 30), Truncator);
            return string.Join(OrganizationDelimiter, crumbs);
        }

        /// <summary>
        /// Returns length minus maxLength when length minus minLength is below maxLength, and
        /// minLength otherwise. For example, (10, 35, 30) gives 5 and (10, 43, 30) gives 10.
        /// </summary>
        private int CalculateTruncateLength(int minLength, int length, int maxLength) =>
            (length - minLength < maxLength) ? (length - maxLength) : minLength;


        private async Task RefreshOrganizations()
        {
            // Detaching before attaching keeps repeated refreshes from stacking more than one
            // handler on the cache event.
            CacheFacade.Instance.Organizations.Refreshed -= OnOrganizationsRefreshed;
            var organizations = await CacheFacade.Instance.Organizations.GetAll();
            CacheFacade.Instance.Organizations.Refreshed += OnOrganizationsRefreshed;
            // orgDict is swapped only after GetAll completes, so readers see either the old map or
            // the new one.
            orgDict = organizations.ToDictionary(o => o.Id);
            OrganizationsUpdated?.Invoke(this, null);
        }

        private void OnOrganizationsRefreshed(object sender, CacheRefreshEventArgs<OrganizationExModel> e)
        {
            // The returned Task is not awaited, so this handler returns before the reload
            // finishes.
            RefreshOrganizations();
        }

        internal void AddToCache(AssignmentRoleModel assignmentRole)
        {
            if (assignmentRole == null)
                return;
            // A later role with the same id replaces the cached one.
            assignmentRoleNameDict[assignmentRole.Id] = assignmentRole;
        }

        internal void AddToCache(IEnumerable<AssignmentRoleModel> assignmentRoles)
        {
            if (assignmentRoles == null)
                return;
            //Grouping to remove dupes in the input values
            foreach(var role in assignmentRoles.GroupBy(c=>c.Id).Select(x=>x.First()))
                AddToCache(role);
        }
    }
}
