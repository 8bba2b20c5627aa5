/*
 * Reads and updates alarm events, locations and their organizations through a database context,
 * and matches module version strings against supported-version patterns. Each data method opens
 * its own context from the stored connection string, loads entities, and converts them to data
 * contracts before the context is disposed. So no entity stays tied to a context after a call
 * returns. The add and remove methods change event–location links in a single save per call.
 * RebuildIntegrationByAddEvent chains two calls, and the second one needs the ids that the first
 * one returns.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class AlarmManagementRepository : Repository
    {
        public readonly Guid TelligenceLegacyTemplateId = new Guid("6f60b205-9680-4566-8913-139204f16196");
        public readonly Guid TelligenceTemplateId = new Guid("E7E82EDF-CC73-473E-8227-82A0B61C840A");
        public readonly Guid RtlsTemplateId = new Guid("8351C7FC-9A40-44DF-9EF7-E0E75B260A5E");
        public readonly Guid TycoTemplateId = new Guid("AEDF1A37-2D03-4605-B36C-3D65F8413D3A");

        /// <summary>
        /// Takes the connection string named "Context" from the application configuration and
        /// passes it to the other constructor.
        /// </summary>
        public AlarmManagementRepository()
            : this(System.Configuration.ConfigurationManager.ConnectionStrings["Context"].ConnectionString)
        {
        }

        public AlarmManagementRepository(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// Filters supported modules by one or many strings indicating supported ranges specification.
        /// </summary>
        /// <param name="moduleVersion">version string from module</param>
        /// <param name="supportedVersions">supported version specifications</param>
        public static bool FilterSupportedModules(string moduleVersion, IEnumerable<string> supportedVersions)
        {
            // A null module version or a null list counts as supported, so such modules are never
            // filtered out.
            if ((moduleVersion == null) || (supportedVersions == null)) return true;

            // Any run of six digits, a hyphen and four digits anywhere in the version makes the
            // module pass at once, whatever the supported list says.
            var hasIpAdress = Regex.IsMatch(moduleVersion, @"\d\d\d\d\d\d-\d\d\d\d");

            // Materialises the sequence once, so the Any check and the loop below do not enumerate
            // it twice.
            var suppVerArray = supportedVersions as string[] ?? supportedVersions.ToArray();

            //early out
            if (hasIpAdress || !suppVerArray.Any()) return true;

            foreach (var suppVersions in suppVerArray)
            {
                // Splits each specification into dot-separated parts, and each part becomes a
                // regex fragment.
                if (string.IsNullOrEmpty(suppVersions)) continue;
                var posArray = suppVersions.Split('.');
                var posList = new List<string>();

                foreach (var pos in posArray)
                {
                    // A part with "+" means "this value or higher". "3+" becomes
                    // "[3-9][0-9]{0,2}". A three-character part such as "12+" keeps only its first
                    // character and becomes "[1-9][0-9]{0,2}".
                    if (pos.Contains("+"))
                    {
                        posList.Add(pos.Length == 3
                            ? String.Format("[{0}-9][0-9]{1}", pos[0], @"{0,2}")
                            : String.Format(@"[{0}", pos.Replace("+", "-9][0-9]{0,2}")));
                    }
                    else
                    {
                        // Plain parts go into the pattern as written, so any regex characters in
                        // them keep their regex meaning.
                        posList.Add(pos);
                    }
                }

                var verRegex = new StringBuilder("^");
                // The parts are joined with an unescaped ".", so between parts the pattern matches
                // any single character, not only a literal dot.
                verRegex.Append(string.Join(".", posList));
                // Each "*" becomes "\.*", which matches zero or more literal dots. A trailing
                // "\.*" is added too. With "^" and no end anchor, the pattern only has to match a
                // prefix of the version.
                verRegex.Replace("*", @"\.*");
                verRegex.Append(@"\.*");

                // Example: the spec "2.3+" gives "^2.[3-9][0-9]{0,2}\.*". The module "2.45.1"
                // matches it, because "2", then ".", then "4" and "5" match, and the rest of the
                // string is ignored.
                if (Regex.IsMatch(moduleVersion, verRegex.ToString()))
                {
                    // The first specification that matches wins. The version fails only if no
                    // non-empty specification matches.
                    return true;
                }
            }
            return false;
        }

        public virtual IEnumerable<EventDataContract> GetModuleEventEventKinds()
        {
            using (var context = new Context(connectionString))
            {
                // Loads every event into memory and then converts each one with the flag set to
                // false.
                return context.Events.ToList().Select(o => EventConverter.Convert(o, false)).ToList();
            }
        }

        /// <summary>
        /// Retrieve Site, Location and CurrentOrganizationId id for all Locations
        /// </summary>
        public virtual List<Tuple<int, int, int>> GetLocationWithOrganization()
        {
            // Each tuple holds the site id, the location id and the current organization id, in
            // that order.
            var returnValue = new List<Tuple<int, int, int>>();

            using (var context = new Context(connectionString))
            {
                foreach (var locationModel in context.Locations)
                {
                    // Locations with no current organization are left out, so the list can be
                    // shorter than the location table.
                    if (locationModel.CurrentOrganization != null)
                        returnValue.Add(new Tuple<int, int, int>(locationModel.Site.Id, locationModel.Id,
                            locationModel.CurrentOrganization.Value));
                }
            }
            return returnValue;
        }

        public virtual IEnumerable<EventDataContract> GetEvents(int integrationId)
        {
            using (var context = new Context(connectionString))
            {
                // Eager-loads each event's integration and that integration's event manager before
                // the context closes, and converts with the flag set to true.
                // GetModuleEventEventKinds uses false instead.
                return
                    context.Events.Include(e => e.Integration)
                        .Include(e => e.Integration.EventManager)
                        .Where(e => e.Integration.Id == integrationId)
                        .ToList()
                        .Select(item => EventConverter.Convert(item, true))
                        .ToList();
            }
        }

        public virtual IEnumerable<EventDataContract> GetEventsWithEventAssignments(int integrationId)
        {
            using (var context = new Context(connectionString))
            {
                // Eager-loads the event assignments and their conditions, so the converter can
                // read them after the query has run.
                return
                    context.Events.Include(e => e.EventAssignments)
                        .Include(e => e.EventAssignments.Select(a => a.Conditions)).Where(e => e.Integration.Id == integrationId)
                        .ToList()
                        .Select(item => EventConverter.ConvertEventWithEventAssignment(item))
                        .ToList();
            }
        }

        public virtual IEnumerable<EventLiteDataContract> GetEventsBySite(int siteId)
        {
            using (var context = new Context(connectionString))
            {
                var result = new List<EventLiteDataContract>();
                // The integrations are loaded first. Each one's Events collection is then read
                // while the context is still open.
                foreach (var integrationModel in context.Integrations.Where(item => item.Site.Id == siteId).ToList())
                {
                    result.AddRange(integrationModel.Events.Select(item => EventConverter.ConvertLite(item)));
                }
                return result;
            }
        }

        public virtual IEnumerable<int> GetEventIds(Guid eventKindId)
        {
            using (var context = new Context(connectionString))
            {
                // Returns only the ids, so the query does not materialise whole event entities.
                return (from item in context.Events where item.Kind.Id == eventKindId select item.Id).ToList();
            }
        }

        public virtual IEnumerable<int> GetEventIds(Guid eventKindId, int integrationId)
        {
            using (var context = new Context(connectionString))
            {
                return (from item in context.Events where item.Kind.Id == eventKindId && item.Integration.Id == integrationId select item.Id).ToList();
            }
        }

        /// <param name="locations">location list with locations unique id.</param>
        public virtual IEnumerable<EventLiteWithLocationsLiteDataContract> GetEventsLiteWithLocationsLiteForLocations(
            IEnumerable<LocationDataContract> locations)
        {
            using (var context = new Context(connectionString))
            {
                // The ids stay a deferred sequence and are read when the database query is built.
                // An event matches when any of its locations has one of these ids.
                var locationIds = locations.Select(item => item.Id);
                // The Include chains load locations and the catch-net procedure graph:
                // device-address users and modules, messaging groups, and the organization's
                // parent. The lite converter reads all of these.
                return context.Events.Include(i => i.Locations)
                    .Include(i => i.CatchNetProcedures.Select(cp => cp.DeviceAddresses.Select(da => da.User)))
                    .Include(i =>
                        i.CatchNetProcedures.Select(cp => cp.DeviceAddresses.Select(da => da.Modules)))
                    .Include(i => i.CatchNetProcedures.Select(cp => cp.MessagingGroups))
                    .Include(i => i.CatchNetProcedures.Select(cp => cp.Organization.Parent))
                    .Where(@event => @event.Locations.Any(location => locationIds.Contains(location.Id))).ToList()
                    .Select(item => EventConverter.ConvertLiteWithLocationsLite(item))
                    .ToList();
            }
        }

        /// <summary>
        /// Returns all locations with events that belong to the organization with the
        /// given id or to one of its children.
        /// </summary>
        /// <param name="organizationId">Organization id of the organization that must be used to find all locations. Will use organization id to find all children too.</param>
        /// <returns>A collection of all Location results containing the organization.</returns>
        public virtual IEnumerable<LocationWithEventDataContract> GetLocationWithEventsByOrganization(int organizationId)
        {
            using (var context = new Context(connectionString))
            {
                // Single throws when no organization has this id.
                var organization = context.Organizations.Single(item => item.Id == organizationId);
                // The organization's own locations are converted and then filtered by the
                // organization with the flag set to true. The doc comment says this flag also
                // takes in child organizations. Each result is then wrapped in a
                // location-with-event contract.
                var result =
                    LocationHelper.FilterLocationsByOrganization(
                            organization.Locations.ToList().Select(item => LocationConverter.Convert(item)).ToList(),
                            OrganizationConverter.Convert(organization), true).ToList()
                        .Select(item => LocationWithEventConverter.Convert(item))
                        .ToList();
                // Events are attached with the same context that is still open. The result is
                // returned only after that step has finished.
                AttachEvents(result, context);
                return result;
            }
        }

        public virtual IEnumerable<EventLiteWithLocationsLiteDataContract> GetEventLiteWithLocationsLite()
        {
            using (var context = new Context(connectionString))
            {
                return context.Events.ToList()
                    .Select(@event => EventConverter.ConvertLiteWithLocationsLite(@event))
                    .ToList();
            }
        }

        public virtual int GetCurrentOrganizationIdForLocation(int locationId)
        {
            using (var context = new Context(connectionString))
            {
                // Single throws for an unknown location id. A location with no current
                // organization gives -1.
                var locationCurrentOrganisationId =
                    context.Locations.Single(l => l.Id == locationId).CurrentOrganization;
                return locationCurrentOrganisationId ?? -1;
            }
        }

        public virtual EventDataContract GetEvent(int eventId)
        {
            using (var context = new Context(connectionString))
            {
                // Finds the event by its id. A missing event raises ItemNotFoundException instead
                // of returning null.
                var eventModel = context.Events.SingleOrDefault(dbEvent => dbEvent.Id == eventId);
                if (eventModel != null)
                {
                    return EventConverter.Convert(eventModel, false);
                }
                throw new ItemNotFoundException(String.Format("Event with id {0} not found", eventId));
            }
        }

        public virtual EventLiteWithLocationsLiteDataContract GetEventLite(int eventId)
        {
            using (var context = new Context(connectionString))
            {
                var eventModel = context.Events.SingleOrDefault(dbEvent => dbEvent.Id == eventId);
                if (eventModel != null)
                {
                    return EventConverter.ConvertLiteWithLocationsLite(eventModel);
                }
                throw new ItemNotFoundException(String.Format("Event with id {0} not found", eventId));
            }
        }

        public virtual IEnumerable<EventDataContract> GetEventsForLocationsDistinct(IEnumerable<int> locationIds)
        {
            using (var context = new Context(connectionString))
            {
                // An event linked to several of the given locations would otherwise show up more
                // than once. Distinct runs in the database query before conversion.
                return context.Events.Where(
                    @event => @event.Locations.Any(loc => locationIds.Contains(loc.Id)))
                    .Distinct().ToList()
                    .Select(@event => EventConverter.Convert(@event, false))
                    .ToList();
            }
        }

        public virtual void AddEventsToLocations(IEnumerable<int> eventIds, IEnumerable<int> locationIds)
        {
            using (var context = new Context(connectionString))
            {
                // Both queries are deferred. Each event is then linked to each matching location.
                // Unknown ids simply drop out.
                var eventModels = context.Events.Where(model => eventIds.Contains(model.Id));
                var locationModels = context.Locations.Where(model => locationIds.Contains(model.Id));
                foreach (var eventModel in eventModels)
                {
                    foreach (var locationModel in locationModels)
                    {
                        // Skips locations the event already holds, so calling this twice adds no
                        // duplicate links.
                        if (eventModel.Locations.All(loc => loc.Id != locationModel.Id))
                        {
                            eventModel.Locations.Add(locationModel);
                        }
                    }
                }
                // One SaveChanges writes every new link at the end of the loops.
                context.SaveChanges();
            }
        }

        public virtual void RemoveEventsFromLocations(IEnumerable<int> eventIds, IEnumerable<int> locationIds)
        {
            using (var context = new Context(connectionString))
            {
                var eventModels = context.Events.Where(model => eventIds.Contains(model.Id));
                var locationModels = context.Locations.Where(model => locationIds.Contains(model.Id));
                foreach (var eventModel in eventModels)
                {
                    foreach (var locationModel in locationModels)
                    {
                        // Removing a location the event does not hold changes nothing, so no check
                        // is needed first.
                        eventModel.Locations.Remove(locationModel);
                    }
                }
                context.SaveChanges();
            }
        }

        public virtual EventDataContract RebuildIntegrationByAddEvent(EventDataContract @event)
        {
            // AddEvent has to run first, because the next call needs the saved event's id and its
            // integration id.
            var returnEvnt = AddEvent(@event);
            AddMissingEventLocationsForAssignableEvent(returnEvnt.Integration.Id, returnEvnt.Id);
            return returnEvnt;
        }
    }
}
