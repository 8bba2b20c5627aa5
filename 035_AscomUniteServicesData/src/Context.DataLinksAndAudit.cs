/*
 * Enforces the links that external applications hold on platform records when one of those records
 * is deleted, and turns tracked entity changes into JSON audit records. On the delete path, an
 * AssertAndEffectuateDataLink overload picks the DataLink rows that point at the given id and
 * type. CheckDeleteAllowedAndDeleteLinkRelationships then acts on each link by its kind: it
 * refuses the delete, calls a plugin loaded from the application's folder and cached in plugins,
 * or clears the link's references. On the audit path, ProcessConfigAudit asks SkipAudit whether to
 * skip each entry and uses FilterPropertyValues to build JsonAudit items; ProcessRelationAuditData
 * does the same for relationship pairs, appending to a list the caller supplies. Deletions and
 * cleared references are only staged on tracked entities, so they reach the database with the
 * caller's later save.
 */
using Ascom.Unite.Services.Data.Attributes;
using Ascom.Unite.Services.Data.Extension.Interfaces;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.Exceptions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Ascom.Unite.UtilityLibrary.DotNet;
using System.ServiceModel;
using System.Collections;

namespace Ascom.Unite.Services.Data
{
    /// <summary>
    /// Class encapsulates the database context.
    /// </summary>
    /// <seealso cref="System.Data.Entity.DbContext" />
    public partial class Context : DbContext
    {
        /// <summary>
        /// Asserts the and effectuate data link.
        /// </summary>
        /// <param name="id">The unique identifier.</param>
        /// <param name="type">The type.</param>
        /// <exception cref="Ascom.Unite.Services.Exceptions.DeleteProhibitedException">foreign key violation</exception>
        private void AssertAndEffectuateDataLink(Guid id, Type type)
        {
            // Stays null for any type other than the two handled below, and the null check further
            // down then makes the call a no-op.
            IEnumerable<DataLink> links = null;

            // Compares the exact type, unlike the int overload, which compares the base type.
            if (type == typeof(EventKind))
            {
                // Builds a deferred query; nothing runs against the database until
                // CheckDeleteAllowedAndDeleteLinkRelationships materializes it.
                links = DataLinks.Where(link => link.EventKind.Id == id);
            }

            if (type == typeof(MessageTemplate))
            {
                links = DataLinks.Where(link => link.MessageTemplate.Id == id);
            }

            if (links != null)
            {
                CheckDeleteAllowedAndDeleteLinkRelationships(type, links);
            }
        }

        /// <summary>
        /// Asserts the and effectuate data link.
        /// </summary>
        /// <param name="id">The unique identifier.</param>
        /// <param name="type">The type.</param>
        /// <exception cref="Ascom.Unite.Services.Exceptions.DeleteProhibitedException">foreign key violation</exception>
        private void AssertAndEffectuateDataLink(int id, Type type)
        {
            // Stays null when no base type matches; CheckDeleteAllowedAndDeleteLinkRelationships
            // treats null as having no links, so the delete goes ahead unchecked.
            IEnumerable<DataLink> links = null;

            // Matches on type.BaseType, so the caller must pass a type derived directly from one
            // of these entity classes. Example: a runtime type whose base is Location selects the
            // Location branch, while a type whose BaseType is some other class matches nothing.
            if (type.BaseType == typeof(User))
            {
                links = DataLinks.Where(link => link.User.Id == id);
            }

            if (type.BaseType == typeof(Location))
            {
                links = DataLinks.Where(link => link.Location.Id == id);
            }

            if (type.BaseType == typeof(Organization))
            {
                links = DataLinks.Where(link => link.Organization.Id == id);
            }

            if (type.BaseType == typeof(MessagingGroup))
            {
                links = DataLinks.Where(link => link.MessagingGroup.Id == id);
            }

            if (type.BaseType == typeof(DeviceAddress))
            {
                links = DataLinks.Where(link => link.DeviceAddress.Id == id);
            }

            if (type.BaseType == typeof(AssignmentArea))
            {
                links = DataLinks.Where(link => link.AssignmentArea.Id == id);
            }

            if (type.BaseType == typeof(Integration))
            {
                links = DataLinks.Where(link => link.Integration.Id == id);
            }

            if (type.BaseType == typeof(Event))
            {
                links = DataLinks.Where(link => link.Event.Id == id);
            }

            // Called even when links is null; the null is handled inside the callee.
            CheckDeleteAllowedAndDeleteLinkRelationships(type, links);
        }

