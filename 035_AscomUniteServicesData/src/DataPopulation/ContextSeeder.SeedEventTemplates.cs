using System;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.Data.Extension.Interfaces;
using System.ComponentModel.Composition;
using System.IO;

namespace Ascom.Unite.Services.Data.DataPopulation
{
  public static partial class ContextSeeder
  {

    /// <summary>
    /// Rebuilds all static element values from the file: rows with no event template are kept as
    /// global defaults, and each event template gets its own copy. The event element templates
    /// named in the file must already be in the database.
    /// </summary>
    internal static void SeedStaticEventElementValueTemplates(string connectionString, Func<Stream> readStaticEventElementTemplates)
    {
      using (var context = new Context(connectionString))
      {
        // clear existing ones, that will ensure that removed items will be removed and that order id will be corrected
        context.StaticEventElementValueTemplates.RemoveRange(context.StaticEventElementValueTemplates);
        // The deletes are saved before any adds so that re-added rows with the same Id are
        // inserted fresh rather than matched to rows that are about to be removed.
        context.SaveChanges();

        var staticEventElementValueTemplates = new List<StaticEventElementValueTemplate>();
        using (var streamStaticEventElementTemplates = readStaticEventElementTemplates())
        {
          staticEventElementValueTemplates = StaticEventElementValueTemplateReader.Parse(streamStaticEventElementTemplates).ToList();
        }

        // add StaticEventElementValueTemplates based on the template during the time of the seeding, which happen only when the service starts up
        // This is done only for the StaticEventElementValueTemplates which are not connected to any EventTemplates
        foreach (var staticEventElementTemplate in staticEventElementValueTemplates.Where(item => item.EventTemplate == null))
        {
          // The Id comes from the file so that AddOrUpdate matches on it. Single throws if the
          // referenced element template is missing or duplicated.
          var staticEventElementValueTemplate = new StaticEventElementValueTemplate
          {
            Id = staticEventElementTemplate.Id,
            EventElementTemplate = context.EventElementTemplates.Single(e => e.Id == staticEventElementTemplate.EventElementTemplate.Id),
            StaticValue = staticEventElementTemplate.StaticValue
          };

          context.StaticEventElementValueTemplates.AddOrUpdate(staticEventElementValueTemplate);
        }

        // add StaticEventElementValueTemplates from template to each EventTemplate.
        foreach (var eventTemplate in context.EventTemplates)
        {
          var existingEventElementTemplateIds = new List<Guid>();

          foreach (var staticEventElementTemplate in staticEventElementValueTemplates.Where(item => item.EventTemplate == null))
          {
            // A new Guid is used on each run. Copies do not pile up only because the table was
            // emptied above.
            var staticEventElementValueTemplate = new StaticEventElementValueTemplate
            {
              Id = Guid.NewGuid(),
              EventTemplate = context.EventTemplates.Single(e => e.Id == eventTemplate.Id),
              EventElementTemplate = context.EventElementTemplates.Single(e => e.Id == staticEventElementTemplate.EventElementTemplate.Id),
              StaticValue = staticEventElementTemplate.StaticValue
            };
            existingEventElementTemplateIds.Add(staticEventElementTemplate.EventElementTemplate.Id);

            context.StaticEventElementValueTemplates.AddOrUpdate(staticEventElementValueTemplate);
          }
        }

        context.SaveChanges();
      }
    }

    /// <summary>
    /// Event kinds must be seeded first, because the reader resolves kinds against
    /// context.EventKinds.
    /// </summary>
    internal static void SeedEventTemplates(string connectionString, Func<Stream> readEventTemplates)
    {
      using (var context = new Context(connectionString))
      {
        using (var streamEventTemplates = readEventTemplates())
        {
          foreach (var eventTemplate in EventTemplateReader.Parse(streamEventTemplates, context.EventKinds))
          {
            // The stored row is read before AddOrUpdate so that its current Kind can be compared
            // with the file.
            var existingItem = context.EventTemplates.SingleOrDefault(item => item.Id == eventTemplate.Id);

            context.EventTemplates.AddOrUpdate(eventTemplate);

            if (existingItem != null && existingItem.Kind.Id != eventTemplate.Kind.Id)
            {
              // A user has the option of changing the Kind on a template that was seeded. 
              // If so, we want the template in the database to be updated as well
              existingItem.Kind = eventTemplate.Kind;
            }
          }
        }

        context.SaveChanges();
      }
    }

