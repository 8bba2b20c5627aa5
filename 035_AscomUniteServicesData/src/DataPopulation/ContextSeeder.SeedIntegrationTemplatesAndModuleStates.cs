/*
 * Seeds two kinds of reference data through Entity Framework, each inside its own context opened
 * from the connection string and committed by one SaveChanges at the end. Integration templates
 * are parsed from a caller-supplied stream and upserted by Id. When a template already exists,
 * each of its child collections (event elements, events, static values, location kinds, event
 * assignments) is reconciled by Id: children only in the stream are added and children only in the
 * database are removed from the collection. Every event also receives a copy of each
 * integration-wide static value it lacks. Module states are six fixed rows upserted by Id.
 */
using Ascom.Unite.Services.Data.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.IO;
using System.Linq;

namespace Ascom.Unite.Services.Data.DataPopulation
{

    /// <summary>
    /// Provides methods for seeding the database with an initial set of data.
    /// </summary>
    public static partial class ContextSeeder
    {

        /// <summary>
        /// Seeds the new integrations, events and elements from the provided <see cref="IntegrationTemplate"/> stream,
        /// while updating existing integrations, events and elements by their ID.
        /// </summary>
        /// <param name="connectionString">The database connection string.</param>
        /// <param name="readIntegrationTemplates">A lambda expression to generate a <see cref="Stream"/> that reads the intergration templates.</param>
        internal static void SeedIntegrationTemplates(string connectionString, Func<Stream> readIntegrationTemplates)
        {
            // One context serves the parser, the reconciliation and the final save, so every
            // change is tracked together; an exception before SaveChanges means nothing from this
            // call is written.
            using (var db = new Context(connectionString))
            {
                // The stream stays open for the whole loop, which matters if Parse yields
                // templates lazily, and is disposed before SaveChanges runs.
                using (var integrationTemplateStream = readIntegrationTemplates())
                {
                    var integrationTemplateParser = IntegrationTemplateReader.Parse(
                        integrationTemplateStream,
                        db.EventElementTemplates,
                        db.StaticEventElementValueTemplates,
                        db.EventTemplates,
                        db.TemplateLocationKinds,
                        db.EventAssignmentTemplates);

                    foreach (var integrationTemplate in integrationTemplateParser)
                    {
                        // Read before AddOrUpdate so it reflects the row as it was before this
                        // template is applied; null means a new template and the reconciliation
                        // block below is skipped.
                        var existing = db.IntegrationTemplates.SingleOrDefault(item => item.Id == integrationTemplate.Id);
                        // Matched on Id, so a second run with the same stream updates rows instead
                        // of inserting duplicates; collection navigations are reconciled by hand
                        // below.
                        db.IntegrationTemplates.AddOrUpdate(integrationTemplate);

                        // Runs for new and existing templates alike, before any child collection
                        // is reconciled.
                        SeedStaticEventElementValuesForAllIntegrationEvents(integrationTemplate, db);

                        if (existing != null)
                        {
                            // Need to manually update and remove old EventElements, EventTemplates, LocationKinds and EventAssignmentTemplates.
                            // EF cannot support this, as the many-to-one relationships have been defined with replace=false.

                            var existingEventElements = db.EventElementTemplates.Where(item => item.IntegrationTemplate != null && item.IntegrationTemplate.Id == existing.Id).ToList();
                            // Children are queried through the set by their owning template Id,
                            // giving the database view to compare against the parsed collection.
                            var existingEventElementTemplateIds = existingEventElements.Select(item => item.Id).ToList();
                            // Example: the database holds elements A and B and the stream holds B
                            // and C; C is added here and A is removed in the loop below, while B
                            // is left to AddOrUpdate.
                            var newEventElementTemplates = integrationTemplate.EventElements.Where(item => !existingEventElementTemplateIds.Contains(item.Id)).ToList();
                            if (newEventElementTemplates.Any())
                            {
                                foreach (var newEventElementTemplate in newEventElementTemplates)
                                    existing.EventElements.Add(newEventElementTemplate);
                            }
                            // Ids taken from the stream are the reference list; anything in the
                            // database missing from it counts as stale.
                            var templateIds = integrationTemplate.EventElements.Select(item => item.Id).ToList();
                            var oldEventElementTemplates = existingEventElements.Where(item => !templateIds.Contains(item.Id)).ToList();
                            if (oldEventElementTemplates.Any())
                            {
                                // This removes the element from the existing template's collection
                                // only; the code never calls Remove on the set itself.
                                foreach (var oldEventElementTemplate in oldEventElementTemplates)
                                    existing.EventElements.Remove(oldEventElementTemplate);
                            }

                            // Event templates follow the same add-then-remove pattern, keyed on
                            // the owning integration template Id.
                            var existingEventTemplates = db.EventTemplates.Where(item => item.IntegrationTemplate != null && item.IntegrationTemplate.Id == existing.Id).ToList();
                            var existingEventTemplateIds = existingEventTemplates.Select(item => item.Id).ToList();
                            var newEventTemplates = integrationTemplate.EventTemplates.Where(item => !existingEventTemplateIds.Contains(item.Id)).ToList();
                            if (newEventTemplates.Any())
                            {
                                foreach (var newEventTemplate in newEventTemplates)
                                    existing.EventTemplates.Add(newEventTemplate);
                            }
                            var eventTemplates = integrationTemplate.EventTemplates.Select(item => item.Id).ToList();
                            var oldEventTemplates = existingEventTemplates.Where(item => !eventTemplates.Contains(item.Id)).ToList();
                            if (oldEventTemplates.Any())
                            {
                                foreach (var oldEventElementTemplate in oldEventTemplates)
                                    existing.EventTemplates.Remove(oldEventElementTemplate);
                            }

                            // Static values are reconciled after events so that both collections
                            // have been brought in line before SaveChanges.
                            UpdateIntegrationTemplateInStaticEventElements(existing, integrationTemplate, db);

                            // Unlike the other collections, location kinds are compared against
                            // the existing template's navigation collection rather than a query on
                            // the set, so the result depends on what that collection holds when it
                            // is read.
                            var existingTemplateLocationKindIds = existing.LocationKinds.Select(item => item.Id).ToList();
                            var newTemplateLocationKind = integrationTemplate.LocationKinds.Where(item => !existingTemplateLocationKindIds.Contains(item.Id)).ToList();
                            if (newTemplateLocationKind.Any())
                            {
                                foreach (var location in newTemplateLocationKind)
                                    existing.LocationKinds.Add(location);
                            }
                            var templateLocationKinds = integrationTemplate.LocationKinds.Select(item => item.Id).ToList();
                            // ToList snapshots the stale entries first; removing from
                            // existing.LocationKinds while enumerating a live query over it would
                            // change the collection during enumeration.
                            var oldLocationKinds = existing.LocationKinds.Where(item => !templateLocationKinds.Contains(item.Id)).ToList();
                            if (oldLocationKinds.Any())
                            {
                                foreach (var templateLocationKind in oldLocationKinds)
                                    existing.LocationKinds.Remove(templateLocationKind);
                            }

                            // Event assignments use the same pattern, queried by owning template
                            // Id and compared with the parsed EventAssignments.
                            var existingEventAssignmentTemplates = db.EventAssignmentTemplates.Where(item => item.IntegrationTemplate != null && item.IntegrationTemplate.Id == existing.Id).ToList();
                            var existingEventAssignmentTemplateIds = existingEventAssignmentTemplates.Select(item => item.Id).ToList();
                            var newEventAssignmentTemplates = integrationTemplate.EventAssignments.Where(item => !existingEventAssignmentTemplateIds.Contains(item.Id)).ToList();
                            if (newEventAssignmentTemplates.Any())
                            {
                                foreach (var newEventAssignmentTemplate in newEventAssignmentTemplates)
                                    existing.EventAssignments.Add(newEventAssignmentTemplate);
                            }
                            var eventAssignments = integrationTemplate.EventAssignments.Select(item => item.Id).ToList();
                            var oldEventAssignments = existingEventAssignmentTemplates.Where(item => !eventAssignments.Contains(item.Id)).ToList();
                            if (oldEventAssignments.Any())
                            {
                                foreach (var oldEventAssignment in oldEventAssignments)
                                    existing.EventAssignments.Remove(oldEventAssignment);
                            }
                        }
                    }
                }

                // A single save commits every template, child change and generated static value
                // from the loop.
                db.SaveChanges();
            }
        }


