namespace Ascom.Unite.Services.Data.Repositories
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Entity;
	using System.Data.Entity.Migrations;
	using System.Data.Entity.SqlServer;
	using System.Data.SqlClient;
	using System.Linq;
	using Microsoft.SqlServer.Server;

	using Extension.Interfaces;

	using Converters;

	using DataContracts;

	using Models;


	/// <summary>
	/// The repository class for  system setup operations
	/// </summary>
	public partial class SystemSetupRepository : Repository
	{
		/// <summary>
		/// Adds a ModuleSynchronization to the database
		/// </summary>
		/// <param name="moduleSynchronization">The ModuleSynchronization instance to add</param>
		/// <returns>The newly created ModuleSynchronization</returns>
		public virtual ModuleSynchronizationDataContract AddModuleSynchronization(ModuleSynchronizationDataContract moduleSynchronization)
		{
			using (var context = new Context(connectionString))
			{
				var newModuleSynchronization = new Models.ModuleSynchronization();

				Converters.ModuleSynchronizationConverter.Populate(newModuleSynchronization, moduleSynchronization);

				// Kind is assigned after Populate, so the enum cast to int decides the stored
				// value whatever Populate wrote.
				newModuleSynchronization.Kind = (int) moduleSynchronization.Kind;

				// Single throws if the module id does not exist, and in that case nothing is
				// saved.
				newModuleSynchronization.Module = context.Modules.Single(item => item.Id == moduleSynchronization.ModuleId);

				context.ModuleSynchronizations.Add(newModuleSynchronization);
				context.SaveChanges();

				return Converters.ModuleSynchronizationConverter.Convert(newModuleSynchronization);
			}
		}

		/// <summary>
		/// Updates a ModuleSynchronization in the database
		/// </summary>
		/// <param name="moduleSynchronization">The ModuleSynchronization instance to update</param>
		/// <returns>The updated ModuleSynchronization</returns>
		public virtual ModuleSynchronizationDataContract UpdateModuleSynchronization(ModuleSynchronizationDataContract moduleSynchronization)
		{
			using (var context = new Context(connectionString))
			{
				// Single throws InvalidOperationException when no row or more than one row has
				// this id. The same applies to every Single lookup in this class.
				var existingModuleSynchronization = context.ModuleSynchronizations.Single(item => item.Id == moduleSynchronization.Id);

				Converters.ModuleSynchronizationConverter.Populate(existingModuleSynchronization, moduleSynchronization);
				
				context.SaveChanges();

				return Converters.ModuleSynchronizationConverter.Convert(existingModuleSynchronization);
			}
		}

		/// <summary>
		/// Deletes a ModuleSynchronization from the database
		/// </summary>
		/// <param name="id">The id of the ModuleSynchronization to delete</param>
		public virtual void DeleteModuleSynchronization(int id)
		{
			using (var context = new Context(connectionString))
			{
				var moduleSynchronization = context.ModuleSynchronizations.Single(item => item.Id == id);
				
				// The row is loaded first so that a missing id throws instead of silently deleting
				// nothing.
				context.Entry(moduleSynchronization).State = EntityState.Deleted;
				
				context.SaveChanges();
			}
		}

		/// <summary>
		/// Updates the total count property of the ModuleSynchronization
		/// </summary>
		/// <param name="totalCount">The new value for the TotalCount property</param>
		/// <param name="id">The ModuleSynchronization's id</param>
		public virtual void UpdateModuleSynchronizationTotalCount(int totalCount, int id)
		{
			using (var context = new Context(connectionString))
			{
				var moduleSynchronization = context.ModuleSynchronizations.Single(item => item.Id == id);
			
				// Setting a new total restarts progress at zero, so CurrentCount never carries
				// over from a previous run.
				moduleSynchronization.CurrentCount = 0;
				moduleSynchronization.TotalCount = totalCount;

				context.SaveChanges();
			}
		}

		/// <summary>
		/// Updates the current count property of the ModuleSynchronization
		/// </summary>
		/// <param name="currentCount">The new value for the CurrentCount property</param>
		/// <param name="id">The ModuleSynchronization's id</param>
		public virtual void UpdateModuleSynchronizationCurrentCount(int currentCount, int id)
		{
			using (var context = new Context(connectionString))
			{
				var moduleSynchronization = context.ModuleSynchronizations.Single(item => item.Id == id);

				moduleSynchronization.CurrentCount = currentCount;

				context.SaveChanges();
			}
		}

		/// <summary>
		/// Returns module fault with the id specified by parameter
		/// </summary>
		/// <param name="id">The id of the requested fault</param>
		/// <returns>module fault</returns>
		public virtual ModuleFaultDataContract GetModuleFault(int id)
		{
			using (var context = new Context(connectionString))
			{
				var faults = context.ModuleFaults.Single(item => item.Id == id);
				
				return Converters.ModuleFaultConverter.Convert(faults);
			}
		}
		
		/// <summary>
		/// Returns lists of module faults in batches
		/// </summary>
		/// <param name="moduleId">Module id</param>
		/// <param name="index">The index in the result list at which item reading should be started</param>
		/// <param name="batchCount">Maximum elements to be returned</param>
		/// <returns>the list of module faults </returns>
		public virtual ModuleFaultResultDataContract GetModuleFaults(int moduleId, int index, int batchCount){

			// The page size used is the value returned by LimitBatchCount, not the raw request,
			// and it is echoed back as BatchCount.
			var batchSize = LimitBatchCount(batchCount);
			using (var context = new Context(connectionString))
			{
				var filteredFaults = context.ModuleFaults
										.Where(item => item.Module.Id == moduleId);
				// Ordering by Id keeps Skip and Take stable between calls, so consecutive pages
				// neither overlap nor skip rows.
				var resultQuery = filteredFaults.OrderBy(item => item.Id)
										.Skip(index)
										.Take(batchSize);

				// Index is the position the next call should start from. For example, with index
				// 20, a batch size of 10 and 25 matching faults, this page holds 5 items, Index
				// becomes 25 and TotalCount is 25. The caller has read everything once Index
				// equals TotalCount.
				var result = new ModuleFaultResultDataContract
				{
					Index = index + resultQuery.Count(),
					TotalCount = filteredFaults.Count(),
					BatchCount = batchSize,
					Result = resultQuery.ToList().Select(item => Converters.ModuleFaultConverter.Convert(item)).ToList()
				};
				return result;
			}
		}

		/// <summary>
		/// Returns lists of module faults in batches
		/// </summary>
		/// <param name="moduleId">Module id</param>
		/// <param name="kind">    Kind of fault (runtime or configuragion)</param>
		/// <param name="index"> The index in the result list at which item reading should be started</param>
		/// <param name="batchCount"> Maximum elements to be returned</param>
		/// <returns>the list of module faults </returns>
		public virtual ModuleFaultResultDataContract GetModuleFaultsByKind(int moduleId, ModuleFaultKindDataContract kind, int index, int batchCount)
		{

			var batchSize = LimitBatchCount(batchCount);
			using (var context = new Context(connectionString))
			{
				var filteredFaults = context.ModuleFaults
										.Where(item => item.Module.Id == moduleId)
										.Where(item =>item.Kind == (int)kind );
				// Paging works the same way as in GetModuleFaults, filtered on both module and
				// fault kind.
				var resultQuery = filteredFaults.OrderBy(item => item.Id)
										.Skip(index)
										.Take(batchSize); 

				var result = new ModuleFaultResultDataContract
				{
					Index = index + resultQuery.Count(),
					TotalCount = filteredFaults.Count(),
					BatchCount = batchSize,
					Result = resultQuery.ToList().Select(item => Converters.ModuleFaultConverter.Convert(item)).ToList()
				};
				return result;
			}
		}

		/// <summary>
		/// Returns lists of module faults in batches
		/// </summary>
		/// <param name="siteId">Siteid </param>
		/// <param name="index">The index in the result list at which item reading should be started </param>
		/// <param name="batchCount">Maximum elements to be returned </param>
		/// <returns>The list of all faults in the specified site </returns>
		public virtual ModuleFaultResultDataContract GetModuleFaultsBySite(int siteId, int index, int batchCount){

			var batchSize = LimitBatchCount(batchCount);
			using (var context = new Context(connectionString))
			{
				var filteredFaults = context.ModuleFaults
										.Where(item => item.Module.Site.Id == siteId);
				// Paging works the same way as in GetModuleFaults, but faults from every module in
				// the site are included.
				var resultQuery = filteredFaults.OrderBy(item => item.Id)
										.Skip(index)
										.Take(batchSize);

				var result = new ModuleFaultResultDataContract
				{
					Index = index + resultQuery.Count(),
					TotalCount = filteredFaults.Count(),
					BatchCount = batchSize,
					Result = resultQuery.ToList().Select(item => Converters.ModuleFaultConverter.Convert(item)).ToList()
				};
				return result;
			}
		}
		
		/// <summary>
		/// Add a new module fault to database with the informations specified in parameters
		/// </summary>
		/// <param name="moduleFault">Information for modue fault to create</param>
		/// <returns>Module fault</returns>
		public virtual ModuleFaultDataContract AddModuleFault(ModuleFaultDataContract moduleFault)
		{
			using (var context = new Context(connectionString))
			{
				var newModuleFault = new Models.ModuleFault();

				Converters.ModuleFaultConverter.Populate(newModuleFault, moduleFault);
				newModuleFault.Module = context.Modules.Single(item => item.Id == moduleFault.ModuleId);

				context.ModuleFaults.Add(newModuleFault);
				
				context.SaveChanges();

				return Converters.ModuleFaultConverter.Convert(newModuleFault);
			}
		}

		/// <summary>
		/// Deletes a Module fault 
		/// </summary>
		/// <param name="id">The id of the module fault to be deleted</param>
		public virtual void DeleteModuleFault(int id)
		{
			using (var context = new Context(connectionString))
			{
				var moduleFault = context.ModuleFaults.Single(item => item.Id == id);
				
				context.Entry(moduleFault).State = EntityState.Deleted;
				
				context.SaveChanges();
			}
		}
		
		/// <summary>
		/// Gets the module that has a unique role, that is a role that the system requires to be unique among all modules for a site.
		/// </summary>
		/// <param name="roleKey"></param>
		/// <param name="siteId"></param>
		/// <returns>The module that has the given role or null if no module has the given role</returns>
		public virtual ModuleDataContract GetModuleWithUniqueRole(int siteId, string roleKey)
		{
			using (var context = new Context(connectionString))
			{
				// Role key matching ignores case. There is no ordering, so if several modules in
				// the site hold the key, which one FirstOrDefault returns is not defined.
				var moduleRoles = (from item in context.ModuleRoles
									where item.Module.Site.Id == siteId
										&& item.RoleKey.Equals(roleKey, StringComparison.InvariantCultureIgnoreCase)
									select item.Module);
				var moduleRole = moduleRoles.FirstOrDefault();
				// Returns null when no module in the site has the role.
				return moduleRole != null ? Converters.ModuleConverter.Convert(moduleRole) : null;
			}
		}

		/// <summary>
		/// Gets all the ModuleRoles that a certaing module defines.
		/// </summary>
		/// <param name="moduleId"></param>
		/// <returns>The list of modules roles for the given module or empty list if the module has no roles defined.</returns>
		public virtual IEnumerable<ModuleRoleDataContract> GetModuleRoles(int moduleId)
		{
			using (var context = new Context(connectionString))
			{
				// Returns an empty list when the module has no roles.
				return context.ModuleRoles.Where(item => item.Module.Id == moduleId).ToList().Select(item => Converters.ModuleRoleConverter.Convert(item)).ToList();
			}
		}
		/// <summary>
		/// Gets all module role instances that are defined for modules in the given site and have the given roleKey.
		/// </summary>
		/// <param name="siteId"></param>
		/// <returns>The list of module roles with the given key for the modules defined in the given siteId</returns>
		public virtual IEnumerable<ModuleRoleDataContract> GetModuleRolesBySiteAndRoleKey(int siteId, string roleKey)
		{
			using (var context = new Context(connectionString))
			{
				var moduleRoles = (from item in context.ModuleRoles.Where(item => item.Module.Site.Id == siteId && item.RoleKey.Equals(roleKey, StringComparison.InvariantCultureIgnoreCase))
									select item);
				return moduleRoles.ToList().Select(item => Converters.ModuleRoleConverter.Convert(item)).ToList();
			}
		}

		/// <summary>
		/// Gets all module role instances that are defined for modules in the given Site.
		/// </summary>
		/// <param name="siteId"></param>
		/// <returns>The list of modules roles for the description of modules in the given site.</returns>
		public virtual IEnumerable<ModuleRoleDataContract> GetModuleRolesBySite(int siteId)
		{
			using (var context = new Context(connectionString))
			{
				var moduleRoles = (from item in context.ModuleRoles
								   where item.Module.Site.Id == siteId
								   select item);

				return moduleRoles.ToList().Select(item => Converters.ModuleRoleConverter.Convert(item)).ToList();
			}
		}

		
		/// <summary>
		/// Add or update a module role with the given roleKey for a module.  Usually this is required to ensure that any
		/// other instances of the same role are removed.  In this case multiple roles are allowed to be created and no 
		/// other module roles will be removed.
		/// </summary>
		/// <param name="moduleRole">The module role instance with roleKey that needs to be added or updated.</param>
		/// <param name="justAdded">Set to true if the role instance was added and had not existed before. False if an existing role instance was updated</param>
		/// <returns></returns>
		/// <exception cref="ArgumentException">Thrown if an instance of the given role is already set to a different module.</exception>
		public virtual ModuleRoleDataContract AddOrUpdateModuleRoleMultipleAllowed(ModuleRoleDataContract moduleRole, out bool justAdded)
		{
			using (var context = new Context(connectionString))
			{
				// The module is resolved and checked before any role rows are read or changed.
				Models.Module module = GetAndAssertModuleByModuleRole(context, moduleRole);

				// SingleOrDefault throws if one module already has two rows with this key ignoring
				// case. Rows held by other modules are left untouched.
				var existingModuleRole = context.ModuleRoles.SingleOrDefault(
					item => item.ModuleId == moduleRole.ModuleId && item.RoleKey.Equals(moduleRole.RoleKey.Key, StringComparison.InvariantCultureIgnoreCase));

				if (existingModuleRole != null)
				{
					// The existing row is updated in place, and justAdded tells the caller that no
					// new row was created.
					justAdded = false;
					Converters.ModuleRoleConverter.Populate(existingModuleRole, moduleRole);
					context.SaveChanges();
					return Converters.ModuleRoleConverter.Convert(existingModuleRole);
				}

				justAdded = true;
				var newModuleRole = new Models.ModuleRole();
				Converters.ModuleRoleConverter.Populate(newModuleRole, moduleRole);
				// The module entity is attached directly so the new row is linked to the module
				// that was checked above.
				newModuleRole.Module = module;

				context.ModuleRoles.Add(newModuleRole);
				context.SaveChanges();
				return Converters.ModuleRoleConverter.Convert(newModuleRole);
			}
		}

		/// <summary>
		/// Add or update a module role with the given roleKey to a module.  If the same role was assigned to a different module
		/// in the same site then it will be disassociated from that module so that the module role can only be assigned to the given module.
		/// </summary>
		/// <param name="moduleRole">The module role instance with roleKey that needs to be added or updated.</param>
		/// <param name="siteId">siteId for which this setting applies.</param>
		/// <param name="deletedModuleIds">A list of module Id's of modules that were disassociated as a result of this operation</param>
		/// <param name="justAdded">Set to true if the role instance was added and had not existed before. False if an existing role instance was updated</param>
		/// <returns></returns>
		/// <exception cref="ArgumentException">Thrown if an instance of the given role is already set to a different module.</exception>
		public virtual ModuleRoleDataContract AddOrUpdateModuleRoleRemoveFromExisting(ModuleRoleDataContract moduleRole, int siteId, List<int> deletedModuleIds, out bool justAdded)
		{
			using (var context = new Context(connectionString))
			{
				Models.Module module = GetAndAssertModuleByModuleRole(context, moduleRole);

				Models.ModuleRole existingModuleRole = null;
				// Every role row in the site with this key is visited, so after SaveChanges only
				// the requested module holds the role. Include loads each row's Module together
				// with the role rows.
				foreach (var mr in context.ModuleRoles.Include(mr => mr.Module).Where(item => item.Module.Site.Id == siteId && item.RoleKey.Equals(moduleRole.RoleKey.Key, StringComparison.InvariantCultureIgnoreCase)))
				{
					//We check first if the module is the same, because the caller could be requesting a change in properties for the module role
					if (mr.ModuleId == moduleRole.ModuleId && mr.RoleKey.Equals(moduleRole.RoleKey.Key, StringComparison.InvariantCultureIgnoreCase))
					{
						// The requesting module's own row is kept and repopulated, so changing its
						// properties does not delete and recreate it.
						existingModuleRole = mr;
					}
					else
					{
						// The caller's list is appended to and never cleared. A module id appears
						// once for every matching row it had, so the same id can be added more
						// than once.
						deletedModuleIds.Add(mr.ModuleId);
						// This only marks the row for deletion. The removals are saved by the same
						// SaveChanges call as the add or update below, so reassigning the role and
						// removing it from the other modules are written together.
						context.Entry(mr).State = EntityState.Deleted;
					}
				}

				if (existingModuleRole != null)
				{
					justAdded = false;
					Converters.ModuleRoleConverter.Populate(existingModuleRole, moduleRole);
					context.SaveChanges();
					return Converters.ModuleRoleConverter.Convert(existingModuleRole);
				}

				justAdded = true;
				var newModuleRole = new Models.ModuleRole();
				Converters.ModuleRoleConverter.Populate(newModuleRole, moduleRole);
				newModuleRole.Module = module;

				context.ModuleRoles.Add(newModuleRole);
				context.SaveChanges();
				return Converters.ModuleRoleConverter.Convert(newModuleRole);
			}
		}

		/// <summary>
		/// Deletes an instance of a module role with the given key for a given module.  Since the module ensures uniqueness this
		/// will disassociate the system role from the module.
		/// </summary>
		/// <param name="moduleRole"></param>
		/// <returns>true if the role was found and deleted.  false if the role was not found and therefore was not deleted.</returns>
		public virtual bool DeleteModuleRole(ModuleRoleDataContract moduleRole)
		{
			using (var context = new Context(connectionString))
			{
				var moduleRoles = (from item in context.ModuleRoles
					where item.ModuleId == moduleRole.ModuleId && item.RoleKey.Equals(moduleRole.RoleKey.Key, StringComparison.InvariantCultureIgnoreCase)
					select item);
                // SingleOrDefault returns null when nothing matches and throws if the module has
                // more than one row with this key.
                var matchedModuleRole = moduleRoles.SingleOrDefault();

				if (matchedModuleRole == null)
				{
					// A missing role is reported as false rather than thrown, so deleting the same
					// role twice is harmless.
					return false;
				}

				context.Entry(matchedModuleRole).State = EntityState.Deleted;
				context.SaveChanges();

				return true;
			}
		}
	}
}
