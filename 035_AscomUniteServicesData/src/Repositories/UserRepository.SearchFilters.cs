/*
 * Builds the Entity Framework expression predicates and sort key selectors for a user search, plus
 * one module filter for messaging groups. SetSearchUserPredicates turns organization ids, search
 * filter contracts and a text pattern into three separate predicates and three ordering selectors,
 * all returned through out parameters. Its filters predicate is then narrowed by the Add*Filters
 * helpers. Each helper takes the predicate by ref, builds its own clause by OR-ing alternatives,
 * and ANDs that clause onto the current predicate after LinqKit's Expand has inlined any nested
 * invocations. A helper that finds no relevant filter values leaves the predicate untouched.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using Ascom.Unite.Services.Data.Extension.Interfaces;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.EntityFramework;
using LinqKit;
using System.ComponentModel;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class UserRepository : Repository
    {
        #region Methods

        /// <summary>
        /// Nothing is returned directly; every result comes back through an out parameter, and each
        /// one is assigned on every path.
        /// </summary>
        private static void SetSearchUserPredicates(string pattern, IEnumerable<UserSearchFilterDataContract> filters, IEnumerable<int> organizationIds, out Expression<Func<User, bool>> organizationPredicate, out Expression<Func<User, bool>> filtersPredicate, out UserServiceSearchPattern searchPattern, out Expression<Func<User, bool>> patternPredicate, out Expression<Func<User, string>> firstThenBy, out Expression<Func<User, string>> secondThenBy, out Expression<Func<User, string>> thirdThenBy, out UserSearchFilterDataContract convertFilter)
        {
            // A null id list means no organization restriction. A non-null empty list leaves the
            // False seed in place, so no user matches.
            if (organizationIds == null)
            {
                organizationPredicate = PredicateBuilder.True<User>();
            }
            else
            {
                organizationPredicate = PredicateBuilder.False<User>();

                // For ids {3, 7} the result is False OR in org 3 OR (hidden and main device
                // address in org 3) OR in org 7 OR (hidden and main device address in org 7).
                organizationPredicate = organizationIds.Aggregate(organizationPredicate,
                    (current, id) => current.Or(user => user.Organizations.Any(organization => organization.Id == id))
                        .Or(user => user.IsHidden && (user.DeviceAddresses.FirstOrDefault(a => a.IsUserMainDeviceAddress).Organization.Id == id)));
            }

            // A null filters argument is treated as an empty list.
            var filterList = filters == null ? new List<UserSearchFilterDataContract>() : filters.ToList();

            // Only the first filter is handed back as convertFilter, even when several are
            // supplied. With no filters a new default contract is returned.
            convertFilter = filterList.Any() ? filterList.First() : new UserSearchFilterDataContract();

            if (filterList.Any())
            {
                // Organization ids are pooled from all filters. A NoOrganization flag on any
                // filter adds users who belong to no organization.
                var organizationIdList = filterList.Where(filter => filter.OrganizationIds != null).SelectMany(filter => filter.OrganizationIds).ToList();
                var noOrganizations = filterList.Any(filter => filter.NoOrganization);

                if (organizationIdList.Count > 0 || noOrganizations)
                {
                    filtersPredicate = PredicateBuilder.False<User>();
                    // The foreach variable is fresh on each iteration, so every Or clause captures
                    // its own id.
                    foreach (var id in organizationIdList)
                    {
                        filtersPredicate = filtersPredicate.Or(user => user.Organizations.Any(organization => organization.Id == id)).Or(user => user.IsHidden && (user.DeviceAddresses.FirstOrDefault(a => a.IsUserMainDeviceAddress).Organization.Id == id));
                    }

                    if (noOrganizations)
                    {
                        filtersPredicate = filtersPredicate.Or(user => !user.Organizations.Any());
                    }
                }
                else
                {
                    // With no organization criteria the predicate starts as True, so the helpers
                    // below only narrow it.
                    filtersPredicate = PredicateBuilder.True<User>();
                }

                // Each helper ANDs its own clause onto the predicate. Helpers with nothing to
                // filter leave it as it is.
                AddAnyDeviceFilters(ref filtersPredicate, filterList);
                AddDeviceTypeCategoryFilters(ref filtersPredicate, filterList);
                AddModuleMemberFilters(ref filtersPredicate, filterList);
                AddCompetenceTitleFilters(ref filtersPredicate, filterList);
            }
            else
            {
                filtersPredicate = PredicateBuilder.True<User>();
            }

            // Out parameters cannot be used inside lambdas, so the expressions below capture the
            // local copy localSearchPattern instead of searchPattern.
            searchPattern = new UserServiceSearchPattern(pattern);

            var localSearchPattern = new UserServiceSearchPattern(pattern);
            // When no part of the pattern is set, every user passes.
            if (searchPattern.AllPatternsAreNullOrEmpty)
            {
                patternPredicate = PredicateBuilder.True<User>();
            }
            else
            {
                // Starts from False so each non-blank pattern part adds an alternative. A user
                // matching any one part passes.
                patternPredicate = PredicateBuilder.False<User>();
                if (!string.IsNullOrWhiteSpace(searchPattern.FirstNamePattern))
                {
                    patternPredicate = patternPredicate.Or(user => user.Firstname.StartsWith(localSearchPattern.FirstNamePattern));
                }
                if (!string.IsNullOrWhiteSpace(searchPattern.LastNamePattern))
                {
                    patternPredicate = patternPredicate.Or(user => user.Lastname.StartsWith(localSearchPattern.LastNamePattern));
                }
                if (!string.IsNullOrWhiteSpace(searchPattern.CallIdPattern))
                {
                    patternPredicate = patternPredicate.Or(user => user.CallId.StartsWith(localSearchPattern.CallIdPattern));
                }
                if (!string.IsNullOrWhiteSpace(searchPattern.GenericPattern))
                {
                    // With a multi-word generic pattern, every word must be a prefix of at least
                    // one of the five fields, and different words may hit different fields. For
                    // example, "ann smi" matches Firstname "Anna" with Lastname "Smith".
                    if (localSearchPattern.GenericPattern.Contains(' '))
                    {
                        var words = localSearchPattern.GenericPattern.Split(' ');
                        patternPredicate = patternPredicate.Or(user => words.All(w => user.Username.StartsWith(w) || user.Firstname.StartsWith(w) || user.MiddleName.StartsWith(w) || user.Lastname.StartsWith(w) || user.CallId.StartsWith(w)));
                    }
                    else
                    {
                        // A single-word generic pattern matches a user when any of the five fields
                        // starts with it.
                        patternPredicate = patternPredicate.Or(user => user.Username.StartsWith(localSearchPattern.GenericPattern) || user.Firstname.StartsWith(localSearchPattern.GenericPattern) || user.MiddleName.StartsWith(localSearchPattern.GenericPattern) || user.Lastname.StartsWith(localSearchPattern.GenericPattern) || user.CallId.StartsWith(localSearchPattern.GenericPattern));
                    }
                }
            }

            // The default ordering is Lastname, then Firstname, then CallId.
            firstThenBy = user => user.Lastname;
            secondThenBy = user => user.Firstname;
            thirdThenBy = user => user.CallId;

            if (!string.IsNullOrWhiteSpace(searchPattern.OrderByPattern))
            {
                // The match is case-insensitive. An unrecognised order value keeps the default
                // ordering.
                switch (searchPattern.OrderByPattern.ToUpperInvariant())
                {
                    case "FIRSTNAME":
                        firstThenBy = user => user.Firstname;
                        secondThenBy = user => user.Lastname;
                        thirdThenBy = user => user.CallId;
                        break;
                    case "LASTNAME":
                        firstThenBy = user => user.Lastname;
                        secondThenBy = user => user.Firstname;
                        thirdThenBy = user => user.CallId;
                        break;
                    case "CALLID":
                        firstThenBy = user => user.CallId;
                        secondThenBy = user => user.Firstname;
                        thirdThenBy = user => user.Lastname;
                        break;
                }
            }
        }

        /// <summary>
        /// Gathers the distinct module ids from all filters. A user passes when any of their device
        /// addresses has a category belonging to one of those modules.
        /// </summary>
        private static void AddModuleMemberFilters(ref Expression<Func<User, bool>> filtersPredicate, IEnumerable<UserSearchFilterDataContract> filterList)
        {
            var moduleIds = filterList.Where(filter => filter.MemberOfModuleIds.NullAsEmpty().Any()).SelectMany(filter => filter.MemberOfModuleIds).Distinct().ToList();
            if (moduleIds.Any())
            {
                Expression<Func<User, bool>> moduleMemberPredicate = PredicateBuilder.False<User>();

                foreach (var moduleId in moduleIds)
                {
                    moduleMemberPredicate = moduleMemberPredicate.Or(user => user.DeviceAddresses.Any(da => da.DeviceTypeWithCategory.Category.Module.Id == moduleId));
                }
                // Expand inlines the earlier clauses so Entity Framework can translate the
                // combined tree.
                filtersPredicate = PredicateBuilder.And(moduleMemberPredicate, filtersPredicate.Expand());
            }
        }

        /// <summary>
        /// Pools the distinct device-type-with-category ids from all filters. A user passes when
        /// either a device address or a shared device type with category has one of those ids.
        /// </summary>
        private static void AddDeviceTypeCategoryFilters(ref Expression<Func<User, bool>> filtersPredicate, IEnumerable<UserSearchFilterDataContract> filterList)
        {
            var deviceTypeWithCategoryIds = filterList.Where(filter => filter.DeviceTypeWithCategoryIds.NullAsEmpty().Any()).SelectMany(filter => filter.DeviceTypeWithCategoryIds).Distinct().ToList();
            if (deviceTypeWithCategoryIds.Any())
            {
                Expression<Func<User, bool>> deviceTypeCategoryPredicate = PredicateBuilder.False<User>();

                // A single Contains over the id list is used here, instead of one Or clause per
                // id.
                deviceTypeCategoryPredicate = deviceTypeCategoryPredicate.Or(user => user.DeviceAddresses.Any(da => deviceTypeWithCategoryIds.Contains(da.DeviceTypeWithCategory.Id))
                                                                                     || user.SharedDeviceTypeWithCategories.Any(dtwc => deviceTypeWithCategoryIds.Contains(dtwc.Id)));
                filtersPredicate = PredicateBuilder.And(deviceTypeCategoryPredicate, filtersPredicate.Expand());
            }
        }

        /// <summary>
        /// Within one filter its criteria are ANDed, and separate filters are ORed. Each filter is
        /// tested in two forms: once against the user's main device address, and once against the
        /// first address of users who have addresses but none marked main.
        /// </summary>
        private static void AddAnyDeviceFilters(ref Expression<Func<User, bool>> filtersPredicate, IEnumerable<UserSearchFilterDataContract> filterList)
        {
            // A filter takes part only if it sets a module category, message capability or
            // multicast capability.
            var anyDeviceFilterList = filterList.Where(filter => filter.MainDeviceModuleCategoryId != 0 || filter.MessageCapableMainDevice || filter.MulticastCapableMainDevice).ToList();
            if (anyDeviceFilterList.Count > 0)
            {
                Expression<Func<User, bool>> anyDeviceFiltersPredicate = PredicateBuilder.False<User>();

                foreach (var filter in anyDeviceFilterList)
                {
                    // Starts from True so each enabled criterion narrows this filter's test. If
                    // none were enabled the filter would not have been selected above.
                    Expression<Func<User, bool>> anyMainDeviceFilterPredicate = PredicateBuilder.True<User>();

                    // Requires that a main device address exists before its category's
                    // ModuleCategoryId is compared, since FirstOrDefault would otherwise yield no
                    // address.
                    if (filter.MainDeviceModuleCategoryId != 0)
                    {
                        anyMainDeviceFilterPredicate = anyMainDeviceFilterPredicate.And(user => user.DeviceAddresses.Count > 0 && user.DeviceAddresses.Any(device => device.IsUserMainDeviceAddress))
                                                                                   .And(user => user.DeviceAddresses.FirstOrDefault(device => device.IsUserMainDeviceAddress).DeviceTypeWithCategory.Category.ModuleCategoryId == filter.MainDeviceModuleCategoryId);
                    }
                    if (filter.MessageCapableMainDevice)
                    {
                        anyMainDeviceFilterPredicate = anyMainDeviceFilterPredicate.And(user => user.DeviceAddresses.Count > 0 && user.DeviceAddresses.Any(device => device.IsUserMainDeviceAddress))
                                                                                   .And(user => user.DeviceAddresses.FirstOrDefault(device => device.IsUserMainDeviceAddress).DeviceTypeWithCategory.DeviceType.MessageCapable);
                    }
                    if (filter.MulticastCapableMainDevice)
                    {
                        anyMainDeviceFilterPredicate = anyMainDeviceFilterPredicate.And(user => user.DeviceAddresses.Count > 0 && user.DeviceAddresses.Any(device => device.IsUserMainDeviceAddress))
                                                                                   .And(user => user.DeviceAddresses.FirstOrDefault(device => device.IsUserMainDeviceAddress).DeviceTypeWithCategory.Category.Multicast);
                    }

                    // Main-device form: a user with a main address whose device type, category and
                    // capabilities satisfy every enabled criterion of this filter.
                    anyDeviceFiltersPredicate = anyDeviceFiltersPredicate.Or(anyMainDeviceFilterPredicate.Expand());

                    // Sub-device form, used for users with no address marked as main.
                    Expression<Func<User, bool>> anySubDeviceFilterPredicate = PredicateBuilder.True<User>();

                    if (filter.MainDeviceModuleCategoryId != 0)
                    {
                        // This case applies only when addresses exist and none is main, so
                        // FirstOrDefault() picks an address without any ordering.
                        anySubDeviceFilterPredicate = anySubDeviceFilterPredicate.And(user => user.DeviceAddresses.Count > 0 && user.DeviceAddresses.All(device => !device.IsUserMainDeviceAddress))
                                                                                 .And(user => user.DeviceAddresses.FirstOrDefault().DeviceTypeWithCategory.Category.ModuleCategoryId == filter.MainDeviceModuleCategoryId);
                    }
                    if (filter.MessageCapableMainDevice)
                    {
                        anySubDeviceFilterPredicate = anySubDeviceFilterPredicate.And(user => user.DeviceAddresses.Count > 0 && user.DeviceAddresses.All(device => !device.IsUserMainDeviceAddress))
                                                                                   .And(user => user.DeviceAddresses.FirstOrDefault().DeviceTypeWithCategory.DeviceType.MessageCapable);
                    }
                    if (filter.MulticastCapableMainDevice)
                    {
                        anySubDeviceFilterPredicate = anySubDeviceFilterPredicate.And(user => user.DeviceAddresses.Count > 0 && user.DeviceAddresses.All(device => !device.IsUserMainDeviceAddress))
                                                                                   .And(user => user.DeviceAddresses.FirstOrDefault().DeviceTypeWithCategory.Category.Multicast);

                    }

                    // Either form satisfies the filter. For example, a user with only one non-main
                    // message-capable address passes a MessageCapableMainDevice filter through
                    // this branch.
                    anyDeviceFiltersPredicate = anyDeviceFiltersPredicate.Or(anySubDeviceFilterPredicate.Expand());
                }
                // ANDs the combined device clause onto the filters built so far.
                filtersPredicate = PredicateBuilder.And(anyDeviceFiltersPredicate, filtersPredicate.Expand());
            }

        }

        /// <summary>
        /// Pools the distinct module ids across messaging group filters. A group passes when its
        /// own module is one of them, and this clause is ANDed onto the given predicate.
        /// </summary>
        private static void AddMessagingGroupModuleFilters(ref Expression<Func<MessagingGroup, bool>> filtersPredicate, IEnumerable<MessagingGroupSearchFilterDataContract> filterList)
        {
            var moduleIds = filterList.Where(filter => filter.ModuleIds.Any()).SelectMany(filter => filter.ModuleIds).Distinct().ToList();
            if (moduleIds.Any())
            {
                Expression<Func<MessagingGroup, bool>> moduleMemberPredicate = PredicateBuilder.False<MessagingGroup>();

                foreach (var id in moduleIds)
                {
                    moduleMemberPredicate = moduleMemberPredicate.Or(group => group.Module.Id == id);
                }
                filtersPredicate = PredicateBuilder.And(moduleMemberPredicate, filtersPredicate.Expand());
            }
        }
        #endregion
    }
}