        /// <summary>
        /// Checks the type of the delete allowed and delete link dependencies.
        /// Based on DataLinkKind action is taken
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="links">The links.</param>
        /// <exception cref="Ascom.Unite.Services.Exceptions.DeleteProhibitedException">foreign key violation</exception>
        private void CheckDeleteAllowedAndDeleteLinkRelationships(Type type, IEnumerable<DataLink> links)
        {
            // A null sequence means the type had no link mapping, so nothing is checked or
            // removed.
            if (links != null)
            {
                // Materializing once runs the query a single time, so the three passes below all
                // see the same set of links.
                List<DataLink> lLinks = links.ToList();

                //If DataLinkKind is DNA, throw exception and prohibit delete
                if (lLinks.Any(link => link.LinkKind == DataLinkKindEnum.DeleteNotAllowed))
                {
                    // The exception reports the application of the first link in the list, which
                    // is whatever link the query returned first.
                    DataLink dataLink = lLinks.First();
                    // Uses type.BaseType.Name as the entity name, so for the Guid overload this is
                    // the base class name of EventKind or MessageTemplate, not the type itself.
                    throw new DeleteProhibitedException(DeleteProhibitedReason.DeleteRelationNotAllowed,
                        type.BaseType.Name, dataLink.Application.ApplicationIdentifier,
                        dataLink.Application.Description, "Delete not allowed");
                }

                //If DataLinkKind is DSAS, call IDataLinkPlugin.Delete method to allow source application to execute cleanup operations.
                foreach (var link in lLinks.Where(link => link.LinkKind == DataLinkKindEnum.DeleteSupportedApiSupplied))
                {
                    // Each such link makes the owning application's plugin delete its foreign
                    // object, and then the matching links are removed.
                    DeleteRelatedPost(link.ForeignObjectType, link.ForeignId, link.Application);
                }

                //If DataLinkKind is DA remove link and set Application tables to DB NULL
                foreach (var link in lLinks.Where(link => link.LinkKind == DataLinkKindEnum.DeleteAllowed))
                {
                    // These links are kept but lose their references to platform objects, as
                    // DeleteRelationshipToPlatform shows.
                    DeleteRelationshipToPlatform(link.ForeignObjectType, link.ForeignId, link.Application);
                }
            }
        }

        /// <summary>
        /// Deletes the related post.
        /// </summary>
        /// <param name="foreignObjectType">Type of the foreign object.</param>
        /// <param name="foreignId">The foreign identifier.</param>
        /// <param name="application">The application.</param>
        /// <exception cref="Ascom.Unite.Services.Exceptions.DataLinkMissingException"></exception>
        private void DeleteRelatedPost(string foreignObjectType, string foreignId, Application application)
        {
            // Plugins are cached per application identifier, so each application's folder is
            // scanned only once per context instance. A failed load adds nothing to the cache, so
            // the next call tries the load again.
            if (!plugins.ContainsKey(application.ApplicationIdentifier))
            {
                try
                {
                    // DirectoryInfo.GetFiles throws if the plugin folder does not exist; that
                    // exception falls through to the bare rethrow below.
                    plugins.Add(application.ApplicationIdentifier,
                        LoadPlugin(new DirectoryInfo(application.DataLinkPluginFolder).GetFiles("*.dll"), application));
                }
                catch (Exception e)
                {
                    // A type load failure is wrapped together with its first loader exception,
                    // which carries the real cause. Any other exception, or one with no loader
                    // exceptions, is rethrown with its stack intact.
                    if (e is ReflectionTypeLoadException exception)
                    {
                        if (exception.LoaderExceptions.Any())
                        {
                            throw new DataLinkMissingException(
                                $"Error loading the interface for application {application.ApplicationIdentifier} from the folder {application.DataLinkPluginFolder}. \n\r See inner exception for details.",
                                exception.LoaderExceptions.First());
                        }
                    }

                    throw;
                }
            }

            // Indexing cannot fail here because the key was either present already or just added.
            IDataLinkPlugin plugin = plugins[application.ApplicationIdentifier];

            // A null entry in the cache is reported as a missing data link.
            if (plugin != null)
            {
                try
                {
                    // Any failure in the plugin is wrapped so callers see a single exception type,
                    // but only the message is kept, not the inner exception.
                    plugin.DeleteObject(foreignObjectType, foreignId);
                }
                catch (Exception e)
                {
                    throw new DataLinkMissingException(e.Message);
                }

                // Links are removed only after the plugin deletes successfully; if it throws, the
                // links stay in place.
                RemoveLink(foreignObjectType, foreignId, application.ApplicationIdentifier);
            }
            else
            {
                throw new DataLinkMissingException();
            }
        }

