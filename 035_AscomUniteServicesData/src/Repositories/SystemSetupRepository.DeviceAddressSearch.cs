/*
 * Runs a paged device address search against the database and returns one page plus the total
 * match count. It builds five LinqKit predicates from the caller's organization ids and the merged
 * filter lists (organizations, device types, modules, address and share kinds), then joins them
 * with AND in one expandable query. A non-empty pattern either becomes a list of numbers and
 * numeric ranges (when it holds a comma or dash) or a prefix search; an empty pattern returns the
 * filtered set. Sorting by CallId with NaturalSortComparer and the Skip/Take paging run in memory.
 * Where a second query loads the page, the first filter's Converter picks both the navigation
 * properties it includes and the converter that builds the result contracts.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Helpers;
using LinqKit;
using LinqKit.Core;

namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// Repository that is used for
    /// different search requests to database
    /// </summary>
    public partial class SystemSetupRepository : Repository
    {
        ///<summary>Searches device addresses in database using specified pattern and filters.</summary>
        ///<param name="pattern">Call Id pattern.</param>
        ///<param name="index">Index of the item in the database to start taking items from.</param>
        ///<param name="batchCount">Number of items.</param>
        ///<param name="filters">List of filters.</param>
        ///<param name="organizationIds">List of organizations can search</param>
        ///<param name="excludeOccupiedNumbers">Tell the search if occupied number should be excluded or not</param>
        ///<returns>List of device  addresses usable to construct corresponding device addresses search result data contract.</returns>
        public virtual DeviceAddressSearchResultDataContract SearchDeviceAddresses(string pattern, int index = 0, int batchCount = 10, IEnumerable<DeviceAddressSearchFilterDataContract> filters = null, IEnumerable<int> organizationIds=null, bool excludeOccupiedNumbers=false)
        {
            var watch = new Stopwatch();
            watch.Start();

            // Null filters become an empty list, so every later Any() check is false and each
            // filter predicate stays True.
            var filterList = filters == null ? new List<DeviceAddressSearchFilterDataContract>() : filters.ToList();
            // Only this first filter's flags and its Converter steer the search. The id and kind
            // lists are merged from all filters. With no filters, a default-constructed contract
            // supplies the flags.
            var firstFilter = filterList.Count == 0 ? new DeviceAddressSearchFilterDataContract() : filterList[0];

            //OrganizationPredicate
            var predicateOrganization = organizationIds == null
                ? PredicateBuilder.True<DeviceAddress>()
                : PredicateBuilder.False<DeviceAddress>();
            // A null organizationIds leaves the predicate True, so there is no organization limit.
            // Otherwise it starts False and each Or widens it. A non-null empty list therefore
            // lets through only the User == null clause added after the loop.
            if (organizationIds != null)
            {
                foreach (var organizationId in organizationIds)
                {
                    // Copies the loop value into a local that the expression tree captures for
                    // this iteration.
                    int id1 = organizationId;
                    predicateOrganization = predicateOrganization.Or(deviceAddress => deviceAddress.Organization.Id == id1);
                    // With the flag set, a user's main device address also qualifies when that
                    // user belongs to the organization, even if the address itself is owned
                    // elsewhere.
                    if (firstFilter.IncludePersonalDevicesWhenFilteringByOrganization)
                    {
                        predicateOrganization = predicateOrganization.Or(deviceAddress => (deviceAddress.Organization.Id == id1 ||
                                                                                   (deviceAddress.IsUserMainDeviceAddress &&
                                                                                    deviceAddress.User != null &&
                                                                                    deviceAddress.User.Organizations.Any(
                                                                                        org =>
                                                                                            org.Id == organizationId))));
                    }
                }
                // Addresses with no user pass whatever their organization. Example with ids {3}:
                // an address of organization 5 with no user passes. The same address with a user
                // fails, unless the personal-device clause matches.
                predicateOrganization = predicateOrganization.Or(deviceAddress => deviceAddress.User == null);
            }

            //FilterOrgPredicate
            var predicateOrgInFilter = filterList.Any() ? PredicateBuilder.False<DeviceAddress>() : PredicateBuilder.True<DeviceAddress>();
            if (filterList.Any())
            {
                // Organization ids from every filter are flattened into one array, which the query
                // captures and translates to SQL.
                var filterOrganizationIds = filterList.Where(filter => filter.OrganizationIds != null).SelectMany(filter => filter.OrganizationIds).ToArray();
                // Only positive ids trigger organization filtering. A list of only zeros or
                // negatives falls through to the branches below as if no organization was given.
                if (filterOrganizationIds.Any(item => item > 0))
                {
                    predicateOrgInFilter = PredicateBuilder.False<DeviceAddress>();
                    predicateOrgInFilter = predicateOrgInFilter
                        .Or(deviceAddress => filterOrganizationIds.Any(orgId => deviceAddress.Organization != null && deviceAddress.Organization.Id == orgId));
                    if (firstFilter.IncludePersonalDevicesWhenFilteringByOrganization)
                    {
                        // Adds one Or clause per filter organization id, so users belonging to any
                        // listed organization bring in their addresses.
                        predicateOrgInFilter = filterOrganizationIds.Aggregate(predicateOrgInFilter,
                            (current, id1) =>
                                current.Or(
                                    deviceAddress =>
                                        deviceAddress.User != null &&
                                        deviceAddress.User.Organizations.Any(organization => organization.Id == id1)));
                    }
                }
                else if (firstFilter.ExcludeUnusedDevicesWhenNotFilteringByOrganization)
                {
                    // The predicate starts False whenever filters exist, so this Or limits the
                    // result to addresses that are the main address of some user.
                    predicateOrgInFilter = predicateOrgInFilter.Or
                        (deviceAddress => deviceAddress.User != null && deviceAddress.IsUserMainDeviceAddress);
                }
                else
                {
                    // Neither organizations nor the exclusion flag apply, so there is no
                    // organization restriction.
                    predicateOrgInFilter = PredicateBuilder.True<DeviceAddress>();
                }
            }

            //FilterPredicate
            var predicateDeviceType = filterList.Any() ? PredicateBuilder.True<DeviceAddress>() : PredicateBuilder.True<DeviceAddress>();
            if (filterList.Any())
            {
                // Device type ids from all filters are merged. An address matches when its
                // DeviceTypeWithCategory id is any of them.
                var filterDeviceTypeWithCategoryIds = filterList.Where(filter => filter.DeviceTypeWithCategoryIds != null)
                    .SelectMany(filter => filter.DeviceTypeWithCategoryIds).ToArray();
                if (filterDeviceTypeWithCategoryIds.Any())
                {
                    predicateDeviceType = PredicateBuilder.False<DeviceAddress>();
                    predicateDeviceType = predicateDeviceType
                        .Or(deviceAddress => filterDeviceTypeWithCategoryIds.Any(
                            typeId => deviceAddress.DeviceTypeWithCategory != null && deviceAddress.DeviceTypeWithCategory.Id == typeId));
                }
                else
                {
                    predicateDeviceType = PredicateBuilder.True<DeviceAddress>();
                }
            }

            //FilterModulePredicate
            var predicateModules = filterList.Any() ? PredicateBuilder.True<DeviceAddress>() : PredicateBuilder.True<DeviceAddress>();
            if (filterList.Any())
            {
                var filterModuleIds = filterList.Where(filter => filter.MemberOfModuleIds != null)
                    .SelectMany(filter => filter.MemberOfModuleIds)
                    .ToArray();
                if (filterModuleIds.Any())
                {
                    predicateModules = PredicateBuilder.False<DeviceAddress>();
                    // Module id 0 stands for "in no module". Example with {0, 7}: the result is
                    // addresses with no modules OR addresses in module 7.
                    foreach (var moduleId in filterModuleIds)
                    {
                        if (moduleId == 0)
                        {
                            predicateModules = predicateModules
                                .Or(da => !da.Modules.Any());
                        }
                        else
                        {
                            predicateModules = predicateModules
                                .Or(da => da.Modules.Any(m => m.Id == moduleId));
                        }
                    }
                }
                else
                {
                    predicateModules = PredicateBuilder.True<DeviceAddress>();
                }
            }

            //FilterDeviceAddressKindSharingPredicate
            var predicateDeviceAddressKindSharing = filterList.Any() ? PredicateBuilder.True<DeviceAddress>() : PredicateBuilder.True<DeviceAddress>();
            if(filterList.Any())
            {
                // Kinds are cast to int and de-duplicated so that Contains compares them against
                // the int columns Kind and ShareKind.
                var filterDeviceAddressKinds = filterList.Where(filter => filter.DeviceAddressKinds != null)
                                                              .SelectMany(filter => filter.DeviceAddressKinds)
                                                              .Select(kind=>(int)kind)
                                                              .Distinct().ToList();
                var filterShareKinds = filterList.Where(filter => filter.ShareKinds != null)
                                                .SelectMany(filter => filter.ShareKinds).Select(kind => (int) kind).
                                                 Distinct()
                                                .ToList();
                if (filterDeviceAddressKinds.Any() || filterShareKinds.Any())
                {
                    predicateDeviceAddressKindSharing = PredicateBuilder.False<DeviceAddress>();
                    // An address passes if its Kind is listed and its device type is not Unshared,
                    // or if its device type's ShareKind is listed. Example: kinds {K}, no share
                    // kinds: only addresses of kind K whose type is shared pass.
                    predicateDeviceAddressKindSharing
                        = predicateDeviceAddressKindSharing.Or(deviceAddress => (filterDeviceAddressKinds.Contains(deviceAddress.Kind) && deviceAddress.DeviceTypeWithCategory.ShareKind!=(int)DeviceShareKindDataContract.Unshared) || filterShareKinds.Contains(deviceAddress.DeviceTypeWithCategory.ShareKind));
                }
                else
                {
                    predicateDeviceAddressKindSharing = PredicateBuilder.True<DeviceAddress>();
                }

            }
            using (var context = new Context(connectionString))
            {
                // The requested page size goes through LimitBatchCount. The returned value is used
                // for Take and reported back as BatchCount.
                var limitedBatchCount = LimitBatchCount(batchCount);
                var deviceAddresses = context.DeviceAddresses.AsQueryable();
                // AsExpandable lets Entity Framework translate the LinqKit-composed predicates.
                // The five Where calls apply them with AND.
                var orderedQuery = deviceAddresses.AsExpandable()
                        .Where(predicateOrganization)
                        .Where(predicateOrgInFilter)
                        .Where(predicateDeviceType)
                        .Where(predicateModules)
                        .Where(predicateDeviceAddressKindSharing);

                if(excludeOccupiedNumbers)
                {
                    // An address counts as occupied when it has a User. Such addresses are dropped
                    // from every path below.
                    orderedQuery = orderedQuery.Where(deviceAddress => deviceAddress.User == null);
                }
                List<DeviceAddress> returnListFindByNumber = new List<DeviceAddress>();

                IEnumerable<DeviceAddress> resultList;
                int totalCount;
                List<DeviceAddressDataContract> dcResultList;
                // There are three paths: number list or range mode, prefix search, or no pattern.
                if (!string.IsNullOrEmpty(pattern))
                {
                    // A comma or a dash anywhere switches to list mode, where each comma-separated
                    // item is an exact number or a range.
                    if (Regex.IsMatch(pattern, "[,]") || pattern.Contains("-"))
                    {
                       // Splits the pattern into trimmed items with the project's CSV parser.
                       foreach (string item in CsvParser.ParseOneLine(pattern, true, true, 1000).Select(item => item.Trim()).ToArray())
                        {
                            decimal numberBeginnningDecimal = 0, upperDecimal = 0;
                            // A range item is digits, optional spaces, a dash, optional spaces and
                            // digits, for example "100 - 120".
                            Match matchNumberRange = Regex.Match(item.Trim(), @"^(\d+)\s*-\s*(\d+)$");
                            // Both ends must parse as invariant integers, the lower end must be
                            // non-zero, and the upper end must be at least the lower one. "0-5",
                            // "20-10" or "A-B" fail and are then matched as exact text below.
                            if (matchNumberRange.Success && decimal.TryParse(matchNumberRange.Groups[1].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out numberBeginnningDecimal) && decimal.TryParse(matchNumberRange.Groups[2].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out upperDecimal)
                                && numberBeginnningDecimal != decimal.Zero && upperDecimal >= numberBeginnningDecimal)
                            {
                                // Raw SQL finds rows whose NumberAddress or InputNumber is
                                // numeric, at most 29 characters long, and within the bounds once
                                // converted to decimal(29). Only their ids are kept.
                                int[] rangeIds =
                                        context.DeviceAddresses.SqlQuery(
                                        @"SELECT * FROM Platform.DeviceAddresses WHERE CASE WHEN ISNUMERIC(NumberAddress) = 0 OR LEN(NumberAddress) > 29 THEN 0 WHEN CONVERT(decimal(29), NumberAddress) between @lower and @higher THEN 1 ELSE 0 END = 1 OR CASE WHEN ISNUMERIC(InputNumber) = 0 OR LEN(InputNumber) > 29 THEN 0 WHEN CONVERT(decimal(29), InputNumber) between @lower and @higher THEN 1 ELSE 0 END = 1",
                                        new SqlParameter("lower", numberBeginnningDecimal),
                                        new SqlParameter("higher", upperDecimal))
                                        .Select(da => da.Id)
                                        .ToArray();
                                // Keeps only range hits that also satisfy the filtered query.
                                // AddRange enumerates it, so one database query runs per item.
                                IEnumerable<DeviceAddress> numberRangeSearch = orderedQuery.Where(da => rangeIds.Contains(da.Id));
                                returnListFindByNumber.AddRange(numberRangeSearch);
                            }
                            else if (!string.IsNullOrEmpty(item))
                            {
                                // A leading plus is removed, then both NumberAddress and
                                // InputNumber are compared with and without it. Input "+4631" or
                                // "4631" matches stored "4631" or "+4631".
                                string numberWithoutPlus = item.StartsWith("+") ? item.Substring(1) : item;
                                var possibleMatch = orderedQuery.Where(item1 => item1.NumberAddress == numberWithoutPlus || item1.NumberAddress == "+" + numberWithoutPlus || item1.InputNumber == numberWithoutPlus || item1.InputNumber == "+" + numberWithoutPlus);
                                returnListFindByNumber.AddRange(possibleMatch);
                            }
                        }
                        // Distinct compares entity objects. All items run in one context, so an
                        // address hit by two items is the same tracked instance and is kept once.
                        returnListFindByNumber = returnListFindByNumber.Distinct().ToList();
                        // The total is counted after merging, before paging.
                        totalCount = returnListFindByNumber.Count();
                        // In list mode the whole merged list is sorted naturally by CallId and
                        // paged in memory.
                        resultList = returnListFindByNumber.ToList().OrderBy(item => item.CallId, new NaturalSortComparer()).Skip(index).Take(limitedBatchCount);
                    }
                    else
                    {
                        // Prefix match on the user's CallId when a user is assigned, otherwise on
                        // the address's own CallId. NumberAddress or the device's Identifier can
                        // also match.
                        var fullSearch = orderedQuery
                        .Where(deviceAddress => (deviceAddress.User != null ? deviceAddress.User.CallId : deviceAddress.CallId)
                            .StartsWith(pattern) || deviceAddress.NumberAddress.StartsWith(pattern) ||
                                                deviceAddress.DeviceInformation != null && deviceAddress.DeviceInformation.Identifier.StartsWith(pattern));
                        // Counts all matches in the database before paging.
                        totalCount = fullSearch.Count();
                        // Only Id and CallId are projected. NaturalSortComparer cannot be
                        // translated to SQL, so sorting, Skip and Take run in memory on these
                        // small objects.
                        var idList =
                            fullSearch
                            .Select(da=>new DeviceAddressDataContract(){Id=da.Id,CallId = da.CallId})
                            .ToList()
                            .OrderBy(item => item.CallId, new NaturalSortComparer())
                            .Skip(index)
                            .Take(limitedBatchCount)
                            .ToArray();

                        // These page ids drive the second query, which loads full entities.
                        var ids = idList.Select(da => da.Id).ToArray();
                        // The Converter decides which navigation properties the second query
                        // loads. IdAndNumberAddressOnly loads none.
                        switch (firstFilter.Converter)
                        {
                            case DeviceAddressSearchFilterDataContract.ConverterKind.IdAndCallIdAndNumberAddressOnly:
                                deviceAddresses = AddDefaultIncludes(deviceAddresses);
                                break;
                            case DeviceAddressSearchFilterDataContract.ConverterKind.Small:
                                deviceAddresses = deviceAddresses.Include(da => da.Organization)
                                    .Include(da => da.DeviceInformation)
                                    .Include(da => da.SimCardInformation)
                                    .Include(da => da.Modules)
                                    .Include(da => da.User)
                                    .Include(da => da.CurrentUser);
                                break;
                            case DeviceAddressSearchFilterDataContract.ConverterKind.IdAndNumberAddressOnly:
                                break;
                            default:
                                deviceAddresses = AddDefaultIncludes(deviceAddresses);
                                break;
                        }
                        // SQL returns the Contains (IN) query in no set order, so the loaded page
                        // is sorted again by CallId.
                        resultList =
                            deviceAddresses
                                .Where(da=>ids.Contains(da.Id))
                                .ToList()
                                .OrderBy(item => item.CallId, new NaturalSortComparer());
                    }
                }
                else
                {
                    // With no pattern, every address passing the filters is counted and paged.
                    totalCount = orderedQuery.Count();
                    IEnumerable<DeviceAddressDataContract> idList =
                        orderedQuery
                            .Select(da => new DeviceAddressDataContract()
                            {
                                Id = da.Id,
                                CallId = da.CallId
                            })
                            .ToList()
                            .OrderBy(item => item.CallId, new NaturalSortComparer()).Skip(index)
                            .Take(limitedBatchCount);
                    // Page ids taken after the in-memory natural sort and Skip/Take.
                    int[] ids = idList.Select(da=>da.Id).ToArray();
                    // Same include choice as in the prefix path, keyed by the first filter's
                    // Converter.
                    switch (firstFilter.Converter)
                    {
                        case DeviceAddressSearchFilterDataContract.ConverterKind.IdAndCallIdAndNumberAddressOnly:
                            deviceAddresses = AddDefaultIncludes(deviceAddresses);
                            break;
                        case DeviceAddressSearchFilterDataContract.ConverterKind.Small:
                            deviceAddresses = deviceAddresses.Include(da => da.Organization)
                                .Include(da => da.DeviceInformation)
                                .Include(da => da.SimCardInformation)
                                .Include(da => da.Modules)
                                .Include(da => da.User)
                                .Include(da => da.CurrentUser);
                            break;
                        case DeviceAddressSearchFilterDataContract.ConverterKind.IdAndNumberAddressOnly:

                            break;
                        default:
                            deviceAddresses = AddDefaultIncludes(deviceAddresses);
                            break;
                    }
                        // Loads the page entities and restores CallId order, because the IN query
                        // does not keep it.
                        resultList =
                            deviceAddresses
                            .Where(da=>ids.Contains(da.Id))
                            .ToList()
                            .OrderBy(item => item.CallId, new NaturalSortComparer());
                }

                // The same Converter picks the conversion to contracts. Any value not listed,
                // including the default, uses ConvertWithoutImages.
                switch (firstFilter.Converter)
                {
                    case DeviceAddressSearchFilterDataContract.ConverterKind.IdAndNumberAddressOnly:
                        dcResultList = resultList.Select(item => DeviceAddressConverter.ConvertIdAndNumberAddressOnly(item)).ToList();
                        break;
                    case DeviceAddressSearchFilterDataContract.ConverterKind.IdAndCallIdAndNumberAddressOnly:
                        dcResultList = resultList.Select(item => DeviceAddressConverter.ConvertWithoutUserImage(item)).ToList();
                        break;
                    case DeviceAddressSearchFilterDataContract.ConverterKind.Small:
                        dcResultList = resultList.Select(item => DeviceAddressConverter.ConvertSmall(item)).ToList();
                        break;
                    default:
                        dcResultList = resultList.Select(item => DeviceAddressConverter.ConvertWithoutImages(item)).ToList();
                        break;

                }
                watch.Stop();
                // Index points at the next start position. For example, index 20 with 10 results
                // returns 30. TotalCount is the unpaged match count.
                return new DeviceAddressSearchResultDataContract
                {
                    Index = index + dcResultList.Count(),
                    TotalCount = totalCount,
                    BatchCount = limitedBatchCount,
                    Result = dcResultList
                };
            }
        }
    }
}
