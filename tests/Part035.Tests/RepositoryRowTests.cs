/*
 * Each theory case passes a job name to AddRow, which adds one entity to a fresh offline context
 * the way the named repository method does, attaching stub related entities by Id so that only the
 * new row is in the Added state. The test then reads the context's validation errors and the SQL
 * text of the row's set. For the team-role combination it also compares the four foreign-key
 * properties with the attached Ids. A separate fact builds a supervision repository against a port
 * that does not answer, with a one-second timeout, and checks the error text it returns.
 */
using System;
using System.Linq;
using Ascom.Unite.Services.Data;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.Data.Repositories;
using Ascom.Unite.Services.DataContracts;
using Xunit;

namespace Part035.Tests
{
    /// <summary>
    /// Rows built the way the repositories build them: each must pass EF's validation, and the
    /// SQL that reads its table must use the model's own foreign-key columns (no "…1" copies).
    /// </summary>
    public class RepositoryRowTests
    {
        /// <summary>
        /// Returns whatever Add gave back, so the caller can use the row's runtime type to pick the
        /// DbSet whose SQL it inspects. Any job name not matched by a case, such as
        /// TeamRoleCombination, falls through to default.
        /// </summary>
        private static object AddRow(Context context, string job)
        {
            switch (job)
            {
                case "ShiftActivation": // ShiftActivationRepository.StoreShiftActivation
                    // The area is attached rather than added, so only the activation is validated
                    // and the navigation supplies its foreign key.
                    return context.ShiftActivations.Add(new ShiftActivation
                    {
                        ActivatedAssignmentsBlob = new byte[] { 1 },
                        BlobKind = 1,
                        ActivatedByUserAccount = "admin",
                        ActivationDateTime = DateTime.UtcNow,
                        AssignmentArea = context.AssignmentAreas.Attach(new AssignmentArea { Id = 1 }),
                    });
                case "CurrentFunctionalPhoneUser": // ShiftActivationRepository.LogCurrentFunctionalPhoneAssignments
                    // The key ids are set as plain values here rather than through navigations, so
                    // validation sees only the scalar columns.
                    return context.CurrentFunctionalPhoneUsers.Add(new CurrentFunctionalPhoneUser
                    {
                        AssignmentAreaId = 1, UserId = 2, DeviceAddressId = 3, ModuleIp = "10.0.0.5", NumberAddress = "1234", Service = "Phone",
                    });
                case "Job": // JobScheduleRepository.AddJob and the seeder's keep-alive job
                    var keepAliveJob = new Job();
                    // Populate copies the data contract's cron expression, names and description
                    // into the entity, the same conversion the repository uses. Any required field
                    // the converter leaves empty therefore shows up as a validation error.
                    JobConverter.Populate(keepAliveJob, new JobDataContract("0/45 * * * * ? *", "KeepAliveJob", "ModuleKeepAlive", description: "Module keep alive job"));
                    return context.Jobs.Add(keepAliveJob);
                case "DataLink": // DataLinkRepository.AddLink<UserDataContract>
                    return context.DataLinks.Add(new DataLink
                    {
                        Application = context.Applications.Attach(new Application { ApplicationIdentifier = Guid.NewGuid() }),
                        ForeignId = "ext-1",
                        ForeignObjectType = "Person",
                        LinkKind = DataLinkKindEnum.DeleteAllowed,
                        User = context.Users.Attach(new User { Id = 2 }),
                    });
                default: // WorkShiftRepository.AddWorkShiftAssignmentTeamRoleCombination
                    // One attached WorkShift instance is shared by the combination and by its
                    // assignment, so the context tracks a single WorkShift with Id 4.
                    var workShift = context.WorkShifts.Attach(new WorkShift { Id = 4 });
                    return context.WorkShiftAssignmentTeamRoleCombinations.Add(new WorkShiftAssignmentTeamRoleCombination
                    {
                        WorkShift = workShift,
                        WorkShiftAssignment = context.WorkShiftAssignments.Attach(new WorkShiftAssignment { Id = 5, WorkShift = workShift }),
                        Team = context.Teams.Attach(new Team { Id = 6 }),
                        Role = context.AssignmentRoles.Attach(new AssignmentRole { Id = 7 }),
                    });
            }
        }

        [Theory]
        [InlineData("ShiftActivation")]
        [InlineData("CurrentFunctionalPhoneUser")]
        [InlineData("Job")]
        [InlineData("DataLink")]
        [InlineData("TeamRoleCombination")]
        public void RowAsTheRepositoryMakesItValidatesAndUsesTheMappedKeys(string job)
        {
            using (var context = ContextModelTests.CreateOfflineContext())
            {
                var row = AddRow(context, job);

                // Each error is projected to "Property: message", so a failing assertion lists the
                // offending properties and their messages.
                Assert.Empty(context.GetValidationErrors().SelectMany(result => result.ValidationErrors).Select(error => error.PropertyName + ": " + error.ErrorMessage));
                // context.Set(type).ToString() gives the SQL of a query over the whole table. The
                // pattern matches a qualified bracketed column whose name ends in 1, for example
                // .[WorkShift_Id1].
                Assert.DoesNotMatch(@"\.\[\w*1\]", context.Set(row.GetType()).ToString());
                if (row is WorkShiftAssignmentTeamRoleCombination combination)
                {
                    // The keys set through the navigations are the ones the converter and the
                    // duplicate checks read.
                    Assert.Equal(new int?[] { 4, 5, 6, 7 }, new int?[] { combination.WorkShift_Id, combination.WorkShiftAssignment_Id, combination.Team_Id, combination.Role_Id });
                }
            }
        }

        [Fact]
        public void DatabaseAccessErrorNamesTheDatabaseNotTheConnectionString()
        {
            ContextModelTests.CreateOfflineContext().Dispose();
            // Port 1 on localhost with Connect Timeout=1 is meant to make the connection fail
            // within about a second. The string carries a password so the test can check that it
            // is not echoed back.
            var repository = new SupervisionRepository("Data Source=localhost,1;Initial Catalog=UniteTenant;User ID=sa;Password=secret;Connect Timeout=1");

            var message = repository.CheckDatabaseAccess();

            // The message names only the Initial Catalog value.
            Assert.Contains("have problem connecting to: UniteTenant Error:", message);
            Assert.DoesNotContain("secret", message);
        }
    }
}