    /// <summary>
    /// Upserts by key. Rows that are no longer in the file stay in the table.
    /// </summary>
    internal static void SeedTemplateLocationKinds(string connectionString, Func<Stream> readTemplateLocationKinds)
    {
      using (var context = new Context(connectionString))
      {
        using (var streamTemplateLocationKinds = readTemplateLocationKinds())
        {
          foreach (var templateLocationKind in TemplateLocationKindReader.Parse(streamTemplateLocationKinds))
          {
            context.TemplateLocationKinds.AddOrUpdate(templateLocationKind);
          }
        }

        context.SaveChanges();
      }
    }

    internal static void SeedEventConditionTemplates(string connectionString, Func<Stream> readEventConditionTemplates)
    {
      using (var context = new Context(connectionString))
      {
        using (var streamEventConditionTemplates = readEventConditionTemplates())
        {
          foreach (var eventConditionTemplate in EventConditionTemplateReader.Parse(streamEventConditionTemplates))
          {
            context.EventConditionTemplates.AddOrUpdate(eventConditionTemplate);
          }
        }

        context.SaveChanges();
      }
    }

    /// <summary>
    /// Condition templates must be seeded first, because the reader resolves conditions against
    /// context.EventConditionTemplates.
    /// </summary>
    internal static void SeedEventAssignmentTemplates(string connectionString, Func<Stream> readEventAssignmentTemplates)
    {
      using (var context = new Context(connectionString))
      {
        using (var streamEventAssignmentTemplates = readEventAssignmentTemplates())
        {
          foreach (var eventAssignmentTemplate in EventAssignmentTemplateReader.Parse(streamEventAssignmentTemplates, context.EventConditionTemplates))
          {
            // This is fetched before AddOrUpdate. A null result means a first install, so there
            // are no old conditions to reconcile.
            var existing = context.EventAssignmentTemplates.SingleOrDefault(item => item.Id == eventAssignmentTemplate.Id);
            context.EventAssignmentTemplates.AddOrUpdate(eventAssignmentTemplate);

            if (existing != null)
            {
              // During an upgrade, we need to generate new conditions (some that did not exist before).
              // So we need to delete possible old ones that existing users might have in their database
              var existingEventConditionTemplates = context.EventConditionTemplates.Where(item => item.EventAssignmentTemplate != null && item.EventAssignmentTemplate.Id == existing.Id).ToList();

              var existingEventConditionTemplateIds = existingEventConditionTemplates.Select(item => item.Id).ToList();

              // Get new items (items that were not part of the existing conditions)
              var newEventConditionTemplates = eventAssignmentTemplate.ConditionTemplates.Where(item => !existingEventConditionTemplateIds.Contains(item.Id)).ToList();

              if (newEventConditionTemplates.Any())
              {
                // We do not want duplicate conditions, so we need to first set EventAssignmentTemplate property on the conditions
                // For some reasons, the AddOrUpdate function does not keep EventAssignmentTemplate
                foreach (var template in newEventConditionTemplates)
                {
                  existing.ConditionTemplates.Add(template);
                }
              }

              // The file's condition list is the desired final set for this template.
              var currentEventConditionTemplateIds = eventAssignmentTemplate.ConditionTemplates.Select(item => item.Id).ToList();

              // Get items to remove (items that existed before but should not exist now after upgrade)
              var conditionsToRemove = existingEventConditionTemplates.Where(item => !currentEventConditionTemplateIds.Contains(item.Id)).ToList();

              if (conditionsToRemove.Any())
              {
                foreach (var condition in conditionsToRemove)
                {
                  // This removes the condition from the template's collection and deletes its row. The change is saved
                  // together with everything else at the end.
                  existing.ConditionTemplates.Remove(condition);
                  context.EventConditionTemplates.Remove(condition);
                }
              }
            }
          }
        }

        // All upserts and condition changes are committed in one save. A failure here discards the
        // whole batch for this file.
        context.SaveChanges();
      }
    }
  }
}
