namespace Ascom.Unite.Services.Data.DataPopulation
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using Ascom.Unite.Services.Data.Models;
    using System.ComponentModel;
    using System.Reflection;
    using System.ComponentModel.DataAnnotations;
    using Ascom.Unite.Services.Data.Repositories;
    using Ascom.Unite.Services.DataContracts;

    using Ascom.Unite.UtilityLibrary.EntityFramework;
    using Ascom.Unite.UtilityLibrary.Helpers;

    /// <summary>
    /// Contextseed methods. Contains methods to recreate the database, insert some default data and calling all databasemethods.
    /// </summary>
    public static partial class ContextSeeder
    {
        /// <summary>
        /// This method adds a group of assignments for the current functional phone user for the given assignment area. 
        /// Basically it creates a snapshot of the current state of assignments considering the given assignment area's assignments only.
        /// </summary>
        /// <param name="context">The DB object to run context.</param>
        /// <param name="assignmentAreaId">The current assignment area's identifier.</param>
        /// <param name="shiftActivationRepository">The shift activation repository.</param>
        private static void RecreateCurrentFunctionalPhoneUserContent(
            Context context,
            int assignmentAreaId,
            ShiftActivationRepository shiftActivationRepository)
        {
            /*
             * Current functional phones are based in shift assignments, they are not defined or configured anywhere else.
             * Therefore the first step is to get the current shift assignments.
             * This could be done accessing the DB, but instead I figured I could reuse the shift assignment code, for the sake of consistency.
             * So I am going to use the current shift assignments of a given assignment area.
             */
            var currentAssignments = shiftActivationRepository.GetActivatedAssignments(assignmentAreaId, 1, 2, 3);
            // Union removes assignments that appear in both the dynamic and static lists, so each
            // one adds at most one functional phone row. It still fails on duplicates that compare
            // unequal by reference or by their equality rules.
            var wsAssignments =
                currentAssignments.DynamicWorkShiftAssignmentsLite.Union(
                    currentAssignments.StaticWorkShiftAssignmentsLite);

            // Materialised to a list so that the Contains call in the query below becomes a SQL IN
            // clause over these ids.
            var deviceAddressIds =
                wsAssignments.Select(wsa => wsa.DeviceAddressId).ToList();

            // With no assignments there is nothing to snapshot, so the method returns before
            // querying and never calls SaveChanges.
            if (!deviceAddressIds.Any())
            {
                return;
            }

            /*
             * Now that I have the list of assignments I am going to fetch the required data from DB.
             * No detail should be missing, since the rest of the method will only use the data fetched from DB.
             */
            var deviceAddressInfos =
                context.DeviceAddresses.Include(da => da.User)
                    .Include(da => da.DeviceTypeWithCategory.Category.Module)
                    .Where(da => deviceAddressIds.Contains(da.Id))
                    .Select(
                        da =>
                            new DeviceAddressInfo()
                            {
                                DeviceAddressId = da.Id,
                                Kind = da.Kind,
                                CategoryIp = da.DeviceTypeWithCategory.Category.Ip,
                                ModuleUrl = da.DeviceTypeWithCategory.Category.Module.Url,
                                Service = da.DeviceTypeWithCategory.Category.Service,
                                NumberAddress = da.User.CallId,
                            }).ToDictionary(dai => dai.DeviceAddressId);

            /*
             * Once all the information is fetched, I can go ahead an create all functional phone users based off the shift assignments.
             */
            foreach (var wsa in wsAssignments)
            {
                // Entities are only added to the context here and written in the single
                // SaveChanges below. If that save fails, no rows from this area are stored.
                AddCurrentFunctionalPhoneUser(context, assignmentAreaId, wsa, deviceAddressInfos);
            }

            /*
             * And lastly, save the changes to DB.
             */
            context.SaveChanges();
        }

        private static string GetModuleIp(string moduleUrl)
        {
            Uri moduleUri = new Uri(moduleUrl);
            // Virtual module hosts skip DNS and are stored as their host name, so ModuleIp may
            // hold a name rather than a dotted address.
            if (VirtualModuleAddressHelper.IsVirtualModuleHost(moduleUri.DnsSafeHost))
            {
                return moduleUri.DnsSafeHost;
            }
            try
            {
                return
                    Dns.GetHostAddresses(moduleUri.DnsSafeHost)
                        .First(x => x.AddressFamily == AddressFamily.InterNetwork).ToString();
            }
            catch
            {
                return "0.0.0.0";
            }
        }

        /// <summary>
        /// Adds a single functional phone user based on a shift assignment.
        /// </summary>
        /// <param name="context">The DB object to run context.</param>
        /// <param name="assignmentAreaId">The current assignment area's identifier.</param>
        /// <param name="assignment">The shift assignment.</param>
        /// <param name="deviceAddressInfos">The device address infos.</param>
        private static void AddCurrentFunctionalPhoneUser(
            Context context,
            int assignmentAreaId,
            WorkShiftAssignmentLiteDataContract assignment,
            Dictionary<int, DeviceAddressInfo> deviceAddressInfos)
        {
            DeviceAddressInfo deviceAddressInfo;
            // The dictionary holds only the device addresses the query found, so an id that no
            // longer exists in the database simply yields no row.
            if (!deviceAddressInfos.TryGetValue(assignment.DeviceAddressId, out deviceAddressInfo))
            {
                /*
                 * Ignore if the device address is not found, could be an obsolete identifier (and DB can't validate that).
                 */
                return;
            }

            /*
             * I should only include the device addresses of kind: Phone (1) or DIME (4). Ignore the rest.
             */
            if (deviceAddressInfo.Kind != DeviceAddressKind.Phone && deviceAddressInfo.Kind != DeviceAddressKind.DimeApp)
            {
                // Every other device address kind is left out of the snapshot.
                return;
            }

            var functionalPhone = new CurrentFunctionalPhoneUser()
            {
                AssignmentAreaId = assignmentAreaId,
                UserId = assignment.UserId,
                DeviceAddressId = assignment.DeviceAddressId,
                ModuleIp = deviceAddressInfo.CategoryIp == "127.0.0.1" ? GetModuleIp(deviceAddressInfo.ModuleUrl) : deviceAddressInfo.CategoryIp,
                NumberAddress = deviceAddressInfo.NumberAddress,
                Service = deviceAddressInfo.Service
            };

            context.CurrentFunctionalPhoneUsers.Add(functionalPhone);
        }

        private static void AddDefaultRoundingTimer(string connectionString)
        {
            var systemSetupRepository = new SystemSetupRepository(connectionString);
            systemSetupRepository.AddDefaultRoundingTimer();
        }

        /// <summary>
        /// Created the new database.
        /// </summary>
        /// <param name="connectionString">Azure SQLServer connectionstring.</param>
        public static void RecreateDatabase(string connectionString)
        {
            // Delete existing database if there is one
            using (var context = new Context(connectionString))
            {
                try
                {
                    // Databases in use are also dropped; DeleteWithForce forces the deletion
                    // rather than giving up when connections are open.
                    context.Database.DeleteWithForce();
                }
                catch (SqlException)
                {
                    // Suppress the SqlException when attempting to delete, 
                    // to fail gracefully if the database does not exist/cannot be deleted 
                    // (as this is not relevant for the seeding process)
                }
            }

            // Create the database
            using (var context = new Context(connectionString))
            {
                try
                {
                    // A failure here is swallowed as well, so Seed runs even if creation did not
                    // succeed and reports its own errors against whatever database exists.
                    context.Database.CreateIfNotExists();
                }
                catch (SqlException)
                {
                    // Suppress and ignore the SqlException thrown when attempting to Create
                    // as this can fail if the database already exists.
                }
            }

            // Seeding only happens after the delete and create steps have both been attempted.
            Seed(connectionString);
        }

        public static void AddAdministratorsToAllAccessRightGroups(string connectionString)
        {
            var userRepository = new UserRepository(connectionString);
            var systemSetupRepository = new SystemSetupRepository(connectionString);

            // The empty result gives a starting Index for the first page. The loop then relies on
            // the repository moving Index forward; if Index never reaches TotalCount, the loop
            // never ends.
            var usersWithoutSite = new UserSearchResultDataContract();
            
            do
            {
                // Asks for int.MaxValue rows per page, so normally one pass returns everything and
                // the while condition ends the loop.
                usersWithoutSite = userRepository.GetUsersWithoutSite(
                    usersWithoutSite.Index,
                    int.MaxValue);

                foreach (var user in usersWithoutSite.Result)
                {
                    AddUserToAllAccessRightGroups(
                    systemSetupRepository,
                    userRepository,
                    user.Id);
                }
            } while (usersWithoutSite.Index < usersWithoutSite.TotalCount);
        }

        public static void AddUserToAllAccessRightGroups(
            SystemSetupRepository systemSetupRepository,
            UserRepository userRepository,
            int userId)
        {
            // Two entries share the same GUID (the CallDivertPresets and ConfigureCallDivert
            // lines), so only 24 distinct groups are resolved here. The loop below tolerates the
            // repeat, since both entries are checked against the same existing list before any
            // insert.
            AccessRightGroupDataContract[] accessRightGroups =
                {
                    systemSetupRepository.GetAccessRightGroup(new Guid("7D62B81D-8AC1-4308-9783-56FC4394DBCA")), // CreateApplications
                    systemSetupRepository.GetAccessRightGroup(new Guid("63E9D7A4-D648-4316-9CDA-A6D87D0994D2")), // CheckApplications,
                    systemSetupRepository.GetAccessRightGroup(new Guid("1F6324D6-38B8-4378-BFB6-E98A1621757A")), // DecideNonNurseRelatedApplications,
                    systemSetupRepository.GetAccessRightGroup(new Guid("281D5028-D215-4898-AE18-70E58EA45769")), // SendApplications,
                    systemSetupRepository.GetAccessRightGroup(new Guid("C80930BC-7A95-4399-AEBE-9A492784F7FE")), // ExecuteAnswer,
                    systemSetupRepository.GetAccessRightGroup(new Guid("27DD0B08-870C-40CD-95AA-63AC0F00DAF7")), // CreateOwnCallDivert,
                    systemSetupRepository.GetAccessRightGroup(new Guid("DF9AF942-BEF1-4F92-80DB-29DA13823F7B")), // CallDivertPresets,
                    systemSetupRepository.GetAccessRightGroup(new Guid("4FBB0F6E-B0BB-4108-8D90-67B1FD65A7F9")), // MonitorCarePlans,
                    systemSetupRepository.GetAccessRightGroup(new Guid("DA1C34C0-42A0-40F5-BD43-33C7AE0DD23B")), // OpenCarePlans,
                    systemSetupRepository.GetAccessRightGroup(new Guid("DBB75BA6-3589-411D-85BB-3F8669A51299")), // ExecuteCarePlans,
                    systemSetupRepository.GetAccessRightGroup(new Guid("7DAA16DA-95A9-4493-9D2E-F17AA5A66A08")), // GenerateReports,
                    systemSetupRepository.GetAccessRightGroup(new Guid("116642B6-8250-4366-9635-C6CA55467DB7")), // MonitorStaff,
                    systemSetupRepository.GetAccessRightGroup(new Guid("73F268E0-7141-4BAD-ACB5-DD390CA3F7EE")), // EditStaff,
                    systemSetupRepository.GetAccessRightGroup(new Guid("40DFB4F3-348A-46E8-8B7D-0D83CD9DAB73")), // MonitorStaffOwn,
                    systemSetupRepository.GetAccessRightGroup(new Guid("630532C3-4ABD-4CB4-A7B7-B044708EFB01")), // MonitorStaffAssignmentArea,
                    systemSetupRepository.GetAccessRightGroup(new Guid("A877FE18-E642-423B-9BD4-631F6B10ECD4")), // EditStaffAssignmentArea,
                    systemSetupRepository.GetAccessRightGroup(new Guid("ABC567D4-E8FB-4C5C-96D2-D18D6BCBC3F9")), // CancelSick,
                    systemSetupRepository.GetAccessRightGroup(new Guid("7CFDF15A-44C5-4704-9A77-A4891DD0550E")), // MonitorPatientsCurrentAssignmentArea,
                    systemSetupRepository.GetAccessRightGroup(new Guid("6DD7F511-6094-46CB-9FF2-D22D231B676C")), // EditPatientsCurrentAssignmentArea,
                    systemSetupRepository.GetAccessRightGroup(new Guid("DF9AF942-BEF1-4F92-80DB-29DA13823F7B")), // ConfigureCallDivert,
                    systemSetupRepository.GetAccessRightGroup(new Guid("A11D9F18-7236-4A69-B64A-380BF187119D")), // Administrator,
                    systemSetupRepository.GetAccessRightGroup(new Guid("B47F6504-4C5D-43F9-B4D5-2DE4BE30EAF6")), // Check DIPS activity log
                    systemSetupRepository.GetAccessRightGroup(new Guid("9D4BDAEF-DDD0-4422-BFC4-C4F01A189A66")), //Check Activity Log
                    systemSetupRepository.GetAccessRightGroup(new Guid("4D048C87-5FA6-4516-9950-17EEC1B2AB6B")), //Check Location tracking Log
                    systemSetupRepository.GetAccessRightGroup(new Guid("13BDA8B5-174C-46CF-AC8A-3BA937A630C0")), //Check Call
                };

            var accessRightGroupsFromUser = new GuidResultDataContract();
            var existingIds = new List<Guid>();

            do
            {
                // The same paging pattern as above collects every group id the user already has
                // before any is added, so existing memberships are not inserted twice.
                accessRightGroupsFromUser = userRepository.GetAccessRightGroupsFromUser(
                        userId,
                        accessRightGroupsFromUser.Index,
                        int.MaxValue);

                existingIds.AddRange(
                    accessRightGroupsFromUser.Result);
            } while (accessRightGroupsFromUser.Index < accessRightGroupsFromUser.TotalCount);

            foreach (var accessRightGroup in accessRightGroups)
            {
                // existingIds is read once before the loop and never updated, so a group listed
                // twice in the array is checked against the same stale list. Any GUID that is not
                // already assigned is therefore passed to AddUserToAccessRightGroup once per
                // occurrence in the array.
                if (!existingIds.Contains(accessRightGroup.Id))
                {
                    userRepository.AddUserToAccessRightGroup(
                        userId,
                        accessRightGroup.Id);
                }
            }
        }

        internal static bool SeedEhrTemplates(string connectionString, ContextSeed seed)
        {
            var streamHandlingMethods = new[]
                                                {
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.EhrCategoryTemplates.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.EhrElementTemplates.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsAL1.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsARV.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsCON.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsDG1.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsEVN.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsIAM.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsMSH.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsNK1.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsNPU.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsNTE.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsOBX.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsPD1.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsPID.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsPR1.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsPV1.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsPV2.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsZFY.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.ADTMessageFieldsZIF.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.EhrTranslationTableTemplates.xml",
                                                    "Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.EhrMappingTemplates.xml"
                                                };

            bool isDirty = false;
            foreach (var method in streamHandlingMethods)
            {
                // The |= operator keeps DoSeedAction running for every resource even after one
                // reports a change. Short-circuiting here would skip the remaining calls.
                isDirty |= DoSeedAction(connectionString, method, seed);
            }

            if (isDirty)
            {
                // Any single changed resource causes every template table to be wiped and all of
                // them to be reloaded, not just the changed one. The reload after the wipe keeps
                // the same order as the delete but reversed: categories, then elements, then
                // message fields, then translation tables, then mappings. Later files can then
                // refer to rows already inserted.
                CleanEhrTemplates(connectionString);
                // It is necessary to seed some tables in a specific order.
                SeedEhrCategories(connectionString, GetManifestResourceStream(@"Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.EhrCategoryTemplates.xml"));
                SeedEhrElements(connectionString, GetManifestResourceStream(@"Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.EhrElementTemplates.xml"));
                // Message-field resources are picked out by the ".ADTMessageFields" substring, so
                // a new segment file only needs adding to the array above to be seeded. Any other
                // name containing that text would also be fed to SeedMessageFields.
                foreach (var methodName in
                    streamHandlingMethods.Where(item => item.Contains(".ADTMessageFields")))
                {
                    SeedMessageFields(connectionString, GetManifestResourceStream(methodName));
                }
                SeedEhrTranslationTemplateTables(connectionString, GetManifestResourceStream(@"Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.EhrTranslationTableTemplates.xml"));
                SeedEhrMappingTemplates(connectionString, GetManifestResourceStream(@"Ascom.Unite.Services.Data.DataPopulation.Resources.EhrTemplates.EhrMappingTemplates.xml"));
            }

            return isDirty;
        }

        /// <summary>
        /// The method is used to clean the EHR templates from the database.
        /// It allows a fast and correct method for resetting the seeded entites and update them with additions and modifications.
        /// </summary>
        /// <param name="connectionString">The connection string of the DB.</param>
        internal static void CleanEhrTemplates(string connectionString)
        {
            using (var context = new Context(connectionString, true))
            {
                // The delete order matters: mapping templates go first, category and message-field
                // templates last, with a SaveChanges after each set. Each save commits a step
                // before the next table is emptied, so rows that refer to a later table are gone
                // before the rows they point at. Reordering these pairs or merging the saves can
                // make a delete fail partway, leaving some template tables empty and others full.
                context.EhrMappingTemplates.RemoveRange(context.EhrMappingTemplates);
                context.SaveChanges();
                context.EhrElementTemplates.RemoveRange(context.EhrElementTemplates);
                context.SaveChanges();
                context.EhrTranslationDataTemplates.RemoveRange(context.EhrTranslationDataTemplates);
                context.SaveChanges();
                context.EhrTranslationTableTemplates.RemoveRange(context.EhrTranslationTableTemplates);
                context.SaveChanges();
                context.EhrCategoryTemplates.RemoveRange(context.EhrCategoryTemplates);
                context.SaveChanges();
                context.EhrMessageFieldTemplates.RemoveRange(context.EhrMessageFieldTemplates);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// AddOrUpdate matches on the entity key, so reseeding updates existing claims rather than
        /// duplicating them. Claims that are no longer in the stream are left in the table.
        /// </summary>
        internal static void SeedClaims(string connectionString, Func<Stream> readClaims)
        {
            using (var context = new Context(connectionString))
            {
                using (var claimsStream = readClaims())
                {
                    // Parse and add the claims to the database.
                    var claims = ClaimReader.Parse(claimsStream).ToArray();
                    foreach (var parsedClaim in claims)
                    {
                        context.Claims.AddOrUpdate(
                            parsedClaim);
                    }
                }

                context.SaveChanges();
            }
        }

        internal static void SeedRoles(string connectionString, Func<Stream> readRoles)
        {
            using (var context = new Context(connectionString))
            {
                using (var rolesStream = readRoles())
                {
                    // Parse and add the roles to the database.
                    var roles = RoleReader.Parse(rolesStream, context.Claims).ToArray();
                    foreach (var parsedRole in roles)
                    {
                        // The stored role is loaded before AddOrUpdate so that its claim
                        // collection can be brought in line with the stream. AddOrUpdate on its
                        // own does not reconcile relationships.
                        var existingRole = context.Roles.SingleOrDefault(item => item.Id == parsedRole.Id);
                        context.Roles.AddOrUpdate(
                            parsedRole);

                        if (existingRole != null)
                        {
                            // This is a deferred query over existingRole.Claims, so it is
                            // re-evaluated on every Contains check within the loop below.
                            var existingIds = existingRole.Claims.Select(item => item.Id);
                            foreach (var claim in parsedRole.Claims.Where(item => !existingIds.Contains(item.Id)))
                            {
                                existingRole.Claims.Add(claim);
                            }

                            // Remove all claims that are not in the parsed input.
                            var removeList = existingRole.Claims.Where(item => !parsedRole.Claims.Select(claim => claim.Id).Contains(item.Id)).ToList();
                            if (removeList.Any())
                            {
                                foreach (var remove in removeList)
                                {
                                    existingRole.Claims.Remove(remove);
                                }
                            }
                        }
                    }
                }

                // Additions and removals from all roles are committed together in this one save.
                context.SaveChanges();
            }
        }

        internal static void SeedOrganizationScopes(string connectionString, Func<Stream> readOrganizationScopes)
        {
            using (var context = new Context(connectionString))
            {
                using (var organizationScopesStream = readOrganizationScopes())
                {
                    // Parse and add the organization scopes to the database.
                    var organizationScopes = OrganizationScopeReader.Parse(organizationScopesStream).ToArray();
                    foreach (var parsedOrganizationScopes in organizationScopes)
                    {
                        // AddOrUpdate keys on the entity's identifier, so a scope in the stream is
                        // inserted or overwritten. Scopes that are missing from the stream are not
                        // deleted.
                        context.OrganizationScopes.AddOrUpdate(
                            parsedOrganizationScopes);
                    }
                }

                context.SaveChanges();
            }
        }
    }
}
