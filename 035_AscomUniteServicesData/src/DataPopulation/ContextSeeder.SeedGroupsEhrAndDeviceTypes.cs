/*
 * Loads seed data from streams into the Entity Framework context: role associations, access right
 * groups, module services, EHR templates, device types and event element templates. Each method
 * opens its own Context, calls its delegate for a stream, passes that stream to a reader, upserts
 * the parsed entities with AddOrUpdate and saves once at the end. For role associations, groups
 * and device types, the many-to-many links of rows that already exist are also brought in line
 * with the file. Several readers are given DbSets or lists taken from the database, so the rows
 * they look up must already have been saved by an earlier call: role associations before groups,
 * module services before device types, EHR categories before elements, and every EHR template set
 * before SeedEhrIntegrations.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.IO;
using System.Linq;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.DataPopulation
{
    public static partial class ContextSeeder
    {
        /// <summary>
        /// Upserts role associations from the stream and makes the role and organization scope
        /// links of each existing association match the file exactly.
        /// </summary>
        internal static void SeedRoleAssociations(string connectionString, Func<Stream> readRoleAssociations)
        {
            using (var context = new Context(connectionString))
            {
                using (var stream = readRoleAssociations())
                {
                    // All roles and scopes are loaded into memory and handed to the reader so it
                    // can resolve the references in the file; ToArray finishes parsing while the
                    // stream is still open.
                    var parsedRoleAssociations = RoleAssociationReader.Parse(stream, context.Roles.ToList(), context.OrganizationScopes.ToList()).ToArray();

                    foreach (var parsedRoleAssociation in parsedRoleAssociations)
                    {
                        // The lookup runs before AddOrUpdate so it shows whether the row existed
                        // before this run; a new row simply takes its links from the parsed
                        // object.
                        var currentRoleAssFromDatabase = context.RoleAssociations.SingleOrDefault(item => item.Id == parsedRoleAssociation.Id);

                        // AddOrUpdate matches on the key and writes scalar values, so the link
                        // collections of an existing row are reconciled by hand below.
                        context.RoleAssociations.AddOrUpdate(parsedRoleAssociation);

                        // Example: stored roles {A, B} and file roles {B, C} give C added and A
                        // removed, leaving {B, C}; scopes follow the same rule.
                        if (currentRoleAssFromDatabase != null)
                        {
                            //Add new roles
                            var existingIds = currentRoleAssFromDatabase.Roles.Select(item => item.Id);
                            // existingIds is a deferred query over the live Roles collection, so a
                            // role added in this loop counts as existing for later checks, and an
                            // id repeated in the file is added once.
                            foreach (var additionalRole in parsedRoleAssociation.Roles.Where(item => !existingIds.Contains(item.Id)))
                            {
                                currentRoleAssFromDatabase.Roles.Add(additionalRole);
                            }
                            //Remove removed roles
                            var itemsToRemove = currentRoleAssFromDatabase.Roles.Where(item => parsedRoleAssociation.Roles.All(parsedItem => parsedItem.Id != item.Id)).ToList();
                            // The ToList above copies the matches first, because removing from
                            // Roles while Where is still enumerating it would throw.
                            if (itemsToRemove.Any())
                            {
                                foreach (var itemToRemove in itemsToRemove)
                                {
                                    currentRoleAssFromDatabase.Roles.Remove(itemToRemove);
                                }
                            }

                            //Add new scope
                            var existingScopeIds = currentRoleAssFromDatabase.OrganizationScopes.Select(item => item.Id);
                            foreach (var additionalRoleScope in parsedRoleAssociation.OrganizationScopes.Where(item => !existingScopeIds.Contains(item.Id)))
                            {
                                currentRoleAssFromDatabase.OrganizationScopes.Add(additionalRoleScope);
                            }

                            //Remove removed scope
                            var itemsScopesToRemove = currentRoleAssFromDatabase.OrganizationScopes.Where(item => parsedRoleAssociation.OrganizationScopes.All(parsedItem => parsedItem.Id != item.Id)).ToList();
                            if (itemsScopesToRemove.Any())
                            {
                                foreach (var itemScopeToRemove in itemsScopesToRemove)
                                {
                                    currentRoleAssFromDatabase.OrganizationScopes.Remove(itemScopeToRemove);
                                }
                            }
                        }
                    }
                }

                // One SaveChanges per file, so the changes from this stream are committed together
                // or not at all.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Upserts access right groups and makes each existing group's role association links match
        /// the file, in the same way as SeedRoleAssociations.
        /// </summary>
        internal static void SeedGroups(string connectionString, Func<Stream> readGroups)
        {
            using (var context = new Context(connectionString))
            {
                using (var stream = readGroups())
                {
                    // The reader receives the RoleAssociations DbSet, so it only sees associations
                    // already saved by SeedRoleAssociations, not unsaved ones.
                    var parsedGroups = AccessRightGroupReader.Parse(stream, context.RoleAssociations);

                    foreach (var parsedGroup in parsedGroups)
                    {
                        var currentRoleAssFromDatabase = context.AccessRightGroups.SingleOrDefault(item => item.Id == parsedGroup.Id);

                        context.AccessRightGroups.AddOrUpdate(parsedGroup);

                        // Example: a group stored with associations {X, Y} and listed in the file
                        // with {Y} ends up linked to {Y} only; X itself stays in the database.
                        if (currentRoleAssFromDatabase != null)
                        {
                            // Links are added and removed here. A role association that is
                            // dropped from the file is unlinked from its group.
                            var existingIds = currentRoleAssFromDatabase.RoleAssociations.Select(item => item.Id);

                            //Add new roles
                            foreach (var additionalRoleAssication in parsedGroup.RoleAssociations.Where(item => !existingIds.Contains(item.Id)))
                            {
                                currentRoleAssFromDatabase.RoleAssociations.Add(additionalRoleAssication);
                            }

                            //Remove removed roles
                            var itemsToRemove = currentRoleAssFromDatabase.RoleAssociations.Where(item => parsedGroup.RoleAssociations.All(parsedItem => parsedItem.Id != item.Id)).ToList();
                            // itemsToRemove was materialized with ToList, so removing from the
                            // collection here does not disturb an enumeration.
                            foreach (var itemToRemove in itemsToRemove)
                            {
                                currentRoleAssFromDatabase.RoleAssociations.Remove(itemToRemove);
                            }
                        }
                    }
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Module services are only inserted or updated; a service missing from the file is left in
        /// the database.
        /// </summary>
        internal static void SeedModuleServices(string connectionString, Func<Stream> readModuleServices)
        {
            using (var context = new Context(connectionString))
            {
                using (var stream = readModuleServices())
                {
                    // The parsed result is enumerated inside the using block, so parsing finishes
                    // before the stream is disposed.
                    var parsedGroups = ModuleServiceReader.Parse(stream);

                    foreach (var parsedGroup in parsedGroups)
                    {
                        context.ModuleServices.AddOrUpdate(parsedGroup);
                    }
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Upserts EHR message field templates by key; nothing is removed.
        /// </summary>
        internal static void SeedMessageFields(string connectionString, Func<Stream> readMessageFields)
        {
            using (var context = new Context(connectionString))
            {
                using (var stream = readMessageFields())
                {
                    var parsedEhrTemplates = EhrMessageFieldsReader.Parse(stream);

                    foreach (var parsedGroup in parsedEhrTemplates)
                    {
                        context.EhrMessageFieldTemplates.AddOrUpdate(parsedGroup);
                    }
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Upserts EHR translation table templates by key; nothing is removed.
        /// </summary>
        internal static void SeedEhrTranslationTemplateTables(string connectionString, Func<Stream> readEhrTranslationTemplates)
        {
            using (var context = new Context(connectionString))
            {
                using (var stream = readEhrTranslationTemplates())
                {
                    var parsedEhrTranslationTabels = EhrTranslationTemplatesReader.Parse(stream);

                    foreach (var parsedGroup in parsedEhrTranslationTabels)
                    {
                        context.EhrTranslationTableTemplates.AddOrUpdate(parsedGroup);
                    }
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Upserts EHR mapping templates by key; ToList parses the whole stream before the loop
        /// starts.
        /// </summary>
        internal static void SeedEhrMappingTemplates(string connectionString, Func<Stream> readEhrMappingTemplates)
        {
            using (var context = new Context(connectionString))
            {
                using (var stream = readEhrMappingTemplates())
                {
                    var parsedEhrTemplates = EhrMappingTemplateReader.Parse(stream).ToList();

                    foreach (var parsedGroup in parsedEhrTemplates)
                    {
                        context.EhrMappingTemplates.AddOrUpdate(parsedGroup);
                    }
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Upserts EHR category templates; these must be saved before SeedEhrElements, whose reader
        /// looks them up.
        /// </summary>
        internal static void SeedEhrCategories(string connectionString, Func<Stream> readEhrCategories)
        {
            using (var context = new Context(connectionString))
            {
                using (var stream = readEhrCategories())
                {
                    var parsedEhrTemplates = EhrCategoryTemplateReader.Parse(stream);

                    foreach (var parsedGroup in parsedEhrTemplates)
                    {
                        context.EhrCategoryTemplates.AddOrUpdate(parsedGroup);
                    }
                }

                context.SaveChanges();
            }
        }

        internal static void SeedEhrElements(string connectionString, Func<Stream> readEhrElements)
        {
            using (var context = new Context(connectionString))
            {
                using (var stream = readEhrElements())
                {
                    // The reader is given the EhrCategoryTemplates DbSet, so it can only resolve
                    // categories that are already in the database.
                    var parsedEhrTemplates = EhrElementTemplateReader.Parse(stream, context.EhrCategoryTemplates);

                    foreach (var parsedGroup in parsedEhrTemplates)
                    {
                        context.EhrElementTemplates.AddOrUpdate(parsedGroup);
                    }

                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Builds or loads the single integration template with a fixed id and links it to every
        /// stored EHR category, element, message field, mapping and translation table template.
        /// </summary>
        internal static void SeedEhrIntegrations(string connectionString)
        {
            using (var context = new Context(connectionString))
            {
                // The same id string is used for the lookup and for building a new template, so
                // repeated runs find the row created by the first run.
                var ehrIntegrationTemplate = context.EhrIntegrationTemplates.FirstOrDefault(i => i.Id.ToString() == "428b66ab-998e-4244-bdd0-344bf706efa9");

                if (ehrIntegrationTemplate == null)
                {
                    ehrIntegrationTemplate = new EhrIntegrationTemplate
                    {
                        Id = new Guid("428b66ab-998e-4244-bdd0-344bf706efa9"),
                        Description = "ADT"
                    };
                }

                // Each loop queries the whole table, so only templates saved by the earlier
                // seeders are linked.
                foreach (var ehrCategoryTemplate in context.EhrCategoryTemplates)
                {
                    ehrIntegrationTemplate.EhrCategoryTemplates.Add(ehrCategoryTemplate);
                }

                foreach (var ehrElementTemplate in context.EhrElementTemplates)
                {
                    ehrIntegrationTemplate.EhrElementTemplates.Add(ehrElementTemplate);
                }

                foreach (var ehrMessageFieldTemplate in context.EhrMessageFieldTemplates)
                {
                    ehrIntegrationTemplate.EhrMessageFieldTemplate.Add(ehrMessageFieldTemplate);
                }

                foreach (var ehrMappingTemplate in context.EhrMappingTemplates)
                {
                    ehrIntegrationTemplate.EhrMappingTemplates.Add(ehrMappingTemplate);
                }

                foreach (var ehrTranslationTableTemplate in context.EhrTranslationTableTemplates)
                {
                    ehrIntegrationTemplate.EhrTranslationTableTemplates.Add(ehrTranslationTableTemplate);
                }

                // A newly built template has no Timestamp, while a loaded row is taken to carry
                // one, so only the new template is added to the set.
                if (ehrIntegrationTemplate.Timestamp == null)
                {
                    context.EhrIntegrationTemplates.Add(ehrIntegrationTemplate);
                }

                // Saving writes the new or updated template together with all of its link rows.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Upserts device types, makes each existing type's module service links match the file,
        /// then deletes stored types that are missing from the file.
        /// </summary>
        internal static void SeedDeviceTypes(string connectionString, Func<Stream> readDeviceTypes)
        {
            using (var context = new Context(connectionString))
            {
                using (var stream = readDeviceTypes())
                {
                    // The reader resolves services against the ModuleServices DbSet, so
                    // SeedModuleServices must have saved them first; ToList fixes the parsed set,
                    // which the deletion step reuses.
                    var parsedDeviceTypes = DeviceTypeReader.Parse(stream, context.ModuleServices).ToList();

                    foreach (var parsedDeviceType in parsedDeviceTypes)
                    {
                        // Looked up before AddOrUpdate so the service links of a type that already
                        // existed can be compared with the file.
                        var existingDeviceType = context.DeviceTypes.SingleOrDefault(item => item.Id == parsedDeviceType.Id);

                        context.DeviceTypes.AddOrUpdate(parsedDeviceType);

                        if (existingDeviceType != null)
                        {
                            // Example: stored services {S1, S2} and file services {S2, S3} give S3
                            // added and S1 removed.
                            var existingIds = existingDeviceType.Services.Select(item => item.Id);

                            //Add new services
                            var itemsToAdd = parsedDeviceType.Services.Where(item => !existingIds.Contains(item.Id)).ToList();
                            if (itemsToAdd.Any())
                            {
                                foreach (var additionalModuleService in itemsToAdd)
                                {
                                    existingDeviceType.Services.Add(additionalModuleService);
                                }
                            }

                            //Remove removed services
                            var itemsToRemove = existingDeviceType.Services.Where(item => parsedDeviceType.Services.All(moduleService => moduleService.Id != item.Id)).ToList();
                            if (itemsToRemove.Any())
                            {
                                foreach (var itemScopeToRemove in itemsToRemove)
                                {
                                    existingDeviceType.Services.Remove(itemScopeToRemove);
                                }
                            }
                        }
                    }

                    // remove all device types which are not existing in the file anymore
                    var ids = parsedDeviceTypes.Select(dt => dt.Id).ToList();

                    // Types present in the file, including ones added in this run, are in ids and
                    // are never deleted; if the file is empty, ids is empty and every stored type
                    // becomes a candidate.
                    var itemsToDelete = context.DeviceTypes.Where(dt => !ids.Contains(dt.Id));

                    // A candidate is kept while any DeviceTypeWithCategories row points at it.
                    // Example: stored {T1, T2, T3}, file {T1}, and T2 in a category: only T3 is
                    // removed.
                    var typesToRemove = itemsToDelete.Where(dt => !context.DeviceTypeWithCategories.Any(dtwc => dtwc.DeviceType.Id == dt.Id)).ToList();

                    if (typesToRemove.Any())
                    {
                        foreach (var itemToRemove in typesToRemove)
                        {
                            context.DeviceTypes.Remove(itemToRemove);
                        }
                    }
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Upserts event element templates by key; templates missing from the file are left in
        /// place.
        /// </summary>
        internal static void SeedEventElementTemplates(string connectionString, Func<Stream> readEventElementTemplates)
        {
            using (var context = new Context(connectionString))
            {
                using (var stream = readEventElementTemplates())
                {
                    var parsedGroups = EventElementTemplateReader.Parse(stream);

                    foreach (var parsedGroup in parsedGroups)
                    {
                        context.EventElementTemplates.AddOrUpdate(parsedGroup);
                    }
                }

                context.SaveChanges();
            }
        }
    }
}
