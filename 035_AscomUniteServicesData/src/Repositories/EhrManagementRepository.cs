/*
 * Reads and writes EHR integration settings (categories, elements, message fields, translation
 * tables and mappings) through the Entity Framework Context, using the converter classes to turn
 * entities into data contracts and back. Most public methods open their own Context on the stored
 * connection string. Writes call SaveChanges once at the end, so a method's changes are saved
 * together. The AddTemplate methods copy an integration's template into real rows; the mapping
 * copy finds the copied elements, tables and fields of the same integration by TemplateId, so it
 * must run after those copies are saved, and the element copy needs the categories first.
 * GetIntegrationEngineDataContract turns the mapped element tree into an XML message prototype
 * plus an address and port.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Xml.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// Data access for EHR integrations; every method works on entities tracked by one Context and
    /// returns converted data contracts rather than entities.
    /// </summary>
    public class EhrManagementRepository : Repository
    {
        /// <summary>
        /// Reads the connection string named "Context" from the application configuration and
        /// passes it to the other constructor.
        /// </summary>
        public EhrManagementRepository()
            : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString)
        {
        }

        public EhrManagementRepository(string connectionString)
            : base(connectionString)
        {
        }

        public virtual IEnumerable<MessageFieldDataContract> GetMessageFields()
        {
            // The query is turned into a list with ToList before the converter runs, so conversion
            // happens in memory on loaded entities, not in the database query.
            using (var context = new Context(this.connectionString))
            {
                //Only return top level fields, the rest are returned as children
                return context.EhrMessageFields.Where(item => item.ParentId == null).ToList().Select(item =>
                {
                    return MessageFieldConverter.Convert(item);
                }).ToList();
            }
        }

        /// <summary>
        /// Same as the overload above, but limited to the fields whose EhrIntegration has the given
        /// id; returns an empty list when none match.
        /// </summary>
        public virtual List<MessageFieldDataContract> GetMessageFields(int ehrIntegrationId)
        {
            using (var context = new Context(this.connectionString))
            {
                //Only return top level fields, the rest are returned as children
                return context.EhrMessageFields.Where(x => x.EhrIntegration.Id == ehrIntegrationId && x.ParentId == null).ToList().Select(item =>
                {
                    return MessageFieldConverter.Convert(item);
                }).ToList();
            }
        }


        /// <summary>
        /// Copies the template's element tree into the integration, once per copied category: a
        /// category with TemplateId T receives every root element template whose EhrCategory.Id
        /// equals T, with all their descendants. Categories must already exist for the integration,
        /// or nothing is added. First throws if the integration id is not found.
        /// </summary>
        public void AddTemplateEhrElementsToIntegration(EhrIntegrationDataContract ehrIntegrationDataContract)
        {
            using (var context = new Context(this.connectionString, true))
            {
                var ehrIntegration = context.EhrIntegrations.First(x => x.Id.Equals(ehrIntegrationDataContract.Id));
                var top = ehrIntegration.Template.EhrElementTemplates.ToList();
                var categories = context.EhrCategories.Where(x => x.EhrIntegration.Id.Equals(ehrIntegrationDataContract.Id)).ToList();
                foreach (var category in categories)
                {
                    // Only root templates are taken here; their descendants are attached by the
                    // recursive AddEhrElementChildren call.
                    foreach (var m in top.Where(x => !x.ParentId.HasValue).Where(a => a.EhrCategory.Id.Equals(category.TemplateId)).ToList())
                    {
                        var i = EhrElementTemplateConverter.Convert(m);
                        // With topNode true the converted root itself is filled in and receives
                        // the children, so only the root has to be added to the set below.
                        this.AddEhrElementChildren(ehrIntegration, m, ref i, category, true);
                        context.EhrElements.Add(i);
                    }
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Copies every root message field template of the integration's template, with all
        /// descendants, into new message fields of the integration, and saves them in one
        /// SaveChanges.
        /// </summary>
        public virtual void AddTemplateMessageFieldsToIntegration(EhrIntegrationDataContract ehrIntegrationDataContract)
        {
            using (var context = new Context(this.connectionString, true))
            {
                var ehrIntegration = context.EhrIntegrations.First(x => x.Id.Equals(ehrIntegrationDataContract.Id));
                var top = ehrIntegration.Template.EhrMessageFieldTemplate.Where(a => !a.ParentId.HasValue).ToList();
                foreach (var m in top)
                {
                    var i = MessageFieldTemplateConverter.ConvertToMessageField(m);
                    this.AddMessageFieldChildren(ehrIntegration, m, ref i, true);
                    context.EhrMessageFields.Add(i);
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Copies each translation table template, with its data rows, into a new table of the
        /// integration. TemplateId records the template id so AddTemplateMappingToIntegration can
        /// later find this copy.
        /// </summary>
        public virtual void AddTemplateEhrTranslationTablesAndDataToIntegration(EhrIntegrationDataContract ehrIntegrationDataContract)
        {
            using (var context = new Context(this.connectionString, true))
            {
                var ehrIntegration = context.EhrIntegrations.First(x => x.Id.Equals(ehrIntegrationDataContract.Id));
                var tables = ehrIntegration.Template.EhrTranslationTableTemplates.ToList();
                var translationList = new List<EhrTranslationTable>();
                foreach (var item in tables)
                {
                    var newTable = new EhrTranslationTable
                    {
                        Filename = item.Filename,
                        TranslationData = item.EhrTranslationDataTemplates.Select(dataTemplate => EhrTranslationDataTemplateConverter.Converter(dataTemplate)).ToList(),
                        EhrIntegration = ehrIntegration,
                        TemplateId = item.Id
                    };

                    translationList.Add(newTable);
                }

                context.TranslationTables.AddRange(translationList);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Single throws when no field, or more than one, has this id.
        /// </summary>
        public virtual MessageFieldDataContract GetMessageField(int id)
        {
            using (var context = new Context(this.connectionString))
            {

                return MessageFieldConverter.Convert(context.EhrMessageFields.Single(item => item.Id == id));
            }
        }

        /// <summary>
        /// When no field has parentId (for example 0), the new field is added as a root; otherwise
        /// it goes into the parent's Children. The integration must exist, or Single throws. The
        /// result is converted after SaveChanges, so it carries the id the database gave it.
        /// </summary>
        public virtual MessageFieldDataContract AddMessageField(int integrationId, int parentId, MessageFieldDataContract messageFieldDataContract)
        {
            using (var context = new Context(this.connectionString))
            {
                var toAdd = new EhrMessageField();
                MessageFieldConverter.Populate(toAdd, messageFieldDataContract);
                toAdd.EhrIntegration = context.EhrIntegrations.Single(a => a.Id == integrationId);
                var parent = context.EhrMessageFields.SingleOrDefault(item => item.Id == parentId);
                if (parent != null)
                {
                    parent.Children.Add(toAdd);
                }
                else
                {
                    context.EhrMessageFields.Add(toAdd);
                }
                context.SaveChanges();

                return MessageFieldConverter.Convert(toAdd);
            }
        }

        /// <summary>
        /// Unlike the overload above, this one converts the contract without its children and does
        /// not set an integration. The parent rule is the same: no field with parentId means the
        /// new field becomes a root.
        /// </summary>
        public virtual MessageFieldDataContract AddMessageField(MessageFieldDataContract messageFieldDataContract, int parentId)
        {
            using (var context = new Context(this.connectionString))
            {
                var toAdd = MessageFieldConverter.ConvertWithoutChildren(messageFieldDataContract);
                var parent = context.EhrMessageFields.SingleOrDefault(item => item.Id == parentId);
                if (parent != null)
                {
                    parent.Children.Add(toAdd);
                    toAdd = parent.Children.Last();
                }
                else
                {
                    context.EhrMessageFields.Add(toAdd);
                }
                context.SaveChanges();

                return MessageFieldConverter.Convert(toAdd);
            }
        }

        /// <summary>
        /// Every contract is converted and added in the same Context, then saved together; an empty
        /// sequence saves nothing.
        /// </summary>
        public virtual void AddMessageFields(IEnumerable<MessageFieldDataContract> messageFieldDataContracts)
        {
            using (var context = new Context(this.connectionString))
            {
                foreach (var item in messageFieldDataContracts)
                {
                    context.EhrMessageFields.Add(MessageFieldConverter.Convert(item));
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes the field and its whole subtree. GetMessageFieldsToDelete lists descendants
        /// before their parents, and every one is marked deleted before the single SaveChanges.
        /// </summary>
        public virtual void DeleteMessageField(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                List<EhrMessageField> deleteList = new List<EhrMessageField>();
                GetMessageFieldsToDelete(context, deleteList, id);
                foreach (var item in deleteList)
                {
                    context.Entry(item).State = EntityState.Deleted;
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// SingleOrDefault passes null to the converter when no mapping has this id.
        /// </summary>
        public virtual EhrMappingDataContract GetMapping(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                return EhrMappingConverter.Convert(context.EhrMappings.SingleOrDefault(item => item.Id == id));
            }
        }

        public virtual IEnumerable<EhrTranslationTableDataContract> GetTranslationTables(int integrationId)
        {
            using (var context = new Context(this.connectionString))
            {
                return
                    context.TranslationTables.Where(x => x.EhrIntegration.Id.Equals(integrationId))
                        .ToList()
                        .Select(element => EhrTranslationTableConverter.Convert(element))
                        .ToList();
            }
        }

        /// <summary>
        /// The id is that of the parent Integration, not of the EhrIntegration; the method returns
        /// null when no EhrIntegration points to it, and SingleOrDefault throws if more than one
        /// does. Only root message fields are loaded. Their Select is not turned into a list, so
        /// conversion runs when the caller enumerates MessageFields.
        /// </summary>
        public virtual EhrIntegrationDataContract GetIntegrationByParentIntegrationId(int id)
        {
            var context = new Context(this.connectionString);
            if (context.EhrIntegrations.SingleOrDefault(i => i.Integration.Id == id) != null)
            {
                var ehrIntegration = context.EhrIntegrations.Single(i => i.Integration.Id == id);
                var ehrMessageFields = context.EhrMessageFields.Where(a => a.ParentId == null && a.EhrIntegration.Id == ehrIntegration.Id).ToList();
                var result = EhrIntegrationConverter.Convert(ehrIntegration);
                result.MessageFields = ehrMessageFields.Select(a => MessageFieldConverter.Convert(a));

                return result;
            }

            return null;
        }

        /// <summary>
        /// Creates the EHR integration for an existing Integration with the given port. Description
        /// is taken from the integration's name. Single requires exactly one row in
        /// EhrIntegrationTemplates, otherwise it throws.
        /// </summary>
        public virtual EhrIntegrationDataContract AddIntegration(IntegrationDataContract integrationDataContract, int port)
        {
            using (var context = new Context(this.connectionString))
            {
                var integration = context.Integrations.First(x => x.Id.Equals(integrationDataContract.Id));
                var toAdd = new EhrIntegration
                    {
                        Description = integrationDataContract.Name,
                        Integration = integration,
                        Port = port,
                        Template = context.EhrIntegrationTemplates.Single()
                    };

                // Add returns the entity it tracks; after SaveChanges its Id is filled in for the
                // returned contract.
                toAdd = context.EhrIntegrations.Add(toAdd);
                context.SaveChanges();

                return EhrIntegrationConverter.Convert(toAdd);
            }
        }

        /// <summary>
        /// The integration is looked up by id and First throws if none exists; the saved category
        /// is returned with its new id.
        /// </summary>
        public virtual EhrCategoryDataContract AddCategory(int integrationId, EhrCategoryDataContract ehrCategoryDataContract)
        {
            using (var context = new Context(this.connectionString))
            {
                var toAdd = new EhrCategory();
                EhrCategoryConverter.Populate(toAdd, ehrCategoryDataContract);
                toAdd.EhrIntegration = context.EhrIntegrations.First(x => x.Id.Equals(integrationId));
                toAdd = context.EhrCategories.Add(toAdd);
                context.SaveChanges();

                return EhrCategoryConverter.Convert(toAdd);
            }
        }

        /// <summary>
        /// Creates one category per category template of the integration's template. This must run
        /// before AddTemplateEhrElementsToIntegration, which places elements only into categories
        /// that already exist.
        /// </summary>
        public virtual void AddTemplateCategoriesToIntegration(EhrIntegrationDataContract ehrIntegrationDataContract)
        {
            using (var context = new Context(this.connectionString, true))
            {
                var ehrIntegration = context.EhrIntegrations.First(x => x.Id.Equals(ehrIntegrationDataContract.Id));
                foreach (var item in ehrIntegration.Template.EhrCategoryTemplates)
                {
                    var newCategory = EhrCategoryTemplateConverter.Convert(item);
                    newCategory.EhrIntegration = ehrIntegration;
                    context.EhrCategories.Add(newCategory);
                }

                context.SaveChanges();
            }
        }

        public virtual EhrCategoryDataContract GetCategory(int categoryId)
        {
            using (var context = new Context(this.connectionString))
            {
                return EhrCategoryConverter.Convert(context.EhrCategories.Single(x => x.Id == categoryId));
            }
        }

        /// <summary>
        /// Only the contract's Id is used to filter; loaded rows are converted in memory.
        /// </summary>
        public virtual List<EhrCategoryDataContract> GetCategories(EhrIntegrationDataContract ehrIntegrationDataContract)
        {
            using (var context = new Context(this.connectionString))
            {
                return context.EhrCategories.
                    Where(x => x.EhrIntegration.Id == ehrIntegrationDataContract.Id).ToList().
                    Select(item => { return EhrCategoryConverter.Convert(item); }).ToList();
            }
        }

        public virtual EhrElementDataContract GetElement(int elementId)
        {
            using (var context = new Context(this.connectionString))
            {
                return EhrElementConverter.Convert(context.EhrElements.Single(x => x.Id == elementId));
            }
        }

        /// <summary>
        /// Returns every element of the integration, not only roots, as flat contracts.
        /// </summary>
        public virtual List<EhrElementDataContract> GetElements(EhrIntegrationDataContract ehrIntegrationDataContract)
        {
            using (var context = new Context(this.connectionString))
            {
                return context.EhrElements.
                    Where(x => x.EhrIntegration.Id == ehrIntegrationDataContract.Id).ToList().
                    Select(item => { return EhrElementConverter.Convert(item); }).ToList();
            }
        }

        /// <summary>
        /// Builds one mapping per mapping template of the integration's template. Each mapping is
        /// linked to the copied element and, when set, the copied translation table and message
        /// field of this integration with the matching TemplateId. First throws when a copy is
        /// missing, so the element, table and field copies must be saved beforehand.
        /// </summary>
        public virtual void AddTemplateMappingToIntegration(EhrIntegrationDataContract ehrIntegrationDataContract)
        {
            using (var context = new Context(this.connectionString, true))
            {
                var ehrIntegration = context.EhrIntegrations.Single(a => a.Id == ehrIntegrationDataContract.Id);

                context.EhrMappingTemplates.Where(x => x.EhrIntegrationTemplate.Id.Equals(ehrIntegrationDataContract.Integration.Template.Id)).OrderBy(m => m.Id).ToList();
                var mm = ehrIntegration.Template.EhrMappingTemplates.ToList();
                var mappings = new List<EhrMapping>();
                foreach (var map in mm)
                {
                    // An empty Guid is treated as no translation table, so the table lookup below
                    // is skipped and the mapping gets no table.
                    if (map.EhrTranslationTableTemplateId == Guid.Empty)
                    {
                        map.EhrTranslationTableTemplateId = null;
                    }
                    var mapping = new EhrMapping
                    {
                        StaticValue = map.StaticValue,
                        MaxLength = map.MaxLength,
                        Prefix = map.Prefix,
                        Postfix = map.Postfix,
                        IsStatic = map.IsStatic,
                        EhrElement = context.EhrElements.First(x => x.TemplateId == map.EhrElementTemplateId && x.EhrIntegration.Id == ehrIntegration.Id),
                        EhrTranslationTable = map.EhrTranslationTableTemplateId != null ? context.TranslationTables.First(x => x.TemplateId == map.EhrTranslationTableTemplateId && x.EhrIntegration.Id == ehrIntegration.Id) : null,
                        EhrMessageField = map.MessageFieldTemplateId != null ? context.EhrMessageFields.First(x => x.TemplateId == map.MessageFieldTemplateId && x.EhrIntegration.Id == ehrIntegration.Id) : null,
                    };
                    mappings.Add(mapping);
                }

                context.EhrMappings.AddRange(mappings);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// The category comes from the contract's EhrCategory.Id and the integration from
        /// integrationId; First throws if either is missing.
        /// </summary>
        public virtual EhrElementDataContract AddElement(int integrationId, EhrElementDataContract ehrElementDataContract, int? parentId)
        {
            using (var context = new Context(this.connectionString))
            {
                var toAdd = new EhrElement();
                EhrElementConverter.Populate(toAdd, ehrElementDataContract);
                toAdd.EhrCategory = context.EhrCategories.First(x => x.Id == ehrElementDataContract.EhrCategory.Id);
                toAdd.EhrIntegration = context.EhrIntegrations.First(x => x.Id.Equals(integrationId));
                context.EhrElements.Add(toAdd);
                context.SaveChanges();

                return EhrElementConverter.Convert(toAdd);
            }
        }

        /// <summary>
        /// Loads the element by the contract's Id, copies the contract values onto it with
        /// Populate, and saves; Single throws when the id is unknown.
        /// </summary>
        public virtual EhrElementDataContract UpdateElement(EhrElementDataContract ehrElementDataContract)
        {
            using (var context = new Context(this.connectionString))
            {
                var toSave = context.EhrElements.Single(x => x.Id == ehrElementDataContract.Id);
                EhrElementConverter.Populate(toSave, ehrElementDataContract);
                context.SaveChanges();

                return EhrElementConverter.Convert(toSave);
            }
        }

        /// <summary>
        /// Builds the data a Mirth engine needs: an XML prototype rooted at an Element named
        /// PatientInfo, an address and a port. With an unknown id, ehrElements stays null, the
        /// prototype has only the root, the address falls back to the first server endpoint, and
        /// the port defaults to 6661.
        /// </summary>
        public virtual IntegrationEngineDataContract GetIntegrationEngineDataContract(int ehrIntegrationId)
        {
            using (var context = new Context(this.connectionString))
            {
                var root = new XElement("Element", new XElement("Name", "PatientInfo"));
                var ehrIntegration = context.EhrIntegrations.SingleOrDefault(i => i.Id == ehrIntegrationId);

                var ehrElements = ehrIntegration?.EhrElements.Where(c => !c.ParentId.HasValue).ToList();

                // Adds an XML branch under the root for each root element that has a mapping
                // somewhere in its subtree.
                this.CreateEhrElementPrototype(ehrElements, root);

                var ip = ehrIntegration?.Integration.Module?.Url.Replace("https:", string.Empty).Replace("/", string.Empty);

                // Without a module the first server endpoint's Host is used; First throws when the
                // ServerEndpoints table is empty.
                if (ehrIntegration?.Integration.Module == null)
                {
                    ip = context.ServerEndpoints.First().Host;
                }

                return new IntegrationEngineDataContract
                {
                    Ip = ip ?? string.Empty,
                    Port = ehrIntegration?.Port ?? 6661,
                    MessagePrototype = new MessagePrototypeDataContract { DataString = root.ToString() }
                };
            }
        }

        /// <summary>
        /// Marks the integration with the contract's Id as deleted and saves; Single throws when it
        /// does not exist.
        /// </summary>
        public void DeleteEhrIntegration(EhrIntegrationDataContract ehrIntegrationDataContract)
        {
            using (var context = new Context(this.connectionString))
            {
                var toDelete = context.EhrIntegrations.Single(item => item.Id == ehrIntegrationDataContract.Id);
                context.Entry(toDelete).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Marks every category of the integration as deleted and saves them together; with no
        /// categories, SaveChanges has nothing to do.
        /// </summary>
        public void DeleteEhrCategories(EhrIntegrationDataContract ehrIntegrationDataContract)
        {
            using (var context = new Context(this.connectionString))
            {
                foreach (var item in context.EhrCategories.Where(item => item.EhrIntegration.Id == ehrIntegrationDataContract.Id))
                {
                    context.Entry(item).State = EntityState.Deleted;
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Returns only modules whose capability declares ModuleKind.MirthConnect.
        /// </summary>
        public virtual IEnumerable<ModuleDataContract> GetMirthModules()
        {
            using (var context = new Context(this.connectionString))
            {
                return context.Modules.Where(x => x.Capability.ModuleInformation.ModuleKind == ModuleKind.MirthConnect).ToList().Select(m => ModuleConverter.Convert(m)).ToList();
            }
        }

        /// <summary>
        /// Get an EHR Translation table by filename
        /// </summary>
        /// <param name="name"> The filename to search</param>
        /// <returns></returns>
        public EhrTranslationTableDataContract GetTranslationTableByFilename(string name)
        {
            // The name is compared without regard to case; SingleOrDefault throws when more than
            // one table has a matching name and yields null when none does.
            using (var context = new Context(this.connectionString))
            {
                var table = context.TranslationTables.SingleOrDefault(a => a.Filename.Equals(name, StringComparison.InvariantCultureIgnoreCase));
                return table != null ? EhrTranslationTableConverter.Convert(table) : null;
            }
        }

        /// <summary>
        /// Add a Translation table
        /// </summary>
        /// <param name="toAdd">The Translation table to add</param>
        /// <param name="ehrIntegrationId">The Ehr integration id</param>
        /// <returns>The EHR Translation table that is added</returns>
        public EhrTranslationTableDataContract AddTranslationTable(EhrTranslationTableDataContract toAdd, int ehrIntegrationId)
        {
            // Each converted data row is given the table's integration before the table is added,
            // so rows and table belong to the same integration once saved.
            using (var context = new Context(this.connectionString))
            {
                var newTable = new EhrTranslationTable();
                newTable.Filename = toAdd.Filename;
                newTable.EhrIntegration = context.EhrIntegrations.Single(a => a.Id == ehrIntegrationId);
                newTable.TranslationData = toAdd.TranslationData.Select(item => EhrTranslationDataConverter.Convert(item)).ToList();
                newTable.TranslationData.ForEach(item => item.EhrIntegration = newTable.EhrIntegration);
                newTable = context.TranslationTables.Add(newTable);
                context.SaveChanges();
                return EhrTranslationTableConverter.Convert(newTable);
            }
        }

        /// <summary>
        /// Update a Translation table
        /// </summary>
        /// <param name="toUpdate">The Translation table to update</param>
        /// <returns> The updated Translation table</returns>
        public EhrTranslationTableDataContract UpdateTranslationTable(EhrTranslationTableDataContract toUpdate)
        {
            // Replaces the table's data: for each index from the last down to 0, the entry
            // returned for that index is marked deleted; then the converted rows from the contract
            // become the new collection, each tied to the table's integration. Filename is
            // overwritten as well.
            using (var context = new Context(this.connectionString))
            {
                var existing = context.TranslationTables.Single(a => a.Id == toUpdate.Id);
                existing.Filename = toUpdate.Filename;
                for (var i = existing.TranslationData.Count - 1; i >= 0; i--)
                {
                    context.Entry(existing.TranslationData.IndexOf(i)).State = EntityState.Deleted;
                }
                existing.TranslationData = toUpdate.TranslationData.Select(item => EhrTranslationDataConverter.Convert(item)).ToList();
                existing.TranslationData.ForEach(item => item.EhrIntegration = existing.EhrIntegration);
                context.SaveChanges();
                return EhrTranslationTableConverter.Convert(existing);
            }
        }

        /// <summary>
        /// Delete a Translation table
        /// </summary>
        /// <param name="id">The Translation table id to determine which Translation table is being deleted.</param>
        public void DeleteTranslationTable(int id)
        {
            // Single throws when no table has this id; otherwise the table is marked deleted and
            // saved.
            using (var context = new Context(this.connectionString))
            {
                var translationtService = context.TranslationTables.Single(a => a.Id == id);
                context.Entry(translationtService).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Get the unused translation table
        /// </summary>
        /// <param name="ehrIntegrationId">The Ehr integration id</param>
        /// <returns></returns>
        public IEnumerable<EhrTranslationTableDataContract> GetUnusedTranslationTables(int ehrIntegrationId)
        {
            // Returns tables of the given integration that no mapping uses.
            using (var context = new Context(this.connectionString))
            {
                // Any over the Mappings navigation is part of the query, so the filtering happens
                // before ToList loads the rows.
                return context.TranslationTables
                    .Where(a => a.EhrIntegration.Id == ehrIntegrationId && !a.Mappings.Any())
                    .ToList()
                    .Select(a => EhrTranslationTableConverter.Convert(a))
                    .ToList();
            }
        }

        /// <summary>
        /// Loads the mapping with its message field, element and translation table, or starts a new
        /// one when none has the contract's Id. Its references are then set from the contract's
        /// ids: a null message field or translation table clears the link, while the element is
        /// required and Single throws without it.
        /// </summary>
        public EhrMappingDataContract AddOrUpdateEhrMapping(EhrMappingDataContract toAddOrUpdate)
        {
            using (var context = new Context(this.connectionString))
            {
                var ehrMapping = context.EhrMappings.Include(a => a.EhrMessageField).Include(a => a.EhrElement).Include(a => a.EhrTranslationTable).SingleOrDefault(m => m.Id == toAddOrUpdate.Id);
                if (ehrMapping == null)
                {
                    ehrMapping = new EhrMapping();
                }

                EhrMappingConverter.Populate(ehrMapping, toAddOrUpdate);
                ehrMapping.EhrMessageField = toAddOrUpdate.MessageField != null ? context.EhrMessageFields.Single(a => a.Id == toAddOrUpdate.MessageField.Id) : null;
                ehrMapping.EhrTranslationTable = toAddOrUpdate.EhrTranslationTable != null ? context.TranslationTables.Single(a => a.Id == toAddOrUpdate.EhrTranslationTable.Id) : null;
                ehrMapping.EhrElement = context.EhrElements.Single(a => a.Id == toAddOrUpdate.EhrElement.Id);
                // If new mapping, add it.
                if (toAddOrUpdate.Id == 0)
                {
                    context.EhrMappings.Add(ehrMapping);
                }

                context.SaveChanges();
                return EhrMappingConverter.Convert(ehrMapping);
            }
        }



        /// <summary>
        /// Uses the overload that takes a Context to mark the mapping deleted, then saves.
        /// </summary>
        public void DeleteEhrMapping(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                this.DeleteEhrMapping(id, context);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Marks each listed mapping deleted in the given context without saving; the caller must
        /// call SaveChanges. The list is walked from its end, so with three mappings the indexes
        /// used are 2, 1 and 0, and each one is fetched again by id from this context.
        /// </summary>
        public void ClearMappings(List<EhrMapping> mappings, Context context)
        {
            for (var i = mappings.Count; i>0;i--)
            {
                var id = mappings[i-1].Id;
                var item = context.EhrMappings.Single(a => a.Id == id);
                context.Entry(item).State = EntityState.Deleted;
            }
        }

        /// <summary>
        /// Marks the mapping deleted in the given context and does not save; Single throws when the
        /// id is unknown.
        /// </summary>
        public void DeleteEhrMapping(int id, Context context)
        {
            var mapping = context.EhrMappings.Single(a => a.Id == id);
            context.Entry(mapping).State = EntityState.Deleted;
        }

        /// <summary>
        /// The id is that of the parent Integration; Single throws when no EhrIntegration matches.
        /// Returns false when no element has the template id or it has no mappings.
        /// </summary>
        public virtual bool IsFieldMapped(int integrationId, Guid fieldTemplateId)
        {
            using (var context = new Context(this.connectionString))
            {
                var element = context.EhrIntegrations.Single(i => i.Integration.Id == integrationId).EhrElements.FirstOrDefault(e => e.TemplateId == fieldTemplateId);
                return element?.EhrMappings.Any() ?? false;
            }
        }

        /// <summary>
        /// Same check as IsFieldMapped, but looks the integration up by its own EhrIntegration id.
        /// </summary>
        public virtual bool IsEhrFieldMapped(int ehrIntegrationId, Guid fieldTemplateId)
        {
            using (var context = new Context(this.connectionString))
            {
                var element = context.EhrIntegrations.Single(i => i.Id == ehrIntegrationId).EhrElements.FirstOrDefault(e => e.TemplateId == fieldTemplateId);
                return element?.EhrMappings.Any() ?? false;
            }
        }

        /// <summary>
        /// Deletes every mapping of the elements in the integration's categories and resets each
        /// integration element's Criteria to empty and Comparison to -1. With Comparison -1 the
        /// prototype builder writes no condition. An unknown id changes nothing.
        /// </summary>
        public virtual void ClearMappings(int integrationId)
        {
            using (var context = new Context(this.connectionString))
            {
                var ehrIntegration = context.EhrIntegrations.SingleOrDefault(i => i.Id == integrationId);
                if (ehrIntegration != null)
                {
                    ehrIntegration.EhrCategories.ForEach(c =>
                    {
                        c.Elements.ForEach(e =>
                        {
                            ClearMappings(e.EhrMappings.ToList(), context);
                        });
                    });
                    ehrIntegration.EhrElements.ForEach(e =>
                    {
                        e.Criteria = string.Empty;
                    });
                    ehrIntegration.EhrElements.ForEach(e =>
                    {
                        e.Comparison = -1;
                    });
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Builds a message field tree from a template tree, depth first. With topNode true the
        /// given parent is the node itself; otherwise a new field is converted and appended to
        /// parent.Children after its own children are built. For template A with child B with child
        /// C: B gets C, then A gets B, and every node gets the integration.
        /// </summary>
        private void AddMessageFieldChildren(EhrIntegration ehrIntegration, EhrMessageFieldTemplate messageFieldTemplate, ref EhrMessageField parent, bool topNode = false)
        {
            var node = topNode ? parent : MessageFieldTemplateConverter.ConvertToMessageField(messageFieldTemplate);
            node.EhrIntegration = ehrIntegration;

            foreach (var value in messageFieldTemplate.Children)
            {
                this.AddMessageFieldChildren(ehrIntegration, value, ref node);
            }

            if (!topNode)
            {
                parent.Children.Add(node);
            }
        }

        /// <summary>
        /// Same recursion as AddMessageFieldChildren for elements, and every node in the tree also
        /// gets the given category, so a copied subtree sits in the category of its root.
        /// </summary>
        private void AddEhrElementChildren(EhrIntegration ehrIntegration, EhrElementTemplate elementTemplate, ref EhrElement parent, EhrCategory ehrCategory, bool topNode = false)
        {
            var node = topNode ? parent : EhrElementTemplateConverter.Convert(elementTemplate);
            node.EhrIntegration = ehrIntegration;
            node.EhrCategory = ehrCategory;

            foreach (var value in elementTemplate.Children)
            {
                this.AddEhrElementChildren(ehrIntegration, value, ref node, ehrCategory);
            }

            if (!topNode)
            {
                parent.Children.Add(node);
            }
        }

        /// <summary>
        /// True when this element or any descendant has at least one mapping; a null Children
        /// collection counts as having no children.
        /// </summary>
        private bool HasChildMappings(EhrElement ehrElement)
        {
            return ehrElement.EhrMappings.Any() || (ehrElement.Children != null && ehrElement.Children.Any(this.HasChildMappings));
        }

        /// <summary>
        /// Adds an Element node under parentElement for each given element that has a mapping in
        /// its subtree. Elements without one are skipped together with their children. Each node
        /// holds the ProtocolName, an optional condition, flags, a repeating segment, value nodes
        /// from its mappings, and its child elements, built recursively.
        /// </summary>
        private void CreateEhrElementPrototype(ICollection<EhrElement> ehrElements, XElement parentElement)
        {
            // The index of this list is the element's Comparison value: 1 to 5 give the names in
            // order, and 0 is never written because only values above 0 produce a condition.
            var comparison = new List<string>
                             {
                                 string.Empty,
                                 "Equals",
                                 "DoesNotEqual",
                                 "Contains",
                                 "DoesNotContain",
                                 "IsNotEmpty",
                             };

            if (ehrElements != null && ehrElements.Any())
            {
                foreach (var ehrElement in ehrElements)
                {
                    // Always check if there are messages fields below the current element
                    if (!this.HasChildMappings(ehrElement))
                    {
                        continue;
                    }

                    var element = new XElement("Element", new XElement("Name", ehrElement.ProtocolName));

                    // Conditions
                    if (ehrElement.Comparison > 0)
                    {
                        // For example Comparison 3 with Criteria "X" writes a Condition with
                        // Comparison "Contains" and Value "X".
                        element.Add(new XElement(
                            "Condition",
                            new XElement("Comparison", comparison[ehrElement.Comparison]),
                            new XElement("Value", ehrElement.Criteria)));
                    }

                    // Mandatory
                    if (ehrElement.Mandatory)
                    {
                        element.Add(new XElement("Mandatory"));
                    }

                    // Attribute
                    if (ehrElement.IsAttribute)
                    {
                        element.Add(new XElement("Attribute"));
                    }

                    if (!string.IsNullOrEmpty(ehrElement.RepeatingSegment))
                    {
                        element.Add(new XElement("Repeating", ehrElement.RepeatingSegment));
                    }

                    // Values
                    this.CreateMessagePrototypeValueElement(ehrElement.EhrMappings, element);

                    // Add child elements (Ehr Elements that are below the current one)
                    if (ehrElement.Children != null && ehrElement.Children.Any())
                    {
                        this.CreateEhrElementPrototype(ehrElement.Children, element);
                    }

                    parentElement.Add(element);
                }
            }
        }

        /// <summary>
        /// Writes one Value node per mapping, in enumeration order, numbered from 1 within this
        /// element; two mappings get Index 1 and 2. Static mappings write StaticValue as Content;
        /// the others write the linked message field's Value. Translation carries the table's Id.
        /// </summary>
        private void CreateMessagePrototypeValueElement(IEnumerable<EhrMapping> ehrMappings, XElement parentElement)
        {
            int index = 1;
            foreach (var associatedMessageField in ehrMappings)
            {
                XElement element = new XElement("Value");
                if (associatedMessageField.IsStatic)
                {
                    element.Add(new XElement("Static"));
                }

                if (!string.IsNullOrEmpty(associatedMessageField.Prefix))
                {
                    element.Add(new XElement("Prefix", associatedMessageField.Prefix));
                }

                if (!string.IsNullOrEmpty(associatedMessageField.Postfix))
                {
                    element.Add(new XElement("Postfix", associatedMessageField.Postfix));
                }

                if (associatedMessageField.MaxLength.HasValue)
                {
                    element.Add(new XElement("MaxLength2", associatedMessageField.MaxLength.Value));
                }

                element.Add(associatedMessageField.IsStatic ? new XElement("Content", associatedMessageField.StaticValue) : new XElement("Content", associatedMessageField.EhrMessageField.Value));

                element.Add(new XElement("Index", index++));

                if (associatedMessageField.EhrTranslationTable != null)
                {
                    element.Add(new XElement("Translation", associatedMessageField.EhrTranslationTable.Id));
                }

                parentElement.Add(element);
            }
        }

        /// <summary>
        /// Collects the field and all its descendants into list, depth first, each child before its
        /// parent: field 1 with child 2 with child 3 yields 3, 2, 1. Each level is fetched again by
        /// id, and Single throws if the id is unknown.
        /// </summary>
        private static void GetMessageFieldsToDelete(Context context, ICollection<EhrMessageField> list, int id)
        {
            var ehrMessageField = context.EhrMessageFields.Single(item => item.Id == id);
            foreach (var subField in ehrMessageField.Children)
            {
                GetMessageFieldsToDelete(context, list, subField.Id);
            }
            list.Add(ehrMessageField);
        }

        /// <summary>
        /// Eagerly loads the integration's elements with Include and returns all of them, roots and
        /// children alike, as contracts; Single throws when the id is unknown.
        /// </summary>
        public List<EhrElementDataContract> GetEhrIntegrationElements(int ehrIntegrationId)
        {
            using (var context = new Context(this.connectionString))
            {
                return
                    context.EhrIntegrations.Include(x => x.EhrElements).Single(item => item.Id == ehrIntegrationId).
                        EhrElements.Select(x => EhrElementConverter.Convert(x)).ToList();
            }
        }
    }
}
