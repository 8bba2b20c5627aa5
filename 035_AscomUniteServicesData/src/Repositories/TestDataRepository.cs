/*
 * Inserts and clears test data through Entity Framework. AddSourceOrganizations points every
 * organization at the stored Module that matches the one on the organization whose SourceId is 30,
 * then inserts them all. AddSourceLocations does the same for Module and Host, using the location
 * whose SourceId is 6705, and links each location to one stored SourceOrganization. That link is
 * found from the first stored organization's Id, so organizations must already be in the database.
 * The delete methods mark rows as deleted and save once per call.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;


namespace Ascom.Unite.Services.Data.Repositories
{
    public class TestDataRepository : Repository
    {
        public TestDataRepository() : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString)
        {
        }

        public TestDataRepository(string connectionString) : base(connectionString)
        {
        }

        public void AddSourceLocations(IEnumerable<SourceLocation> sourceLocations, Dictionary<int, int> sourceOrganizationLookup)
        {
            using (var context = new Context(connectionString))
            {
                // SingleOrDefault throws if more than one location matches; if none matches, first
                // is null and the next line throws.
                var first = sourceLocations.SingleOrDefault(org => org.SourceId == 6705);
                var moduleId = first.Module.Id;
                var hostId = first.Host.Id;
                // First() throws when the SourceOrganizations table is empty.
                var firstOrgId = context.SourceOrganizations.First().Id;

                // Loading Module and Host through this context makes the new locations refer to
                // tracked rows, so AddRange does not insert them again as new entities.
                var module = context.Modules.Single(a => a.Id == moduleId);
                var host = context.SourceHosts.Single(a => a.Id == hostId);
                foreach (var item in sourceLocations)
                {
                    item.Module = module;
                    item.Host = host;

                    // Throws KeyNotFoundException when the lookup has no entry for the location's
                    // Id.
                    var lookup = sourceOrganizationLookup[item.Id];
                    // Treats the lookup value as a 1-based offset from firstOrgId. With firstOrgId
                    // 200 and lookup 3, the match is Id 202.
                    var organizations = context.SourceOrganizations.Where(a => a.Id == firstOrgId-1+lookup);

                    item.Organizations = organizations.ToList();
                }

                context.SourceLocations.AddRange(sourceLocations);
                context.SaveChanges();
            }
        }

        public void AddSourceOrganizations(List<SourceOrganization> sourceOrganizations)
        {
            using (var context = new Context(connectionString))
            {
                var first = sourceOrganizations.SingleOrDefault(org => org.SourceId == 30);
                var moduleId = first.Module.Id;
                // If no Module matches, module is null and every organization is given a null
                // Module.
                var module = context.Modules.SingleOrDefault(a => a.Id == moduleId);

                foreach (var item in sourceOrganizations)
                {
                    item.Module = module;
                }

                context.SourceOrganizations.AddRange(sourceOrganizations.ToList());
                context.SaveChanges();
            }
        }

        public void DeleteSourceOrganizations()
        {
            using (var context = new Context(connectionString))
            {
                // Enumerating the DbSet loads every row; the deletions are sent together by the
                // SaveChanges call below.
                foreach (var item in context.SourceOrganizations)
                {
                    context.Entry(item).State = EntityState.Deleted;
                }
                context.SaveChanges();
            }
        }

        public void DeleteSourceHosts()
        {
            using (var context = new Context(connectionString))
            {
                foreach (var item in context.SourceHosts)
                {
                    context.Entry(item).State = EntityState.Deleted;
                }
                context.SaveChanges();
            }
        }

        public void DeleteSourceLocations()
        {
            using (var context = new Context(connectionString))
            {
                foreach (var item in context.SourceLocations)
                {
                    context.Entry(item).State = EntityState.Deleted;
                }
                context.SaveChanges();
            }
        }

        public void DeleteOrganizations(SiteDataContract site)
        {
            using ( var context = new Context(connectionString) )
            {
                foreach (var org in context.Organizations.Where(o=>o.Site.Id == site.Id))
                {
                    // The relational maps that reference the organization are deleted in the same
                    // SaveChanges call as the organization itself.
                    foreach ( var rel in context.RelationalMaps.Where( m=>m.Organization.Id == org.Id ) )
                    {
                        context.Entry(rel).State = EntityState.Deleted;
                    }
                    context.Entry(org).State = EntityState.Deleted;
                }
                context.SaveChanges();
            }
        } 
    }
}
