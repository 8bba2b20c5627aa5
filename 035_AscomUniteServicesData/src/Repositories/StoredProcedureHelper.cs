/*
 * Runs hand-written SQL through the Entity Framework context's Database property to delete, update
 * and read staff-allocation, EHR-management and platform rows in bulk, most methods sending a
 * single statement without loading entities. Id lists and integer keys are written straight into
 * the SQL text with FormattableString.Invariant; the id-list deletes and the batch status update
 * return early on an empty list so no empty IN clause is sent. Several methods join the same
 * tables, so their call order matters. Event locations must go before the location conditions or
 * event-kind links they join through, and user-assignment versions must be bumped before those
 * assignments are deleted. The Active Directory sync query hands its rows to FixRows, which
 * compares each row with all users and device addresses in memory and sets conflict flags on it.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.Data;
using Ascom.Unite.UtilityLibrary.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// Holds no state: every method takes the Context to run against, so a caller can make several
    /// calls on one Context in whatever order it needs.
    /// </summary>
    internal static class StoredProcedureHelper
    {
        /// <summary>
        /// Formats each id with the invariant culture, e.g. [3, -7, 42] gives "3,-7,42". An empty
        /// list gives an empty string, and a null list throws from Select.
        /// </summary>
        internal static string JoinIntListInvariantCulture(List<int> ids)
        {
            return string.Join(",", ids.Select(id => id.ToString(CultureInfo.InvariantCulture)));
        }

        internal static void DeleteUserAssignmentsForOrganizations(IEnumerable<int> workshiftIds, Context context)
        {
            // Returning early keeps an empty sequence from producing "in ()", which SQL Server
            // rejects as a syntax error.
            if (!workshiftIds.Any())
            {
                return;
            }

            // Removes every user assignment whose work shift id is in the list, e.g. ids 4 and 9
            // give "where ua.WorkShift_Id in (4,9)". The work shifts themselves stay.
            var sql = FormattableString.Invariant($@"
                    delete [StaffAllocation].[UserAssignments]
                    from [StaffAllocation].[UserAssignments] ua where ua.WorkShift_Id in ({string.Join(",", workshiftIds)})");
            context.Database.ExecuteSqlCommand(sql);
        }

        internal static void RemoveAllEventLocationsForLocationConditionsToBeDeleted(IEnumerable<int> locationConditionIds, int integrationId, Context context)
        {
            if (!locationConditionIds.Any())
            {
                return;
            }

            // Deletes links between the integration's events and any location that carries one of
            // the listed conditions, whatever that condition's own integration. The last join
            // needs the condition rows, so this must run before DeleteLocationConditionsByIds, or
            // it finds nothing to delete.
            var sql = FormattableString.Invariant($@"
                    delete [StaffAllocation].[EventLocations]
                    from [StaffAllocation].[Events] e
                        join [StaffAllocation].[EventLocations] el on e.Integration_Id = {integrationId} and e.id = el.Event_Id
                        join [Platform].[Locations] l on l.Id = el.Location_Id
                        join [StaffAllocation].[LocationConditions] lc on lc.Location_Id = l.Id and lc.Id in ({string.Join(",", locationConditionIds)})");
            context.Database.ExecuteSqlCommand(sql);

        }

        internal static void DeleteLocationConditionsByIds(IEnumerable<int> locationConditionIds, Context context)
        {
            if (!locationConditionIds.Any())
            {
                return;
            }

            // Only the condition rows go. Event-location rows at their locations need
            // RemoveAllEventLocationsForLocationConditionsToBeDeleted first.
            var sql = FormattableString.Invariant($@"
                    delete [StaffAllocation].[LocationConditions]
                    from [StaffAllocation].[LocationConditions] lc where lc.Id in ({string.Join(",", locationConditionIds)})");
            context.Database.ExecuteSqlCommand(sql);
        }

        internal static void DeleteEventAssignmentConditionsByIds(IEnumerable<int> conditionIds, Context context)
        {
            if (!conditionIds.Any())
            {
                return;
            }

            // Rows are picked by id alone, with no integration filter, unlike
            // DeleteEventAssignmentConditionsByIntegration.
            var sql = FormattableString.Invariant($@"
                    delete [StaffAllocation].[EventConditions]
                    from [StaffAllocation].[EventConditions] ec where ec.Id in ({string.Join(",", conditionIds)})");
            context.Database.ExecuteSqlCommand(sql);
        }


        internal static void DeleteEventAssignmentConditionsByIntegration(int integrationId, Context context)
        {
            // Clears every event condition of one integration. There is no early return; an
            // integration with no rows simply deletes nothing.
            var sql = FormattableString.Invariant($@"
                delete [StaffAllocation].[EventConditions]
                from [StaffAllocation].[EventConditions] ec where ec.Integration_Id = {integrationId}");
            context.Database.ExecuteSqlCommand(sql);
        }

        /// <summary>
        /// Only events with AssignableLevels above zero and only enabled conditions of the same
        /// integration take part. The left join finds a link row when the event's kind is attached
        /// to the condition, and where none is found the event location is deleted. A location with
        /// several enabled conditions gives one joined row per condition, so an event location goes
        /// if any one of them lacks the kind. Locations without an enabled condition are left
        /// alone.
        /// </summary>
        internal static void RemoveExistingEventLocationsForDisabledEventKinds(int integrationId, Context context)
        {
            //determine location/kind assignments used in non-disabled locationConditions, and whether or not the events' kinds are in those assignments
            var sql = FormattableString.Invariant($@"
                delete [StaffAllocation].[EventLocations]
                    from [StaffAllocation].[EventLocations] el
                    join [StaffAllocation].[Events] e on el.Event_Id = e.Id and e.Integration_Id = {integrationId} and e.AssignableLevels > 0
                    join [StaffAllocation].[LocationConditions] lc on lc.Location_Id = el.Location_Id and lc.IsEnabled > 0 and lc.Integration_Id = {integrationId}
                    join [StaffAllocation].[EventKinds] ek on e.Kind_Id = ek.Id
                    left outer join [StaffAllocation].[LocationConditionEventKinds] lcek on lcek.EventKind_Id = ek.Id and lcek.LocationCondition_Id = lc.Id
                    where (ISNULL(lcek.LocationCondition_Id, 0) = 0)");
            // The link rows decide what survives. Running this after
            // ResetIntegrationClearLocationConditionEventKinds would strip every assignable event
            // from every location that has an enabled condition.
            context.Database.ExecuteSqlCommand(sql);
        }

        /// <summary>
        /// Any location with a disabled condition (IsEnabled = 0) of this integration loses its
        /// links to all of the integration's assignable events, whatever their kind. Events with
        /// AssignableLevels of zero are not touched by this method or by the kind check above.
        /// </summary>
        internal static void RemoveExistingEventLocationsForDisabledLocationConditions(int integrationId, Context context)
        {
            //remove event locations for locationConditions that aren't enabled
            var sql = FormattableString.Invariant($@"
                delete [StaffAllocation].[EventLocations]
                    from [StaffAllocation].[EventLocations] el
                    join [StaffAllocation].[Events] e on el.Event_Id = e.Id and e.Integration_Id = {integrationId} and e.AssignableLevels > 0
                    join [StaffAllocation].[LocationConditions] lc on lc.Location_Id = el.Location_Id and lc.IsEnabled = 0 and lc.Integration_Id = {integrationId}");
            context.Database.ExecuteSqlCommand(sql);
        }

        /// <summary>
        /// The joins reach a shift only when it has at least one user assignment and its assignment
        /// area is tied to an organization linked to the integration. A shift reached through
        /// several such rows is still updated once. Each shift found gets a fresh GUID. IsChanged
        /// takes IsActive when IsActive is nonzero: IsActive 1 with IsChanged 0 gives IsChanged 1,
        /// while IsActive 0 leaves IsChanged as it was.
        /// </summary>
        internal static void UpdateWorkShiftUserAssignmentVersionForIntegration(int integrationId, Context context)
        {
            //select all records the affect user assignments and reset the version ID (signalizing a change) as well as the IsChanged value
            //the reason we check in the event/ua join is that if we have an ethis integration but no events, there is no need to trigger the flag/version
            var sql = FormattableString.Invariant($@"
                update [StaffAllocation].[WorkShifts] 
                    set UserAssignmentsVersion = NEWID(), 
                        IsChanged = (CASE WHEN (IsActive <> 0) THEN IsActive ELSE IsChanged END)
                    from [StaffAllocation].[WorkShifts] w
                        join [StaffAllocation].[UserAssignments] ua on ua.WorkShift_Id = w.Id
                        join [StaffAllocation].[AssignmentAreaOrganizations] aao on aao.AssignmentArea_Id = w.AssignmentArea_Id
                        join [Platform].[Organizations] o on aao.Organization_Id = o.Id
                        join [StaffAllocation].[IntegrationOrganizations] iio on iio.Organization_Id = o.Id and iio.Integration_Id = {integrationId}");
            context.Database.ExecuteSqlCommand(sql);
        }

        /// <summary>
        /// Uses the same joins as UpdateWorkShiftUserAssignmentVersionForIntegration. That update
        /// only finds shifts that still have user assignments, so it has to run before this delete
        /// to flag the affected shifts.
        /// </summary>
        internal static void ResetIntegrationDeleteUserAssignments(int integrationId, Context context)
        {
            var sql = FormattableString.Invariant($@"
                delete [StaffAllocation].[UserAssignments]
                    from [StaffAllocation].[WorkShifts] w
                                join [StaffAllocation].[UserAssignments] ua on ua.WorkShift_Id = w.Id
                                join [StaffAllocation].[AssignmentAreaOrganizations] aao on aao.AssignmentArea_Id = w.AssignmentArea_Id
                                join [Platform].[Organizations] o on aao.Organization_Id = o.Id
                                join [StaffAllocation].[IntegrationOrganizations] iio on iio.Organization_Id = o.Id and iio.Integration_Id = {integrationId}");
            context.Database.ExecuteSqlCommand(sql);
        }

        internal static void ResetIntegrationDeleteEhrCategories(int ehrIntegrationId, Context context)
        {
            // The EHR reset methods filter on EhrIntegration_Id, a key passed separately from the
            // integrationId that the staff-allocation methods take.
            var sql = FormattableString.Invariant($@"
                delete [EhrManagement].[EhrCategories] where EhrIntegration_Id = {ehrIntegrationId}");
            context.Database.ExecuteSqlCommand(sql);
        }

        internal static void ResetIntegrationDeleteEhrElements(int ehrIntegrationId, Context context)
        {
            var sql = FormattableString.Invariant($@"
                delete [EhrManagement].[EhrElements] where EhrIntegration_Id = {ehrIntegrationId}");
            context.Database.ExecuteSqlCommand(sql);
        }

        internal static void ResetIntegrationDeleteEhrTranslationTables(int ehrIntegrationId, Context context)
        {
            var sql = FormattableString.Invariant($@"
                delete [EhrManagement].[EhrTranslationTables] where EhrIntegration_Id = {ehrIntegrationId}");
            context.Database.ExecuteSqlCommand(sql);
        }

        internal static void ResetIntegrationDeleteEhrMessageFields(int ehrIntegrationId, Context context)
        {
            var sql = FormattableString.Invariant($@"
                delete [EhrManagement].[EhrMessageFields] where EhrIntegration_Id = {ehrIntegrationId}");
            context.Database.ExecuteSqlCommand(sql);
        }

        internal static void ResetIntegrationDeleteEvents(int integrationId, Context context)
        {
            var sql = FormattableString.Invariant($@"
                delete [StaffAllocation].[Events] where Integration_Id = {integrationId}");
            context.Database.ExecuteSqlCommand(sql);
        }

        internal static void ResetIntegrationDeleteEventAssignments(int integrationId, Context context)
        {
            var sql = FormattableString.Invariant($@"
                delete [StaffAllocation].[EventAssignments] where Integration_Id = {integrationId}");
            context.Database.ExecuteSqlCommand(sql);
        }

        internal static void ResetIntegrationClearLocationConditionEventKinds(int integrationId, Context context)
        {
            // Link rows are found through their condition's Integration_Id. The conditions
            // themselves are kept.
            var sql = FormattableString.Invariant($@"
                delete [StaffAllocation].[LocationConditionEventKinds]
                    from [StaffAllocation].[LocationConditionEventKinds] lcek 
                        join [StaffAllocation].[LocationConditions] lc on lcek.LocationCondition_Id = lc.Id and lc.Integration_Id = {integrationId}");
            context.Database.ExecuteSqlCommand(sql);
        }

        internal static IEnumerable<int> GetDeviceAddressesByOrganization(IEnumerable<int> organizationIds, Context context)
        {
            // Returns the ids of device addresses owned by any of the given organizations. ToList
            // runs the query before returning, so the caller gets materialized values rather than
            // a query bound to the context.
            var sql = FormattableString.Invariant($@"select Id from [Platform].[DeviceAddresses] da where da.organization_Id in ({string.Join(",", organizationIds)})");
            var daIds = context.Database.SqlQuery<int>(sql);
            return daIds.ToList();
        }

        internal static List<SyncActiveDirectoryUserQueryResult> GetSyncActiveDirectoryUsers(List<int> groupIds, bool includeAll, bool includeOrphans, Context context)
        {
            // When no group is given, -1 is appended so the IN clause is never empty. The list
            // passed in is changed and keeps the extra element afterwards.
            if (!groupIds.Any())
            {
                groupIds.Add(-1);
            }

            // The left join yields one row per group membership, so a user in three groups appears
            // three times, each with its AdGroupId, and a user in no group appears once with a
            // null AdGroupId. Booleans interpolate as "True" or "False", and AND binds tighter
            // than OR. A row therefore passes when its group is listed, when includeAll is true,
            // or when it has no group and includeOrphans is true. HasImage reports a thumbnail as
            // 0 or 1 without reading it.
            string sql = FormattableString.Invariant($@"SELECT sync.[Id]
                                  ,sync.[UserName]
                                  ,sync.[SidAd]
                                  ,sync.[FirstName]
                                  ,sync.[MiddleName]
                                  ,sync.[LastName]
                                  ,sync.[Initials]
                                  ,sync.[EmployeeId]
                                  ,sync.[Email]
                                  ,sync.[Title]
                                  ,sync.[CallId]
                                  ,sync.[NumberAddress]
                                  ,sync.[DeviceTypeWithCategory_Id] AS DeviceTypeWithCategoryId
                                  ,sync.[SecondaryDeviceTypeWithCategory_Id] AS SecondaryDeviceTypeWithCategoryId
                                  ,sync.[SecondaryNumberAddress]
                                  ,sync.[Pin]
                                  ,sync.[SipId]
                                  ,sync.[SipPassword]
                                  ,sync.[Status]
                                  ,sync.[StatusDescription]
                                  ,sync.[LastImport]
                                  ,sync.[PasswordHash]
                                  ,sync.[PasswordSalt]
                                  ,sync.[NumericalUserId]
                                  ,g.[ActiveDirectoryGroup_Id] AS AdGroupId
                                  ,CASE WHEN sync.[Thumbnail] IS NULL THEN 0 ELSE 1 END AS HasImage
                              FROM [Platform].[SyncActiveDirectoryUsers] sync
                              
                              LEFT JOIN [Platform].[SyncActiveDirectoryUserActiveDirectoryGroups] g ON g.[SyncActiveDirectoryUser_Id] = sync.[Id]
                              WHERE g.ActiveDirectoryGroup_Id IN ({string.Join(",", groupIds)}) OR 'True'='{includeAll}' OR g.ActiveDirectoryGroup_Id IS NULL AND 'True'='{includeOrphans}' ORDER BY sync.[Status] DESC, sync.[LastImport] DESC");

           
                                    

            // FixRows sets the conflict flags on the materialized rows before they are returned.
            return FixRows(context, context.Database.SqlQuery<SyncActiveDirectoryUserQueryResult>(sql).ToList());
        }

        internal static List<SequentialGroupMembersQueryResult> GetSequentialGroupMembersForModules(IEnumerable<int> moduleIds, Context context)
        {
            // The first half lists users who are direct members of a sequential group, reached
            // through the user's main device address and that address's modules, so a user whose
            // main address is on two modules can give two rows. The second half lists groups
            // nested as members of another group. MemberPrefix is empty when the member sits on
            // the group's own module and is the member module's Prefix otherwise. UNION drops rows
            // that are identical in every column.
            string sql = FormattableString.Invariant($@"
                SELECT
                    MG.Module_Id AS MessagingGroupModuleId
                    ,MG.ModuleMessagingGroupId
                    ,MG.CallId AS MessagingGroupCallId
                    ,MG.Name AS MessagingGroupDescription
                    ,MG.PermitDiversion AS MessagingGroupPermitDiversion
                    ,MGU.ModuleMessagingGroupMemberId
                    ,CASE WHEN MG.Module_Id = M.Id THEN '' ELSE M.Prefix END AS MemberPrefix
                    ,U.CallId AS MemberCallId
                FROM [Platform].[MessagingGroupUsers] MGU
                    INNER JOIN [Platform].[MessagingGroups] MG ON MGU.MessagingGroup_Id = MG.Id
                    INNER JOIN [Platform].[Users] U ON MGU.User_Id = U.Id
                    INNER JOIN [Platform].[DeviceAddresses] DA ON U.Id = DA.User_Id
                    INNER JOIN [Platform].[DeviceAddressModules] DAM ON DA.Id = DAM.DeviceAddress_Id
                    INNER JOIN [Platform].[Modules] M ON DAM.Module_Id = M.Id
                WHERE 
                    MG.Module_Id IN ({string.Join(",", moduleIds)}) AND
                    MG.SendKind = 2 AND --Sequential groups only
                    MG.ModuleMessagingGroupId IS NOT NULL AND
                    MGU.ModuleMessagingGroupMemberId IS NOT NULL AND
                    U.CallId IS NOT NULL AND
                    DA.IsUserMainDeviceAddress = 1
                UNION
                SELECT
                    MG.Module_Id AS MessagingGroupModuleId
                    ,MG.ModuleMessagingGroupId
                    ,MG.CallId AS MessagingGroupCallId
                    ,MG.Name AS MessagingGroupDescription
                    ,MG.PermitDiversion AS MessagingGroupPermitDiversion
                    ,RMG.ModuleMessagingGroupMemberId
                    ,CASE WHEN MGR.Module_Id = MG.Module_Id THEN '' ELSE M.Prefix END AS MemberPrefix
                    ,MGR.CallId AS MemberCallId
                FROM [Platform].[RelatedMessagingGroups] RMG
                    INNER JOIN [Platform].[MessagingGroups] MG ON MG.Id = RMG.MessagingGroup_Id
                    INNER JOIN [Platform].[MessagingGroups] MGR ON MGR.Id = RMG.MessagingGroupMember_Id
                    INNER JOIN [Platform].[Modules] M ON M.Id = MGR.Module_Id
                WHERE 
                    MG.Module_Id IN ({string.Join(",", moduleIds)}) AND
                    MG.SendKind = 2 AND --Sequential groups only
                    MG.ModuleMessagingGroupId IS NOT NULL AND
                    RMG.ModuleMessagingGroupMemberId IS NOT NULL");

            return context.Database.SqlQuery<SequentialGroupMembersQueryResult>(sql).ToList();
        }

        /// <summary>
        /// Using separate methods for the increased performance of one update query versus a query and a separate update
        /// </summary>
        internal static void BatchUpdateSyncActiveDirectoryUsersStatus(int status, List<int> syncUserIds, Context context)
        {
            // An empty list returns before "IN ()" is built.
            if (!syncUserIds.Any())
            {
                return;
            }

            string sql = FormattableString.Invariant($"UPDATE [Platform].[SyncActiveDirectoryUsers] SET Status = {status} WHERE Id IN ({string.Join(",", syncUserIds)})");
            context.Database.ExecuteSqlCommand(sql);
        }
        /// <summary>
        /// Applies the given status to every sync user with no Active Directory group link, found
        /// by a left join whose group id is null. The status value is whatever the caller passes
        /// in.
        /// </summary>
        internal static void BatchUpdateSyncActiveDirectoryAsPendingDelete(int status, Context context)
        {

            string sql = FormattableString.Invariant($@"UPDATE [Platform].[SyncActiveDirectoryUsers] SET Status = {status} 
                                   WHERE Id IN (select u.Id from Platform.SyncActiveDirectoryUsers u LEFT JOIN
                                   Platform.SyncActiveDirectoryUserActiveDirectoryGroups ua ON u.Id = ua.SyncActiveDirectoryUser_Id
                                   where ua.ActiveDirectoryGroup_Id IS NULL)");
            context.Database.ExecuteSqlCommand(sql);
        }

        internal static void RemoveSettingsForAssignmentArea(int assignmentAreaId, Context context)
        {
            // With the area id in place of {0}, e.g. 12, the LIKE pattern 'Area=12/%' matches any
            // key under that area, and the slash keeps area 1 from also matching area 12. Only
            // rows whose CategoryKey is empty are deleted.
            string sql = @"
                delete [Platform].[ApplicationSettings]
                    where CategoryKey='' and SettingKey like 'Area={0}/%'".Args(assignmentAreaId);

            context.Database.ExecuteSqlCommand(sql);
        }

        internal static void ResetIntegrationDeleteStaticEventElements(int integrationId, Context context)
        {
            // Static event element values are removed per integration, matched on their own
            // Integration_Id column.
            var sql = FormattableString.Invariant($@"
                delete [StaffAllocation].[StaticEventElementValues] where Integration_Id = {integrationId}");
            context.Database.ExecuteSqlCommand(sql);
        }

        /// <summary>
        /// Loads every user and every usable device address once and indexes them in memory, then
        /// sets the 0/1 conflict flags on each sync row without a query per row. Lookups return an
        /// empty sequence for a missing key, so none of them needs a key check before indexing.
        /// </summary>
        private static List<SyncActiveDirectoryUserQueryResult> FixRows(Context context, List<SyncActiveDirectoryUserQueryResult> list)
        {
            // ToDictionary throws if two users share an Id.
            var validUsers = context.Users.Select(u => new { u.Id, u.Username, u.CallId, u.Sid, u.NumericalUserId }).ToList();
            var userById = validUsers.ToDictionary(u => u.Id);
            var usersByUsername = validUsers.Where(u => !u.Username.IsNullOrEmpty()).ToLookup(u => u.Username);
            // Only the call-id lookup names an ordinal comparer; the username, SID and
            // numerical-id lookups use the key type's default comparer.
            var usersByCallId = validUsers.Where(u => !u.CallId.IsNullOrEmpty()).ToLookup(u => u.CallId, StringComparer.Ordinal);
            var usersBySid = validUsers.Where(u => u.Sid != null).ToLookup(u => u.Sid);
            var usersByNumericalId = validUsers.Where(u => !u.NumericalUserId.IsNullOrEmpty()).ToLookup(u => u.NumericalUserId);
            // Keeps only devices with a non-empty number and a device type, keyed by number, a tab
            // and the type id, e.g. "4711\t3". The tab keeps number 12 with type 3 apart from
            // number 1 with type 23. User_Id is null for a device that has no user.
            var allValidDevices = context.DeviceAddresses.Where(da => da.NumberAddress != null && da.NumberAddress != "" && da.DeviceTypeWithCategory != null)
                                                                         .Select(da => new { da.NumberAddress, DeviceTypeWithCategory_Id = da.DeviceTypeWithCategory.Id, User_Id = da.User != null ? (int?)da.User.Id : null })
                                                                         .ToLookup(da => da.NumberAddress + "\t" + da.DeviceTypeWithCategory_Id.ToString());
            foreach (SyncActiveDirectoryUserQueryResult sldau in list)
            {
                // Each list holds the ids of users already matching this row by one identifier. An
                // empty identifier gives an empty list instead of a lookup.
                List<int> userSidIds = !sldau.SidAd.IsNullOrEmpty() ? usersBySid[sldau.SidAd].Select(a => a.Id).ToList() : new List<int>();
                List<int> usernameIds = !sldau.UserName.IsNullOrEmpty() ? usersByUsername[sldau.UserName].Select(a => a.Id).ToList() : new List<int>();
                List<int> callIdIds = !sldau.CallId.IsNullOrEmpty() ? usersByCallId[sldau.CallId].Select(a => a.Id).ToList() : new List<int>();
                List<int> numericalUserIdIds = !sldau.NumericalUserId.IsNullOrEmpty() ? usersByNumericalId[sldau.NumericalUserId].Select(a => a.Id).ToList() : new List<int>();
                sldau.SidAlreadyExistInDatabase = userSidIds.Any() ? 1 : 0;
                sldau.UsernameAlreadyExistInDatabase = usernameIds.Any() ? 1 : 0;
                // The call id counts as a conflict only when users have it and none of them also
                // matches by SID or username. Call-id users {7} with SID users {5} give 1, while
                // call-id users {5,7} with SID users {5} give 0.
                sldau.UserWithCallIdAlreadyExistInDatabase =
                    !callIdIds.Any() || callIdIds.Intersect(userSidIds).Any() || callIdIds.Intersect(usernameIds).Any()
                    ? 0 : 1;
                //device is not empty and found
                string mainCallNumber = sldau.NumberAddress + "\t" + sldau.DeviceTypeWithCategoryId;
                // A row without a number yields a key that starts with the tab, which no loaded
                // device has, so the flag stays 0.
                var userDeviceAddresses = allValidDevices[mainCallNumber];
                // Starts at 1 if any device has this number and type; the loop below can clear it.
                sldau.DeviceWithCallIdAlreadyExistInDatabase = userDeviceAddresses.Any() ? 1 : 0;
                // Each device resets the flag. It becomes 0 when the device has no existing user
                // or its user already matches this row by SID, username, call id or numerical id,
                // and 1 when it belongs to another user; the first 1 ends the loop. Devices owned
                // by users 5 and 9 with SID matches {5} end at 1.
                foreach (var da in userDeviceAddresses)
                {
                    // userById maps an id to the same id, so this only checks that the owner still
                    // exists among users. An unknown or missing owner becomes 0.
                    int userId = da.User_Id.HasValue && userById.ContainsKey(da.User_Id.Value) ? userById[da.User_Id.Value].Id : 0;
                    //if the allocation of user and device is pointing to other user
                    sldau.DeviceWithCallIdAlreadyExistInDatabase = userId <= 0 || userSidIds.Contains(userId) || usernameIds.Contains(userId) ||
                        callIdIds.Contains(userId) || numericalUserIdIds.Contains(userId) ? 0 : 1;
                    if (sldau.DeviceWithCallIdAlreadyExistInDatabase == 1)
                    {
                        break;
                    }
                }

                // The secondary check uses SecondaryNumberAddress with the secondary device
                // type.
                string secondaryCallNumber = sldau.SecondaryNumberAddress + "\t" + sldau.SecondaryDeviceTypeWithCategoryId;
                // Same rules as the main device, applied to the secondary number and type with the
                // same matched-user lists.
                var userSecondaryDeviceAddresses = allValidDevices[secondaryCallNumber];
                sldau.SecondaryDeviceWithCallIdAlreadyExistInDatabase = userSecondaryDeviceAddresses.Any() ? 1 : 0;
                foreach (var sda in userSecondaryDeviceAddresses)
                {
                    int userId = sda.User_Id.HasValue && userById.ContainsKey(sda.User_Id.Value) ? userById[sda.User_Id.Value].Id : 0;
                    //if the allocation of user and device is pointing to other user
                    sldau.SecondaryDeviceWithCallIdAlreadyExistInDatabase = userId <= 0 || userSidIds.Contains(userId) || usernameIds.Contains(userId) ||
                        callIdIds.Contains(userId) || numericalUserIdIds.Contains(userId) ? 0 : 1;
                    if (sldau.SecondaryDeviceWithCallIdAlreadyExistInDatabase == 1)
                    {
                        break;
                    }
                }
            }

            // The same list instance comes back, with its flags set in place.
            return list;
        }
    }
}
