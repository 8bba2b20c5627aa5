/*
 * Private static helpers for SystemSetupRepository that validate organization kind hierarchies,
 * turn namespaced XML into Location and Organization trees, rewire location–organization links,
 * and cascade deletes of module data through Entity Framework. The XML readers check that the
 * root's default namespace equals Ns, then recurse through nested Children elements, giving every
 * node the same Site. The delete helpers mostly set EntityState.Deleted on tracked entries and
 * call SaveChanges, deleting dependent rows before the rows they hang from.
 * GetOrganizationsToDelete and AssertIsMapped refuse to touch any organization that has a
 * RelationalMaps entry.
 */
namespace Ascom.Unite.Services.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using System.Xml.Linq;
    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Services.Exceptions;
    using Ascom.Unite.UtilityLibrary.Extensions;
    #region Client repository

    public partial class SystemSetupRepository : Repository
    {
        /// <summary>
        /// Walks the whole tree depth first. Each item is checked against its parent's kind, and
        /// then its children are checked against the item's own kind. A null parentKind marks the
        /// top-level items.
        /// </summary>
        private static void CheckKinds(IEnumerable<Organization> newItems, OrganizationKindDataContract? parentKind)
        {
            foreach (var item in newItems)
            {
                CheckKind((OrganizationKindDataContract)item.Kind, parentKind);

                CheckKinds(item.Children, (OrganizationKindDataContract)item.Kind);
            }
        }

        /// <summary>
        /// Allowed pairs are Asset under Unit, Unit under Site and Site under Site; any other
        /// pairing of these three kinds throws. For example, a Unit placed under a Unit, or a Site
        /// under a Unit, is rejected. A childKind outside these three kinds is never rejected here.
        /// </summary>
        private static void CheckKind(OrganizationKindDataContract childKind, OrganizationKindDataContract? parentKind, bool isMoving = false)
        {
            // isMoving only changes the wording of the exception message, not the rules.
            string failedOperation = isMoving ? "move" : "add";

            if (parentKind.HasValue)
            {
                if ((childKind == OrganizationKindDataContract.Asset && parentKind != OrganizationKindDataContract.Unit) ||
                    (childKind == OrganizationKindDataContract.Unit && parentKind != OrganizationKindDataContract.Site) ||
                    (childKind == OrganizationKindDataContract.Site && parentKind != OrganizationKindDataContract.Site))
                {
                    throw new OrganizationKindMismatchException($"You cannot {failedOperation} an organization of type {childKind} to one of type {parentKind}.");
                }
            }
            else
            {
                // Without a parent, Sites and Units are accepted as roots, but an Asset always
                // needs a Unit above it.
                if (childKind == OrganizationKindDataContract.Asset)
                {
                    throw new OrganizationKindMismatchException($"You cannot {failedOperation} an organization of type {childKind} without specifying a {OrganizationKindDataContract.Unit} as its parent.");
                }
            }
        }

        private static IEnumerable<Location> LocationsFromXml(string xml, Site site)
        {
            var xmlDocument = XDocument.Parse(xml);

            if (!xmlDocument.Descendants().Any())
            {
                throw new ArgumentException("No locations were supplied. XML input is empty.");
            }

            // The first descendant is the root element. A root written without the expected xmlns
            // has an empty default namespace, so it fails this test even if its local names are
            // correct.
            var defaultNamespace = xmlDocument.Descendants().First().GetDefaultNamespace();
            if (defaultNamespace != Ns)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Incorrect namespace declaration. Default namespace ({0}) of input XML differs from expected default namespace ({1}).",
                        defaultNamespace,
                        Ns));
            }

            // Element on the document returns the root only when it is named Locations in Ns. A
            // root with any other name gives null, and the method then returns an empty sequence
            // instead of throwing.
            var xlocations = xmlDocument.Element(Ns + "Locations");

            // An empty Locations root throws. This differs from OrganizationsFromXml, which
            // returns an empty list for an empty root.
            if (xlocations != null && !xlocations.Descendants().Any())
            {
                throw new ArgumentException("No locations were supplied. Locations node is empty.");
            }
            
            // ToList runs the recursive parse immediately, so a bad Kind value throws from this
            // method and not later when the caller enumerates the result.
            var locations = xlocations?.Elements(Ns + "Location")
                                       .Select(location => LocationFromXmlReq(location, site))
                                       .ToList();

            return locations ?? Enumerable.Empty<Location>();
        }

        /// <summary>
        /// Builds one Location and, recursively, its whole subtree. Missing Name, Comment or
        /// ExternalIdentifier elements leave those properties null, and a missing Kind gives 0. A
        /// Kind text that Enum.Parse cannot match to LocationKindDataContract throws
        /// ArgumentException; the match is case-sensitive, and a numeric string is also accepted.
        /// </summary>
        private static Location LocationFromXmlReq(XContainer location, Site site)
        {
            if (location == null)
            {
                return null;
            }

            var nameElement = location.Element(Ns + "Name");
            var commentElement = location.Element(Ns + "Comment");
            var extIdElement = location.Element(Ns + "ExternalIdentifier");
            var kindElement = location.Element(Ns + "Kind");

            var parsedLocation = new Location
            {
                Name = nameElement?.Value,
                Comment = commentElement?.Value,
                ExternalIdentifier = extIdElement?.Value,
                Kind = kindElement != null ? (int)Enum.Parse(typeof(LocationKindDataContract), kindElement.Value) : 0,
                Site = site,
            };

            var children = location.Element(Ns + "Children")?.Elements(Ns + "Location")
                                   .Select(childLocation => LocationFromXmlReq(childLocation, site))
                                   .ToList() ?? new List<Location>();

            // Clearing first ensures Children holds exactly the parsed child locations, in
            // document order.
            parsedLocation.Children.Clear();

            foreach (var child in children)
            {
                parsedLocation.Children.Add(child);
            }

            return parsedLocation;
        }

        private static IEnumerable<Organization> OrganizationsFromXml(string xml, Site site)
        {
            var xmlDocument = XDocument.Parse(xml);
            
            if (!xmlDocument.Descendants().Any())
            {
                throw new ArgumentException("No organizations were supplied. XML input is empty.");
            }

            // Same namespace rule as LocationsFromXml: the root must declare Ns as its default
            // namespace.
            var defaultNamespace = xmlDocument.Descendants().First().GetDefaultNamespace();
            if (defaultNamespace != Ns)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture, 
                        "Incorrect namespace declaration. Default namespace ({0}) of input XML differs from expected default namespace ({1}).", 
                        defaultNamespace, 
                        Ns));
            }

            var xorganizations = xmlDocument.Element(Ns + "Organizations");
            // Unlike the location reader, there is no emptiness check here. An empty Organizations
            // root returns an empty list.
            if (xorganizations != null)
            {
                var organizations = xorganizations.Elements(Ns + "Organization")
                                                  .Select(organization => OrganizationFromXmlReq(organization, site)).ToList();
                return organizations;
            }
            return Enumerable.Empty<Organization>();
        }

         /// <summary>
         /// Recursive counterpart of LocationFromXmlReq for organizations. Kind is parsed by name
         /// into OrganizationKindDataContract and defaults to 0 when absent. CustomKind becomes a
         /// new OrganizationCustomKind named after the element text only when the IsNullOrEmpty
         /// extension reports that text as non-empty; otherwise it stays null.
         /// </summary>
         private static Organization OrganizationFromXmlReq(XContainer organization, Site site)
         {
             if (organization == null)
             {
                 return null;
             }

            var nameElement = organization.Element(Ns + "Name");
             var commentElement = organization.Element(Ns + "Comment");
             var kindElement = organization.Element(Ns + "Kind");
             var customKindElement = organization.Element(Ns + "CustomKind");
             var extIdElement = organization.Element(Ns + "ExternalIdentifier");
            var xchildren = organization.Element(Ns + "Children");

            var parsedOrganization = new Organization
             {
                Name = nameElement?.Value,
                Comment = commentElement?.Value,
                Kind = kindElement != null ? (int)Enum.Parse(typeof(OrganizationKindDataContract), kindElement.Value) : 0,
                CustomKind = !(customKindElement?.Value).IsNullOrEmpty() ? new OrganizationCustomKind {Name = customKindElement.Value} : null,
                ExternalIdentifier = extIdElement?.Value,
                Site = site
            };

            var children = xchildren?.Elements(Ns + "Organization").Select(childOrganization => OrganizationFromXmlReq(childOrganization, site)).ToList() ?? new List<Organization>();

            // Cleared before refilling so Children holds exactly the parsed child organizations.
            parsedOrganization.Children.Clear();

            foreach (var child in children)
            {
                parsedOrganization.Children.Add(child);
            }

            return parsedOrganization;
        }

        /// <summary>
        /// Collects an organization and all its descendants in post-order, so children come before
        /// their parents. For a chain A→B→C, starting at A adds C, then B, then A. Single throws if
        /// the id is absent. A mapped organization anywhere in the subtree aborts the walk with
        /// IsMappedException, but entries already added stay in the caller's list.
        /// </summary>
        private static void GetOrganizationsToDelete(Context context, ICollection<Organization> list, int id)
        {
            var organization = context.Organizations.Single(item => item.Id == id);
            AssertIsMapped(context, id, MapKind.Organization);

            foreach (var child in organization.Children)
            {
                GetOrganizationsToDelete(context, list, child.Id);
            }

            list.Add(organization);
        }

        /// <summary>
        /// Detaches a location and its whole subtree from every organization by clearing the link
        /// collection and both organization ids.
        /// </summary>
        private static void ClearLocationFromOrganizations(Location location)
        {
            if (location == null)
            {
                return;
            }

            location.Organizations.Clear();
            location.PrimaryOrganization = null;
            location.CurrentOrganization = null;

            foreach (var child in location.Children)
            {
                ClearLocationFromOrganizations(child);
            }
        }

        /// <summary>
        /// Unlinks each location in the subtree from only the first organization in its
        /// Organizations collection, keeping its other links.
        /// </summary>
        private static void ClearLocationFromOrganization(Location location)
        {
            if (location == null)
            {
                return;
            }

            var locationOrganization = location.Organizations.FirstOrDefault();

            // The link is removed through the organization's Locations collection, the other side
            // of the relationship.
            locationOrganization?.Locations.Remove(location);

            if (locationOrganization != null)
            {
                if (location.PrimaryOrganization == locationOrganization.Id)
                {
                    // The Id filter excludes the removed organization whether or not the
                    // location's own collection has been updated yet. Example: with primary 5
                    // being removed and organization 7 still linked, primary becomes 7. If no
                    // other organization remains, primary becomes null.
                    location.PrimaryOrganization = location.Organizations.FirstOrDefault(o => o.Id != locationOrganization.Id)?.Id;
                }

                if (location.CurrentOrganization == locationOrganization.Id)
                {
                    // This runs after the primary update on purpose. A current organization that
                    // pointed at the removed one follows the new primary, which may be null.
                    location.CurrentOrganization = location.PrimaryOrganization;
                }
            }

            foreach (var child in location.Children)
            {
                ClearLocationFromOrganization(child);
            }
        }

        /// <summary>
        /// Links the location and every descendant to the same organization. Existing primary and
        /// current ids are kept. Example: a location whose primary is 3, added to organization 8,
        /// keeps primary 3; if its current was null, current becomes 3. organization.Id is read, so
        /// for a new organization it may still be its unsaved value.
        /// </summary>
        private static void AddLocationToOrganization(Location location, Organization organization)
        {
            if (location == null)
            {
                return;
            }

            organization.Locations.Add(location);
            if (location.PrimaryOrganization == null)
            {
                location.PrimaryOrganization = organization.Id;
            }

            if (location.CurrentOrganization == null)
            {
                location.CurrentOrganization = location.PrimaryOrganization;
            }

            foreach (var child in location.Children)
            {
                AddLocationToOrganization(child, organization);
            }
        }

        /// <summary>
        /// Only marks rows as deleted without saving. DeleteSourceData commits them together with
        /// its own deletions.
        /// </summary>
        private static void DeleteSourceNeeds(int moduleId, Context context)
        {
            foreach (var sourceNeed in context.SourceNeeds.Where(a => a.Module.Id == moduleId))
            {
                context.Entry(sourceNeed).State = EntityState.Deleted;
            }
        }

        private static void DeleteSourceRoles(int moduleId, Context context)
        {
            foreach (var sourceRole in context.SourceRoles.Where(a => a.Module.Id == moduleId))
            {
                context.Entry(sourceRole).State = EntityState.Deleted;
            }
        }

        private static void DeleteRelatedDevices(int moduleId, Context context)
        {
            foreach (var relatedDevice in context.RelatedDevices.Where(a => a.Module.Id == moduleId))
            {
                context.Entry(relatedDevice).State = EntityState.Deleted;
            }
        }

        /// <summary>
        /// Removes every source row that belongs to the module. Each Where query runs when its loop
        /// enumerates it. All deletions, including those marked by the three helper calls, are
        /// committed by a single SaveChanges at the end.
        /// </summary>
        private static void DeleteSourceData(int moduleId, Context context)
        {
            var sourceOrganizations = context.SourceOrganizations.Where(a => a.Module.Id == moduleId);
            var sourceLocations = context.SourceLocations.Where(a => a.Module.Id == moduleId);
            var sourceEvents = context.SourceEvents.Where(a => a.Module.Id == moduleId);
            var sourceHosts = context.SourceHosts.Where(a => a.Module.Id == moduleId);

            foreach (var sourceOrganization in sourceOrganizations)
            {
                context.Entry(sourceOrganization).State = EntityState.Deleted;
            }

            foreach (var item in sourceLocations)
            {
                context.Entry(item).State = EntityState.Deleted;
            }

            foreach (var sourceEvent in sourceEvents)
            {
                context.Entry(sourceEvent).State = EntityState.Deleted;
            }

            foreach (var sourceHost in sourceHosts)
            {
                context.Entry(sourceHost).State = EntityState.Deleted;
            }

            DeleteSourceNeeds(moduleId, context);

            DeleteSourceRoles(moduleId, context);

            DeleteRelatedDevices(moduleId, context);

            context.SaveChanges();
        }

        private static void DeleteCapabilities(int moduleId, Context context)
        {
            // SingleOrDefault throws if the module has more than one capability. With none,
            // nothing is deleted or saved.
            var capability = context.Capabilities.SingleOrDefault(item => item.Module.Id == moduleId);
            if (capability != null)
            {
                // The dependent rows are deleted and saved first, so the capability row is no
                // longer referenced when it is removed.
                DeleteCapabilitiesMembers(capability.Id, context);

                context.Entry(capability).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes the up to four rows that hang off a capability. Each lookup uses
        /// SingleOrDefault, so a duplicate of any kind throws before that step. The ModuleApi's API
        /// versions are removed before the ModuleApi itself is marked for deletion.
        /// </summary>
        private static void DeleteCapabilitiesMembers(int capabilitiesId, Context context)
        {
            var moduleApi = context.ModuleApis.SingleOrDefault(item => item.Capability.Id == capabilitiesId);
            if (moduleApi != null)
            {
                DeleteModuleApiMembers(moduleApi, context);
                context.Entry(moduleApi).State = EntityState.Deleted;
            }

            var moduleInformation = context.ModuleInformations.SingleOrDefault(item => item.Capability.Id == capabilitiesId);
            if (moduleInformation != null)
            {
                context.Entry(moduleInformation).State = EntityState.Deleted;
            }

            var uniteCapability = context.UniteCapabilities.SingleOrDefault(item => item.Capability.Id == capabilitiesId);
            if (uniteCapability != null)
            {
                context.Entry(uniteCapability).State = EntityState.Deleted;
            }

            var ipDectCapability = context.IpDectCapabilities.SingleOrDefault(item => item.Capability.Id == capabilitiesId);
            if (ipDectCapability != null)
            {
                // The IP-DECT capability's Relation is deleted and saved before the capability is
                // marked.
                DeleteIpDectCapabilitiesMemebers(ipDectCapability.Id, context);
                context.Entry(ipDectCapability).State = EntityState.Deleted;
            }
            context.SaveChanges();
        }

        private static void DeleteIpDectCapabilitiesMemebers(int dectCapabilitiesId, Context context)
        {
            // At most one Relation per IP-DECT capability is expected; more than one makes
            // SingleOrDefault throw.
            var relation = context.Relations.SingleOrDefault(item => item.IpDectCapability.Id == dectCapabilitiesId);
            if (relation != null)
            {
                context.Entry(relation).State = EntityState.Deleted;
            }
            context.SaveChanges();
        }

        private static void DeleteModuleApiMembers(ModuleApi moduleApi, Context context)
        {
            // Gathers the ApiVersion rows from all 22 navigation collections of the ModuleApi into
            // one list, so a single loop can delete them.
            var apiVersions = new List<ApiVersion>();
            apiVersions.AddRange(moduleApi.Assignment);
            apiVersions.AddRange(moduleApi.BroadcastMessagingGroup);
            apiVersions.AddRange(moduleApi.Connection);
            apiVersions.AddRange(moduleApi.Event);
            apiVersions.AddRange(moduleApi.EventElement);
            apiVersions.AddRange(moduleApi.Integration);
            apiVersions.AddRange(moduleApi.IntegrationEngine);
            apiVersions.AddRange(moduleApi.Interface);
            apiVersions.AddRange(moduleApi.IpDect);
            apiVersions.AddRange(moduleApi.Licensing);
            apiVersions.AddRange(moduleApi.Location);
            apiVersions.AddRange(moduleApi.LocationMap);
            apiVersions.AddRange(moduleApi.MulticastMessagingGroup);
            apiVersions.AddRange(moduleApi.NumberPlan);
            apiVersions.AddRange(moduleApi.RoomConfiguration);
            apiVersions.AddRange(moduleApi.ServiceTask);
            apiVersions.AddRange(moduleApi.SequentialMessagingGroup);
            apiVersions.AddRange(moduleApi.Synchronization);
            apiVersions.AddRange(moduleApi.Translation);
            apiVersions.AddRange(moduleApi.User);
            apiVersions.AddRange(moduleApi.SourceTopology);
            apiVersions.AddRange(moduleApi.RtlsUser);

            foreach (var versions in apiVersions)
            {
                // DeleteApiVersionMembers saves on each call, so every version's limitation and
                // operations are committed before the version itself is marked.
                DeleteApiVersionMembers(versions.Id, context);
                context.Entry(versions).State = EntityState.Deleted;
            }
            context.SaveChanges();
        }

        /// <summary>
        /// Deletes the Limitation and the two possible Operations that point at one API version.
        /// One Operation lookup uses the plain operation link and the other uses the
        /// request-operation link.
        /// </summary>
        private static void DeleteApiVersionMembers(int apiVersionId, Context context)
        {
            var limitation = context.Limitations.SingleOrDefault(item => item.ApiVersion.Id == apiVersionId);
            if (limitation != null)
            {
                context.Entry(limitation).State = EntityState.Deleted;
            }

            var operation = context.Operations.SingleOrDefault(item => item.ApiVersionOperation.Id == apiVersionId);
            if (operation != null)
            {
                context.Entry(operation).State = EntityState.Deleted;
            }

            var operationRequest = context.Operations.SingleOrDefault(item => item.ApiVersionRequestOperation.Id == apiVersionId);
            if (operationRequest != null)
            {
                context.Entry(operationRequest).State = EntityState.Deleted;
            }
            context.SaveChanges();
        }

        private static void AssertIsMapped(Context context, int id, MapKind kind)
        {
            // AscomId is stored as text, so the numeric id is formatted with the invariant culture
            // to match it.
            string ascomId = id.ToString(CultureInfo.InvariantCulture);

            // Any map entry with this id and kind blocks the operation. The IsMappedException
            // message names the kind that is mapped.
            if (context.RelationalMaps.Where(x => x.AscomId == ascomId && x.Kind == kind).Any())
            {
                throw new IsMappedException(
                    string.Format(
                        CultureInfo.InvariantCulture, 
                        "The operation cannot be performed since the {0} is currently mapped.",
                        string.Join(", ", kind)));
            }
        }
    }
    #endregion
}