        /// <summary>
        /// SeedStaticEventElementValuesForAllIntegrationEvents seeds every event with all static event elements in the given <paramref name="integrationTemplate"/>.
        /// This is neccessary due to the fact that not every event will have static elements values for all static event elements (Null or Empty).
        /// </summary>
        /// <param name="integrationTemplate">The integration template.</param>
        /// <param name="context">The database context.</param>
        private static void SeedStaticEventElementValuesForAllIntegrationEvents(
            IntegrationTemplate integrationTemplate,
            Context context)
        {
            // For each event, every integration-level static value (one whose EventTemplate is
            // null) is copied unless the event already has a value for that element. Example:
            // integration values for elements X and Y, event already has Y, so one new value for X
            // is created.
            foreach (var eventTemplate in integrationTemplate.EventTemplates)
            {
                // ToList snapshots the integration-level values before the per-event filter runs
                // against this event's own static values.
                foreach (var staticEventElementValue in integrationTemplate.StaticEventElementTemplates
                    .Where(e => e.EventTemplate == null)
                    .ToList()
                    .Where(staticEventElementValue => !eventTemplate.StaticEventElementTemplates
                                                    .Select(e => e.EventElementTemplate.Id)
                                                    .Contains(staticEventElementValue.EventElementTemplate.Id)))
                {
                    // Find checks tracked entities first, then the database, and returns null if
                    // neither has the key; the parsed instance is used in that case so new events
                    // and elements still link.
                    var newStaticEventElementValue = new StaticEventElementValueTemplate
                    {
                        Id = Guid.NewGuid(),
                        EventTemplate = context.EventTemplates.Find(eventTemplate.Id) ?? eventTemplate,
                        EventElementTemplate = context.EventElementTemplates.Find(staticEventElementValue.EventElementTemplate.Id) ?? staticEventElementValue.EventElementTemplate,
                        StaticValue = staticEventElementValue.StaticValue,
                    };

                    // With a freshly generated Id, AddOrUpdate finds no match and adds a new row.
                    context.StaticEventElementValueTemplates.AddOrUpdate(newStaticEventElementValue);
                }
            }
        }

