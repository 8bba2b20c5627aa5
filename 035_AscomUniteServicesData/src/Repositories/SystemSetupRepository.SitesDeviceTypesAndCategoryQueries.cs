namespace Ascom.Unite.Services.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Globalization;
    using System.Linq;
    using Ascom.Unite.Services.Data;
    using Ascom.Unite.Services.Data.Converters;
    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Services.Exceptions;

    /// <summary>
    /// Respository component containing methods to persist and retrieve System Setup forms from the database.
    /// </summary>
    public partial class SystemSetupRepository : Repository
    {
        /// <summary>
        /// This process will delete a registered module from the unite module table
        /// with the specified ID.
        /// </summary>
        /// <param name="id">A value that reference an existing module</param>
        public virtual void DeleteModule(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                // Single throws when no module has this id, so a missing module fails before any
                // dependency check runs.
                var moduleToDelete = context.Modules.Single(item => item.Id == id);

                // Capability Relational Check(s)
                if (moduleToDelete.Capability?.ModuleApi?.User.Any() == true)
                {
                    // These dependency checks run only when the module's capability exposes User;
                    // a module without that capability skips straight to the topology checks.
                    if (context.DeviceAddresses.Any(deviceAddress =>
                        deviceAddress.Modules.Any(module => module.Id == moduleToDelete.Id)))
                    {
                        // Users are tied to a module through their device addresses, so any
                        // address still linked to this module blocks the delete.
                        throw new ModuleDeleteUserExistsException(string.Format(
                            CultureInfo.InvariantCulture,
                            "Unable to delete module {0} since there are users connected to the module.",
                            id));
                    }

                    if (context.MessagingGroups.Any(item => item.Module.Id == id))
                    {
                        throw new ModuleDeleteMessagingGroupExistsException(string.Format(
                            CultureInfo.InvariantCulture,
                            "Unable to delete module {0} since there are messaging groups connected to the module",
                            id));
                    }

                    // Validates that a module cannot be deleted if it contains a device type with a category
                    if (context.DeviceTypeWithCategories.Any(item => item.Category.Module.Id == id))
                    {
                        // A device type is linked to a module only through its category, so the
                        // check walks Category.Module.
                        throw new ModuleDeleteDeviceTypeWithCategoryExistsException(string.Format(
                            CultureInfo.InvariantCulture,
                            "Unable to delete module {0} since there are device type with categories connected to the module",
                            id));
                    }
                }

                // Capability Relational Check(s)
                if (moduleToDelete.Capability?.ModuleApi?.SourceTopology.Any() == true)
                {
                    // ToList runs the query once, so the ids are materialised here and not
                    // re-evaluated inside the relational map query below; with no source
                    // organizations the list is empty and the map check finds nothing.
                    var sourceOrgIds =
                        context.SourceOrganizations.Where(item => item.Module.Id == id).Select(a => a.Id).ToList();

                    // ReSharper disable once PossibleMultipleEnumeration
                    var sourceOrgIdStrings = sourceOrgIds.Select(a => a.ToString(CultureInfo.InvariantCulture));

                    // ReSharper disable once PossibleMultipleEnumeration
                    if (context.RelationalMaps.Where(a =>
                        a.Kind == RelationalMapKind.NurseCall && sourceOrgIdStrings.Contains(a.RemoteId)).Any())
                    {
                        throw new ModuleDeleteNurseCallMapsExistException(string.Format(
                            CultureInfo.InvariantCulture,
                            "Unable to delete module {0} since there is a NurseCall Integration using this this module",
                            id));
                    }
                }

                //// Integration Relational Check(s)
                ////     Integration Inbound Relational Check
                //// If any integration have been added with an Inbound relationship it would be after
                //// Source Organization and Source Realm Registration.
                ////
                ////     Integration Outbound Relational Check
                //// If any integration have been added with an Outbound relationship it would be after
                //// Destination Organization, Destination Realm, Nurse Call Zone, Medical Pendant Zone
                //// and/ or Staff Pendant Zone Registration. Therefore, the Integration would be found
                //// in the module-level Integration Type orm relationship.
                if (context.Integrations.Any(item => item.Module.Id == id))
                {
                    // This check runs for every module, whatever its capability, because
                    // integrations link to the module directly.
                    throw new ModuleDeleteIntegrationExistsException(
                        "This module contains integrations and cannot be deleted.");
                }

                // Any EHR integration at all blocks deleting an EhrSync module, because
                // EhrIntegrations is not filtered by module; with one EHR integration on file,
                // every module of that kind is refused.
                if (context.EhrIntegrations.Any() && moduleToDelete.GetKind() == ModuleKind.EhrSync)
                {
                    throw new ModuleDeleteIntegrationExistsException(
                        "This module contains integrations and cannot be deleted.");
                }

                // Deletion
                DeleteSourceData(moduleToDelete.Id, context);
                // Source data and capabilities are removed first, in the same context, so the
                // single SaveChanges below commits them together with the module row.
                DeleteCapabilities(moduleToDelete.Id, context);

                // Nothing is written until SaveChanges; if it fails, none of the dependent deletes
                // are committed either.
                context.Entry(moduleToDelete).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Process which retrieves all sites from the current partition
        /// with paginated index and batchCount parameters.
        /// </summary>
        /// <param name="index">index value</param>
        /// <param name="batchCount">total count</param>
        /// <returns>Site ResultData Contract containing a list of sites</returns>
        public virtual SiteResultDataContract GetSites(int index, int batchCount)
        {
            // The requested batch size is passed through LimitBatchCount, and the limited value is
            // what the query takes and what BatchCount reports back to the caller.
            var rBatchCount = this.LimitBatchCount(batchCount);

            using (var context = new Context(this.connectionString))
            {
                var query = context.Sites;
                // Paging is ordered by Id so that Skip and Take return stable, non-overlapping
                // pages. The returned Index is the start of the next page: index 20 with 7 rows
                // left gives Index 27.
                var sites = query.OrderBy(item => item.Id).Skip(index).Take(rBatchCount);
                // Count, Count and ToList each run a separate query, so a row added or removed in
                // between can make Index, TotalCount and Result disagree.
                var result = new SiteResultDataContract
                {
                    Index = index + sites.Count(),
                    TotalCount = query.Count(),
                    BatchCount = rBatchCount,
                    Result = sites.ToList().Select(item => item.Convert()).ToList()
                };

                return result;
            }
        }

        /// <summary>
        /// This process will return all existing site IDs
        /// contained in the database.
        /// </summary>
        /// <returns>Enumerable Integer (prim) containing all existing Site IDs contained in the DB.</returns>
        public virtual IEnumerable<int> GetSiteIds()
        {
            using (var context = new Context(this.connectionString))
            {
                return context.Sites.Select(s => s.Id).ToList();
            }
        }

        /// <summary>
        /// Retrieves the Site from the database with the Site repository instance.
        /// </summary>
        /// <param name="id">
        ///     The parameter contains the Id value that references
        ///     the location of the Site entity to retrieve.
        /// </param>
        /// <returns>
        ///     The returned object is a data contract containg the details
        ///     associated with the Site entity.
        /// </returns>
        public virtual SiteDataContract GetSite(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                var site = context.Sites.Single(item => item.Id == id);
                return site.Convert();
            }
        }

        /// <summary>
        /// Process which matches all sites which contains a pattern,
        /// with paginated index and batchCount parameters.
        /// </summary>
        /// <param name="pattern">pattern value</param>
        /// <param name="index">index value</param>
        /// <param name="batchCount">batchCount value</param>
        /// <returns>Site ResultData Contract containing a list of sites which matched the pattern</returns>
        public virtual SiteResultDataContract SearchSites(string pattern, int index, int batchCount)
        {
            var rBatchCount = this.LimitBatchCount(batchCount);

            using (var context = new Context(this.connectionString))
            {
                // An empty or null pattern matches every site; otherwise Name must contain the
                // pattern.
                var query = context.Sites.Where(item => string.IsNullOrEmpty(pattern) || item.Name.Contains(pattern));
                // The same ordering and Index rule as GetSites, applied to the filtered set;
                // TotalCount counts only the matching sites.
                var sites = query.OrderBy(item => item.Id).Skip(index).Take(rBatchCount);
                var result = new SiteResultDataContract
                {
                    Index = index + sites.Count(),
                    TotalCount = query.Count(),
                    BatchCount = rBatchCount,
                    Result = sites.ToList().Select(item => item.Convert()).ToList()
                };

                return result;
            }
        }

        /// <summary>
        /// Add a Site to the database.
        /// </summary>
        /// <param name="site">Site data contract.</param>
        /// <returns>Returns the added site created.</returns>
        public virtual SiteDataContract AddSite(SiteDataContract site)
        {
            using (var context = new Context(this.connectionString))
            {
                var entity = new Site();
                entity.Populate(site);

                context.Sites.Add(entity);
                // SaveChanges fills in the store-generated values, such as Id, before the entity
                // is converted for the caller.
                context.SaveChanges();

                return entity.Convert();
            }
        }

        /// <summary>
        /// Updates the Site in the database.
        /// </summary>
        /// <param name="site">Site data contract.</param>
        /// <returns>Returns the updated version of the site.</returns>
        public virtual SiteDataContract UpdateSite(SiteDataContract site)
        {
            using (var context = new Context(this.connectionString))
            {
                // Single throws if the site no longer exists, before the timestamp comparison.
                var entity = context.Sites.Single(item => item.Id == site.Id);

                // Optimistic concurrency check: the caller's Timestamp must equal the stored row
                // version byte for byte, otherwise the site changed since it was read and the
                // update is refused before Populate touches the entity.
                if (!entity.Timestamp.SequenceEqual(site.Timestamp))
                {
                    throw new UpdateConflictException(
                        typeof(Site),
                        site.Id,
                        site.Timestamp,
                        entity.Timestamp);
                }

                entity.Populate(site);
                context.SaveChanges();

                return entity.Convert();
            }
        }

        /// <summary>
        /// Deletes a Site from the database.
        /// </summary>
        /// <param name="id">The id of the site to be deleted.</param>
        public virtual void DeleteSite(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                var site = context.Sites.Single(s => s.Id == id);
                context.Entry(site).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// This process will select all services that reside within the Module Services table.
        /// </summary>
        /// <returns>This process will return a list of strings containing services</returns>
        public virtual IEnumerable<string> GetModuleServices()
        {
            using (var context = new Context(this.connectionString))
            {
                // ToList loads the rows before Convert runs, so the conversion happens in memory
                // rather than in the database query.
                return context.ModuleServices.ToList().Select(item => item.Convert()).ToList();
            }
        }

        /// <summary>
        /// Process which retrieves all device type from the current partition
        /// with paginated index and batchCount parameters.
        /// </summary>
        /// <param name="index">index value</param>
        /// <param name="batchCount">total count</param>
        /// <returns>DeviceType ResultData Contract contains a list of device types</returns>
        public virtual DeviceTypeResultDataContract GetDeviceTypes(int index, int batchCount)
        {
            var rBatchCount = this.LimitBatchCount(batchCount);

            using (var context = new Context(this.connectionString))
            {
                var query = context.DeviceTypes;
                var deviceTypes = query.OrderBy(item => item.Id).Skip(index).Take(rBatchCount);
                var response = new DeviceTypeResultDataContract
                {
                    Index = index + deviceTypes.Count(),
                    TotalCount = query.Count(),
                    BatchCount = rBatchCount,
                    Result = deviceTypes.ToList().Select(item => item.Convert()).ToList()
                };

                return response;
            }
        }

        /// <summary>
        /// Retrieves the Device Types from the Database with the Device Type repository.
        /// </summary>
        /// <param name="id">
        /// The parameter contains the Id value that references the location of the Device Type entity to retrieve
        /// </param>
        /// <returns>
        /// The returned object is a data contract containing the details associated with the Device Type entity
        /// </returns>
        public virtual DeviceTypeDataContract GetDeviceType(Guid id)
        {
            using (var context = new Context(this.connectionString))
            {
                var deviceType = context.DeviceTypes.Single(deviceType1 => deviceType1.Id == id);
                return deviceType.Convert();
            }
        }

        /// <summary>
        /// Get the device type image for the specified device type.
        /// </summary>
        /// <param name="id">Guid to device type.</param>
        /// <returns>Image in bytes, null if image does not exist or if device type does not exist.</returns>
        public virtual byte[] GetDeviceTypeImageIfExists(Guid id)
        {
            using (var context = new Context(this.connectionString))
            {
                // SingleOrDefault returns null for an unknown id, so a missing device type yields
                // null here rather than an exception.
                var deviceType = context.DeviceTypes.SingleOrDefault(item => item.Id == id);
                return deviceType?.Image;
            }
        }

        /// <summary>
        /// Process to insert a new Device Type record into the database.
        /// </summary>
        /// <param name="deviceType">Device Type data contract.</param>
        /// <returns>The process returns a Device Type record.</returns>
        public Guid AddDeviceType(DeviceTypeDataContract deviceType)
        {
            using (var context = new Context(this.connectionString))
            {
                var deviceTypeModel = new DeviceType();
                deviceTypeModel.Populate(deviceType);
                // MessageCapable is set explicitly after Populate, so the contract's value is what
                // gets stored.
                deviceTypeModel.MessageCapable = deviceType.MessageCapable;
                // New device types always start with placeholder formats that pass the value
                // through unchanged; the input format repeats the same value in all four
                // positions.
                deviceTypeModel.UserCallIdFormat = "{0}";
                deviceTypeModel.DeviceCallIdFormat = "{0}";
                deviceTypeModel.SubaddressFormat = "{0}";
                deviceTypeModel.InputNumberFormat = "{0},{0},{0},{0}";

                context.DeviceTypes.Add(deviceTypeModel);
                context.SaveChanges();

                return deviceTypeModel.Id;
            }
        }

        /// <summary>
        /// Save updates to a device type.
        /// </summary>
        /// <param name="deviceType">DeviceType in the form of a device type.</param>
        public void UpdateDeviceType(DeviceTypeDataContract deviceType)
        {
            using (var context = new Context(this.connectionString))
            {
                // Unlike UpdateSite, there is no timestamp check here, so the last writer wins.
                var entity = context.DeviceTypes.Single(item => item.Id == deviceType.Id);
                entity.Populate(deviceType);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Delete a device type.
        /// </summary>
        /// <param name="id">Deletes the a device type that matches the guid provided.</param>
        public void DeleteDeviceType(Guid id)
        {
            using (var context = new Context(this.connectionString))
            {
                var deviceType = context.DeviceTypes.Single(deviceType1 => deviceType1.Id == id);
                context.Entry(deviceType).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Process which retrieves all categories stored
        /// in the current partition for a specific module.
        /// </summary>
        /// <param name="moduleId">module id. Used to filter categories by module.</param>
        /// <param name="index">index value</param>
        /// <param name="batchCount">total count</param>
        /// <returns>Category ResultData Contract contains a list of categories.</returns>
        public virtual CategoryResultDataContract GetCategories(int moduleId, int index, int batchCount)
        {
            var rBatchCount = this.LimitBatchCount(batchCount);

            using (var context = new Context(this.connectionString))
            {
                // Only categories belonging to the given module are counted and paged; an unknown
                // module id gives an empty page with TotalCount 0.
                var query = context.Categories.Where(category => category.Module.Id == moduleId);
                var categories = query.OrderBy(item => item.Id).Skip(index).Take(rBatchCount);
                var result = new CategoryResultDataContract
                {
                    Index = index + categories.Count(),
                    TotalCount = query.Count(),
                    BatchCount = rBatchCount,
                    Result = categories.ToList().Select(item => item.Convert()).ToList()
                };
                return result;
            }
        }

        /// <summary>
        /// Process which retrieves all categories stored in the current partition for a specific site.
        /// </summary>
        /// <param name="siteId">Site Id to filter categories by.</param>
        /// <param name="index">index value</param>
        /// <param name="batchCount">total count</param>
        /// <returns>Category ResultData Contract contains a list of categories.</returns>
        public virtual CategoryResultDataContract GetCategoriesBySite(int siteId, int index, int batchCount)
        {
            var rBatchCount = this.LimitBatchCount(batchCount);

            using (var context = new Context(this.connectionString))
            {
                // A category is matched to a site through its module's site.
                var query = context.Categories.Where(category => category.Module.Site.Id == siteId);
                var categories = query.OrderBy(item => item.Id).Skip(index).Take(rBatchCount);
                var result = new CategoryResultDataContract
                {
                    Index = index + categories.Count(),
                    TotalCount = query.Count(),
                    BatchCount = rBatchCount,
                    Result = categories.ToList().Select(item => item.Convert()).ToList()
                };
                return result;
            }
        }

        /// <summary>
        /// Retrieves the Category from the Database with the Category repository instance.
        /// </summary>
        /// <param name="id">
        /// The parameter contains the Id value that references the location of the Category entity to retrieve.
        /// </param>
        /// <returns>A data contract containing the details associated with the Category entity.</returns>
        public virtual CategoryDataContract GetCategory(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                var category = context.Categories.Single(category1 => category1.Id == id);
                return category.Convert();
            }
        }

        /// <summary>
        /// Retrieves the Category from the Database with the Category repository instance.
        /// </summary>
        /// <param name="moduleCategoryId">
        /// The parameter contains the Module Category Id value that references the location of the Category entity to retrieve.
        /// Module Category Id = Category Id at an external module level e.g. ECS module.
        /// </param>
        /// <param name="moduleId">Unite module id.</param>
        /// <returns>A data contract containing the details associated with the Category entity.</returns>
        public virtual CategoryDataContract GetCategoryByModuleCategoryId(int moduleCategoryId, int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                // A module category id is unique only within its module, so both ids are needed;
                // Single throws on no match or on duplicates.
                var category =
                    context.Categories.Single(item => item.ModuleCategoryId == moduleCategoryId && item.Module.Id == moduleId);
                return category.Convert();
            }
        }
    }
}
