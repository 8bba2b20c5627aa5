/*
 * Copies catch-net procedures for one integration's events from a source organization to a target
 * organization in a single database context. It gathers the integration's events under each
 * organization's location hierarchy, keeps those whose event kind belongs to an enabled location
 * condition, and pairs events that appear on both sides by Id. For each pair it overwrites, clears
 * or creates the target procedure, flags the target's assignment area, saves once, and returns one
 * summary row per touched procedure.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;
using Ascom.Unite.Services.Data.Extension.Interfaces;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class AlarmManagementRepository : Repository
	{
        #region IAlarmManagementRepository Members
        
        public virtual IEnumerable<CopyCatchNetProceduresResultDataContract> CopyIntegrationCatchNetProceduresForOrganization(int integrationId, int orgIdFrom, int orgIdTo)
		{
            // Every change below is tracked by this one context and written by the single
            // SaveChanges call, so nothing is persisted if an exception is thrown before it.
            using (var context = new Context(connectionString))
            {
                // get integration
                var integration = context.Integrations.Single(i => i.Id == integrationId);

                // Get "to" organization
                var orgTo = context.Organizations.Single(org => org.Id == orgIdTo);

                // Get event data for source (right-hand) and target organization
                var integrationEventIds = integration.Events.Select(@event => @event.Id).ToList();

                // The second Distinct keeps one event per Id, so building the dictionary from the
                // source side cannot fail on a duplicate key.
                var integrationFrom =
                    GetLocationWithEventsByOrganization(orgIdFrom)
                        .SelectMany(loc => loc.FlattenHierarchy(x => x.Locations).SelectMany(x => x.Events))
                        .ToList()
                        .Distinct()
                        .Where(@event => integrationEventIds.Contains(@event.Id))
                        .Distinct(Equality.With<EventLiteDataContract>((x, y) => x.Id == y.Id, x => x.Id))
                        .ToList();
                // Only locations that have a condition, and whose condition is enabled, contribute
                // event kinds, and each kind is counted once by Id.
                var enabledEventKindsFrom = GetLocationsWithCondition(integrationId, orgIdFrom).Where(lwc => lwc.Condition != null && lwc.Condition.IsEnabled)
                    .SelectMany(lc => lc.Condition.EventKinds)
                    .Distinct(Equality.With<EventKindDataContract>((x, y) => x.Id == y.Id, x => x.Id.GetHashCode()))
                    .ToList();

                // An event survives only if its kind Id is among the enabled kinds; ordering by Id
                // fixes the order in which pairs are processed and results are returned.
                var integrationToSaveFrom =
                    integrationFrom.Where(@event => enabledEventKindsFrom.Any(kind => kind.Id == @event.Kind.Id))
                        .OrderBy(@event => @event.Id)
                        .ToList();

                // Same gathering as for the source, applied to the target organization.
                var integrationTo =
                    GetLocationWithEventsByOrganization(orgIdTo)
                        .SelectMany(loc => loc.FlattenHierarchy(x => x.Locations).SelectMany(x => x.Events))
                        .ToList()
                        .Distinct()
                        .Where(@event => integrationEventIds.Contains(@event.Id))
                        .Distinct(Equality.With<EventLiteDataContract>((x, y) => x.Id == y.Id, x => x.Id))
                        .ToList();
                var enabledEventKindsTo = GetLocationsWithCondition(integrationId, orgIdTo).Where(lwc => lwc.Condition != null && lwc.Condition.IsEnabled)
                    .SelectMany(lc => lc.Condition.EventKinds)
                    .Distinct(Equality.With<EventKindDataContract>((x, y) => x.Id == y.Id, x => x.Id.GetHashCode()))
                    .ToList();

                // loading all of the catch net procedures takes too long so we build a subset
                var integrationToSaveTo =
                    integrationTo.Where(@event => enabledEventKindsTo.Any(kind => kind.Id == @event.Kind.Id))
                        .OrderBy(@event => @event.Id)
                        .ToList();

                var fromHash = integrationToSaveFrom.ToDictionary(@event => @event.Id);

                // Pairs each target event with the source event of the same Id. For example,
                // source events {1,2,3} and target events {2,3,4} give pairs for 2 and 3 only.
                var intersection =
                    integrationToSaveTo.Where(@event => fromHash.ContainsKey(@event.Id))
                        .Select(@event => new Pair<EventLiteDataContract, EventLiteDataContract>(@event, fromHash[@event.Id]))
                        .ToList();

                // Item1 is true only when the target procedure was cleared because the source had
                // none; it becomes NotAvailableInIntegration in the returned rows.
                var result = new List<Tuple<bool, CatchNetProcedure>>();

                // now iterate through the intersection and build new proceedures
                foreach (var pair in intersection)
				{
                    // SingleOrDefault throws if more than one procedure exists for the same event
                    // and organization.
                    var catchNetFrom =
                        context.CatchNetProcedures.SingleOrDefault(
                            cnp => cnp.Event.Id == pair.From.Id && cnp.Organization.Id == orgIdFrom);

                    var catchNetTo =
                        context.CatchNetProcedures.SingleOrDefault(
                            cnp => cnp.Event.Id == pair.To.Id && cnp.Organization.Id == orgIdTo);

                    // Pairs where neither side has a procedure, or the source has no device
                    // addresses and the target has none, fall through all branches and are
                    // skipped.
                    if (catchNetFrom != null && catchNetTo != null)
                    {
                        // copy data, to the target
                        CopyCatchNetProcedure(catchNetFrom, catchNetTo);

                        result.Add(Tuple.Create(false, catchNetTo));
                    }
                    else if (catchNetFrom == null && catchNetTo != null)
                    {
                        // remove device addresses and messaging groups
                        catchNetTo.DeviceAddresses.Clear();
                        catchNetTo.MessagingGroups.Clear();

                        // Explicitly marks the target as modified so the cleared procedure is
                        // saved with the other changes.
                        context.Entry(catchNetTo).State = EntityState.Modified;

                        result.Add(Tuple.Create(true, catchNetTo));
                    }
                    else if (catchNetFrom != null && catchNetFrom.DeviceAddresses.Any())
                    {
                        // The event is loaded through this context, so the new procedure
                        // references a tracked entity; Single throws if that event is missing.
                        var newCopy = new CatchNetProcedure
                        {
                            Organization = orgTo,
                            Event =
                                context.Events.Single(
                                    @event => @event.Id == catchNetFrom.Event.Id)
                        };

                        // copy data to new target
                        CopyCatchNetProcedure(catchNetFrom, newCopy);

                        context.CatchNetProcedures.Add(newCopy);

                        result.Add(Tuple.Create(false, newCopy));
                    }
                }

                // The assignment area is flagged only when at least one procedure was copied,
                // cleared or created; SingleOrDefault throws if several areas contain the target
                // organization.
                if (result.Any())
                {
                    var aa = context.AssignmentAreas.SingleOrDefault(x => x.Organizations.Any(org => org.Id == orgIdTo));
                    if (aa != null)
                    {
                        aa.IsCatchNetChanged = true;
                    }
                }

                context.SaveChanges();

                // The projection runs inside the using block, so the Event, Kind and Organization
                // navigations are read while the context is still open.
                return result.Select(x => new CopyCatchNetProceduresResultDataContract
                {
                    NotAvailableInIntegration = x.Item1,
                    DeviceAddressCount = x.Item2.DeviceAddresses.Count,
                    EventId = x.Item2.Event.Id,
                    EventName = x.Item2.Event.Name,
                    EventCode = x.Item2.Event.EventCode,
                    EventKind = x.Item2.Event.Kind.Name,
                    EventKindId = x.Item2.Event.Kind.Id,
                    EventOrigin = x.Item2.Event.Origin,
                    OrganizationId = x.Item2.Organization.Id,
                    OrganizationName = x.Item2.Organization.Name,
                    OrganizationShortCode = x.Item2.Organization.ShortCode,
                    FirstCallDuration = x.Item2.FirstCallDuration,
                    FirstCallPause = x.Item2.FirstCallPause,
                    FirstCallRepetition = x.Item2.FirstCallRepetition,
                    FollowUpCallInterval = x.Item2.FollowUpCallInterval,
                    FollowUpCallRepetition = x.Item2.FollowUpCallRepetition,
                    MessagingGroupCount = x.Item2.MessagingGroups.Count
                }).ToList();
            }
		}

        #endregion
    }
}
