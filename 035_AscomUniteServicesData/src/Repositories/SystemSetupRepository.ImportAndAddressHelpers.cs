/*
 * Imports locations and organizations parsed from XML into a site, under an optional parent, and
 * returns converted copies of what was stored. Each top-level item gets its own SaveChanges, so
 * database-generated ids are set before conversion. Organization imports check item kinds against
 * the parent's kind before adding anything. The extended import also resolves custom kinds by
 * name, reusing ones already seen or stored and recording the ids of any it creates. Other helpers
 * mark task support on a location tree, create default rounding timers for organizations, resolve
 * a module's IPv4 address and build "number@host" addresses.
 */
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Ascom.Unite.Services.Data.Repositories
{
  /// <inheritdoc />
  public partial class SystemSetupRepository : Repository
  {
    private IEnumerable<LocationDataContract> ImportLocationsFromXml(string xml, int? parentId, int siteId)
    {
      // A null parent means a root import and passes this check, while zero and negative ids are
      // rejected before the database is opened.
      if (parentId is 0 or < 0)
      {
        throw new ArgumentOutOfRangeException($"Parent id {parentId} is not a positive number");
      }

      using (var context = new Context(this.connectionString))
      {
        // Single throws when no site has this id.
        var site = context.Sites.Single(item => item.Id == siteId);
        var createdItems = new List<LocationDataContract>();
        foreach (var newItem in LocationsFromXml(xml, site))
        {
          newItem.ParentId = parentId;
          context.Locations.Add(newItem);
          // Saving inside the loop gives the item its generated Id before it is converted below.
          context.SaveChanges();

          createdItems.Add(LocationConverter.Convert(newItem));
        }

        return createdItems;
      }
    }

    private IEnumerable<OrganizationDataContract> ImportOrganizationsFromXml(string xml, int? parentId, int siteId)
    {
      if (parentId is 0 or < 0)
      {
        throw new ArgumentOutOfRangeException($"Parent id {parentId} is not a positive number");
      }

      using (var context = new Context(this.connectionString))
      {
        var site = context.Sites.Single(item => item.Id == siteId);
        var createdItems = new List<OrganizationDataContract>();
        // With a null parentId the comparison is false, so no parent is loaded and CheckKinds
        // receives a null kind.
        var parent = parentId > 0 ? context.Organizations.Single(item => item.Id == parentId) : null;
        var newItems = OrganizationsFromXml(xml, site);
        // Kinds are checked on the whole parsed set before any item is attached to the context.
        CheckKinds(newItems, (OrganizationKindDataContract?)parent?.Kind);

        foreach (var newItem in newItems)
        {
          newItem.ParentId = parentId;
          context.Organizations.Add(newItem);
          context.SaveChanges();

          createdItems.Add(OrganizationConverter.Convert(newItem));
        }

        return createdItems;
      }
    }

    private IEnumerable<OrganizationExDataContract> ImportOrganizationsExFromXml(string xml, int? parentId, int siteId, List<int> addedCustomKindIds)
    {
      // Unlike the other two imports, 0 is treated here as no parent. For example, 0 becomes null
      // and imports at the root, while -3 reaches the negative case below.
      parentId = parentId == 0 ? (int?)null : parentId;
      switch (parentId)
      {
        case < 0:
          throw new ArgumentOutOfRangeException($"Parent id {parentId} is a negative number");
      }

      using (var context = new Context(this.connectionString))
      {
        var site = context.Sites.Single(item => item.Id == siteId);
        var createdItems = new List<OrganizationExDataContract>();
        var parent = parentId > 0 ? context.Organizations.Single(item => item.Id == parentId) : null;
        var newItems = OrganizationsFromXml(xml, site);
        CheckKinds(newItems, (OrganizationKindDataContract?)parent?.Kind);

        // This one cache list is shared by the whole recursive walk, so each custom kind name is
        // looked up or created only once per import.
        var customKinds = new List<OrganizationCustomKind>();
        this.SetCustomKind(context, newItems, customKinds, addedCustomKindIds);
        foreach (var newItem in newItems)
        {
          newItem.ParentId = parentId;
          context.Organizations.Add(newItem);
          context.SaveChanges();

          createdItems.Add(OrganizationExConverter.ConvertEx(newItem));
        }

        return createdItems;
      }
    }

    private int LimitBatchCount(int batchCount)
    {
      // For example, with a maximum of 100, a request for 500 gives 100 and a request for 20 stays
      // 20.
      return Math.Min(this.maxBatchCount, batchCount);
    }

    private static HashSet<string> GetTaskSupportLocationIds(Context context)
    {
      // RemoteId is a string, so source location ids are joined as text. The set holds the AscomId
      // of every location map whose source location supports service tasks.
      return new HashSet<string>(context.SourceLocations
        .Join(context.RelationalMaps, sl => sl.Id.ToString(), rm => rm.RemoteId, (sl, rm) => new { sl, rm })
        .Where(joined => joined.rm.Kind == RelationalMapKind.Location && joined.sl.SupportServiceTask)
        .Select(joined => joined.rm.AscomId));
    }

    private static void SetTaskSupportOnLocationTree(LocationDataContract location, HashSet<string> locationsWithTaskSupport)
    {
      // The Id is converted to a string to match the AscomId strings in the set.
      location.HasTaskSupport = locationsWithTaskSupport.Contains(location.Id.ToString());
      if (location.Children == null)
      {
        return;
      }

      foreach (var child in location.Children)
      {
        SetTaskSupportOnLocationTree(child, locationsWithTaskSupport);
      }
    }

    private static void AddChildLocationToParent(LocationDataContract parent, LocationDataContract child)
    {
      // Children is created as a List so the cast on the add succeeds.
      if (parent.Children == null)
      {
        parent.Children = new List<LocationDataContract>();
      }

      (parent.Children as List<LocationDataContract>)?.Add(child);
    }

    private static string GetModuleIp(string url)
    {
      string ip = null;
      try
      {
        // Virtual module URIs get their IP without DNS; for all others, the first IPv4 address of
        // the host is used.
        if (!Ascom.Unite.Modules.Services.VirtualModuleHelper.TryGetVirtualUriIp(new Uri(url), out ip))
        {
          ip = Dns.GetHostAddresses(new Uri(url).DnsSafeHost)
            .First(x => x.AddressFamily == AddressFamily.InterNetwork).ToString();
        }
      }
      catch (Exception)
      {
        // ignored
      }

      // Stays null when the URL is malformed, the lookup fails or the host has no IPv4 address,
      // because every exception above is swallowed.
      return ip;
    }

    /// <summary>
    /// Adds the Default RoundingTimer for existing organizations having Integrations with v2 CareProvider or CRM
    /// </summary>
    /// <param name="organizationIds">List of organizationIds to make Default RoundingTimer for (Optional)</param>
    /// <returns>Ids list of added RoundingTimers</returns>
    public IEnumerable<Tuple<int, int>> AddDefaultRoundingTimer(IEnumerable<int> organizationIds = null)
    {
      var result = new List<Tuple<int, int>>();
      using (var context = new Context(this.connectionString))
      {
        // Without ids, the query takes department organizations linked to CareProvider or CRM
        // integrations, with duplicates removed. With ids, it takes every listed organization
        // except those of site kind.
        IEnumerable<Organization> organizations = organizationIds == null ? context.Integrations.Where(i => i.Template.IntegrationKind == IntegrationKind.CareProvider || i.Template.IntegrationKind == IntegrationKind.CRM).SelectMany(i => i.Organizations.Where(o => (OrganizationKind)o.Kind == OrganizationKind.Department)).Distinct().ToList()
        : context.Organizations.Where(org => organizationIds.Contains(org.Id) && (OrganizationKind)org.Kind != OrganizationKind.Site).ToList();
        foreach (var org in organizations)
        {
          // Null comes back for organizations that already have a default timer, so the result
          // holds only newly created pairs.
          var roundingTimerTuple = this.AddDefaultRoundingTimer(context, org);
          if (roundingTimerTuple != null)
          {
            result.Add(roundingTimerTuple);
          }
        }

        return result;
      }
    }

    private Tuple<int, int> AddDefaultRoundingTimer(Context context, Organization organization)
    {
      // This check keeps at most one default timer per organization.
      var roundingTimer = context.RoundingTimers.FirstOrDefault(rt => rt.IsDefault && rt.Organization.Id == organization.Id);
      if (roundingTimer != null)
      {
        return null;
      }

      roundingTimer = new RoundingTimer
      {
        Active = false,
        AllLocations = true,
        Reason = "4P's",
        ResetOnPresence = true,
        Role = null,
        Minutes = 60,
        Organization = organization,
        IsDefault = true,
        Prio = 1
      };

      _ = context.RoundingTimers.Add(roundingTimer);
      // Saving here fills in roundingTimer.Id for the returned pair of timer id and organization
      // id.
      _ = context.SaveChanges();

      return new Tuple<int, int>(roundingTimer.Id, organization.Id);
    }

    private OrganizationCustomKind AddOrGetOrganizationCustomKindFromString(Context context, string customKindString, List<OrganizationCustomKind> customKinds, List<int> addedCustomKindIds)
    {
      // The cache lookup ignores case, while the database lookup below is an equality test
      // evaluated by the database.
      var customKind = customKinds.FirstOrDefault(item => item.Name.Equals(customKindString, StringComparison.CurrentCultureIgnoreCase));
      if (customKind == null)
      {
        customKind = context.OrganizationCustomKinds.FirstOrDefault(item => item.Name == customKindString);
        if (customKind == null)
        {
          customKind = context.OrganizationCustomKinds.Add(new OrganizationCustomKind { Name = customKindString });
          context.SaveChanges();
          // Only newly inserted kinds are recorded, so the caller learns which kinds the import
          // created.
          addedCustomKindIds.Add(customKind.Id);
        }

        customKinds.Add(customKind);
      }

      return customKind;
    }

    private void SetCustomKind(Context context, IEnumerable<Organization> newItems, List<OrganizationCustomKind> customKinds, List<int> addedCustomKindIds)
    {
      foreach (var item in newItems)
      {
        if (item.CustomKind != null)
        {
          // The parsed kind object is swapped for the stored or newly created entity, so the
          // organization graph added later points at that row.
          item.CustomKind = this.AddOrGetOrganizationCustomKindFromString(context, item.CustomKind.Name, customKinds, addedCustomKindIds);
        }

        if (item != null && item.Children?.Count() > 0)
        {
          // Children share the same cache and id list.
          this.SetCustomKind(context, item.Children, customKinds, addedCustomKindIds);
        }
      }
    }

    private string GetSubAddressFromUniteAddress(string uniteAddress)
    {
      return uniteAddress.Split('@').First();
    }

    private string ToUniteAddress(string numberAddress, string ip, string service, int moduleId, Dictionary<int, string> modulesWithIp)
    {
      return numberAddress + "@" + this.IpFix(ip, moduleId, modulesWithIp) + service;
    }

    private string IpFix(string ip, int moduleId, Dictionary<int, string> modulesWithIp)
    {
      // A loopback or unspecified address is replaced by the module's known IP. The indexer throws
      // KeyNotFoundException when moduleId is not in the dictionary.
      if (ip is "127.0.0.1" or "0.0.0.0")
      {
        return modulesWithIp[moduleId];
      }

      return ip;
    }
  }
}
