using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

using Ascom.Unite.Services;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class SystemSetupRepository : Repository
    {
        #region -- Category --

        /// <summary>
        /// Add the category.
        /// </summary>
        /// <param name="category">The category data contract to save.</param>
        public virtual CategoryDataContract AddCategory(CategoryDataContract category)
        {
            using (var context = new Context(this.connectionString))
            {
                var newCategory = new Category();
                CategoryConverter.Populate(newCategory, category);
                // ModuleCategoryId is set apart from Populate, which leaves it unchanged.
                // UpdateCategoryByModuleCategoryId depends on that, because it matches on this id.
                newCategory.ModuleCategoryId = category.ModuleCategoryId;
                // The module is loaded from this context so the new row refers to an existing
                // module and does not insert a copy. Single throws if the module id is unknown.
                newCategory.Module = context.Modules.Single(item => item.Id == category.Module.Id);
                context.Categories.Add(newCategory);
                context.SaveChanges();
                // The category is converted after SaveChanges, so the generated id and timestamp
                // are filled in.
                return CategoryConverter.Convert(newCategory);
            }
        }

        /// <summary>
        /// Update the category.
        /// </summary>
        /// <param name="category">The category to update.</param>
        public virtual CategoryDataContract UpdateCategory(CategoryDataContract category)
        {
            using (var context = new Context(this.connectionString))
            {
                var accessor = context.Categories.Single(item => item.Id == category.Id);
                // Optimistic concurrency check. The caller's timestamp must match the stored row
                // byte for byte, or the update is refused with both values so the caller can
                // reload. A null timestamp from the caller throws instead of being treated as a
                // mismatch.
                if (!accessor.Timestamp.SequenceEqual(category.Timestamp))
                {
                    throw new UpdateConflictException(typeof(Category), category.Id, category.Timestamp, accessor.Timestamp);
                }

                // Update data.
                CategoryConverter.Populate(accessor, category);
                accessor.ModuleCategoryId = category.ModuleCategoryId;

                // Save to the database.
                context.SaveChanges();
                return CategoryConverter.Convert(accessor);
            }
        }

        public virtual CategoryDataContract UpdateCategoryByModuleCategoryId(CategoryDataContract category, int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                // No timestamp check happens here. The row is found by the module's own category
                // id within one module, and exactly one match is required, so a missing or
                // duplicate row throws.
                var accessor = context.Categories.Single(item => item.ModuleCategoryId == category.ModuleCategoryId && item.Module.Id == moduleId);
                // Update data.
                CategoryConverter.Populate(accessor, category);

                // Save to the database.
                context.SaveChanges();
                return CategoryConverter.Convert(accessor);
            }
        }

        /// <summary>
        /// Asserts that the category is not in use for DeviceTypeWithCategories or Groups
        /// </summary>
        /// <param name="categoryId">The ID of the category</param>
        public virtual void AssertCategoryNotInUse(int categoryId)
        {
            using (var context = new Context(this.connectionString))
            {
                // The usage check opens its own context. The category is loaded only when it is in
                // use, to put its name and module id into the exception.
                if (this.ValidateCategoryInUse(categoryId))
                {
                    var category = context.Categories.Single(item => item.Id == categoryId);
                    throw new CategoryInUseException("The category is in use and can not be updated or deleted.", categoryId, category.Name, category.Module.Id);
                }
            }
        }

        /// <summary>
        /// Validates whether the category is in use for DeviceTypeWithCategories or Groups
        /// </summary>
        /// <param name="categoryId">The ID of the category</param>
        /// <returns>True if the category is in use, false if is not in use</returns>
        public virtual bool ValidateCategoryInUse(int categoryId)
        {
            using (var context = new Context(this.connectionString))
            {
                // A category counts as in use if any device type with category points to it, or if
                // any messaging group lists it among its broadcast categories.
                return context.DeviceTypeWithCategories.Any(item => item.Category.Id == categoryId) ||
                       context.MessagingGroups.SelectMany(item => item.BroadcastCategories).Any(item => item.Id == categoryId);

            }
        }

        /// <summary>
        /// Delete the category given its ID.
        /// </summary>
        /// <param name="id">The id of the category to be deleted.</param>
        public virtual void DeleteCategory(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                // No in-use check is made here. Callers that need one call AssertCategoryNotInUse
                // first, and an unknown id throws from Single.
                var category = context.Categories
                    .Single(deviceType => deviceType.Id == id);
                // Marking the loaded entity Deleted and saving issues a single delete for this
                // row.
                context.Entry(category).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Indicates whether any category exists with the given module category id.
        /// </summary>
        /// <param name="moduleCategoryId">The module category id.</param>
        /// <param name="moduleId">The module id.</param>
        /// <returns>True if one category exists, false otherwise.</returns>
        public virtual bool CategoryExists(int moduleCategoryId, int moduleId)
        {
            using (var context = new Context(this.connectionString))
            {
                return context.Categories.Any(category => category.ModuleCategoryId == moduleCategoryId && category.Module.Id == moduleId);
            }
        }
        #endregion

        #region --- DeviceTypeWithCategory ---
        /// <summary>
        /// Get the DeviceTypeWithCategory.
        /// </summary>
        /// <param name="id">The DeviceTypeWithCategory id.</param>
        /// <returns>The DeviceTypeWithCategory.</returns>
        public virtual DeviceTypeWithCategoryDataContract GetDeviceTypeWithCategory(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                return DeviceTypeWithCategoryConverter.Convert(context.DeviceTypeWithCategories.Single(device => device.Id == id));
            }
        }

        /// <summary>
        /// Get the DeviceTypeWithCategory.
        /// </summary>
        /// <param name="siteId">The id of the site.</param>
        /// <param name="index">the index of the first DeviceTypeWithCategory.</param>
        /// <param name="batchCount">How many DeviceTypeWithCategories to return.</param>
        /// <returns>Collection of DeviceTypeWithCategory.</returns>
        public virtual DeviceTypeWithCategoryResultDataContract GetDeviceTypeWithCategories(int siteId, int index, int batchCount)
        {
            int limitBatchCount = LimitBatchCount(batchCount);
            using (var context = new Context(this.connectionString))
            {
                // The Where runs before Skip and Take, and ordering by Id keeps pages stable
                // between calls. Entity Framework requires OrderBy before Skip.
                var deviceTypeWithCategories = context.DeviceTypeWithCategories.Where(item => item.Category.Module.Site.Id == siteId).Include(dtwc => dtwc.Category.Module.Site).Include(dtwc => dtwc.DeviceType)
                                                                                                                                      .OrderBy(item => item.Id)
                                                                                                                                      .Skip(index)
                                                                                                                                      .Take(limitBatchCount);
                var result = new DeviceTypeWithCategoryResultDataContract();
                
                // Index is the position after this page: the requested index plus the rows
                // actually returned. For example, index 40 with 7 rows left gives 47, so a short
                // last page does not move past the real end.
                result.Index = index + deviceTypeWithCategories.Count();
                // TotalCount counts every device type with category on the site and ignores index
                // and batch size, so callers can tell when paging is done.
                result.TotalCount =  context.DeviceTypeWithCategories.Where(item => item.Category.Module.Site.Id == siteId).Count();
                result.BatchCount = limitBatchCount;
                // ToList runs the query before the converter is applied, because the converter
                // cannot be translated to SQL. The query runs twice, once here and once for the
                // Count above.
                result.Result = deviceTypeWithCategories.ToList().Select(item => DeviceTypeWithCategoryConverter.Convert(item)).ToList();
                return result;
            }
        }

        /// <summary>
        /// Add the DeviceTypeWithCategory.
        /// </summary>
        /// <param name="deviceTypeWithCategory">The DeviceTypeWithCategory to add.</param>
        /// <returns>The saved DeviceTypeWithCategory.</returns>
        public virtual DeviceTypeWithCategoryDataContract AddDeviceTypeWithCategory(DeviceTypeWithCategoryDataContract deviceTypeWithCategory)
        {
            using (var context = new Context(this.connectionString))
            {
                // Create a new device type with category and update the contents
                var newDeviceTypeWithCategory = new DeviceTypeWithCategory();

                // Update simple values
                DeviceTypeWithCategoryConverter.Populate(newDeviceTypeWithCategory, deviceTypeWithCategory);

                // Update reference
                var category = context.Categories.Single(item => item.Id == deviceTypeWithCategory.Category.Id);
                // The category and device type are looked up in this context so both references
                // are tracked entities. An unknown id throws before anything is saved.
                var deviceType = context.DeviceTypes.Single(item => item.Id == deviceTypeWithCategory.DeviceType.Id);
                newDeviceTypeWithCategory.Category = category;
                newDeviceTypeWithCategory.DeviceType = deviceType;
                context.DeviceTypeWithCategories.Add(newDeviceTypeWithCategory);
                context.SaveChanges();
                return DeviceTypeWithCategoryConverter.Convert(newDeviceTypeWithCategory);
            }
        }

        /// <summary>
        /// Update the DeviceTypeWithCategory.
        /// </summary>
        /// <param name="deviceTypeWithCategory">The DeviceTypeWithCategory to update.</param>
        /// <returns>The saved DeviceTypeWithCategory.</returns>
        public virtual DeviceTypeWithCategoryDataContract UpdateDeviceTypeWithCategory(DeviceTypeWithCategoryDataContract deviceTypeWithCategory)
        {
            using (var context = new Context(this.connectionString))
            {
                // We need the original instance to convert it.
                var accessor = context.DeviceTypeWithCategories.Single(item => item.Id == deviceTypeWithCategory.Id);
                // Same timestamp check as for categories. It runs before any field or reference is
                // changed, so a conflict leaves the entity untouched.
                if (!accessor.Timestamp.SequenceEqual(deviceTypeWithCategory.Timestamp))
                {
                    throw new UpdateConflictException(typeof(DeviceTypeWithCategory), deviceTypeWithCategory.Id, deviceTypeWithCategory.Timestamp, accessor.Timestamp);
                }

                // Update data.
                DeviceTypeWithCategoryConverter.Populate(accessor, deviceTypeWithCategory);

                // Update references.
                var category = context.Categories.Single(item => item.Id == deviceTypeWithCategory.Category.Id);
                var deviceType = context.DeviceTypes.Single(item => item.Id == deviceTypeWithCategory.DeviceType.Id);
                accessor.Category = category;
                accessor.DeviceType = deviceType;

                // Save to the database.
                context.SaveChanges();
                return DeviceTypeWithCategoryConverter.Convert(accessor);
            }
        }

        /// <summary>
        /// Delete the DeviceTypeWithCategory.
        /// </summary>
        /// <param name="id">The DeviceTypeWithCategory id.</param>
        public virtual void DeleteDeviceTypeWithCategory(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                // An unknown id is ignored, so deleting twice does not throw.
                var accessor = context.DeviceTypeWithCategories
                    .SingleOrDefault(dwc => dwc.Id == id);
                if (accessor != null)
                {
                    // The three usage checks run in order: devices, then pending sync users, then
                    // users with shared device types. The first one that matches stops the delete,
                    // all with the same exception type and a different message.
                    if (context.DeviceAddresses.Any(item => item.DeviceTypeWithCategory.Id == id))
                    {
                        throw new DeviceAddressWithCategoriesDeleteDeviceAddressExistsException("This device type is currently in use by at least one device and cannot be deleted.");
                    }

                    if (context.SyncActiveDirectoryUsers.Any(item => item.DeviceTypeWithCategory.Id == id))
                    {
                        throw new DeviceAddressWithCategoriesDeleteDeviceAddressExistsException("This device type is currently in use by at least one pending sync user and cannot be deleted.");
                    }

                    if (context.Users.Any(u => u.SharedDeviceTypeWithCategories.Any(dt => dt.Id == id)))
                    {
                        throw new DeviceAddressWithCategoriesDeleteDeviceAddressExistsException("This device type is currently in use by at least one user and cannot be deleted.");
                    }

                    // This is reached only when no device, pending sync user or user still refers
                    // to the entry.
                    context.Entry(accessor).State = EntityState.Deleted;
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Check if there's any DeviceTypeWithCategory with the given moduleCategoryId.
        /// </summary>
        /// <param name="moduleCategoryId">The moduleCategoryId.</param>
        /// <returns>True if there's any DeviceTypeWithCategory, false otherwise.</returns>
        public virtual bool HasDeviceTypeWithCategoriesByModuleCategoryId(int moduleCategoryId)
        {
            using (var context = new Context(this.connectionString))
            {
                return context.DeviceTypeWithCategories.Any(item => item.Category.ModuleCategoryId == moduleCategoryId);
            }
        }

        /// <summary>
        /// Check if there's any device address with the given deviceTypeWithCategoryId.
        /// </summary>
        /// <param name="deviceTypeWithCategoryId">The deviceTypeWithCategoryId.</param>
        /// <returns>True if there's any deviceAddress, false otherwise.</returns>
        public virtual bool HasDeviceAddresses(int deviceTypeWithCategoryId)
        {
            using (var context = new Context(this.connectionString))
            {
                return context.DeviceAddresses.Any(item => item.DeviceTypeWithCategory.Id == deviceTypeWithCategoryId);
            }
        }

        /// <summary>
        /// Check if there's any user with the given deviceTypeWithCategoryId.
        /// </summary>
        /// <param name="deviceTypeWithCategoryId">The deviceTypeWithCategoryId.</param>
        /// <returns>True if there's any user, false otherwise.</returns>
        public virtual bool HasUsers(int deviceTypeWithCategoryId)
        {
            using (var context = new Context(this.connectionString))
            {
                return context.Users.Any(u => u.SharedDeviceTypeWithCategories.Any(dt => dt.Id == deviceTypeWithCategoryId));
            }
        }

        #endregion --- DeviceTypeWithCategory ---

        #region --- Locations ---
        /// <summary>
        /// Get the location.
        /// </summary>
        /// <param name="id">The location id.</param>
        /// <returns>The matching location.</returns>
        public virtual LocationDataContract GetLocation(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                var rootLocation = LocationConverter.Convert(context.Locations.Single(item => item.Id == id));
                // Task support flags are set on the converted tree, not stored on the entity, so
                // they reflect the current set of task support location ids.
                var hashSet = GetTaskSupportLocationIds(context);
                SetTaskSupportOnLocationTree(rootLocation, hashSet);
                return rootLocation;
            }
        }

        /// <summary>
        /// Gets the organizations of the given multiple locations.
        /// </summary>
        /// <param name="ids">The location ids.</param>
        /// <returns>The organizations of the given locations as a dictionary, where the key is the location id.</returns>
        public virtual Dictionary<int, List<int>> GetLocationIdWithOrganizationIds(IEnumerable<int> ids)
        {
            var retval = new Dictionary<int, List<int>>();

            using (var context = new Context(this.connectionString))
            {
                // Locations whose ids are not found are left out of the result. A duplicate in ids
                // is harmless, because each location is returned once, so Add never sees the same
                // key twice.
                var results = context.Locations.Include(i => i.Organizations).Where(l => ids.Contains(l.Id));
                foreach (var item in results)
                {
                    retval.Add(item.Id, item.Organizations.Select(o => o.Id).ToList());
                }

                return retval;
            }
        }

        /// <summary>
        /// Returns the organizations of the specified location.
        /// </summary>
        /// <param name="locationId">The id of the location.</param>
        /// <returns>The organizations for the specified location.</returns>
        public virtual IEnumerable<OrganizationDataContract> GetLocationOrganizationsByNode(int locationId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Single throws for an unknown location. The organizations are copied to a list
                // before the context is disposed.
                var organizations = context.Locations.Single(item => item.Id == locationId).Organizations.ToList();
                return organizations.Select(item => OrganizationConverter.Convert(item)).ToList();
            }
        }

        /// <summary>
        /// Returns a paginated list of locations in tree form.
        /// </summary>
        /// <param name="siteId">The site id.</param>
        /// <param name="index">The index of the first location.</param>
        /// <param name="batchCount">The maximum number of location to return.</param>
        /// <returns>A paginated list of locations in tree form.</returns>
        public virtual LocationResultDataContract GetLocations(int siteId, int index, int batchCount)
        {
            // The batch size is limited before paging. Locations are converted without children,
            // and the tree builder links them.
            return this.GetAndConvertLocations(siteId, index, LimitBatchCount(batchCount), loc => LocationConverter.ConvertWithoutChildren(loc));
        }

        private LocationResultDataContract GetAndConvertLocations(int siteId, int index, int limitBatchCount, Func<Location, LocationDataContract> converter)
        {
            // A filter that always passes keeps every location of the site.
            return this.GetAndConvertLocationsByFilter(siteId, index, limitBatchCount, converter, (loc) => true);
        }

        private LocationResultDataContract GetAndConvertLocationsByFilter(int siteId, int index, int limitBatchCount, Func<Location, LocationDataContract> converter, Func<Location, bool> filter)
        {
            using (var context = new Context(this.connectionString))
            {
                return GetAndConvertLocationsByFilter(context, siteId, index, limitBatchCount, converter, filter);
            }
        }

        /// <summary>
        /// The context is passed in so the tree builder can use the same context. setTaskSupport
        /// defaults to true.
        /// </summary>
        private static LocationResultDataContract GetAndConvertLocationsByFilter(Context context, int siteId, int index, int limitBatchCount, Func<Location, LocationDataContract> converter, Func<Location, bool> filter, bool setTaskSupport = true)
        {
            // Filter is a Func, not an Expression, so Where binds to LINQ to Objects: every
            // location of the site is loaded with its site and organizations, then filtered in
            // memory. The result is ordered by id, then keyed by id for the tree builder; index
            // and limitBatchCount are applied only there.
            var dictionary = context.Locations.Include(location => location.Site)
                                              .Include(location => location.Organizations)
                                              .Where(location => location.Site.Id == siteId)
                                              .Where(filter)
                                              .OrderBy(item => item.Id)
                                              .ToList()
                                              .Select(converter)
                                              .ToDictionary(item => item.Id, item => item);
            return BuildLocationTreeFromDictionary(context, index, limitBatchCount, setTaskSupport, dictionary);
        }
        #endregion
    }
}
