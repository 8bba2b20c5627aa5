/*
 * Builds escalation rows by creating the shell view model without its constructor and filling,
 * through reflection, the backing fields that the private BuildEventEscalations reads. It then
 * invokes that method and returns the EventEscalations collection the method fills. Each test
 * changes role selections on those rows and checks the catchnet lists. A role picked at level 1
 * should appear under the "All Assignees" and "Fire Assignees" headers. Whatever is selected at
 * level 4 should stay one of the row's own RolesForCatchnet items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Commands;
using Xunit;

namespace Part028.Tests
{
    // Work shift settings, Escalations tab, on a role-V2 unit with a location and a general role
    // and the events Fire and Help, as the builder makes the rows.
    public class EscalationTests
    {
        /// <summary>
        /// The field is looked up on WorkShiftSettingsShellViewModel itself. A misspelled name
        /// makes GetField return null, and SetValue then throws a NullReferenceException.
        /// </summary>
        private static void Set(object target, string field, object value) =>
            typeof(WorkShiftSettingsShellViewModel).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        private static ObservableCollection<EventEscalationUiModel> BuildRows()
        {
            // GetUninitializedObject skips the constructor, so any field not set below stays null.
            var viewModel = (WorkShiftSettingsShellViewModel)FormatterServices.GetUninitializedObject(typeof(WorkShiftSettingsShellViewModel));
            var nurse = new AssignmentRoleModel { Id = 7, Name = "Nurse", AssignmentRoleType = AssignmentRoleTypeEnumModel.Location };
            var doctor = new AssignmentRoleModel { Id = 9, Name = "Doctor", AssignmentRoleType = AssignmentRoleTypeEnumModel.General };
            // Nurse (Id 7) is a location role and Doctor (Id 9) a general role; the tests pick
            // roles by these ids.
            var roles = new ObservableCollection<AssignmentRoleUiModel> { new AssignmentRoleUiModel(viewModel, nurse) };
            Set(viewModel, "<AssignmentRolesByLocation>k__BackingField", roles);
            Set(viewModel, "<GeneralRoles>k__BackingField", new ObservableCollection<AssignmentRoleUiModel> { new AssignmentRoleUiModel(viewModel, doctor) });
            // The unit and on-call lists are set to empty collections rather than left null.
            foreach (var list in new[] { "AssignmentRolesByUnit", "OnCallRoles" })
                Set(viewModel, "<" + list + ">k__BackingField", new ObservableCollection<AssignmentRoleUiModel>());
            Set(viewModel, "<EventEscalations>k__BackingField", new ObservableCollection<EventEscalationUiModel>());
            // Select((name, id)) gives Fire Id 0 and Help Id 1. The tests take First() as Fire and
            // Last() as Help, which relies on the rows keeping this order.
            Set(viewModel, "<OrganizationEvents>k__BackingField", new ObservableCollection<EventLiteModel>(new[] { "Fire", "Help" }.Select((name, id) => new EventLiteModel { Id = id, Name = name, AssignableLevels = 3, Kind = new EventKindModel() })));
            Set(viewModel, "<EditEventEscalationsCommand>k__BackingField", new DelegateCommand(() => { }));
            Set(viewModel, "<ClearAllEscalationsCommand>k__BackingField", new DelegateCommand(() => { }));
            Set(viewModel, "<CurrentAssignmentAreaForUnit>k__BackingField", new AssignmentAreaModel { WorkShiftStrategy = WorkShiftStrategy.GeographicZonesAssignedToPeople, Zones = new List<ZoneModel>() });
            Set(viewModel, "selectedOrganization", new OrganizationUiModel());
            Set(viewModel, "catchNetProcedures", new List<CatchNetProcedureModel>());
            // Passes every role from viewModel.AssignmentRoles and an empty list of event levels.
            typeof(WorkShiftSettingsShellViewModel).GetMethod("BuildEventEscalations", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(viewModel, new object[] { viewModel.AssignmentRoles.ToList(), new List<EventLevelModel>() });
            return viewModel.EventEscalations;
        }

        [Fact]
        public void ARolePickedAtLevelOneGetsItsCatchnetRowUnderBothAssigneeHeaders()
        {
            // Fire is the first row, built from event Id 0.
            var fire = BuildRows().First();

            // The role must be one of the row's own Roles items, found here by Id 7.
            fire.SelectedRolesLevel1.Add(fire.Roles.First(item => item.Id == 7));

            Assert.Contains(fire.RolesForCatchnet.Single(item => item.Name == "All Assignees").Children, item => item.Id == 7);
            Assert.Contains(fire.RolesForCatchnet.Single(item => item.Name == "Fire Assignees").Children, item => item.Id == 7);
        }

        [Fact]
        public void AGeneralRolePickedUnderTickedAssigneeHeadersSelectsNoItemTheBoxLacks()
        {
            var rows = BuildRows();
            var fire = rows.First();
            // ToList takes a snapshot of the two headers before any of them is added to the
            // level-4 selection.
            foreach (var header in fire.RolesForCatchnet.Where(item => item.Name == "All Assignees" || item.Name == "Fire Assignees").ToList())
                fire.SelectedRolesLevel4.Add(header);

            // Picking the general role Doctor at level 1 after the headers are ticked; the check
            // then runs over every row, not only Fire.
            fire.SelectedRolesLevel1.Add(fire.Roles.First(item => item.Id == 9));

            // The selection box throws for a selected value that is not one of its own items.
            Assert.All(rows, row => Assert.All(row.SelectedRolesLevel4, item => Assert.Contains(item, row.RolesForCatchnet)));
        }

        [Fact]
        public void CopyingAChainSelectsTheTargetRowsOwnCatchnetItems()
        {
            var rows = BuildRows();
            var fire = rows.First();
            var help = rows.Last();
            fire.SelectedRolesLevel4.Add(fire.RolesForCatchnet.Single(item => item.Name == "All Assignees"));

            // Help's copy command takes the Fire row as its parameter. The header ticked in Fire
            // must arrive as Help's own "All Assignees" item, checked by membership in Help's
            // list.
            help.CopyFromCommand.Execute(fire);

            // The selection box throws for a selected value that is not one of its own items.
            Assert.Contains(help.RolesForCatchnet.Single(item => item.Name == "All Assignees"), help.SelectedRolesLevel4);
            Assert.All(help.SelectedRolesLevel4, item => Assert.Contains(item, help.RolesForCatchnet));
        }
    }
}
