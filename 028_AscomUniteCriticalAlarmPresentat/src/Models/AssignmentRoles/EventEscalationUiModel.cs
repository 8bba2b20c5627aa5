/*
 * Holds the escalation setup for one event on the work-shift settings screen: the roles offered
 * and chosen on three escalation levels, plus a fourth catch net list. Selection changes on levels
 * 1 to 3 rebuild catch net rows, both in this event and in every event the parent holds. Changes
 * on level 4 only refresh the parent's warning and the bindings. The parent's AssignmentRoles,
 * EventEscalations and IsWebAssign are read as shared state. GetEventLevelsForRole and
 * GetCatchnetLevelsForRole turn the choices into EventLevelModel records, and Dispose detaches the
 * handlers that the constructor attaches.
 */
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.AssignmentRoles
{
    /// <summary>
    /// Bindable model for one event row; the parent is kept so its role list and sibling events can
    /// be reached.
    /// </summary>
    public class EventEscalationUiModel : NotificationModel, IDisposable
    {
        /// <summary>
        /// Set once in the constructor from the event kind, and afterwards only ever raised from
        /// false to true by the property setter.
        /// </summary>
        private bool isOwnedByExternalApplication;
        /// <summary>
        /// Starts true, so IsEnabled is false until a caller sets IsReadonly to false.
        /// </summary>
        private bool isReadonly = true;

        public EventEscalationUiModel(WorkShiftSettingsShellViewModel parent, EventLiteModel @event, RoleSelectionItem[] rolesItems, params RoleSelectionItem[] catchnetRoleItems)
        {
            Parent = parent;

            Event = @event;

            // The owner application should also be the one to setup the events so if it has an owner 
            // it is readonly
            isOwnedByExternalApplication = Event.Kind.IconRef != Guid.Empty;

            Roles = new ObservableCollection<RoleSelectionItem>();
            RolesWithPreviousLevel = new ObservableCollection<RoleSelectionItem>();
            RolesForCatchnet = new ObservableCollection<RoleSelectionItem>();
            SelectedRolesLevel1 = new ObservableCollection<RoleSelectionItem>();
            SelectedRolesLevel2 = new ObservableCollection<RoleSelectionItem>();
            SelectedRolesLevel3 = new ObservableCollection<RoleSelectionItem>();
            SelectedRolesLevel4 = new ObservableCollection<RoleSelectionItem>();

            // Roles leaves out items of kind PreviousLevel, while RolesWithPreviousLevel keeps
            // every item. RemoveRoleSelectionItem pairs Roles with level 1 and
            // RolesWithPreviousLevel with levels 2 and 3.
            Roles.AddRange(rolesItems.Where(item => item.KindAssigned != KindAssignedEnum.PreviousLevel));
            RolesWithPreviousLevel.AddRange(rolesItems);
            RolesForCatchnet.AddRange(catchnetRoleItems);

            // Levels 1 to 3 share a handler that maintains catch net rows; level 4 gets a lighter
            // handler. Dispose must detach exactly these four subscriptions.
            SelectedRolesLevel1.CollectionChanged += SelectedRolesLevel_CollectionChanged;
            SelectedRolesLevel2.CollectionChanged += SelectedRolesLevel_CollectionChanged;
            SelectedRolesLevel3.CollectionChanged += SelectedRolesLevel_CollectionChanged;
            SelectedRolesLevel4.CollectionChanged += SelectedCatchnet_CollectionChanged;

            // The command parameter is the event row whose choices are copied into this one.
            CopyFromCommand = new DelegateCommand<EventEscalationUiModel>(OnCopyFrom);
        }

        public WorkShiftSettingsShellViewModel Parent { get; }

        public EventLiteModel Event { get; }

        public ObservableCollection<RoleSelectionItem> Roles { get; }
        public ObservableCollection<RoleSelectionItem> RolesWithPreviousLevel { get; }
        public ObservableCollection<RoleSelectionItem> RolesForCatchnet { get; }
        public ObservableCollection<RoleSelectionItem> SelectedRolesLevel1 { get; }
        public ObservableCollection<RoleSelectionItem> SelectedRolesLevel2 { get; }
        public ObservableCollection<RoleSelectionItem> SelectedRolesLevel3 { get; }
        public ObservableCollection<RoleSelectionItem> SelectedRolesLevel4 { get; }

        public CatchNetProcedureModel CatchNetProcedure { get; set; }

        public DelegateCommand<EventEscalationUiModel> CopyFromCommand { get; }

        /// <summary>
        /// Returns "--" when the event has fewer than one assignable level, an empty string when
        /// the level exists but nothing is chosen, and otherwise a text built from each chosen
        /// item's Name.
        /// </summary>
        public string SelectedTextLevel1
        {
            get
            {
                if (HasLevel1)
                {
                    if (SelectedRolesLevel1.Any())
                    {
                        return SelectedRolesLevel1.ToString(itemSeparator => itemSeparator.Name);
                    }
                    return string.Empty;
                }

                return "--";
            }
        }

        /// <summary>
        /// Same rule as level 1, gated on HasLevel2.
        /// </summary>
        public string SelectedTextLevel2
        {
            get
            {
                if (HasLevel2)
                {
                    if (SelectedRolesLevel2.Any())
                    {
                        return SelectedRolesLevel2.ToString(itemSeparator => itemSeparator.Name);
                    }
                    return string.Empty;
                }

                return "--";
            }
        }

        /// <summary>
        /// Same rule as level 1, gated on HasLevel3.
        /// </summary>
        public string SelectedTextLevel3
        {
            get
            {
                if (HasLevel3)
                {
                    if (SelectedRolesLevel3.Any())
                    {
                        return SelectedRolesLevel3.ToString(itemSeparator => itemSeparator.Name);
                    }
                    return string.Empty;
                }

                return "--";
            }
        }

        /// <summary>
        /// Level 4 is gated on the parent's IsWebAssign flag rather than on AssignableLevels, and
        /// shows an empty string in place of "--".
        /// </summary>
        public string SelectedTextLevel4
        {
            get
            {
                if (Parent.IsWebAssign)
                {
                    if (SelectedRolesLevel4.Any())
                    {
                        return SelectedRolesLevel4.ToString(itemSeparator => itemSeparator.Name);
                    }
                    return string.Empty;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Example: with AssignableLevels = 2, HasLevel1 and HasLevel2 are true and HasLevel3 is
        /// false. Level 3 then shows "--" and its tooltip says the event has only 2 assignable
        /// levels.
        /// </summary>
        public bool HasLevel1 => Event.AssignableLevels >= 1;
        public bool HasLevel2 => Event.AssignableLevels >= 2;
        public bool HasLevel3 => Event.AssignableLevels >= 3;

        /// <summary>
        /// The "has only" text is built from the event name and its AssignableLevels, and is shown
        /// only when the level is missing.
        /// </summary>
        public string TooltipTextLevel1
        {
            get
            {
                if (!HasLevel1)
                {
                    return "{0} has only {1} assignable levels".Args(Event.Name, Event.AssignableLevels);
                }

                return "Select roles to include for this escalation level 1";
            }
        }

        public string TooltipTextLevel2
        {
            get
            {
                if (!HasLevel2)
                {
                    return "{0} has only {1} assignable levels".Args(Event.Name, Event.AssignableLevels);
                }

                return "Select roles to include for this escalation level 2";
            }
        }

        public string TooltipTextLevel3
        {
            get
            {
                if (!HasLevel3)
                {
                    return "{0} has only {1} assignable levels".Args(Event.Name, Event.AssignableLevels);
                }

                return "Select roles to include for this escalation level 3";
            }
        }

        /// <summary>
        /// The setter always notifies, even when the value does not change.
        /// </summary>
        public bool IsReadonly
        {
            get => isReadonly;
            set
            {
                isReadonly = value;
                OnPropertyChanged(() => IsReadonly);
            }
        }

        /// <summary>
        /// An event owned by an external application stays disabled whatever IsReadonly holds.
        /// </summary>
        public bool IsEnabled => !isReadonly && !isOwnedByExternalApplication;

        /// <summary>
        /// Acts as a one-way latch: once true, later assignments are ignored, so the row cannot
        /// become editable again this way.
        /// </summary>
        public bool IsOwnedByExternalApplication
        {
            get => isOwnedByExternalApplication;
            set
            {
                if (!isOwnedByExternalApplication)
                {
                    isOwnedByExternalApplication = value;
                    OnPropertyChanged(() => IsOwnedByExternalApplication);
                }
            }
        }

        /// <summary>
        /// Appends to the chosen level and does not clear it first. Adding to levels 1 to 3 runs
        /// the catch net handler, and adding to level 4 refreshes the warning, when web assign is
        /// on.
        /// </summary>
        public void SetSelectedRoles(int level, params RoleSelectionItem[] selectedRoles)
        {
            // Any level outside 1 to 4, for example 0 or 5, throws before anything is added.
            if (level < 1 || level > 4)
            {
                throw new ArgumentOutOfRangeException(nameof(level), "Can only set selected role item on level 1, 2, 3 or 4!");
            }

            switch (level)
            {
                case 1:
                    SelectedRolesLevel1.AddRange(selectedRoles);
                    break;
                case 2:
                    SelectedRolesLevel2.AddRange(selectedRoles);
                    break;
                case 3:
                    SelectedRolesLevel3.AddRange(selectedRoles);
                    break;
                case 4:
                    SelectedRolesLevel4.AddRange(selectedRoles);
                    break;
            }
        }

        /// <summary>
        /// Adds the "All on shift" automated response (level 4) when the event offers it and it is
        /// not chosen yet.
        /// </summary>
        public void SelectAllOnShift()
        {
            // The match is on the exact Name text; if no item has that name, nothing is added.
            var allOnShift = RolesForCatchnet.FirstOrDefault(item => item.Name == "All on shift");
            if (allOnShift != null && !SelectedRolesLevel4.Contains(allOnShift))
            {
                SelectedRolesLevel4.Add(allOnShift);
            }
        }

        /// <summary>
        /// The new item joins both level 1 to 3 source lists but not RolesForCatchnet, so it gets a
        /// catch net row only when it is later selected.
        /// </summary>
        public void AddRoleSelectionItem(RoleSelectionItem item)
        {
            Roles.Add(item);
            RolesWithPreviousLevel.Add(item);
        }

        /// <summary>
        /// Each list is searched by Id. If both lists hold the same item instance, as the
        /// constructor's lists do, UpdateFromRole runs on it twice and bindings are refreshed
        /// twice. An unknown Id changes nothing.
        /// </summary>
        public void UpdateRoleSelectionItem(AssignmentRoleModel roleModel)
        {
            var role = Roles.FirstOrDefault(r => r.Id == roleModel.Id);
            if (role != null)
            {
                role.UpdateFromRole(roleModel);
                RaiseAllPropertiesChanged();
            }

            var roleWithPreviousLevel = RolesWithPreviousLevel.FirstOrDefault(r => r.Id == roleModel.Id);
            if (roleWithPreviousLevel != null)
            {
                roleWithPreviousLevel.UpdateFromRole(roleModel);
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Removes the role from every source list and from the selections fed by that list.
        /// Removing from levels 1 to 3 runs the catch net handler, which can prune that role's
        /// catch net rows. Bindings are refreshed even when the Id is not found.
        /// </summary>
        public void RemoveRoleSelectionItem(int roleId)
        {
            var roleitem = Roles.FirstOrDefault(ri => ri.Id == roleId);
            if (roleitem != null)
            {
                Roles.Remove(roleitem);
                SelectedRolesLevel1.RemoveWhere(item => item.Id == roleitem.Id);
            }

            var roleitemWithPreviousLevel = RolesWithPreviousLevel.FirstOrDefault(ri => ri.Id == roleId);
            if (roleitemWithPreviousLevel != null)
            {
                RolesWithPreviousLevel.Remove(roleitemWithPreviousLevel);
                SelectedRolesLevel2.RemoveWhere(item => item.Id == roleitemWithPreviousLevel.Id);
                SelectedRolesLevel3.RemoveWhere(item => item.Id == roleitemWithPreviousLevel.Id);
            }

            var roleitemWithCatchnet = RolesForCatchnet.FirstOrDefault(ri => ri.Id == roleId);
            if (roleitemWithCatchnet != null)
            {
                RolesForCatchnet.Remove(roleitemWithCatchnet);
                SelectedRolesLevel4.RemoveWhere(item => item.Id == roleitemWithCatchnet.Id);
            }

            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Events owned by an external application keep their selections. Clear raises a Reset
        /// change with no new or old items, so the handler skips the add and remove branches. In
        /// web-assign mode it still refreshes the warning and the bindings.
        /// </summary>
        public void ClearAll()
        {
            if (isOwnedByExternalApplication)
            {
                return;
            }

            SelectedRolesLevel1.Clear();
            SelectedRolesLevel2.Clear();
            SelectedRolesLevel3.Clear();
            SelectedRolesLevel4.Clear();
        }

        /// <summary>
        /// Level numbers here run from zero: levels 1 to 3 become Level 0, 1 and 2, and the catch
        /// net level becomes -1. Catch net items of kind SenderCatchnet are left out. Example: role
        /// 7 chosen on level 1 and on level 4 yields two records, one with Level 0 and one with
        /// Level -1.
        /// </summary>
        public List<EventLevelModel> GetEventLevelsForRole(int assignmentRoleId)
        {
            var resultItems = new List<EventLevelModel>();

            var eventLevel1 = SelectedRolesLevel1.Where(item => item.Id == assignmentRoleId).ToList();
            var eventLevel2 = SelectedRolesLevel2.Where(item => item.Id == assignmentRoleId).ToList();
            var eventLevel3 = SelectedRolesLevel3.Where(item => item.Id == assignmentRoleId).ToList();
            var eventLevel4 = SelectedRolesLevel4.Where(item => item.Id == assignmentRoleId && item.KindAssigned != KindAssignedEnum.SenderCatchnet).ToList();

            resultItems.AddRange(ConvertToEventLevels(eventLevel1, 0));
            resultItems.AddRange(ConvertToEventLevels(eventLevel2, 1));
            resultItems.AddRange(ConvertToEventLevels(eventLevel3, 2));
            resultItems.AddRange(ConvertToEventLevels(eventLevel4, -1));

            return resultItems;
        }

        /// <summary>
        /// Returns only the catch net part of GetEventLevelsForRole, using the same SenderCatchnet
        /// filter and Level -1.
        /// </summary>
        public List<EventLevelModel> GetCatchnetLevelsForRole(int assignmentRoleId)
        {
            var resultItems = new List<EventLevelModel>();

            var eventLevel4 = SelectedRolesLevel4.Where(item => item.Id == assignmentRoleId && item.KindAssigned != KindAssignedEnum.SenderCatchnet).ToList();

            resultItems.AddRange(ConvertToEventLevels(eventLevel4, -1));

            return resultItems;
        }

        /// <summary>
        /// An empty property name tells WPF bindings that every property may have changed, so all
        /// the computed texts and flags are read again.
        /// </summary>
        public void RaiseAllPropertiesChanged()
        {
            OnPropertyChanged(string.Empty);
        }

        public void Dispose()
        {
            SelectedRolesLevel1.CollectionChanged -= SelectedRolesLevel_CollectionChanged;
            SelectedRolesLevel2.CollectionChanged -= SelectedRolesLevel_CollectionChanged;
            SelectedRolesLevel3.CollectionChanged -= SelectedRolesLevel_CollectionChanged;
            SelectedRolesLevel4.CollectionChanged -= SelectedCatchnet_CollectionChanged;
        }

        /// <summary>
        /// Runs only in web-assign mode. When a role is added to levels 1 to 3, it makes sure that
        /// role has catch net rows. When a role is removed, it drops those rows once no level still
        /// uses the role. Only the first item of each change is looked at.
        /// </summary>
        private void SelectedRolesLevel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Parent.IsWebAssign)
            {
                // These are deferred queries, so each use below reads the parent's AssignmentRoles
                // at that moment.
                var unitRoles = Parent.AssignmentRoles.Where(r => r.AssignmentRole.AssignmentRoleType == AssignmentRoleTypeEnumModel.Unit);
                var locationRoles = Parent.AssignmentRoles.Where(r => r.AssignmentRole.AssignmentRoleType == AssignmentRoleTypeEnumModel.Location);
                if (e.NewItems != null)
                {
                    var addedRole = e.NewItems[0] as RoleSelectionItem;

                    // Rows with Role.Id 0 act as headers, so only real roles (Id above 0) get
                    // catch net rows.
                    if (e.Action == NotifyCollectionChangedAction.Add && addedRole.Role.Id > 0)
                    {
                        if (!RolesForCatchnet.Any(role => role.Role.Id == addedRole.Role.Id && role.KindAssigned == KindAssignedEnum.CatchnetRecipient))
                        {
                            // The header row for this event's recipients; Single throws unless
                            // RolesForCatchnet holds exactly one such header.
                            var indexPair = RolesForCatchnet.Select((value, index) => new { value, index }).Single(role => role.value.Role.Id == 0 && role.value.KindAssigned == KindAssignedEnum.CatchnetRecipient);

                            var addedRoleSelectionItem = new RoleSelectionItem();

                            if (unitRoles.Any(role => addedRole.Role.Id == role.AssignmentRole.Id))
                            {
                                if (!RolesForCatchnet.Any(role => role.Role.Id == addedRole.Role.Id && role.KindAssigned == KindAssignedEnum.CatchnetRecipient))
                                {
                                    // A unit role keeps its plain name, while any other role gets
                                    // the prefix "All", then the event name, then the role name.
                                    addedRoleSelectionItem = new RoleSelectionItem(addedRole.Role, addedRole.Role.Name ?? "", false, KindAssignedEnum.CatchnetRecipient);
                                }
                            }
                            else
                            {
                                addedRoleSelectionItem = new RoleSelectionItem(addedRole.Role, "All " + Event.Name + " " + addedRole.Role.Name, false, KindAssignedEnum.CatchnetRecipient);
                            }

                            if (addedRoleSelectionItem.Name != null)
                            {
                                // The rebuilt list holds every existing non-header recipient row
                                // plus the new one; all of them are then removed and inserted
                                // again in order.
                                var existingRoles = RolesForCatchnet.ToList().Where(role => role.KindAssigned == KindAssignedEnum.CatchnetRecipient && role.Role.Id != 0).ToList();
                                existingRoles.Add(addedRoleSelectionItem);

                                if (!indexPair.value.Children.Any(role => role.Role.Id == addedRoleSelectionItem.Id))
                                {
                                    indexPair.value.Children.Add(addedRoleSelectionItem);
                                }

                                RolesForCatchnet.RemoveWhere(role => role.KindAssigned == KindAssignedEnum.CatchnetRecipient && role.Role.Id != 0);

                                var sortedItemsWithChildren = existingRoles.ToList().OrderByDescending(a => a.Role.SortOrder).ToList();

                                // Each row is inserted at header index + 1 in descending
                                // SortOrder, so the order ends up ascending under the header.
                                // Example: location rows with SortOrder 5 and 2 are inserted as 5
                                // and then 2, leaving header, 2, 5. Unit rows are inserted after
                                // location rows, so they sit above them. A row whose role is
                                // neither unit nor location is not inserted again.
                                sortedItemsWithChildren.Where(all => locationRoles.Any(role => all.Role.Id == role.AssignmentRole.Id)).Select(r => r).ForEach(child => RolesForCatchnet.Insert(indexPair.index + 1, child));
                                sortedItemsWithChildren.Where(all => unitRoles.Any(role => all.Role.Id == role.AssignmentRole.Id)).Select(r => r).ForEach(child => RolesForCatchnet.Insert(indexPair.index + 1, child));

                                // If the header is already selected as a safety net, the new child
                                // is selected too, so that choosing the header still means
                                // choosing all of its children; a dropped row is not selected.
                                if (SelectedRolesLevel4.Contains(indexPair.value) && RolesForCatchnet.Contains(addedRoleSelectionItem))
                                {
                                    SelectedRolesLevel4.Add(addedRoleSelectionItem);
                                }
                            }
                        }

                        // Runs for every event in the parent, whether or not this event already
                        // had a recipient row. This keeps a matching "all events" row for the role
                        // in each event.
                        Parent.EventEscalations.ForEach(eve =>
                        {
                            if (!eve.RolesForCatchnet.Any(role => role.Role.Id == addedRole.Role.Id && role.KindAssigned == KindAssignedEnum.CatchnetRecipientAllEvents))
                            {
                                // Each event needs exactly one header of kind
                                // CatchnetRecipientAllEvents, or Single throws.
                                var eventIndexPair = eve.RolesForCatchnet.Select((value, index) => new { value, index }).Single(role => role.value.Role.Id == 0 && role.value.KindAssigned == KindAssignedEnum.CatchnetRecipientAllEvents);

                                var eventRoleSelectionItem = new RoleSelectionItem();

                                if (unitRoles.Any(role => addedRole.Role.Id == role.AssignmentRole.Id))
                                {
                                    if (!eve.RolesForCatchnet.Any(role => role.Role.Id == addedRole.Role.Id && role.KindAssigned == KindAssignedEnum.CatchnetRecipientAllEvents))
                                    {
                                        eventRoleSelectionItem = new RoleSelectionItem(addedRole.Role, addedRole.Role.Name ?? "", false, KindAssignedEnum.CatchnetRecipientAllEvents);
                                    }
                                }
                                else
                                {
                                    // A role that is not a unit is named with the prefix "All
                                    // event" and its role name in this list.
                                    eventRoleSelectionItem = new RoleSelectionItem(addedRole.Role, "All event " + addedRole.Role.Name, false, KindAssignedEnum.CatchnetRecipientAllEvents);
                                }

                                if (eventRoleSelectionItem.Name != null)
                                {
                                    var existingEventRoles = eve.RolesForCatchnet.ToList().Where(role => role.KindAssigned == KindAssignedEnum.CatchnetRecipientAllEvents && role.Role.Id != 0).ToList();
                                    existingEventRoles.Add(eventRoleSelectionItem);

                                    if (!eventIndexPair.value.Children.Any(role => role.Role.Id == eventRoleSelectionItem.Id))
                                    {
                                        eventIndexPair.value.Children.Add(eventRoleSelectionItem);
                                    }

                                    eve.RolesForCatchnet.RemoveWhere(role => role.KindAssigned == KindAssignedEnum.CatchnetRecipientAllEvents && role.Role.Id != 0);

                                    var sortedEventItems = existingEventRoles.OrderByDescending(a => a.Role.SortOrder).ToList();

                                    // The same reverse insertion gives header, then unit rows,
                                    // then location rows, each in ascending SortOrder.
                                    sortedEventItems.Where(all => locationRoles.Any(role => all.Role.Id == role.AssignmentRole.Id)).Select(r => r).ForEach(child => eve.RolesForCatchnet.Insert(eventIndexPair.index + 1, child));
                                    sortedEventItems.Where(all => unitRoles.Any(role => all.Role.Id == role.AssignmentRole.Id)).Select(r => r).ForEach(child => eve.RolesForCatchnet.Insert(eventIndexPair.index + 1, child));

                                    // As for this event's own header, a new child is selected only
                                    // when the header is already selected and the child was
                                    // inserted again.
                                    if (eve.SelectedRolesLevel4.Contains(eventIndexPair.value) && eve.RolesForCatchnet.Contains(eventRoleSelectionItem))
                                    {
                                        eve.SelectedRolesLevel4.Add(eventRoleSelectionItem);
                                    }
                                }
                            }
                        });
                    }
                }

                if (e.OldItems != null)
                {
                    var removedRoleSelectionItem = e.OldItems[0] as RoleSelectionItem;

                    // The change event fires after the item is already gone, so the checks below
                    // see the selections without it.
                    if (e.Action == NotifyCollectionChangedAction.Remove && removedRoleSelectionItem.Role.Id > 0)
                    {
                        var roleDataForAllEvents = new List<RoleSelectionItem>();

                        // Gathers levels 1 to 3 of every event, including this one, to see whether
                        // any event still uses the removed role.
                        Parent.EventEscalations.ForEach(eve =>
                        {
                            roleDataForAllEvents.
                                            AddRange(eve.SelectedRolesLevel1
                                            .Concat(eve.SelectedRolesLevel2)
                                            .Concat(eve.SelectedRolesLevel3)
                                            .Distinct()
                                            .ToList());

                        });

                        // The "all events" rows for the role are removed from every event only
                        // when no event uses the role on levels 1 to 3. The row, its selection and
                        // its child under the header are removed together.
                        Parent.EventEscalations.ForEach(eve =>
                        {
                            if (!roleDataForAllEvents.Any(role => role.Id == removedRoleSelectionItem.Role.Id))
                            {
                                eve.RolesForCatchnet.RemoveFirstWhere(role => role.Id == removedRoleSelectionItem.Role.Id && role.KindAssigned == KindAssignedEnum.CatchnetRecipientAllEvents);
                                eve.SelectedRolesLevel4.RemoveWhere(item => item.Role.Id == removedRoleSelectionItem.Role.Id && item.KindAssigned == KindAssignedEnum.CatchnetRecipientAllEvents);
                                eve.RolesForCatchnet.Single(role => role.KindAssigned == KindAssignedEnum.CatchnetRecipientAllEvents && role.Role.Id == 0).Children.RemoveWhere(item => item.Role.Id == removedRoleSelectionItem.Role.Id && item.KindAssigned == KindAssignedEnum.CatchnetRecipientAllEvents);
                            }
                        });

                        // This event's own recipient row goes once none of this event's levels 1
                        // to 3 still hold the role. Removing it from level 4 also runs the level 4
                        // handler.
                        if (!SelectedRolesLevel1.Concat(SelectedRolesLevel2).Concat(SelectedRolesLevel3).ToList().Distinct().Any(role => role.Id == removedRoleSelectionItem.Role.Id))
                        {
                            RolesForCatchnet.RemoveFirstWhere(role => role.Id == removedRoleSelectionItem.Role.Id && role.KindAssigned == KindAssignedEnum.CatchnetRecipient);
                            SelectedRolesLevel4.RemoveWhere(item => item.Role.Id == removedRoleSelectionItem.Role.Id && item.KindAssigned == KindAssignedEnum.CatchnetRecipient);
                            RolesForCatchnet.Single(role => role.KindAssigned == KindAssignedEnum.CatchnetRecipient && role.Role.Id == 0).Children.RemoveWhere(item => item.Role.Id == removedRoleSelectionItem.Role.Id && item.KindAssigned == KindAssignedEnum.CatchnetRecipient);
                        }
                    }
                }

                // Runs for every kind of change in web-assign mode, including Reset, Move and
                // Replace, which do not touch the catch net rows.
                Parent.UpdateCatchnetWarningMessageOnSave();

                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Level 4 changes build no rows; they only refresh the parent's warning and this row's
        /// bindings.
        /// </summary>
        private void SelectedCatchnet_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Parent.IsWebAssign)
            {
                Parent.UpdateCatchnetWarningMessageOnSave();

                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// A lazy iterator: records are made only when the caller enumerates it, as the AddRange
        /// calls above do. Each record copies the item's Id, kind, area and all-assigned flag, plus
        /// this event and the given level.
        /// </summary>
        private IEnumerable<EventLevelModel> ConvertToEventLevels(IEnumerable<RoleSelectionItem> selectedItems, int level)
        {
            foreach (var item in selectedItems)
            {
                var eventLevel = new EventLevelModel
                {
                    AssignmentRoleId = item.Id,
                    Event = Event,
                    Level = level,
                    ForAllAssigned = item.ForAllAssigned,
                    KindAssigned = item.KindAssigned,
                    AssignmentAreaId = item.AssignmentAreaId
                };

                yield return eventLevel;
            }
        }

        /// <summary>
        /// ClearAll does nothing for an event owned by an external application, so in that case the
        /// source's roles are added on top of the current ones. Levels 1 to 3 are copied first, so
        /// that in web-assign mode their handler creates this event's catch net rows before level 4
        /// is matched against them.
        /// </summary>
        private void OnCopyFrom(EventEscalationUiModel sourceEventEscalation)
        {
            ClearAll();

            SelectedRolesLevel1.AddRange(sourceEventEscalation.SelectedRolesLevel1);
            SelectedRolesLevel2.AddRange(sourceEventEscalation.SelectedRolesLevel2);
            SelectedRolesLevel3.AddRange(sourceEventEscalation.SelectedRolesLevel3);
            // The catch net headers and some of their rows are built per event, so this row's own
            // items are selected: an item both rows share where the source chose it, and an own
            // item by the role and kind of a source choice.
            SelectedRolesLevel4.AddRange(RolesForCatchnet.Where(item => sourceEventEscalation.RolesForCatchnet.Contains(item)
                ? sourceEventEscalation.SelectedRolesLevel4.Contains(item)
                : sourceEventEscalation.SelectedRolesLevel4.Any(source => source.Id == item.Id && source.KindAssigned == item.KindAssigned)));
        }

        /// <summary>
        /// Builds a readable summary of the event name and the item names on all four levels.
        /// </summary>
        public override string ToString()
        {
            return $"{Event.Name} Level 1: [{SelectedRolesLevel1.ToString(item => item.Name)}], Level 2: [{SelectedRolesLevel2.ToString(item => item.Name)}], Level 3: [{SelectedRolesLevel3.ToString(item => item.Name)}, Level 4: [{SelectedRolesLevel4.ToString(item => item.Name)}]";
        }
    }
}