        /// <summary>
        /// Loads the plugin.
        /// </summary>
        /// <param name="dlls">The DLLS.</param>
        /// <param name="application">The application.</param>
        /// <returns></returns>
        /// <exception cref="DataLinkMissingException"></exception>
        private IDataLinkPlugin LoadPlugin(FileInfo[] dlls, Application application)
        {
            // Files are tried in the order GetFiles returns them, and the first matching plugin
            // type found wins.
            foreach (var item in dlls.Select(dll => dll.FullName))
            {
                // If the file name matches an assembly this assembly already references, that
                // assembly is loaded by identity rather than from the file path.
                var assemblyName = Assembly.GetExecutingAssembly().GetReferencedAssemblies().FirstOrDefault(item1 => item1.Name.Equals(Path.GetFileNameWithoutExtension(item)));
                var assembly = assemblyName == null ? Assembly.LoadFrom(item) : Assembly.Load(assemblyName);

                // Takes exported types that have a base type and are assignable to
                // IDataLinkPlugin, so interfaces are skipped because their BaseType is null.
                foreach (var type in from test in assembly.ExportedTypes where test.BaseType != null && typeof(IDataLinkPlugin).IsAssignableFrom(test) select test)
                {
                    // The type's ExportMetadata entry named ApplicationIdentifier must parse as a
                    // Guid equal to the application's identifier. A value that is not a Guid
                    // string makes Guid.Parse throw, which ends the scan.
                    if (type.GetCustomAttributes(typeof(ExportMetadataAttribute)).Cast<ExportMetadataAttribute>().FirstOrDefault(item1 => item1.Name.Equals("ApplicationIdentifier") && Guid.Parse((string)item1.Value).Equals(application.ApplicationIdentifier)) != null)
                    {
                        Activator.CreateInstance(type);
                        // Requires a public parameterless constructor, because
                        // Activator.CreateInstance(Type) uses that constructor.
                        return (IDataLinkPlugin)Activator.CreateInstance(type);
                    }
                }
            }

            // Also reached when the folder holds no DLLs.
            throw new DataLinkMissingException(
                $"Missing interface for application {application.ApplicationIdentifier} from the folder {application.DataLinkPluginFolder}.");
        }

        /// <summary>
        /// Removes the link.
        /// </summary>
        /// <param name="foreignObjectType">Type of the foreign object.</param>
        /// <param name="foreignId">The foreign identifier.</param>
        /// <param name="applicationIdentifier">The application identifier.</param>
        private void RemoveLink(string foreignObjectType, string foreignId, Guid applicationIdentifier)
        {
            // Matches on object type, foreign id and application together, so every link for that
            // foreign object is removed, whichever platform object it points at.
            foreach (var dataLink in DataLinks.Where(link =>
                link.ForeignObjectType == foreignObjectType && link.ForeignId == foreignId &&
                link.Application.ApplicationIdentifier == applicationIdentifier))
            {
                // Marking the entry Deleted only stages the removal; it is written on the next
                // save.
                Entry(dataLink).State = EntityState.Deleted;
            }
        }

