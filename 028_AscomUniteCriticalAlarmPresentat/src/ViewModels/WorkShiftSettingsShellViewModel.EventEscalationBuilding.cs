/*
 * Rebuilds the per-event escalation models from the given assignment roles and stored event
 * levels. Roles become selectable items: a plain item, an "All" item for each Location role and,
 * under geographic-zone strategies, group rows and fixed rows. Then, for each organization event
 * in name order, it preselects the items that the stored level rows match. Stored levels 0, 1, 2
 * and -1 fill UI levels 1 to 4, and level 4 and the stored CatchNet procedure are worked out only
 * under zone strategies. Last, it refreshes the warning, the ownership flags and the edit and
 * clear commands.
 */
using System.Collections.Generic;
using System.Linq;

using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    public partial class WorkShiftSettingsShellViewModel : ValidationObject
    {
        /// <summary>
        /// Replaces the whole EventEscalations collection on each call, so it can be rerun whenever
        /// roles or levels are reloaded.
        /// </summary>
        private void BuildEventEscalations(List<AssignmentRoleUiModel> roles, List<EventLevelModel> eventLevels)
        {
            // Old models are disposed before Clear drops them, so they release what they hold.
            EventEscalations.ForEach(ee => ee.Dispose());
            EventEscalations.Clear();

            // With no organization events the collection stays empty, but the flags and commands
            // below are still refreshed.
            if (OrganizationEvents.Any())
            {
                var replyToRoles = roles.Where(r => r.AssignmentRole.AssignmentRoleType == AssignmentRoleTypeEnumModel.ReplyTo);
                var assignedToRoles = roles.Where(r => r.AssignmentRole.AssignmentRoleType == AssignmentRoleTypeEnumModel.Location);
                var rolesSelection = roles.Select(r => new RoleSelectionItem(r.AssignmentRole)).ToList();
                // A Location role named "ICU" also gets an "All ICU" item with ForAllAssigned set,
                // which the level matching below keeps apart from the plain "ICU" item.
                var assignedToRolesSelection = assignedToRoles.Select(r => new RoleSelectionItem(r.AssignmentRole, "All " + r.AssignmentRole.Name, forAllAssigned: true, kindAssigned: KindAssignedEnum.AllAssignedInOneRole)).ToList();
                var replyToAndAssignedToRoles = rolesSelection.Concat(assignedToRolesSelection).ToList();

                var escalationRoles = new List<RoleSelectionItem>();
                var levelOverrideOwnerRoles = new List<RoleSelectionItem>();
                var userOverrideRoles = new List<RoleSelectionItem>();
                // Shared base for the group and fixed rows that stand for no real role; only
                // AssignmentAreaId and SortOrder are set here.
                var templateRole = new AssignmentRoleModel { AssignmentAreaId = CurrentAssignmentAreaForUnit.Id, SortOrder = 0 };

                var previousShiftRoles = new List<RoleSelectionItem>();
                if (CurrentAssignmentAreaForUnit.WorkShiftStrategy.OneOf(WorkShiftStrategy.GeographicZonesAssignedToPeople, WorkShiftStrategy.GeographicZonesAssignedToRoles))
                {
                    if (CurrentAssignmentAreaForUnit.Zones.Count() > 0)
                    {
                        // Each Location role also appears as a "Zone" item of kind Zones, both as
                        // a child of the "Zone Assignees" group and as its own row.
                        var zoneRolesList = roles.Where(r => r.AssignmentRole.AssignmentRoleType == AssignmentRoleTypeEnumModel.Location).Select(r => new RoleSelectionItem(r.AssignmentRole, "Zone " + r.AssignmentRole.Name, false, KindAssignedEnum.Zones, true, true, 1, null)).ToList();
                        var zoneAssigneeRoles = new List<RoleSelectionItem> { new RoleSelectionItem(templateRole, "Zone Assignees", kindAssigned: KindAssignedEnum.Zones, children: zoneRolesList) };
                        previousShiftRoles = zoneAssigneeRoles;
                        // This also extends zoneAssigneeRoles, since both names refer to the same
                        // list, giving the group row first and then its zone children.
                        previousShiftRoles.AddRange(zoneRolesList);
                    }

                    // With zones, the order is "Zone Assignees", zone rows, plain roles, then
                    // "All" rows; without zones it is the same list as the non-zone branch.
                    previousShiftRoles = previousShiftRoles.Concat(rolesSelection).Concat(assignedToRolesSelection).ToList();

                    // "Previous Levels" is offered only to levels 2 and 3, not to level 1.
                    var previousShiftRole = new RoleSelectionItem(templateRole, "Previous Levels", kindAssigned: KindAssignedEnum.PreviousAssignees);
                    levelOverrideOwnerRoles.Add(previousShiftRole);
                    userOverrideRoles.Add(new RoleSelectionItem(templateRole, "All on shift", kindAssigned: KindAssignedEnum.MainProcedureUser));
                    userOverrideRoles.Add(new RoleSelectionItem(templateRole, "Selected number(s)", false, KindAssignedEnum.MainProcedureUser, true, false, 0, null));

                    // Roles that appear in any level of any event: levels 0 and above, plus level
                    // -1 entries that name a specific role or an "All Assignees" row. Only these
                    // roles are offered as escalation targets.
                    var allEventAssigneeRoleLevels = eventLevels.Where(level => level.AssignmentRoleId.HasValue && (level.Level >= 0 || (level.Level == -1 && level.KindAssigned.OneOf(KindAssignedEnum.SpecificRole, KindAssignedEnum.CatchnetRecipientAllEvents)))).Select(a => a.AssignmentRoleId).Distinct();

                    // Each Location role here gets the label "All " + its name; a null name still
                    // yields "All ".
                    escalationRoles.AddRange(replyToRoles.Where(role => allEventAssigneeRoleLevels.Any(c => c == role.AssignmentRole.Id)).Select(r => new RoleSelectionItem(r.AssignmentRole, r.AssignmentRole.Name ?? string.Empty, false, KindAssignedEnum.CatchnetRecipientAllEvents, true, true, 1, null)));
                    escalationRoles.AddRange(assignedToRoles.Where(role => allEventAssigneeRoleLevels.Any(c => c == role.AssignmentRole.Id)).Select(r => new RoleSelectionItem(r.AssignmentRole, "All " + r.AssignmentRole.Name, false, KindAssignedEnum.CatchnetRecipientAllEvents, true, true, 1, null)));
                }
                else
                {
                    previousShiftRoles = rolesSelection.Concat(assignedToRolesSelection).ToList();
                }

                // Under zone strategies this list is "Previous Levels" followed by
                // previousShiftRoles; otherwise it equals previousShiftRoles.
                levelOverrideOwnerRoles.AddRange(previousShiftRoles);

                // Level rows without a role id record choices of group or fixed rows, which have
                // no real role to hang on.
                var previousEventLevels = eventLevels.Where(level => !level.AssignmentRoleId.HasValue);

                foreach (var eventModel in OrganizationEvents.OrderBy(@event => @event.Name))
                {
                    // An item is ticked for UI level 1 when its role has a stored Level 0 row for
                    // this event with equal ForAllAssigned and KindAssigned. An item whose role Id
                    // is 0 is matched instead by KindAssigned against this event's role-less rows.
                    // Items with IsCheckBoxVisible false are never ticked.
                    var selectedEscalationRoles = previousShiftRoles.Where(item => item.IsCheckBoxVisible &&
                                                                                  (item.Role.EventLevels.Any(el => el.Event.Id == eventModel.Id && el.Level == 0 && el.ForAllAssigned == item.ForAllAssigned && el.KindAssigned == item.KindAssigned)
                                                                                  || (item.Role.Id == 0 && item.KindAssigned.In(previousEventLevels.Where(level => level.Event.Id == eventModel.Id && level.Level == 0).Select(x => x.KindAssigned)))))
                        .ToArray();

                    // Same test against stored Level 1, giving the UI level 2 selection.
                    var selectedLevelOverrideOwnerRoles = levelOverrideOwnerRoles.Where(item => item.IsCheckBoxVisible
                                                                                                 && (item.Role.EventLevels.Any(el => el.Event.Id == eventModel.Id && el.Level == 1 && el.ForAllAssigned == item.ForAllAssigned && el.KindAssigned == item.KindAssigned)
                                                                                                 || (item.Role.Id == 0 && item.KindAssigned.In(previousEventLevels.Where(level => level.Event.Id == eventModel.Id && level.Level == 1).Select(x => x.KindAssigned)))))
                                                                                     .ToArray();

                    // Same test against stored Level 2, also drawn from levelOverrideOwnerRoles,
                    // giving the UI level 3 selection.
                    var selectedUserOverrideRoles = levelOverrideOwnerRoles.Where(item => item.IsCheckBoxVisible
                                                                                         && (item.Role.EventLevels.Any(el => el.Event.Id == eventModel.Id && el.Level == 2 && el.ForAllAssigned == item.ForAllAssigned && el.KindAssigned == item.KindAssigned)
                                                                                         || (item.Role.Id == 0 && item.KindAssigned.In(previousEventLevels.Where(level => level.Event.Id == eventModel.Id && level.Level == 2).Select(x => x.KindAssigned)))))
                                                                                     .ToArray();

                    var selectedAutomatedResponseRoles = new List<RoleSelectionItem>();

                    // Outside zone strategies userOverrideRoles stays empty, so level 4 gets no
                    // choices and no selection there.
                    var availableEscalationRoles = new List<RoleSelectionItem>(userOverrideRoles);

                    // Fallback procedure used when none is stored; outside zone strategies it is
                    // always the one assigned, with UsesAllOnShift true.
                    var templateEventRole = new CatchNetProcedureModel
                    {
                        Id = -1,
                        Event = eventModel,
                        Organization = OrganizationConverter.Convert(SelectedOrganization),
                        UsesAllOnShift = true
                    };

                    if (CurrentAssignmentAreaForUnit.WorkShiftStrategy.OneOf(WorkShiftStrategy.GeographicZonesAssignedToPeople, WorkShiftStrategy.GeographicZonesAssignedToRoles))
                    {
                        templateEventRole.UsesAllOnShift = false;
                        // A copy is taken so this event's "All Assignees" children are a list of
                        // their own, not the shared escalationRoles.
                        var allAssigneeRoles = new List<RoleSelectionItem>(escalationRoles);
                        availableEscalationRoles.Add(new RoleSelectionItem(templateRole, "All Assignees", kindAssigned: KindAssignedEnum.CatchnetRecipientAllEvents, children: allAssigneeRoles));
                        availableEscalationRoles.AddRange(allAssigneeRoles);

                        var thisEventAssigneeRoles = new List<RoleSelectionItem>();
                        // Every role on this event's levels 1 to 3 becomes the per-event assignee
                        // group, as the levels' handler builds it while editing, so that the saved
                        // choices in that group come back.
                        var allRoles = selectedEscalationRoles.Concat(selectedLevelOverrideOwnerRoles).Concat(selectedUserOverrideRoles);

                        // Builds the "<event> Assignees" group from the reply-to and Location
                        // roles whose id matches an item already ticked on levels 1 to 3, with
                        // kind CatchnetRecipient.
                        thisEventAssigneeRoles.AddRange(replyToRoles.Where(role => allRoles.Any(c => c.Id == role.AssignmentRole.Id)).Select(r => new RoleSelectionItem(r.AssignmentRole, r.AssignmentRole.Name ?? string.Empty, false, KindAssignedEnum.CatchnetRecipient, true, true, 1, null)));
                        thisEventAssigneeRoles.AddRange(assignedToRoles.Where(role => allRoles.Any(c => c.Id == role.AssignmentRole.Id)).Select(r => new RoleSelectionItem(r.AssignmentRole, "All " + r.AssignmentRole.Name, false, KindAssignedEnum.CatchnetRecipient, true, true, 1, null)));

                        var eventAssigneeRoles = new List<RoleSelectionItem> { new RoleSelectionItem(templateRole, eventModel.Name + " Assignees", kindAssigned: KindAssignedEnum.CatchnetRecipient, children: thisEventAssigneeRoles) };
                        eventAssigneeRoles.AddRange(thisEventAssigneeRoles);

                        // Level 4 choices end up in this order: the two fixed rows, the "All
                        // Assignees" group and its children, this event's group and its children,
                        // then every plain and "All" role item.
                        availableEscalationRoles = availableEscalationRoles.Concat(eventAssigneeRoles).Concat(replyToAndAssignedToRoles).ToList();

                        // A stored procedure for this event and the selected organization replaces
                        // the fallback, so Id -1 with UsesAllOnShift false applies only when none
                        // is stored.
                        templateEventRole = catchNetProcedures.FirstOrDefault(catchnet => catchnet.Event.Id == eventModel.Id && catchnet.Organization.Id == SelectedOrganization.Id) ?? templateEventRole;
                        // Same matching rule as above, against stored Level -1, giving the UI
                        // level 4 selection.
                        selectedAutomatedResponseRoles = availableEscalationRoles.Where(item => item.IsCheckBoxVisible && (
                                                                                                        item.Role.EventLevels.Any(el => el.Event.Id == eventModel.Id && el.Level == -1 && el.ForAllAssigned == item.ForAllAssigned && el.KindAssigned == item.KindAssigned)
                                                                                                    || (item.Role.Id == 0 && item.KindAssigned.In(previousEventLevels.Where(level => level.Event.Id == eventModel.Id && level.Level == -1).Select(x => x.KindAssigned)))))
                                                                                                .ToList();

                        // Stored device addresses mean specific numbers were chosen, so the
                        // "Selected number(s)" row is ticked.
                        if (templateEventRole != null && templateEventRole.DeviceAddresses.Count() > 0)
                        {
                            selectedAutomatedResponseRoles.AddRange(availableEscalationRoles.Where(item => item.Name == "Selected number(s)").ToList());
                        }

                        // "All on shift" is ticked when the procedure uses all on shift, or as a
                        // default when it has no addresses and nothing else is ticked. For
                        // example, a stored procedure with UsesAllOnShift false, no addresses and
                        // no Level -1 rows still gets "All on shift".
                        if (templateEventRole == null || (templateEventRole != null && (templateEventRole.UsesAllOnShift || (!templateEventRole.DeviceAddresses.Any() && selectedAutomatedResponseRoles.Count() == 0))))
                        {
                            selectedAutomatedResponseRoles.AddRange(availableEscalationRoles.Where(item => item.Name == "All on shift").ToList());
                        }
                    }

                    // The constructor receives only the level 2–3 and level 4 choice arrays; the
                    // selections are pushed afterwards by UI level number, from 1 to 4.
                    var escalationModel = new EventEscalationUiModel(this, eventModel, levelOverrideOwnerRoles.ToArray(), availableEscalationRoles.ToArray());

                    escalationModel.SetSelectedRoles(1, selectedEscalationRoles);
                    escalationModel.SetSelectedRoles(2, selectedLevelOverrideOwnerRoles);
                    escalationModel.SetSelectedRoles(3, selectedUserOverrideRoles);
                    escalationModel.SetSelectedRoles(4, selectedAutomatedResponseRoles.ToArray());
                    escalationModel.CatchNetProcedure = templateEventRole;

                    EventEscalations.Add(escalationModel);
                }
            }

            // The catchnet warning is refreshed only under zone strategies, the only case where
            // procedures were looked up above.
            if (CurrentAssignmentAreaForUnit.WorkShiftStrategy.OneOf(WorkShiftStrategy.GeographicZonesAssignedToPeople, WorkShiftStrategy.GeographicZonesAssignedToRoles))
            {
                UpdateCatchnetWarningMessageOnSave();
            }

            // On an empty collection both flags come out false.
            ExternalEscalationsExist = EventEscalations.Any(ee => ee.IsOwnedByExternalApplication);
            editableEscalationsExist = EventEscalations.Any(ee => !ee.IsOwnedByExternalApplication);

            // Notifies listeners after the flags above change, so bound controls re-check whether
            // these commands can run.
            EditEventEscalationsCommand.RaiseCanExecuteChanged();
            ClearAllEscalationsCommand.RaiseCanExecuteChanged();
        }
    }
}
