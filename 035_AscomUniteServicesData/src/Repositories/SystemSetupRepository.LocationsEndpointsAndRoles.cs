/*
 * Reads, creates, updates and deletes locations, server endpoints, roles and role associations for
 * the repository. Each public method opens its own Context on connectionString, does its work,
 * calls SaveChanges once and converts the entity model back to a data contract before the context
 * is disposed. Updates use optimistic concurrency: the caller's Timestamp must match the stored
 * one byte for byte, or UpdateConflictException is thrown and nothing is saved. Paged reads clamp
 * the batch size with LimitBatchCount and report the next start position in Index.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class SystemSetupRepository : Repository
    {
        /// <summary>
        /// Links a flat id-to-location map into trees and pages only the roots; children travel
        /// inside their root and do not count toward the batch. For example, with {1: parent 0, 2:
        /// parent 1, 3: parent 9 (not in map)}, the roots are 1 and 3 and 2 goes under 1. With
        /// index 1 and limit 10 the result is [3], Index 2 and TotalCount 2. Root order follows the
        /// dictionary's enumeration order.
        /// </summary>
        private static LocationResultDataContract BuildLocationTreeFromDictionary(Context context, int index, int limitBatchCount, bool setTaskSupport, Dictionary<int, LocationDataContract> locationDictionary)
        {
            List<LocationDataContract> allTopLevelLocations = new List<LocationDataContract>();

            foreach (KeyValuePair<int, LocationDataContract> kvp in locationDictionary)
            {
                // Uses ?? rather than a fresh list, so a parent visited after its child keeps the
                // children already attached to it earlier in the loop.
                kvp.Value.Children = kvp.Value.Children ?? new List<LocationDataContract>();
                // A location whose parent is missing from the map is treated as a root rather than
                // dropped, so a partial map still yields every entry.
                if (kvp.Value.ParentId == 0 || !locationDictionary.ContainsKey(kvp.Value.ParentId))
                {
                    allTopLevelLocations.Add(kvp.Value);
                }
                else
                {
                    AddChildLocationToParent(locationDictionary[kvp.Value.ParentId], kvp.Value);
                }
            }

            // Skip and Take act on roots only, so TotalCount below counts trees, not individual
            // locations.
            List<LocationDataContract> resultLocations = allTopLevelLocations
                .Skip(index)
                .Take(limitBatchCount)
                .ToList();

            // The task-support id set is fetched once and applied only to the trees being
            // returned, not to skipped roots.
            if (setTaskSupport)
            {
                HashSet<string> taskSupportLocationIds = GetTaskSupportLocationIds(context);

                foreach (LocationDataContract location in resultLocations)
                {
                    SetTaskSupportOnLocationTree(location, taskSupportLocationIds);
                }
            }

            // Index is the position the next page should start from. BatchCount echoes the clamped
            // limit, even when fewer roots were returned.
            return new LocationResultDataContract
            {
                Index = index + resultLocations.Count,
                TotalCount = allTopLevelLocations.Count,
                BatchCount = limitBatchCount,
                Result = resultLocations
            };
        }

        public virtual LocationResultDataContract GetLocationsSmall(int siteId, int index, int batchCount)
        {
            // The batch size is clamped here, before delegation, and each location is converted
            // without its children.
            return GetAndConvertLocations(siteId, index, LimitBatchCount(batchCount), loc => LocationConverter.ConvertSmallWithoutChildren(loc));
        }

        public virtual LocationDataContract AddLocation(LocationDataContract location)
        {
            // A site is required; a missing site or an Id of 0 is rejected before any database
            // work.
            if (location.Site == null || location.Site.Id == 0)
            {
                throw new ArgumentException("Location must specify a site", nameof(location));
            }

            using (var context = new Context(connectionString))
            {
                // Stub entities carrying only an Id are attached, so the new row can reference the
                // site and the parent without loading them.
                Site ss = new Site { Id = location.Site.Id };
                context.Sites.Attach(ss);

                // The parent stub is attached even when ParentId is 0, but it is linked only when
                // ParentId > 0, so 0 means a top-level location.
                Location parentLoc = new Location { Id = location.ParentId };
                context.Locations.Attach(parentLoc);

                Location locationModel = new Location();
                LocationConverter.Populate(locationModel, location);
                locationModel.Site = ss;
                locationModel.Kind = (int) location.Kind;
                if (location.ParentId > 0)
                {
                    locationModel.Parent = parentLoc;
                }

                if (location.Organizations != null && location.Organizations.Any())
                {
                    foreach (OrganizationDataContract organization in location.Organizations)
                    {
                        // Single throws if an organization id does not exist, which aborts the add
                        // before SaveChanges.
                        locationModel.Organizations.Add(context.Organizations.Single(o => o.Id == organization.Id));
                    }
                }

                context.Locations.Add(locationModel);

                // Forces both stubs back to Unchanged after Add, so SaveChanges writes only the
                // new location and its links, never site or parent rows built from bare ids.
                context.Entry(ss).State = EntityState.Unchanged;
                context.Entry(parentLoc).State = EntityState.Unchanged;

                context.SaveChanges();

                // Converted after SaveChanges, so the returned contract carries the
                // store-generated key.
                return LocationConverter.Convert(locationModel);
            }
        }

        public virtual IEnumerable<OrganizationDataContract> GetLocationOrganizations(int id, int siteId)
        {
            using (Context context = new Context(connectionString))
            {
                // Single throws if the location is not in the given site. A null result from the
                // helper becomes an empty sequence, and ToList runs the conversion before the
                // context is disposed.
                return GetLocationOrganizations(context.Locations.Single(item => item.Site.Id == siteId && item.Id == id))?.Select(item => OrganizationConverter.Convert(item)).ToList() ?? Enumerable.Empty<OrganizationDataContract>();
            }
        }

        public virtual IEnumerable<LocationDataContract> ImportLocationsFromXml(string xml, int siteId)
        {
            // A null parent means the imported locations are not placed under an existing
            // location.
            return ImportLocationsFromXml(xml, null, siteId);
        }

        public virtual IEnumerable<LocationDataContract> ImportLocationsFromXml(string xml, int siteId, int parentId)
        {
            // The public overload takes siteId before parentId, while the inner overload takes
            // parentId first; the (int?) cast selects the inner overload.
            return ImportLocationsFromXml(xml, (int?)parentId, siteId);
        }

        public virtual LocationDataContract UpdateLocation(LocationDataContract location)
        {
            using (Context context = new Context(connectionString))
            {
                // Single throws if the id does not exist.
                Location l = context.Locations.Single(item => item.Id == location.Id);
                // Optimistic concurrency check. Any difference means another writer saved first,
                // and both timestamps go into the exception. A null incoming Timestamp makes
                // SequenceEqual throw ArgumentNullException.
                if (!l.Timestamp.SequenceEqual(location.Timestamp))
                {
                    throw new UpdateConflictException(typeof(Location), location.Id, location.Timestamp, l.Timestamp);
                }

                LocationConverter.Populate(l, location);

                context.SaveChanges();

                return LocationConverter.Convert(l);
            }
        }

        public virtual LocationDataContract MoveLocation(LocationDataContract location)
        {
            using (Context context = new Context(connectionString))
            {
                // The same lookup and timestamp check as UpdateLocation.
                Location l = context.Locations.Single(item => item.Id == location.Id);
                if (!l.Timestamp.SequenceEqual(location.Timestamp))
                {
                    throw new UpdateConflictException(typeof(Location), location.Id, location.Timestamp, l.Timestamp);
                }

                // The new parent must already exist, because Single throws otherwise. It is
                // assigned before the remaining fields are copied from the contract.
                l.Parent = context.Locations.Single(item => item.Id == location.ParentId);
                LocationConverter.Populate(l, location);

                context.SaveChanges();

                return LocationConverter.Convert(l);
            }
        }

        public virtual void DeleteLocation(int id)
        {
            // The data-link check for the requested id runs before any context is opened, so a
            // refusal there leaves the database untouched.
            DataLinkRepository dataLinkRepository = new DataLinkRepository();
            dataLinkRepository.AssertAndEffectuateDataLink<LocationDataContract>(id);

            using (Context context = new Context(connectionString))
            {
                List<Location> locations = new List<Location>();
                // Collects the locations to remove, starting from id, into the list.
                GetLocationsToDelete(context, locations, id);

                foreach (Location location in locations)
                {
                    // Each collected location is checked as well. All of them are marked Deleted,
                    // and a single SaveChanges removes them together.
                    dataLinkRepository.AssertAndEffectuateDataLink<LocationDataContract>(location.Id);
                    context.Entry(location).State = EntityState.Deleted;
                }

                context.SaveChanges();
            }
        }

        public virtual IEnumerable<ServerEndpointDataContract> GetServerEndpoints()
        {
            using (Context context = new Context(connectionString))
            {
                // The first ToList loads the rows, so the converter runs in memory rather than
                // being translated to SQL. The second materializes the results before the context
                // is disposed.
                return context.ServerEndpoints.ToList().Select(endpoint => ServerEndpointConverter.Convert(endpoint)).ToList();
            }
        }

        public virtual ServerEndpointDataContract GetServerEndpoint(int id)
        {
            using (Context context = new Context(connectionString))
            {
                // Single throws if no endpoint has this id.
                return ServerEndpointConverter.Convert(context.ServerEndpoints.Single(endpoint => endpoint.Id == id));
            }
        }

        public virtual ServerEndpointDataContract AddServerEndpoint(ServerEndpointDataContract endpoint)
        {
            using (Context context = new Context(connectionString))
            {
                ServerEndpoint endpointModel = new ServerEndpoint();
                ServerEndpointConverter.Populate(endpointModel, endpoint);

                context.ServerEndpoints.Add(endpointModel);

                context.SaveChanges();

                return ServerEndpointConverter.Convert(endpointModel);
            }
        }

        public virtual ServerEndpointDataContract UpdateServerEndpoint(ServerEndpointDataContract endpoint)
        {
            using (Context context = new Context(connectionString))
            {
                ServerEndpoint endpointModel = context.ServerEndpoints.Single(item => item.Id == endpoint.Id);
                // The same optimistic concurrency rule as for locations: a stale Timestamp throws
                // and nothing is saved.
                if (!endpointModel.Timestamp.SequenceEqual(endpoint.Timestamp))
                {
                    throw new UpdateConflictException(typeof(ServerEndpoint), endpoint.Id, endpoint.Timestamp, endpointModel.Timestamp);
                }

                ServerEndpointConverter.Populate(endpointModel, endpoint);

                context.SaveChanges();

                return ServerEndpointConverter.Convert(endpointModel);
            }
        }

        public virtual void DeleteServerEndpoint(int id)
        {
            using (Context context = new Context(connectionString))
            {
                // The row is loaded first, so an unknown id throws here rather than at
                // SaveChanges.
                ServerEndpoint item = context.ServerEndpoints.Single(endpoint => endpoint.Id == id);

                context.Entry(item).State = EntityState.Deleted;

                context.SaveChanges();
            }
        }

        public virtual RoleDataContract GetRole(Guid id)
        {
            using (Context context = new Context(connectionString))
            {
                // Single throws if no role has this id.
                return RoleConverter.Convert(context.Roles.Single(role => role.Id == id));
            }
        }

        public virtual RoleResultDataContract GetRoles(int index, int batchCount)
        {
            int limitBatchCount = LimitBatchCount(batchCount);
            using (Context context = new Context(connectionString))
            {
                // Ordering by Id gives Skip and Take a stable page order; LINQ to Entities
                // requires an ordering before Skip. The query is deferred and runs separately for
                // Count and for ToList.
                IQueryable<Role> query = context.Roles
                    .OrderBy(item => item.Id)
                    .Skip(index)
                    .Take(limitBatchCount);

                // For example, with 25 roles, index 20 and a clamped batch of 10, query.Count() is
                // 5, so Index is 25 and TotalCount is 25.
                return new RoleResultDataContract
                {
                    Index = index + query.Count(),
                    TotalCount = context.Roles.Count(),
                    BatchCount = limitBatchCount,
                    Result = query.ToList().Select(item => RoleConverter.Convert(item)).ToList()
                };
            }
        }

        public virtual RoleDataContract AddRole(RoleDataContract role)
        {
            using (Context context = new Context(connectionString))
            {
                Role roleModel = new Role();
                // Field values come from the contract; the key and timestamp are read back from
                // the model after SaveChanges.
                RoleConverter.Populate(roleModel, role);

                context.Roles.Add(roleModel);

                context.SaveChanges();

                return RoleConverter.Convert(roleModel);
            }
        }

        public virtual RoleDataContract UpdateRole(RoleDataContract role)
        {
            using (Context context = new Context(connectionString))
            {
                Role roleModel = context.Roles.Single(item => item.Id == role.Id);
                // Rejects a stale Timestamp with UpdateConflictException before any field is
                // copied.
                if (!roleModel.Timestamp.SequenceEqual(role.Timestamp))
                {
                    throw new UpdateConflictException(typeof(Role), role.Id, role.Timestamp, roleModel.Timestamp);
                }

                RoleConverter.Populate(roleModel, role);

                context.SaveChanges();

                return RoleConverter.Convert(roleModel);
            }
        }

        public virtual void DeleteRole(Guid id)
        {
            using (Context context = new Context(connectionString))
            {
                // An unknown id throws from Single before anything is marked for deletion.
                Role roleModel = context.Roles.Single(role => role.Id == id);
                context.Entry(roleModel).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        public virtual RoleAssociationDataContract GetRoleAssociation(Guid id)
        {
            using (Context context = new Context(connectionString))
            {
                // Single throws if no association has this id.
                return RoleAssociationConverter.Convert(context.RoleAssociations.Single(roleAssociation => roleAssociation.Id == id));
            }
        }

        public virtual RoleAssociationResultDataContract GetRoleAssociations(int index, int batchCount)
        {
            int limitBatchCount = LimitBatchCount(batchCount);
            using (Context context = new Context(connectionString))
            {
                // Paged the same way as GetRoles: ordered by Id, with Index = index + page size
                // and TotalCount counting every association.
                IQueryable<RoleAssociation> query = context.RoleAssociations
                    .OrderBy(item => item.Id)
                    .Skip(index)
                    .Take(limitBatchCount);
                
                return new RoleAssociationResultDataContract
                {
                    Index = index + query.Count(),
                    TotalCount = context.RoleAssociations.Count(),
                    BatchCount = limitBatchCount,
                    Result = query.ToList().Select(item => RoleAssociationConverter.Convert(item)).ToList()
                };
            }
        }

        public virtual RoleAssociationDataContract AddRoleAssociation(RoleAssociationDataContract roleAssociation)
        {
            using (Context context = new Context(connectionString))
            {
                RoleAssociation roleAssociationModel = new RoleAssociation();
                // The model is filled from the contract and returned converted after SaveChanges.
                RoleAssociationConverter.Populate(roleAssociationModel, roleAssociation);

                context.RoleAssociations.Add(roleAssociationModel);

                context.SaveChanges();

                return RoleAssociationConverter.Convert(roleAssociationModel);
            }
        }

        public virtual RoleAssociationDataContract UpdateRoleAssociation(RoleAssociationDataContract roleAssociation)
        {
            using (Context context = new Context(connectionString))
            {
                RoleAssociation roleAssociationModel = context.RoleAssociations.Single(item => item.Id == roleAssociation.Id);
                // The same timestamp concurrency check as for roles.
                if (!roleAssociationModel.Timestamp.SequenceEqual(roleAssociation.Timestamp))
                {
                    throw new UpdateConflictException(typeof(RoleAssociation), roleAssociation.Id, roleAssociation.Timestamp, roleAssociationModel.Timestamp);
                }

                RoleAssociationConverter.Populate(roleAssociationModel, roleAssociation);

                context.SaveChanges();

                return RoleAssociationConverter.Convert(roleAssociationModel);
            }
        }

        public virtual void DeleteRoleAssociation(Guid id)
        {
            using (Context context = new Context(connectionString))
            {
                // The row is loaded and marked Deleted; a missing id throws before SaveChanges.
                RoleAssociation roleAssociation = context.RoleAssociations.Single(role => role.Id == id);
                context.Entry(roleAssociation).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }
    }
}
