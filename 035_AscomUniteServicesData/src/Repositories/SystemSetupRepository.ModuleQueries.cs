/*
 * Reads module records and turns each entity into a data contract through ModuleConverter; every
 * method opens its own Context on connectionString and disposes it before returning. The paged
 * queries share one pattern: clamp the batch size with LimitBatchCount, order by Id, Skip to the
 * index, Take the batch, and return a ModuleResultDataContract. In that result, Index is where the
 * next call should start and TotalCount counts the whole filtered set. GetDefaultModuleName builds
 * a caption from a capability and adds a numbered suffix when modules of the same kind already use
 * that caption.
 */
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;

namespace Ascom.Unite.Services.Data.Repositories
{
	public partial class SystemSetupRepository : Repository
	{
		/// <summary>
		/// Filtering, ordering and paging all run in the database; the converter only runs on the
		/// page already read.
		/// </summary>
		public virtual ModuleResultDataContract GetModules(int siteId, int index, int batchCount)
		{
			int limitedBatchCount = LimitBatchCount(batchCount);

			using (var context = new Context(connectionString))
			{
				// Skip needs ordered input in LINQ to Entities, so ordering by Id both allows
				// paging and keeps pages stable between calls.
				var modules = context.Modules.Where(item => item.Site.Id == siteId).OrderBy(item => item.Id);
				var modulesToReturn = modules.Skip(index).Take(limitedBatchCount);
				// Index is the resume position: with index 20 and only three modules left, Index
				// becomes 23. BatchCount reports the clamped size, not how many came back. Count()
				// on the page runs its own query.
				var result = new ModuleResultDataContract
				{
					Index = index + modulesToReturn.Count(),
					TotalCount = modules.Count(),
					BatchCount = limitedBatchCount,
					Result = modulesToReturn.ToList().Select(item => ModuleConverter.Convert(item)).ToList()
				};

				return result;
			}
		}

        /// <summary>
        /// Not paged; returns every module of the site that is linked to an RTLS integration.
        /// </summary>
        public virtual IEnumerable<ModuleDataContract> GetRtlsModules(int siteId)
        {
            using (var context = new Context(connectionString))
            {
                // Only integrations of the RTLS kind that have a linked module count as
                // location-tracking modules.
                var modules = context.Integrations.Where(i => i.Site.Id == siteId)
                    .Where(i => i.Template.IntegrationKind == (int)IntegrationKindDataContract.RTLS)
                    .Where(i => i.Module != null)
                    .Select(i => i.Module);

                // ToList ends the database query, so ModuleConverter.Convert, a plain C# method
                // that cannot be turned into SQL, runs in memory.
                return modules.ToList().Select(m => ModuleConverter.Convert(m)).ToList();
            }
        }

        public virtual ModuleResultDataContract GetModulesByKind(int siteId, ModuleTypeDataContract moduleType, int index, int batchCount)
		{
			int limitedBatchCount = LimitBatchCount(batchCount);

			using (var context = new Context(connectionString))
			{
                // The kind test is made on the converted contract, so every module of the site is
                // loaded and converted first, and paging then runs in memory.
                var modules = context.Modules.Where(item => item.Site.Id == siteId).ToList().Select(item => ModuleConverter.Convert(item)).ToList().Where(item => item.Kind == moduleType).ToList();
                var modulesSubset = modules.OrderBy(item => item.Id).Skip(index).Take(limitedBatchCount).ToList();
                // Unlike GetModules, BatchCount here is the number of modules actually returned.
                var result = new ModuleResultDataContract
                {
                    Index = index + modulesSubset.Count(),
                    TotalCount = modules.Count(),
                    BatchCount = modulesSubset.Count,
                    Result = modulesSubset
                };

                return result;
            }
		}

        public virtual ModuleResultDataContract GetModulesWithUserApi(int siteId, int index, int batchCount)
        {
            int limitedBatchCount = LimitBatchCount(batchCount);

            using (var context = new Context(connectionString))
            {
                // Keeps only modules whose capability lists at least one user API entry;
                // conversion and paging then run in memory.
                var modules = context.Modules.Where(item => item.Site.Id == siteId).Where(item => item.Capability.ModuleApi.User.Any()).ToList().Select(a => ModuleConverter.Convert(a)).ToList();
                var modulesSubset = modules.OrderBy(item => item.Id).Skip(index).Take(limitedBatchCount).ToList();
                var result = new ModuleResultDataContract
                {
                    Index = index + modulesSubset.Count(),
                    TotalCount = modules.Count(),
                    BatchCount = modulesSubset.Count(),
                    Result = modulesSubset.ToList()
                };

                return result;
            }
        }

        /// <summary>
        /// Same paging as the site query, but across all sites.
        /// </summary>
        public virtual ModuleResultDataContract GetModules(int index, int batchCount)
        {
            int limitedBatchCount = LimitBatchCount(batchCount);

            using (var context = new Context(connectionString))
            {
                DbSet<Module> modules = context.Modules;
                var modulesSubset = modules.OrderBy(item => item.Id).Skip(index).Take(limitedBatchCount);
                var result = new ModuleResultDataContract
                {
                    Index = index + modulesSubset.Count(),
                    TotalCount = modules.Count(),
                    BatchCount = limitedBatchCount,
                    Result = modulesSubset.ToList().Select(item => ModuleConverter.Convert(item)).ToList()
                };

                return result;
            }
        }