        /// <summary>
        /// Deletes the relationship to platform.
        /// </summary>
        /// <param name="foreignObjectType">Type of the foreign object.</param>
        /// <param name="foreignId">The foreign identifier.</param>
        /// <param name="application">The application.</param>
        private void DeleteRelationshipToPlatform(string foreignObjectType, string foreignId, Application application)
        {
            // Applies the same type, id and application match as RemoveLink. Here the link rows
            // are kept and only their navigation references are cleared.
            foreach (var dataLink in DataLinks.Where(link =>
                link.ForeignObjectType == foreignObjectType && link.ForeignId == foreignId &&
                link.Application.ApplicationIdentifier == application.ApplicationIdentifier))
            {
                // Each reference is set to null, so after the loop a matching link points at no
                // platform object at all.
                if (dataLink.DeviceAddress != null)
                {
                    dataLink.DeviceAddress = null;
                }

                if (dataLink.EventKind != null)
                {
                    dataLink.EventKind = null;
                }

                if (dataLink.Location != null)
                {
                    dataLink.Location = null;
                }

                if (dataLink.MessagingGroup != null)
                {
                    dataLink.MessagingGroup = null;
                }

                if (dataLink.Organization != null)
                {
                    dataLink.Organization = null;
                }

                if (dataLink.User != null)
                {
                    dataLink.User = null;
                }

                if (dataLink.AssignmentArea != null)
                {
                    dataLink.AssignmentArea = null;
                }

                if (dataLink.Integration != null)
                {
                    dataLink.Integration = null;
                }

                if (dataLink.Event != null)
                {
                    dataLink.Event = null;
                }

                if (dataLink.MessageTemplate != null)
                {
                    dataLink.MessageTemplate = null;
                }
            }
        }

        #region CidaAudit

        /// <summary>
        /// Determines whether the audit should be skipped.
        /// </summary>
        /// <param name="auditEntity">The audit entity (can be null).</param>
        /// <returns>True if the audit should be skipped; false otherwise.</returns>
        internal bool SkipAudit(DbEntityEntry auditEntity)
        {
            try
            {
                // A null entry is audited, not skipped.
                if (auditEntity == null)
                {
                    return false;
                }

                // Only Modified entries can be skipped; added entries (Unchanged after the early
                // save) and deleted ones are always audited.
                if (auditEntity.State != EntityState.Modified)
                {
                    return false;
                }

                // The cache key is the runtime type's short name, so two types with the same name
                // in different namespaces would share one entry.
                var entityPropertyName = auditEntity.Entity.GetType().Name;
                List<string> notAuditedProperty;

                // The list of DoNotAudit property names is found by reflection once per type name
                // and then reused from propertiesWithDoNotAuditAttribute.
                if (!propertiesWithDoNotAuditAttribute.TryGetValue(entityPropertyName, out notAuditedProperty))
                {
                    notAuditedProperty =
                        auditEntity.Entity.GetType().GetMembers().Where(x => x.MemberType == MemberTypes.Property &&
                                                                             x.GetCustomAttribute<
                                                                                     DoNotAuditAttribute>() !=
                                                                             null).Select(x => x.Name).ToList();
                    propertiesWithDoNotAuditAttribute.Add(entityPropertyName, notAuditedProperty);
                }

                // A type with no DoNotAudit properties is always audited.
                if (!notAuditedProperty.Any()) return false;
                // Skips only when every changed property is either Timestamp or marked DoNotAudit.
                // Example: if only a DoNotAudit property changed, HasAnyNormalFieldChanged returns
                // false and the audit is skipped.
                return !HasAnyNormalFieldChanged(notAuditedProperty, auditEntity);
            }
            catch (Exception)
            {
                // Any reflection or lookup failure falls back to auditing the entry.
                return false;
            }
        }