        /// <summary>
        /// UpdateIntegrationTemplateInStaticEventElements updates the integration the has been changed by comparing ids
        /// </summary>
        /// <param name="existing">the existing integrationtemplate</param>
        /// <param name="integrationTemplate">the new template</param>
        /// <param name="context">the conetext</param>
        private static void UpdateIntegrationTemplateInStaticEventElements(IntegrationTemplate existing, IntegrationTemplate integrationTemplate, Context context)
        {
            // Loaded by owning template Id to compare with the parsed static values.
            var existingStaticEventElementTemplates = context.StaticEventElementValueTemplates
                .Where(item => item.IntegrationTemplate != null && item.IntegrationTemplate.Id == existing.Id)
                .ToList();

            // A null collection in the parsed template skips both adding and removing, so existing
            // static values stay as they are.
            if (integrationTemplate.StaticEventElementTemplates != null)
            {
                var existingStaticEventElementTemplateIds = existingStaticEventElementTemplates.Select(item => item.Id).ToList();
                var newStaticEventElementTemplates = integrationTemplate.StaticEventElementTemplates.Where(item => !existingStaticEventElementTemplateIds.Contains(item.Id)).ToList();
                if (newStaticEventElementTemplates.Any())
                {
                    foreach (var newStaticEventElementTemplate in newStaticEventElementTemplates)
                        existing.StaticEventElementTemplates.Add(newStaticEventElementTemplate);
                }

                var currentStaticEventElementTemplateIds = integrationTemplate.StaticEventElementTemplates.Select(item => item.Id).ToList();
                // Example: database has S1 and S2, stream has S2 and S3; S3 was added above and S1
                // is removed here.
                var oldStaticEventElementTemplates = existingStaticEventElementTemplates.Where(item => !currentStaticEventElementTemplateIds.Contains(item.Id)).ToList();
                if (oldStaticEventElementTemplates.Any())
                {
                    foreach (var oldStaticEventElementTemplate in oldStaticEventElementTemplates)
                        existing.StaticEventElementTemplates.Remove(oldStaticEventElementTemplate);
                }
            }
        }

        /// <summary>
        /// Seeds the module states to the database.
        /// </summary>
        /// <remarks>The return values are hard coded in seperate modules and must be updated if any values are changed</remarks>
        /// <param name="connectionString">The database connection string.</param>
        internal static void SeedModuleStates(string connectionString)
        {
            using (var db = new Context(connectionString))
            {
                // Fixed Ids let repeated seeding update the same six rows, overwriting Name and
                // Value, rather than inserting new ones; values run from 0 to 5.
                db.ModuleStates.AddOrUpdate(new ModuleState() { Id = new Guid("{C97FC6E5-87D6-4414-9D3B-A47F82280240}"), Name = "Offline", Value = 0 });
                db.ModuleStates.AddOrUpdate(new ModuleState() { Id = new Guid("{1DA87A2A-E32F-4718-BECC-45E30C9E1668}"), Name = "Faulted", Value = 1 });
                db.ModuleStates.AddOrUpdate(new ModuleState() { Id = new Guid("{1441008E-9C76-422B-B42A-74D6A5DF5BF4}"), Name = "Querying", Value = 2 });
                db.ModuleStates.AddOrUpdate(new ModuleState() { Id = new Guid("{B4C0528A-6667-400F-A9D8-4631AFA75E06}"), Name = "Synchronizing", Value = 3 });
                db.ModuleStates.AddOrUpdate(new ModuleState() { Id = new Guid("{C60A0102-5AD1-4F2F-9364-03A9F5505A9E}"), Name = "Operating", Value = 4 });
                db.ModuleStates.AddOrUpdate(new ModuleState() { Id = new Guid("{133962E2-F1A6-4171-BCFF-0F702AD2B832}"), Name = "SyncRequired", Value = 5 });
                // All six upserts are committed together.
                db.SaveChanges();
            }
        }
    }
}