		public virtual ModuleResultDataContract GetModulesWithoutSoftwareNameByUniqueUrl(int index, int batchCount)
		{
			int limitedBatchCount = LimitBatchCount(batchCount);

			using (var context = new Context(connectionString))
			{
				// Groups by Url and keeps one module from each group, so pages and TotalCount
				// count distinct URLs rather than modules.
				var modules = context.Modules.GroupBy(item => item.Url).Select(item => item.FirstOrDefault());
				var modulesSubset = modules.OrderBy(item => item.Id).Skip(index).Take(limitedBatchCount);
				// Conversion leaves out the software name.
				var result = new ModuleResultDataContract
				{
					Index = index + modulesSubset.Count(),
					TotalCount = modules.Count(),
					BatchCount = limitedBatchCount,
					Result = modulesSubset.ToList().Select(item => ModuleConverter.ConvertWithoutSoftwareName(item)).ToList()
				};

				return result;
			}
		}

		public virtual ModuleDataContract GetModule(int id)
		{
			using (var context = new Context(connectionString))
			{
				// Single throws when no module has this id; the two Includes load capability
				// information and site in the same query.
				return ModuleConverter.Convert(context.Modules.Include(m => m.Capability.ModuleInformation).Include(m => m.Site).Single(item => item.Id == id));
			}
		}

        /// <summary>
        /// Gets a module where the module key matches
        /// </summary>
        /// <param name="moduleKey">Module key.</param>
        /// <returns>Module requested.</returns>
        public virtual ModuleDataContract GetModuleByModuleKey(string moduleKey)
        {
            using (var context = new Context(connectionString))
            {
                // Leading zeros are stripped from both sides, so a key "00123" matches a stored
                // "123".
                moduleKey = moduleKey.TrimStart('0');

                // All Unite capabilities are read into memory because the trimmed comparison is
                // done there; ordering by site Id means the lowest site wins when several keys
                // match.
                var uniteCapability = context.UniteCapabilities
                    .OrderBy(item => item.Capability.Module.Site.Id)
                    .ToList()
                    .FirstOrDefault(item => item.ModuleKey.TrimStart('0') == moduleKey);

                // Returns null when no capability matches.
                return uniteCapability == null ? null : ModuleConverter.Convert(uniteCapability.Capability.Module);
            }
        }

		public virtual ModuleResultDataContract GetModulesRequiringSynchronization(int index, int batchCount)
		{
			int limitedBatchCount = LimitBatchCount(batchCount);

			using (var context = new Context(connectionString))
			{
				// Single throws unless exactly one state row has the SyncRequired value.
				var syncRequiredState = context.ModuleStates.Single(item => item.Value == (int)ModuleStateDataContract.SyncRequired);
				var modules = context.Modules.Where(item => item.State.Id == syncRequiredState.Id);
				var modulesToReturn = modules.OrderBy(item => item.Id).Skip(index).Take(limitedBatchCount);
				var result = new ModuleResultDataContract
				{
					Index = index + modulesToReturn.Count(),
					TotalCount = modules.Count(),
					BatchCount = limitedBatchCount,
					Result = modulesToReturn.ToList().Select(item => ModuleConverter.Convert(item)).ToList()
				};

				return result;
			}
		}

		/// <summary>
		/// Generates a caption of the module depending on its type. If a module with such name already exists, suffix with the amount +1
		/// </summary>
		/// <param name="moduleId">The module identifier.</param>
		/// <returns>Caption according to the kind of module plus suffix</returns>
		public virtual string GetDefaultModuleName(int moduleId, CapabilityDataContract capability = null)
		{
			// When no capability is passed it is read by module id, and a missing one raises
			// ArgumentException.
			if (capability == null)
			{
				capability = GetCapability(moduleId);
				if (capability == null)
				{
					throw new ArgumentException("module must exist in the database and have capability to generate a default name", "moduleId");
				}
			}

			string name = null;

			switch (capability.ModuleInformation.ModuleKind)
			{
				// The name is software name plus MAC address only when IpDect data is present;
				// otherwise it is empty.
				case ModuleTypeDataContract.DectIpGatewayCtm80:
					{
						name = capability.IpDect != null ? $"{capability.ModuleInformation.SoftwareName} - {capability.ModuleInformation.MacAddress}" : string.Empty;
						break;
					}
				case ModuleTypeDataContract.DectIpBaseStation:
				case ModuleTypeDataContract.DectIpViper:
				case ModuleTypeDataContract.CordlessGsm:
					{
						name = capability.ModuleInformation != null ? $"{capability.ModuleInformation.SoftwareName} - {capability.ModuleInformation.SoftwareVersion}" : string.Empty;
						break;
					}
				case ModuleTypeDataContract.CordlessAml:
					{
						name = capability.ModuleInformation.SoftwareName;
						break;
					}
				default:
					{
						// Known kinds get the software name only when a Unite capability exists;
						// Unknown kinds and those without Unite get an empty name.
						name = capability.ModuleInformation.ModuleKind != ModuleTypeDataContract.Unknown && capability.Unite != null ? capability.ModuleInformation.SoftwareName : string.Empty;
						break;
					}
			}

			using (var context = new Context(connectionString))
			{
				// The match runs in memory on names that start with the base name; with an empty
				// base name every named module of this kind matches.
				var modules = context.Modules.Where(m => m.Capability.ModuleInformation.ModuleKind == (int)capability.ModuleInformation.ModuleKind).ToList().Where(module => module.Name != null && module.Name.StartsWith(name)).ToList();
				if (modules.Count > 0)
				{
					int i = 0;
					string index;
					//not the best algorithm (number is not minimum since there could be gaps in the range), but hopefully it gets us quickly 
					//to the unique name even without extensive brute forcing
					do
					{
						i++;
						// Tries from count + 1 upward: with two matching modules it tries " (3)",
						// then " (4)" if that is taken, until no module has the name.
						index = $" ({modules.Count + i})";
					} while (modules.Any(module => module.Name == name + index));

					name = name + index;
				}
			}
			return name;
		}
	}
}