        /// <summary>
        /// Determines whether any normal property changed.
        /// </summary>
        /// <param name="notAuditedProperties">The not audited property names.</param>
        /// <param name="auditEntity">The audit entity.</param>
        /// <returns>
        /// True if a normal property changed; false only "Attribute" changes.
        /// </returns>
        private bool HasAnyNormalFieldChanged(List<string> notAuditedProperties, DbEntityEntry auditEntity)
        {
            // Walks the original property names and compares each one with its current value.
            foreach (var propertyName in auditEntity.OriginalValues.PropertyNames)
            {
                // Timestamp is ignored in any letter case, so a change that only bumps the row
                // version never counts as a normal change.
                if (propertyName.Equals("Timestamp", StringComparison.OrdinalIgnoreCase) ||
                    notAuditedProperties.Contains(propertyName))
                {
                    continue;
                }

                var originalValue = auditEntity.OriginalValues[propertyName];
                var newValue = auditEntity.CurrentValues[propertyName];

                // object.Equals copes with nulls and boxed values: two boxed 5s are equal, and
                // null against a value is unequal.
                if (!object.Equals(originalValue, newValue))
                {
                    // Returns at the first audited property that differs, without checking the
                    // rest.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the changed properties for an entity.
        /// </summary>
        /// <param name="currentValues">The current values.</param>
        /// <param name="originalValues">The original values.</param>
        /// <returns>A list of properties that have changed.</returns>
        private List<string> GetChangedPropertiesForEntity(DbPropertyValues currentValues,
            DbPropertyValues originalValues)
        {
            var changedProperties = new List<string>();

            // Collects every differing property except Timestamp, including properties marked
            // DoNotAudit.
            foreach (var propertyName in originalValues.PropertyNames)
            {
                var originalValue = originalValues[propertyName];
                var newValue = currentValues[propertyName];

                if (!object.Equals(originalValue, newValue) &&
                    !propertyName.Equals("Timestamp", StringComparison.OrdinalIgnoreCase))
                {
                    changedProperties.Add(propertyName);
                }
            }

            return changedProperties;
        }

        /// <summary>
        /// Checks if the property mentioned contains no audit attribute.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="auditEntity"></param>
        /// <returns></returns>
        private bool PropertyHasNoAuditAttribute(string propertyName, DbEntityEntry auditEntity)
        {
            // An empty name or a null entry counts as having no attribute.
            if (string.IsNullOrEmpty(propertyName) || auditEntity == null)
            {
                return false;
            }

            // Looks up a public property of that name on the entity's runtime type; if none is
            // found, the property is treated as audited.
            var property = auditEntity.Entity.GetType().GetProperty(propertyName);

            if (property == null)
            {
                return false;
            }

            return Attribute.IsDefined(property, typeof(DoNotAuditAttribute));
        }

        /// <summary>
        /// Takes tracked entries and appends one JsonAudit per entry that SkipAudit does not skip.
        /// </summary>
        private void ProcessConfigAudit(List<DbEntityEntry> auditedEntities, ref List<JsonAudit> listJsonAudit)
        {
            foreach (var auditEntity in auditedEntities)
            {
                // A detached entity is attached again to the set of its runtime type before
                // SkipAudit reads its state and values.
                if (auditEntity.State == EntityState.Detached)
                {
                    this.Set(auditEntity.Entity.GetType()).Attach(auditEntity.Entity);
                }

                if (!SkipAudit(auditEntity))
                {
                    var auditedEntity = auditEntity.Entity as IAuditedEntity;
                    var guidAuditedEntity = auditEntity.Entity as IAuditedGuidEntity;
                    // An entity has either an int or a Guid key, so joining the two strings gives
                    // just that key. Example: int id 42 gives "42"; an entity with neither gives
                    // an empty Id.
                    var strId = auditedEntity != null
                        ? auditedEntity.Id.ToString(CultureInfo.InvariantCulture)
                        : string.Empty;
                    var strGuidId = guidAuditedEntity != null ? guidAuditedEntity.Id.ToString() : string.Empty;

                    // A Deleted entry gets no current values and an Unchanged entry gets no
                    // original values; a Modified entry gets both.
                    var jsonAudit = new JsonAudit
                    {
                        Entity = new JsonAudit.JsonEntity
                        {
                            Id = strId + strGuidId,
                            EntityState = auditEntity.State.ToString(),
                            AuditEntity = GetObjectType(auditEntity.Entity),
                            OccuredAt = DateTimeOffset.Now,
                            UserName = CurrentUser.GetUserName(),
                            Source = Source
                        },
                        CurrentValues = auditEntity.State != EntityState.Deleted
                            ? FilterPropertyValues(auditEntity, auditEntity.CurrentValues)
                            : null,
                        OriginalValues = auditEntity.State != EntityState.Unchanged
                            ? FilterPropertyValues(auditEntity, auditEntity.OriginalValues)
                            : null
                    };
                    listJsonAudit.Add(jsonAudit);
                }
            }
        }

        /// <summary>
        /// Processes the relationship audit data.
        /// </summary>
        /// <param name="relationships">The relationships.</param>
        /// <param name="listJsonAudit">The list json audit.</param>
        /// <param name="entityState">State of the entity.</param>
        private void ProcessRelationAuditData(IEnumerable<Tuple<object, object>> relationships,
            ref List<JsonAudit> listJsonAudit, string entityState)
        {
            // Each pair produces a single audit record: Item1 supplies the entity and its Id,
            // Item2 supplies RelatedEntity and RelatedId.
            foreach (var relationship in relationships)
            {
                var auditedEntity = relationship.Item1 as IAuditedEntity;
                var guidAuditedEntity = relationship.Item1 as IAuditedGuidEntity;
                var auditedrEntity = relationship.Item2 as IAuditedEntity;
                var guidAuditedrEntity = relationship.Item2 as IAuditedGuidEntity;
                var strId = auditedEntity != null
                    ? auditedEntity.Id.ToString(CultureInfo.InvariantCulture)
                    : string.Empty;
                var strGuidId = guidAuditedEntity != null ? guidAuditedEntity.Id.ToString() : string.Empty;
                var strrId = auditedrEntity != null
                    ? auditedrEntity.Id.ToString(CultureInfo.InvariantCulture)
                    : string.Empty;
                var strGuidrId = guidAuditedrEntity != null ? guidAuditedrEntity.Id.ToString() : string.Empty;

                // Relationship records carry no property values, only the two ids, their type
                // names and the state text the caller passed in.
                var jsonAudit = new JsonAudit
                {
                    Entity = new JsonAudit.JsonEntity
                    {
                        Id = strId + strGuidId,
                        EntityState = entityState,
                        AuditEntity = GetObjectType(relationship.Item1),
                        RelatedEntity = GetObjectType(relationship.Item2),
                        OccuredAt = DateTimeOffset.Now,
                        UserName = CurrentUser.GetUserName(),
                        RelatedId = strrId + strGuidrId,
                        Source = Source
                    }
                };

                listJsonAudit.Add(jsonAudit);
            }
        }

        /// <summary>
        /// Filter value properties. This function will exclude anything
        /// that will not affects the enduser or is not part of the audit requirement.
        /// </summary>
        /// <param name="auditEntity">The audit entity.</param>
        /// <param name="propertyValues">The property values.</param>
        /// <returns>A dictionary with filtered properties.</returns>
        private Dictionary<object, object> FilterPropertyValues(DbEntityEntry auditEntity,
            DbPropertyValues propertyValues)
        {
            var filteredData = new Dictionary<object, object>();

            // The DoNotAudit check uses reflection once per property on every call, because it
            // does not use the SkipAudit cache.
            foreach (var propertyName in from name in propertyValues.PropertyNames
                                         where !name.Equals("Timestamp", StringComparison.OrdinalIgnoreCase) &&
                                               !PropertyHasNoAuditAttribute(name, auditEntity)
                                         select name)
            {
                // Keys are the property names; values are strings, or null when the property value
                // is null.
                filteredData.Add(propertyName, ConvertToString(propertyValues[propertyName]));
            }

            return filteredData;
        }

        #endregion

        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        /// <param name="object">The object.</param>
        /// <returns>The type of the object.</returns>
        private string GetObjectType(object @object)
        {
            // Using the base type name reports a subclass under its parent's name. Example: for a
            // class derived from User this returns "User", while a class deriving straight from
            // object returns its own name.
            var objectType = @object.GetType().BaseType;

            // BaseType is null only for object itself, so this path returns "Object".
            if (objectType == null)
            {
                //Top level object
                return @object.GetType().Name;
            }

            if (objectType.Name != "Object")
            {
                return objectType.Name;
            }

            return @object.GetType().Name;
        }

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>A string.</returns>
        private string ConvertToString(object value)
        {
            if (value == null)
            {
                return null;
            }

            // Byte arrays become Base64, for example {1, 2, 3} becomes "AQID". Everything else
            // uses ToString(), which formats numbers and dates in the current culture.
            return value is byte[] array ? Convert.ToBase64String(array) : value.ToString();
        }
    }
}
